/*
 * An ammo shown on a stand, swapped with a hidden replacement when launched. Start spawns
 * _ReplacingAmmo far away, links and registers it, and deactivates it. It copies the replacement's
 * score, may schedule a help popup and loops Idle. MoveToLaunch moves this object along
 * AmmoSwapPath to the launcher's marker. The path then sends SetAmmoOnLaunchStatus, which hides
 * this stand and activates the replacement, or replays Idle after MoveToIdlePos.
 */
using UnityEngine;

public class AmmoStand : MonoBehaviour {
	
	public GameObject _ReplacingAmmo = null;
	/// <summary>
	/// Not serialized, so the inspector cannot set it; Start copies it from the replacement's
	/// BeaverAmmunition.
	/// </summary>
	[System.NonSerialized]
	public int _AmmoLeftScore = 0; // fixed per ammo type, increases with level..
	
	public GameObject _LeftScorePrt;
	BeaverAmmunition mReplaceAmmoRef = null;
	
	public Vector3 _DefaultOrientation = new Vector3(0,90,0);
	AmmoSwapPath mSwapPath = null;
	/// <summary>
	/// World position captured in Start; MoveToIdlePos moves the stand back here.
	/// </summary>
	Vector3 mIdlePos = Vector3.zero;
	
	Animation mAmmoAnimation;
	Transform mTransform = null;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	void Start() {
		// AmmoStand is doing too much now, objects will be created at levelwin?
		// create new ammo type
		Debug.LogError("Should not be here. Read the comment");
		GameObject go = Instantiate(_ReplacingAmmo) as GameObject;
		go.transform.position = new Vector3(1000,1000,1000);
		mReplaceAmmoRef = go.GetComponent<BeaverAmmunition>();
		mReplaceAmmoRef.SetAlternateObjRef(this);
		int helpStatus = 0;
		// The key is the ammo type name plus "PopUpStatus". The default of 0 schedules help, and
		// ShowHelp stores "1" so later Starts skip it.
		helpStatus = GameSettings.pInstance.pPairData.GetIntValue(mReplaceAmmoRef._AmmoType.ToString() + "PopUpStatus",0);
		
		if (helpStatus == 0) {
			Invoke ("ShowHelp", KAUiABHelp.pInstance._DisplayDelay);
		}

		mSwapPath = gameObject.GetComponent<AmmoSwapPath>();
		// The duration must be set before any swap, because AmmoSwapPath divides elapsed time by
		// it.
		mSwapPath.pSwapDuration = BeaversManager.pInstance._SwapDuration;
		go.transform.parent = mTransform.parent;
		BeaversManager.pInstance.AddAmmoToList(go);		
		go.SetActive(false);
		
		mAmmoAnimation = gameObject.GetComponent<Animation>();		
		mTransform.localEulerAngles = _DefaultOrientation;
		
		mIdlePos = mTransform.position;	
		
		_AmmoLeftScore = mReplaceAmmoRef._AmmoLeftScore;
		
		// set animation to wrap mode Loop
		mAmmoAnimation.wrapMode = WrapMode.Loop;
		PlayIdleAnim();
		
	}
	
	void ShowHelp()
	{
		// This static per-type flag keeps help from being queued twice within the same run.
		if(BeaversManager._IsAmmoHelpShown[(int)(mReplaceAmmoRef._AmmoType)] == false)
		{
			BeaversManager.pInstance.pShowingHelpInstructions = true;
			KAUiABHelp.pInstance.AddToAmmoHelpInstr(mReplaceAmmoRef._AmmoType);
			GameSettings.pInstance.pPairData.SetValue(mReplaceAmmoRef._AmmoType.ToString() + "PopUpStatus","1");
			BeaversManager._IsAmmoHelpShown[(int)(mReplaceAmmoRef._AmmoType)] = true;
		}
	}
	
	public void MouseDown()
	{
		BeaversManager.pInstance.SwapAmmos(gameObject);		
	}
	
	// Message
	void SetAmmoOnLaunchStatus(bool ammoOnTail)
	{
		// Launch anim is complete, set this ammo visibilty to false and repleacing obj to true
		BeaversManager.pInstance.pIsAmmoSwapping = false;
		// True only when the path was heading to the launcher; the return trip passes false and
		// simply resumes idle.
		if(ammoOnTail)							
		{
			mReplaceAmmoRef.SetAmmoOnLaunchStatus(ammoOnTail);
			SetObjVisibility(false);			
		}
		else
		{
			// play idle
			PlayIdleAnim();
		}
		
	}
	
	void MoveToLaunch()
	{
		if(gameObject && this.mTransform && BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform
		&& mSwapPath)
		{
			UtDebug.LogError("===Warning the swap is untested =====");
		mSwapPath.TriggerSwap(this.mTransform.position,this.mTransform.rotation,
							  BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position,
							  this.mTransform.rotation,gameObject,true);
		BeaversManager.pInstance.pIsAmmoSwapping = true;
		mAmmoAnimation.Play("Pick");
		}
	}
	
	// Message
	public void MoveToIdlePos()
	{
		UtDebug.LogError("===Warning the swap is untested =====");
		mReplaceAmmoRef.gameObject.SetActive(false);
		mSwapPath.TriggerSwap(this.mTransform.position,this.mTransform.rotation,
							  mIdlePos,
							  mTransform.rotation,gameObject,false);
	}
	
	void SetObjVisibility(bool set)
	{
		// Keeps this stand and its replacement in opposite active states.
		gameObject.SetActive(set);
		mReplaceAmmoRef.gameObject.SetActive(!set);
	}
	
	void UpdateAmmoScore()
	{
		BeaversManager.pInstance.UpdateScore(_AmmoLeftScore);
		BeaversManager.pInstance.InstantiateScoreParticles(_LeftScorePrt,_AmmoLeftScore,transform.position);
	}
	
	void PlayIdleAnim()
	{
		mAmmoAnimation.Play("Idle");
		// Starting at a random point puts several stands started together out of step.
		mAmmoAnimation["Idle"].normalizedTime = Random.Range(0f,mAmmoAnimation["Idle"].length);
	}
	
}
