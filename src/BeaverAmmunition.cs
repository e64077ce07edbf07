/*
 * Drives one piece of launcher ammunition through its life: it waits on a stand, swaps onto the
 * current launcher, is dragged to stretch the launcher's tail, and is fired with a physics
 * impulse. While it flies it drops trail markers, turns to face its direction of travel and hands
 * its position to the camera. After it hits something, settle and timeout timers destroy it.
 * Shared state goes through the BeaversManager singleton, mainly _AmmoInFlight and pCurrLauncher.
 * The usual order is: Awake caches parts, Start makes the body kinematic, MoveToLaunch then
 * SetAmmoOnLaunchStatus mount the penguin, MouseDown starts the drag, Update calls MouseUp on
 * release, OnCollisionEnter arms the timers, and DestroyAmmo tears it all down.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (Rigidbody))]
public class BeaverAmmunition : MMOMonoBehaviour {
	/// <summary>
	/// Passed with _AmmoDesc to the HUD's UpdateAmmoHelpInfo when the ammo is mounted on the
	/// launcher.
	/// </summary>
	public string _IconName = string.Empty;
	public string _AmmoDesc;
	
	/// <summary>
	/// Subtracted from the angle between up and the travel direction before that angle becomes the
	/// X Euler rotation. For example, moving straight right gives 90, minus 70 is 20, and adding
	/// _AmmoOrientationOnFly (0,90,0) gives Euler (20,90,0).
	/// </summary>
	private float mInitialRotationOffset = 70;
	/// <summary>
	/// Sets both the size of mPowerIndictorObjArray, allocated in Start, and the number of markers
	/// SetPositionOfPowerTrail walks.
	/// </summary>
	private int mPowerTrailArrayLength = 75;
	/// <summary>
	/// Divides a marker index to get its time sample, so index 45 corresponds to t = 1.
	/// </summary>
	private int mTimeInterval = 45;

	/// <summary>
	/// Awake applies the stand orientation and scale, SetAmmoFloating switches between the stand
	/// scale and the default scale, and SetAmmoOnLaunchStatus applies the fly orientation.
	/// </summary>
	public	Vector3		_AmmoOrientationOnStand 	= new Vector3(0f,0f,0f);
	public	Vector3		_AmmoOrientationOnFly		= new Vector3(0,90,0);
	public	Vector3		_AmmoScaleOnStand			= new Vector3(1.1f, 1.1f, 1.1f);
	public	Vector3		_AmmoScaleDefault			= new Vector3(1f,1f,1f);

	/// <summary>
	/// Added to the position once in Start, before the idle pose is recorded.
	/// </summary>
	public	Vector3		_IdlePositionOffset 		= new Vector3(0,0,0);
	/// <summary>
	/// Speed limit for the settle check in Update. It is compared squared against sqrMagnitude, so
	/// 0.25 becomes 0.0625.
	/// </summary>
	public	float 		_AmmoIdleVelocity 			= 0.25f;					
	/// <summary>
	/// Countdown armed on the first in-flight collision of non-beehive ammo. When it runs out the
	/// ammo is destroyed whether it is still moving or not.
	/// </summary>
	public	float 		_ForceDestroyTime 			= 15.0f;					
	/// <summary>
	/// Window in seconds after release during which OnCollisionEnter ignores contacts.
	/// </summary>
	public	float		_CollisionCheckTime			= 0.5f;

	/// <summary>
	/// Minimum 2D distance between trail marker clones. Start copies it from the manager.
	/// </summary>
	private	float 		mTrailGap;
	private Quaternion	mAmmoRotationVal;
	/// <summary>
	/// Horizontal reach of the power trail. Markers past the first one that exceeds it are hidden.
	/// </summary>
	private float 		mMaximumPowerTrailLength	= 6.8f;
	
	public float 		_PowerupScale = 0.3f;

	public float		_PowerupForce	= 0.25f;

	[System.NonSerialized]
	public GameObject	_PrivateGO;
    public GameObject _ScoreParticles;

	/// <summary>
	/// Distance from the tail's rest point to the current drag point, used to clamp the drag to the
	/// launcher radius.
	/// </summary>
	private float 		mCatapultLength;

	public AmmoType		_AmmoType;

	private GameObject 	mTrailObj;
	private GameObject  mParticleObj;
	private GameObject  mParticleObj2;
	private Vector3 	mLastTailPos;
	/// <summary>
	/// Drag point for the current frame. It is zeroed when the drag ends or is cancelled.
	/// </summary>
	private Vector3		mNewTailPos;
	private Vector3 	mousePos;
	private Vector3 	mForceVector;
	/// <summary>
	/// Allocated empty in Start. Every slot must hold an object before SetPositionOfPowerTrail
	/// runs, because that method touches each index.
	/// </summary>
	private GameObject[]  		mPowerIndictorObjArray;
	/// <summary>
	/// Name of a bone found under this object in Awake. It moves into the penguin's hierarchy on
	/// mounting and back here in DeletePrivate.
	/// </summary>
	public string _RootName = "Root_J";
	/// <summary>
	/// Y angle in degrees given to the root bone once it sits under the penguin.
	/// </summary>
	private float mAmmoLocalRotation = 340;
	/// <summary>
	/// Searched under the path PrivateRootName/_RootName on the penguin. Both particle names may
	/// name the same child.
	/// </summary>
	public string _ParticleRootName = "PfSodaWaterGussFast";
	public string _ParticleRootName2 = "PfSodaWaterGussFast";
	private Collider mAmmoCollider;
	
	public GameObject _DestroyParticle;
	public int		_DestroyParticlePriority;
	public GameObject _ImpactParticles;
	public int		_ImpactParticlePriority;
	
	/// <summary>
	/// Points granted by UpdateAmmoScore.
	/// </summary>
	public int _AmmoLeftScore = 1000;
	
	protected TrailRenderer	mTrailRenderer;
	private Vector3 	mRefRoot;
	/// <summary>
	/// Set on release. It keeps LateUpdate feeding the camera until the user takes camera control
	/// after the ammo has landed.
	/// </summary>
	protected bool		mIsLaunched 				= false;
	/// <summary>
	/// True from release until the first counted collision or until the ammo leaves the right edge
	/// of the screen. It blocks MouseDown and enables tap handling in flight.
	/// </summary>
	protected bool		mIsAmmoInFlight				= false;
	public bool			pIsAmmoInFlight
	{
		get{return mIsAmmoInFlight;}
	}
	private int 		mIndexInList;
	public int			pIndexInList
	{
		get{return mIndexInList;}
		set{mIndexInList = value;}
	}

	private Vector3 	mIdlePos;
	private Quaternion 	mIdleRot;
	private bool mIsAmmoDragged;
	public bool			pIsAmmoOnTailDragged
	{
		get{return mIsAmmoDragged;}
	}
	protected bool		mIsDamageIncreased 			= false;
	public bool			pIsDamageIncreased 
	{
		get{return mIsDamageIncreased;}
	}
	private Vector2 	mPrevTrailPos;
	private Vector2		mPrevTailPos;
	/// <summary>
	/// While true and not dragged, Update snaps the ammo to the launcher's marker every frame.
	/// </summary>
	protected bool		mIsAmmoOnLaunchPos			= false;
	public bool			pIsAmmoOnLaunchPos
	{
		set{mIsAmmoOnLaunchPos = value;}
	}
	private	bool		mIsInited					= false;

	private Vector3 	mTargetPoint;
	private Vector3 	mMoveDirection;
	public Vector3 		_AmmoCameraPosition	= new Vector3(0f, -0.5f, 0f);
	public float 		_AmmoCameraFOV 		= 80;
	public float		_XDamageBlinkDuration	= 0.5f;
	public Color		_XDamageStartColor		= Color.white;
	public Color		_XDamageEndColor		= Color.red;

	/// <summary>
	/// Time.time at release, compared in OnCollisionEnter to skip contacts with the launcher.
	/// </summary>
	private float		mTimeOnRelease;
	
	/// <summary>
	/// Penguin's world Euler angles captured when it is mounted and restored at release.
	/// </summary>
	private Vector3		mAmmoInitAngle;

	[System.NonSerialized]
	public Transform 	mObjTransform;

	// Variables for Swap
	private Vector3 mSaveVelocity;
	/// <summary>
	/// Added only in Start for ammo waiting on a stand. When it is null, MoveToTargetPosition skips
	/// the animated move.
	/// </summary>
	private AmmoSwapPath 	mAmmoSwapTraj;
	private float	mSwapSpeed;
	
	// Ammo Anim
	Animation		 	mAmmoAnimation;
	
	protected	Transform	mRootTranform;
	/// <summary>
	/// Armed by the first in-flight collision. After that Update counts mDestroyTimer toward the
	/// manager's _AmmoDestroyTime.
	/// </summary>
	private bool			mIsDestroyTimerTriggered	= false;
	private float		mDestroyTimer;
	private AmmoStand	mAlternateObjRef;
	/// <summary>
	/// Counts down from _ForceDestroyTime. A value of zero or below means the timer is disarmed.
	/// </summary>
	private float		mForceDestroyTimer;
	public string _XDamageMaterialName;
	/// <summary>
	/// Material instances gathered when extra damage is bought. Update blinks their colour, and
	/// DeletePrivate restores and clears them.
	/// </summary>
	private List<Material>	mXDamageMaterial	= new List<Material>();
	private bool 		mScaleAmmo;
	/// <summary>
	/// Latch so the first hit status set for a collision wins. OnCollisionEnter clears it at the
	/// end.
	/// </summary>
	private bool		mIsAmmoHitStatusSet;
	private bool		mAmmoHitFailed;
	[System.NonSerialized]
	public Vector3		pAppliedForce;
	[System.NonSerialized]
	public GameObject 	pReplacementObj;
	[System.NonSerialized]
	public bool			pIsBeehive;
	[System.NonSerialized]
	public Rigidbody	mAmmoRigidBody;
	public bool			pIsAmmoSwitchingPos;
	/// <summary>
	/// Static, so swap clicks on every ammo instance add to one shared count toward the help
	/// voice-over.
	/// </summary>
	private static int 	mClicked = 0;
	public int _MinClicksHelpVo = 2;
	public int _MaxClicksHelpVo = 4; 
	public Transform	pRootTransfrom
	{
		get{return mRootTranform;}
	}
	
	/// <summary>
	/// Root bone's local pose saved in Awake so DeletePrivate can put it back after borrowing the
	/// bone.
	/// </summary>
	private Vector3		mRootLocalPos;
	private Quaternion	mRootLocalRot;

	void Awake()
	{
		mObjTransform = gameObject.transform;
		mAmmoCollider = mObjTransform.GetComponentInChildren<Collider>();
		mObjTransform.localEulerAngles	= _AmmoOrientationOnStand;
		mObjTransform.localScale		= _AmmoScaleOnStand;
		// Find returns null if no child is named _RootName, and the next line would then throw, so
		// the prefab needs that child.
		mRootTranform = mObjTransform.Find(_RootName);
		mRootLocalPos = mRootTranform.localPosition;
		mRootLocalRot = mRootTranform.localRotation;
		mAmmoRigidBody = gameObject.GetComponent<Rigidbody>();
		mTrailRenderer = GetComponentInChildren<TrailRenderer>();
		gameObject.layer = LayerMask.NameToLayer("Ammo");
		// Copies the Ammo layer to all children, so colliders further down the hierarchy share it.
		UtUtilities.SetLayerRecursively(gameObject, gameObject.layer);
	}
	
	public virtual void Start () 
	{
		// Keeps the body moving in the XY plane and turning only about Z. The body stays kinematic
		// until MouseUp releases it.
		mAmmoRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		mAmmoRigidBody.isKinematic = true;
		
		mPowerIndictorObjArray = new GameObject[mPowerTrailArrayLength];
		// Only ammo waiting on a stand, with no stand reference and not in flight, gets the idle
		// offset, the idle animation, a swap path and a saved idle pose for MoveToIdlePosition.
		if (mAlternateObjRef == null && (!mIsAmmoInFlight))
		{
			mObjTransform.position += _IdlePositionOffset;
			PlayAnim("Idle");
			mAmmoSwapTraj = gameObject.AddComponent<AmmoSwapPath>();
			mAmmoSwapTraj.pSwapDuration = BeaversManager.pInstance._SwapDuration;
			mIdlePos = mObjTransform.position;
			mIdleRot = mObjTransform.rotation;
			int popupShowStatus = 0;
			// The key is the ammo type name plus "PopUpStatus". A value of 0 means the popup was
			// never shown, and ShowHelp writes "1".
			popupShowStatus = GameSettings.pInstance.pPairData.GetIntValue(_AmmoType.ToString()+"PopUpStatus",0);

			// The static per-type flag stops several ammo of one type from each scheduling help in
			// the same session before the stored value is written.
			if(popupShowStatus == 0 && !BeaversManager._IsAmmoHelpShown[(int)_AmmoType])
			{
				BeaversManager._IsAmmoHelpShown[(int)_AmmoType] = true;
				Invoke("ShowHelp",KAUiABHelp.pInstance._DisplayDelay);
			}
		}
		mTrailObj = BeaversManager.pInstance._TrailObject;
		mTrailGap = BeaversManager.pInstance._TrailGap;
		
	}
	
	
	void ShowHelp()
	{
		// Saves flags so each type's help shows once. The power-up help is appended only while its
		// own flag is still 0.
		BeaversManager.pInstance.pShowingHelpInstructions = true;
		if(KAUiABHelp.pInstance != null){
			KAUiABHelp.pInstance.AddToAmmoHelpInstr(_AmmoType);
		}
		GameSettings.pInstance.pPairData.SetValue(_AmmoType.ToString()+"PopUpStatus","1");
		
		int powerUpHelp = 0;
		powerUpHelp = GameSettings.pInstance.pPairData.GetIntValue("PowerUpHelpStatus",0);
		if(powerUpHelp == 0)
		{
			if(KAUiABHelp.pInstance != null){
				KAUiABHelp.pInstance.AddPowerupHelpInstrToAmmoHelpInstr();
			}
			GameSettings.pInstance.pPairData.SetValue("PowerUpHelpStatus","1");
		}
	}

	public virtual void Update()
	{
        // While paused, all work stops here, including the destroy timers.
        if (BeaversManager.pInstance.pIsGamePaused) return;
		if(mIsAmmoOnLaunchPos && (!mIsAmmoDragged))
		{
			SyncWithLaunchPos();
		}
		 
		if(mIsAmmoDragged)
		{
            Vector3 mousePosition = new Vector3();
            bool isMyMouseButtonUp = false;
            // On phones, a release is either no touches at all or the first touch reaching Ended.
            // Other platforms use the left mouse button.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount == 0)
                {
                    isMyMouseButtonUp = true;
                }
                else
                {
                    Touch t = Input.GetTouch(0);
                    mousePosition = t.position;
                    isMyMouseButtonUp = (t.phase == TouchPhase.Ended);
                }
            }
            else
            { 
                mousePosition = Input.mousePosition;
                isMyMouseButtonUp = Input.GetMouseButtonUp(0);
            }
            // If every enemy is cleared during a drag, the drag is cancelled without firing.
            if (BeaversManager.pInstance.pIsEnemiesCleared)
            {
                ResetForNextLaunch();
                return;
            }

			mNewTailPos = BeaversManager.pInstance.pCurrLauncher.GetRealTouchPoint(GetScreenToWorldPos(mousePosition));
			
			mCatapultLength		= Vector3.Distance (mNewTailPos, BeaversManager.pInstance.pCurrLauncher._InitTailPos.transform.position);
			
			// Clamp to the catapult radius. With radius 2 and a drag 3 units away, the point is
			// pulled back to 2 units along the same direction.
			if(mCatapultLength>BeaversManager.pInstance.pCurrLauncher._RadiusOFCatapult)
			{
				var direction	= Vector3.Normalize (mNewTailPos - BeaversManager.pInstance.pCurrLauncher._InitTailPos.transform.position);
				mNewTailPos	= BeaversManager.pInstance.pCurrLauncher._InitTailPos.transform.position + direction * BeaversManager.pInstance.pCurrLauncher._RadiusOFCatapult;
			}
			
			Vector3		currLaunchDirection 	= Vector3.Normalize (mNewTailPos - BeaversManager.pInstance.pCurrLauncher._ZDCenterOfRotation.position);
			float 		angleFromHorizondal 	= Vector3.Angle (currLaunchDirection, Vector3.left);
			float 		angleFromVertical 		= Vector3.Angle (currLaunchDirection, Vector3.up);
			
			
			// The tail follows only while the direction lies within the angle limits. Otherwise it
			// keeps its last pose, and MouseUp reads the tail end, not mNewTailPos.
			if(angleFromHorizondal < BeaversManager.pInstance._MaxTailAngle && angleFromVertical > BeaversManager.pInstance.pCurrLauncher._MinRangeOfRotation && angleFromVertical < BeaversManager.pInstance.pCurrLauncher._MaxRangeOfRotation)
			{
				BeaversManager.pInstance.pCurrLauncher.StretchTail (mNewTailPos);			
			}
            if (isMyMouseButtonUp)
			{
				MouseUp();
				CameraMovement.pInstance.ResetMouseBtn();
				
			}
		}
		if(BeaversManager.pInstance._AmmoInFlight == this && mIsAmmoOnLaunchPos)
		{
			mObjTransform.position = BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position;
			_PrivateGO.transform.rotation	= BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.rotation;
		}
		// Taps inside the launcher's touch area are ignored. OnTapInFlight does nothing here, so
		// subclasses supply the in-flight ability.
		if(mIsAmmoInFlight && Input.GetMouseButtonDown( 0 ) && BeaversManager.pInstance.IsTapAllowed() &&
			!BeaversManager.pInstance.pCurrLauncher.isInsideLauncherTouchArea( CameraMovement.pInstance.GetScreenToWorldPos( Input.mousePosition ) ) )
		{
            OnTapInFlight(Input.mousePosition);
		}
		if(mIsDestroyTimerTriggered)
		{
			mDestroyTimer	+= Time.deltaTime;
			// Once the settle time passes, the ammo is destroyed only if its speed is at or below
			// _AmmoIdleVelocity. If it is still moving, the timer starts over for another full
			// period.
			if(mDestroyTimer>=BeaversManager.pInstance._AmmoDestroyTime)
			{
				if(mAmmoRigidBody.velocity.sqrMagnitude > _AmmoIdleVelocity * _AmmoIdleVelocity)
				{
					mDestroyTimer = 0;
				}
				else
				{
					DestroyAmmo();
				}
			}
		}
		if(mForceDestroyTimer > 0)
		{
			mForceDestroyTimer -= Time.deltaTime;
			
			if(mForceDestroyTimer <= 0)
				DestroyAmmo();
		}

		if(mScaleAmmo)
		{
			// PingPong runs 0 to duration to 0, so lerp cycles 0 to 1 to 0 every two durations.
			// With 0.5, at t = 0.25 the colour is halfway.
			float lerp = Mathf.PingPong (Time.time, _XDamageBlinkDuration) / _XDamageBlinkDuration;
			if (mXDamageMaterial != null)
			{
				for( int xMatIndex = 0; xMatIndex < mXDamageMaterial.Count; xMatIndex++ )
				{
					mXDamageMaterial[xMatIndex].SetColor("_Color", Color.Lerp(_XDamageStartColor,_XDamageEndColor,lerp));
				}
			}
		}	
	}

	/// <summary>
	/// Places markers along the ballistic parabola x = vx·t, y = vy·t − 4.9·t² from the current
	/// position, with t = index/45. For velocity (9,4), index 45 gives t = 1 and tx = 9 &gt; 6.8.
	/// That marker is still shown, but every later one is hidden.
	/// </summary>
	void SetPositionOfPowerTrail(Vector3 velocity)
	{
		float 		posX 	= transform.position.x;
		float 		posY	= transform.position.y;
		float 		tx;
		bool		disabledRender = false;
		for(int index = 0 ; index < mPowerTrailArrayLength ;index++)
		{
			if( disabledRender )
			{
				mPowerIndictorObjArray[index].SetActive(false);
			} else
			{
				float	time	= ((float)index/(float)mTimeInterval);
				tx 				= velocity.x * time;
				posX 			= transform.position.x +(tx);
				posY 			= transform.position.y + (float)((velocity.y * time + ((-4.9) * time * time)));
				if( Mathf.Abs(tx) > mMaximumPowerTrailLength ){
					disabledRender = true;
				}
				mPowerIndictorObjArray[index].SetActive(true);
				mPowerIndictorObjArray[index].transform.position =  new Vector3 (posX,posY,transform.position.z);
			}
			
		}
	}
	
	public virtual void LateUpdate()
	{
        if (BeaversManager.pInstance.pIsGamePaused) return;
		// The first branch serves the ammo the manager tracks, with camera follow. The second
		// serves any other ammo still flying and skips the camera and the drag flag.
		if(BeaversManager.pInstance._AmmoInFlight == this)
		{			
			if(mIsLaunched  && !CameraMovement.pInstance.pIsAmmunitionOutOfRange)
            {
				Vector3 velocityPres	 	= mAmmoRigidBody.velocity;
				CameraMovement.pInstance.FallowAmmunition(mIsAmmoInFlight, velocityPres, mObjTransform.position);

				// Following stops once the user controls the camera and the ammo has landed.
				if( CameraMovement.pInstance.pIsCamInUserControl && !mIsAmmoInFlight ){
					mIsLaunched = false;
				}
			}
			if(mIsAmmoInFlight)
			{
				Vector2 positionPresTrail = new Vector2(mObjTransform.position.x,mObjTransform.position.y);
				
				// A trail marker is dropped each time the ammo has moved more than mTrailGap from
				// the last one. DrawTrajectory then moves mPrevTrailPos to the new marker.
				if (Vector2.Distance(mPrevTrailPos, positionPresTrail) > mTrailGap)
				{
					Vector3		currPosition		= mPrevTrailPos;
					Vector3		nextPosition		= positionPresTrail;
					Vector3 	moveDirection 		= (nextPosition - currPosition).normalized;
					float		targetAngle			= Vector3.Angle(Vector3.up, moveDirection);
					
					targetAngle						= targetAngle-mInitialRotationOffset;
					Vector3		endAngle			= (Vector3.right * targetAngle + _AmmoOrientationOnFly);
					mAmmoRotationVal				= Quaternion.Euler(endAngle);
					DrawTrajectory();
				}
				
				// Heading is recomputed only after a move of more than 0.05, so tiny or zero
				// steps, whose direction means little, leave the rotation alone.
				Vector3 tailDir 				= positionPresTrail - mPrevTailPos;
				
				if (tailDir.magnitude > 0.05f)
				{
					mPrevTailPos				= positionPresTrail;
					float tailAngle				= Vector3.Angle(Vector3.up, tailDir );
					tailAngle					= tailAngle-mInitialRotationOffset;
					tailDir						= (Vector3.right * tailAngle + _AmmoOrientationOnFly);
					mAmmoRotationVal			= Quaternion.Euler(tailDir);
				}
				// Applies the last computed rotation every frame, so it holds when neither
				// threshold is passed.
				transform.rotation 				= (mAmmoRotationVal);	
				if(CameraMovement.pInstance.pIsAmmunitionOutOfRange )
				{
					
					// A viewport x above 1 means the ammo is past the right edge. Flight ends and
					// destruction follows after half a second.
					if( Camera.main != null && Camera.main.WorldToViewportPoint(mObjTransform.position).x > 1.0f){
						EmitAmmoParticles(false);
						mIsAmmoInFlight = false;
						_PrivateGO.GetComponent<PenguinWobble>().enabled = false;
						BeaversManager.pInstance.pIsAmmunitionDragged = false;
						Invoke("DestroyAmmo" , 0.5f);
					}
				}
			}
		}
		else if(mIsAmmoInFlight && (BeaversManager.pInstance._AmmoInFlight != this))
		{
			Vector2 positionPresTrail = new Vector2(mObjTransform.position.x,mObjTransform.position.y);
			
			if (Vector2.Distance(mPrevTrailPos, positionPresTrail) > mTrailGap)
			{
				
				Vector3		currPosition		= mPrevTrailPos;
				Vector3		nextPosition		= positionPresTrail;
				Vector3 	moveDirection 		= (nextPosition - currPosition).normalized;
				float		targetAngle			= Vector3.Angle(Vector3.up, moveDirection);
				
				targetAngle						= targetAngle-mInitialRotationOffset;
				Vector3		endAngle			= (Vector3.right * targetAngle + _AmmoOrientationOnFly);
				mAmmoRotationVal				= Quaternion.Euler(endAngle);
				DrawTrajectory();
			}
			
			Vector3 tailDir 					= positionPresTrail - mPrevTailPos;
			
			if (tailDir.magnitude > 0.05f)
			{
				mPrevTailPos					= positionPresTrail;
				float tailAngle					= Vector3.Angle(Vector3.up, tailDir );
				tailAngle						= tailAngle-mInitialRotationOffset;
				tailDir							= (Vector3.right * tailAngle + _AmmoOrientationOnFly);
				mAmmoRotationVal				= Quaternion.Euler(tailDir);
				
			}
			transform.rotation 					= (mAmmoRotationVal);	
			if(CameraMovement.pInstance.pIsAmmunitionOutOfRange )
			{
				if( Camera.main != null && Camera.main.WorldToViewportPoint(mObjTransform.position).x > 1.0f){
					EmitAmmoParticles(false);
					mIsAmmoInFlight = false;
					_PrivateGO.GetComponent<PenguinWobble>().enabled = false;
					Invoke("DestroyAmmo" , 0.5f);
				}
			}
		}
	}


	public virtual void OnCollisionEnter(Collision collision)
	{
		// If ammo hits anything within _CollisionCheckTime time, ignore it. Its a collision due to release from launcher
		if(Time.time-mTimeOnRelease < _CollisionCheckTime)
		{
			return;
		}
		// Every counted contact stops the particles, even one that does not end the flight.
		EmitAmmoParticles(false);
       // A DeathPlane contact destroys the ammo at once, whatever its flight state.
       if (!string.IsNullOrEmpty(collision.gameObject.tag) && collision.gameObject.tag == "DeathPlane")
        {
            DestroyAmmo();
            return;
        }
		
		if(mTrailRenderer != null)
		{
			mTrailRenderer.enabled = false;
		}
		
		// Only the first contact in flight runs this. It ends the flight, refocuses the camera and
		// asks the manager to check structures. Beehive ammo is left without destroy timers.
		if(mIsAmmoInFlight)
		{
			if(BeaversManager.pInstance._AmmoInFlight == this)
			{
				BeaversManager.pInstance.pIsAmmunitionDragged = false;
				CameraMovement.pInstance.GetFocusPos();
				BeaversManager.pInstance.pCheckStructureStatus = true;
			}
			
			mIsAmmoInFlight = false;
			_PrivateGO.GetComponent<PenguinWobble>().enabled = false;
			
			if(mAmmoAnimation.IsPlaying("Fly") || mAmmoAnimation.IsPlaying("FlySpin"))
				mAmmoAnimation.Stop();
			
			if(_AmmoType != AmmoType.BEEHIVE)
			{
				mIsDestroyTimerTriggered = true;
				mForceDestroyTimer		= _ForceDestroyTime;
			}
		}

		float 	collisionForce			= collision.impactForceSum.magnitude;
		// Only hits at or above the sound threshold count. A hit is low impact if the target has
		// no ObImpact or its damage stays under the limit. For example, damage 30 plus force 15 is
		// 45, below a limit of 50.
		if(collisionForce >= BeaversManager.pInstance._SoundTreshold)
		{
			if(_ImpactParticles != null)
			{
				PrParticleManager.pInstance.CreateParticle(_ImpactParticles, _ImpactParticlePriority, mObjTransform.position);
			}
			ObImpact targetImpact = collision.gameObject.GetComponent<ObImpact>();
			bool lowImpact 	= false;
			if(!targetImpact){
				lowImpact = true;	
			} else if(targetImpact.pCurrentDamage+collisionForce < targetImpact._MaxThresholdDamage){
				lowImpact = true;
			}
			
			SetAmmoHitStatus(lowImpact);
		 
			if(mAmmoHitFailed)
			{
				BeaversSoundManager.pInstance.PlayAmmoFail(_AmmoType);
			}
			else
			{
				BeaversSoundManager.pInstance.SetHappySndCounter();
			}
		}
		
		// Clears the latch so the next collision sets its own status. A status set by another
		// caller before this contact took priority over lowImpact.
		mIsAmmoHitStatusSet = false;
	}
	
	/// <summary>
	/// Ammo in flight ignores clicks. Mounted ammo starts a drag unless the enemies are cleared,
	/// and ammo elsewhere asks the manager for a swap.
	/// </summary>
	public void MouseDown()
	{
		if(mIsAmmoInFlight)
		{
			return;
		}
			
		if(mIsAmmoOnLaunchPos)
		{
			if(BeaversManager.pInstance.pIsEnemiesCleared == false)
			{
				if(!CameraMovement.pInstance.IsCamFocusOnBeaverPos())
				{
					CameraMovement.pInstance.ResetMouseBtn();
					CameraMovement.pInstance.SetCamFocusToBeaver();
				}
				
				BeaversManager.pInstance.pCurrLauncher.BeginTailStretch(CameraMovement.pInstance.GetScreenToWorldPos(Input.mousePosition));
				mIsAmmoDragged = true;
				BeaversManager.pInstance.OnAmmoDragged(true);
				mAmmoRigidBody.isKinematic        = true;
				BeaversManager.pInstance._AmmoInFlight            = this;

				AttachCamera();

				BeaversManager.pInstance.pHUD.SetState(KAUIState.NOT_INTERACTIVE);
			}
		}
		else
		{
			BeaversManager.pInstance.SwapAmmos(gameObject);
			mClicked++;
			if( mClicked >= _MinClicksHelpVo ){
				RandomHelpVO();
			}
		}
	}

	public void RandomHelpVO()
	{
		// The integer Range(1,100) yields 1 to 99, so values above 50 give a 49-in-99 chance.
		// Reaching _MaxClicksHelpVo forces the voice-over, and playing it resets the shared count.
		int rndm = Random.Range(1,100);
		if( mClicked >= _MaxClicksHelpVo ){
			rndm = 99;
		}
		if( rndm > 50 ){
			mClicked = 0;
			BeaversSoundManager.pInstance.PlayHelpAmmoVO(_AmmoType);
		}
	}
	
	void MouseUp()
	{
		if(mIsAmmoDragged)
		{
			// Distance from the zero position decides the outcome. At or below _CancelShotDistance
			// the tail is reset and the method returns before any physics. Above it, the ammo
			// fires.
			float		distance				= Vector3.Distance (mObjTransform.position, BeaversManager.pInstance.pCurrLauncher.pZeroAmmoPosition);

            BeaversManager.pInstance.pHUD.SetState(KAUIState.INTERACTIVE);

			if(distance <= BeaversManager.pInstance._CancelShotDistance)
			{
				BeaversManager.pInstance.OnAmmoDragged(false);
			}

			BeaversManager.pInstance.pCurrLauncher.PlayTailTensionSound( );

			if( distance > BeaversManager.pInstance._CancelShotDistance )
			{
				BeaversManager.pInstance.pCurrLauncher.EnableGhostTail( true, BeaversManager.pInstance.pCurrLauncher._TailEndGO.transform.position, BeaversManager.pInstance.pCurrLauncher._TailEndGO.transform.rotation );
			}

			Vector3 dropPos = BeaversManager.pInstance.pCurrLauncher._TailEndGO.transform.position;
			BeaversManager.pInstance.pCurrLauncher.ResetTail();
			BeaversManager.pInstance.pCurrLauncher.ResetLauncher(true);
			mNewTailPos		    			= new Vector3(0, 0, 0);
			mIsAmmoDragged 					= false;
			CalculatePlungerBending();
			BeaversManager.pInstance.pCurrLauncher.EndTailStretch(Vector3.zero);
			
			if(distance <= BeaversManager.pInstance._CancelShotDistance)
				return;
			
			mIsAmmoOnLaunchPos 				= false;
			mAmmoRigidBody.isKinematic      = false;
			
			
			// The impulse points from the tail end to the rotation centre. For example, a pull of
			// length 2 with correction factor 5 gives 10, a 0.5 speed power-up makes 15, and mass
			// 2 gives an impulse of 30, which is a velocity change of 15.
			mForceVector						= (BeaversManager.pInstance.pCurrLauncher._ZDCenterOfRotation).transform.position - dropPos;
			
			float	scaleVelocity  				= mForceVector.magnitude * BeaversManager.pInstance._VelocityCorrectionFactor;

			if(PowerupManager.pInstance != null && PowerupManager.pInstance.pIsSpeedIncreased)
			{
				scaleVelocity  				+= scaleVelocity * PowerupManager.pInstance._PowerupSpeed;
			}

			mForceVector						= Vector3.Normalize(mForceVector);
			float	force						= scaleVelocity*mAmmoRigidBody.mass;

			pAppliedForce				        = force*mForceVector;

            UtDebug.LogError(" ==== pAppliedForce:" + pAppliedForce + " Mag:"+ pAppliedForce.magnitude);
			mAmmoRigidBody.AddForce(pAppliedForce, ForceMode.Impulse);
			
			
			if( PowerupManager.pInstance.pIsSpeedIncreased )
			{
				BeaversManager.pInstance.pCurrLauncher.EnableSpeedBoastAnim(false);
				 SpeedIcreasedParticle();
			}
			mIsLaunched = true;
			mIsAmmoInFlight = true;
			BeaversManager.pInstance.ClearPrevTrajectory();
			DrawTrajectory();
			_PrivateGO.transform.rotation	= Quaternion.Euler(mAmmoInitAngle);
			BeaversSoundManager.pInstance.PlayAmmoLaunchSnd(_AmmoType);
			
			CameraMovement.pInstance.ResetOutOfRange();
			if(mTrailRenderer != null && _AmmoType != AmmoType.SQUIREL ){
				mTrailRenderer.enabled = true;
			}
			

			
			// If a stand reference exists, the manager receives the stand's object as the launched
			// body.
			GameObject launchedAmmoBodyRef =gameObject;
			if( mAlternateObjRef != null ){
				launchedAmmoBodyRef = mAlternateObjRef.gameObject;
			}
			
			BeaversManager.pInstance.AmmoLaunched(launchedAmmoBodyRef, gameObject);
			
			
			PenguinNPCManager.pInstance.PlayAnim(PenguinNPCManager.NPCs.PRIVATE, "Fly",WrapMode.Loop,0.5f);
			_PrivateGO.GetComponent<PenguinWobble>().enabled = true;
			
			// Clears the manager's private NPC slot, so the next MoveToLaunch finds nothing to
			// destroy and this penguin stays with the ammo.
			PenguinNPCManager.pInstance.SetNPC(PenguinNPCManager.NPCs.PRIVATE, (GameObject)null);
			
			EmitAmmoParticles(true);

			BeaversManager.pInstance._IsFirstAmmoLaunched = true;
			 
			 // Stamped at release, so contacts in the next _CollisionCheckTime seconds are
			 // ignored.
			 mTimeOnRelease = Time.time;
			 EnableCamera();
		}
	}
	
	
	void EmitAmmoParticles(bool emit)
	{
		// On the first emit, up to two emitter children are looked up and cached. Later calls only
		// toggle them.
		if(emit && mParticleObj == null)
		{
			GameObject penguinObject = _PrivateGO;
			Transform rootTransform = penguinObject.transform.Find(BeaversManager.pInstance._PrivateRootName+"/"+_RootName+"/"+_ParticleRootName);
			if(rootTransform != null)
			{
				mParticleObj = rootTransform.gameObject;
			}
			
			rootTransform = penguinObject.transform.Find(BeaversManager.pInstance._PrivateRootName+"/"+_RootName+"/"+_ParticleRootName2);
			if(rootTransform != null)
			{
				mParticleObj2 = rootTransform.gameObject;
			}
		}
		
		if(mParticleObj != null)
		{
			mParticleObj.GetComponent<ParticleEmitter>().emit = emit;
		}
		if(mParticleObj2 != null)
		{
			mParticleObj2.GetComponent<ParticleEmitter>().emit = emit;
		}
	}
	
	private Vector3 GetScreenToWorldPos(Vector3 position)
	{
		// Uses the ammo's depth in camera space, so the unprojected touch lies in the ammo's
		// plane.
		position.z				= Camera.main.transform.InverseTransformPoint(transform.position).z;
		return Camera.main.ScreenToWorldPoint(position);
	}
	
	public virtual void OnTapInFlight( Vector3 mouspos ){}

	private void DrawTrajectory()
	{
		// mPrevTrailPos follows the newest clone, which sets the spacing of the next marker in
		// LateUpdate.
		GameObject clone = InstantiateTrailObj(mTrailObj);
		mPrevTrailPos = new Vector2(clone.transform.position.x, clone.transform.position.y);
	}
	
	private GameObject InstantiateTrailObj(GameObject trailObj)
	{
		GameObject clone 					= Instantiate(trailObj) as GameObject;
		clone.transform.position	 		= gameObject.transform.position;
		// Clones are grouped under the manager's trajectory object, which ClearPrevTrajectory is
		// asked to empty at each launch.
		clone.transform.parent				= BeaversManager.pInstance.pTrajectoryObj.transform;
		return clone;
	}

	public void MoveToTargetPosition(Vector3 targetPos, Quaternion targetRot, bool isTowardLaunchPos)
	{
		if (mAmmoSwapTraj != null){
			if (gameObject != null){
				mAmmoSwapTraj.TriggerSwap(mObjTransform.position,  mObjTransform.rotation, targetPos, targetRot, gameObject, isTowardLaunchPos);
			}
		}
		// Clearing the flag stops Update from snapping to the marker while the swap path moves the
		// ammo.
		mIsAmmoOnLaunchPos = false;
	}
	
	/// <summary>
	/// Undoes SetAmmoOnLaunchStatus. It resets the blink colours, moves the root bone back under
	/// this object and restores its saved pose before destroying the penguin. If the bone were not
	/// moved first, it would be destroyed with the penguin.
	/// </summary>
	private void DeletePrivate()
	{
		BeaversManager.pInstance.pCurrLauncher.ResetLauncher(false);

		GameObject penguinObject = _PrivateGO;
		
		// Reset the material color before destroying
		for (int xMatIndex = 0; xMatIndex < mXDamageMaterial.Count; xMatIndex++)
		{
			mXDamageMaterial[xMatIndex].SetColor("_Color", _XDamageStartColor);
		}
		mXDamageMaterial.Clear();
		
		penguinObject.transform.parent	= null;
		penguinObject.transform.position= BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position;
		penguinObject.transform.rotation= BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.rotation;
		
		penguinObject.transform.Find(BeaversManager.pInstance._PrivateRootName+"/"+_RootName).parent = transform;
		
		mRootTranform.localPosition		= mRootLocalPos;
		mRootTranform.localRotation		= mRootLocalRot;
		
		// DestroyImmediate removes the penguin at once, so _PrivateGO and the restored bone are
		// settled before the idle animation plays.
		DestroyImmediate(penguinObject);
		
		_PrivateGO						= null;
		PlayAnim("Idle");
	}
	
	public void DestroyAmmo()
	{
		// Unity defers Destroy to the end of the frame, so mObjTransform stays usable for the
		// particle and visibility calls below.
		Destroy(gameObject);
        if (_DestroyParticle != null)
        {
            PrParticleManager.pInstance.CreateParticle(_DestroyParticle, _DestroyParticlePriority, mObjTransform.position);
        }

        if (mIsLaunched && (this == BeaversManager.pInstance._AmmoInFlight))
		{
			BeaversManager.pInstance.pIsAmmunitionDragged = false;
		}
		
		// The remaining count drops in both branches. With a stand reference, the stand is
		// destroyed too.
		if(mAlternateObjRef == null)
		{
			BeaversManager.pInstance.UpdateRemainingCount();
		}
		else
		{
			BeaversManager.pInstance.UpdateRemainingCount();
			Destroy(mAlternateObjRef.gameObject);
		}

		if (CameraMovement.pInstance.IsVisibleOnScreen(mObjTransform.position) )
		{
			BeaversSoundManager.pInstance.PlayAmmoDie();
		}
	
		BeaversManager.pInstance.AmmoDied();
		// The camera refocus countdown starts only while ammo remains.
		if(BeaversManager.pInstance.pAmmoRemaining > 0)
		{
			CameraMovement.pInstance.StartFocusCountDown();
		}
	}
	
	/// <summary>
	/// This method and SetRigidBodyValues store and restore the body's velocity through
	/// mSaveVelocity.
	/// </summary>
	private void SaveRigidBodyValues()
	{
		mSaveVelocity = mAmmoRigidBody.velocity;
	}
	
	private void SetRigidBodyValues()
	{
		mAmmoRigidBody.velocity = mSaveVelocity;
	}
	
	private void SyncWithLaunchPos()
	{
		if(BeaversManager.pInstance.pCurrLauncher._TailEndGO.transform != null)
			mObjTransform.position	= BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position;
	}
	
	public void PlayAnim(string animName)
	{
		
		if(mAmmoAnimation != null)
		{
			mAmmoAnimation.Stop();
			mAmmoAnimation.Play(animName);
			// Idle starts at a random offset so several ammo on their stands don't animate in
			// step.
			if(animName == "Idle")
				mAmmoAnimation[animName].normalizedTime = Random.Range(0,mAmmoAnimation[animName].length);
		}
	}
	
	public Collider GetAmmoCollider()
	{
		return mAmmoCollider;
	}
	
	/**
	 * \brief To obtain position of the ammo 
	 * 
	 * 
	 *\return Ammo position 
	 * 
	 */
	public Vector3 GetAmmoPos()
	{
		return mObjTransform.position;
	}
	
	public void SetAmmoHitStatus(bool isFailed)
	{
		// The first call wins until OnCollisionEnter clears the latch.
		if(mIsAmmoHitStatusSet)
			return;
		
		mAmmoHitFailed			= isFailed;
		mIsAmmoHitStatusSet		= true;
	}
	
	void MoveToIdlePosition()
	{
		// With a stand reference, the stand is reactivated and moves itself. Otherwise the penguin
		// is removed and the swap path carries the ammo back to its saved idle pose.
		if(mAlternateObjRef != null)
		{
			mAlternateObjRef.gameObject.SetActive(true);
			mAlternateObjRef.MoveToIdlePos();
		}
		else
		{
			DeletePrivate();
			MoveToTargetPosition(mIdlePos, mIdleRot, false);
		}
	}
	void MoveToLaunch()
	{
		// Spawns a fresh penguin at the marker, replaces any penguin the manager already holds,
		// and starts the swap toward the launcher. The pIsAmmoSwapping flag is cleared again by
		// SetAmmoOnLaunchStatus.
		BeaversManager.pInstance.pCurrLauncher.ResetLauncher(false);
		
		Object penguinObject = PenguinNPCManager.pInstance.GetRefObject( PenguinNPCManager.NPCs.PRIVATE );
		_PrivateGO	= Instantiate(penguinObject, BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position, BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.rotation) as GameObject;

		if( PenguinNPCManager.pInstance.GetNPC( PenguinNPCManager.NPCs.PRIVATE ) )
		{
			Destroy( PenguinNPCManager.pInstance.GetNPC( PenguinNPCManager.NPCs.PRIVATE ).gameObject );
		}

		PenguinNPCManager.pInstance.SetNPC( PenguinNPCManager.NPCs.PRIVATE, _PrivateGO );
		
		MoveToTargetPosition(BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position, BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.rotation, true);
		BeaversManager.pInstance.pIsAmmoSwapping = true;
	}
	
	void SetAmmoFloating(bool isEnable)
	{
		// Floating ammo gets the stand scale and stationary ammo the default scale. ObFloat is
		// toggled only if it is present.
		ObFloat	floatObj = gameObject.GetComponent("ObFloat") as ObFloat;
		if (isEnable)
		{
			transform.localScale = _AmmoScaleOnStand;
		}
		else
		{
			transform.localScale = _AmmoScaleDefault;
		}
		if(floatObj != null)
		{
			floatObj.enabled = isEnable;
		}
	}
	
	public void SetAlternateObjRef(AmmoStand altRef)
	{
		Debug.LogError("Should not be here");
		mAlternateObjRef = altRef;
	}
	
	public void SetAmmoOnLaunchStatus(bool ammoOnTail)
	{		
		// Mounting requires _PrivateGO, which MoveToLaunch creates. The root bone moves under the
		// penguin's private root, and the penguin's Animation becomes mAmmoAnimation, which
		// IsPlaying and OnCollisionEnter then rely on.
		mIsAmmoOnLaunchPos 			= ammoOnTail;
		BeaversManager.pInstance.pIsAmmoSwapping = false;
		SetAmmoFloating(!ammoOnTail);
		if(mIsAmmoOnLaunchPos)
		{	
			BeaversManager.pInstance.pAmmoOnTail = gameObject;
			BeaversManager.pInstance.pHUD.SetPowerupBtnsState(KAUIState.INTERACTIVE);

			GameObject penguinObject = _PrivateGO;
			mObjTransform.localEulerAngles			= (_AmmoOrientationOnFly);
			penguinObject.transform.parent 			= transform;
			transform.Find(_RootName).parent		= penguinObject.transform.Find(BeaversManager.pInstance._PrivateRootName);
			
			mAmmoAnimation					= penguinObject.GetComponent<Animation>();
			mAmmoAnimation.wrapMode			= WrapMode.Loop;
			penguinObject.transform.Find(
				BeaversManager.pInstance._PrivateRootName+"/"+_RootName).localRotation 	= Quaternion.Euler(Vector3.up * mAmmoLocalRotation);
			penguinObject.transform.Find(
				BeaversManager.pInstance._PrivateRootName+"/"+_RootName).localPosition	= Vector3.zero;
			// Captured after the penguin is parented, so MouseUp can restore this world rotation
			// at release.
			mAmmoInitAngle							= penguinObject.transform.rotation.eulerAngles;
			BeaversManager.pInstance.pCurrLauncher.pIsResetLaucher = true;

			BeaversManager.pInstance.pHUD.ShowAmmoHelp( true );
			
			BeaversManager.pInstance.pHUD.UpdateAmmoHelpInfo( _IconName, _AmmoDesc );
		}
	}
	
	public void UpdateAmmoScore()
	{
        BeaversManager.pInstance.UpdateScore(_AmmoLeftScore);
		// The score particles appear at the centre of the collider's bounds.
		BeaversManager.pInstance.InstantiateScoreParticles(_ScoreParticles, _AmmoLeftScore, mAmmoCollider.bounds.center);
	}
	
	void OnDestroy()
	{
		// Reading materials yields this renderer's own material instances. Destroying them here
		// frees them together with the ammo.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in renderers)
		{
			foreach(Material mat in rend.materials)
			{
				Destroy(mat);
			}
		}
	}
	
	public void SetExtraDamagePowerup()
	{
		// The dialog calls BuyDamagePowerupYes or BuyDamagePowerupNo by name on this gameObject.
		// When the don't-ask flag is set, the purchase goes ahead at once.
		if(!PowerupManager.pInstance.pDontAskDamagePowerup)
		{
			BeaversManager.pInstance.pHUD.ShowHUD(false);
			BeaversManager.ShowCheckboxGenericDB(PowerupManager.pInstance._DamagePowerupText.GetLocalizedString(), 
				"BuyDamagePowerupYes", "BuyDamagePowerupNo", gameObject);
		}
		else
			BuyDamagePowerupYes(true);
	}
	
	public void BuyDamagePowerupYes(bool isDontAskSet)
	{
		// The don't-ask flag can only be switched on here. Once true, it is left unchanged.
		if(!PowerupManager.pInstance.pDontAskDamagePowerup)
		{
			PowerupManager.pInstance.pDontAskDamagePowerup = isDontAskSet;
		}
		DestroyGenericDB();
		GameSettings.pInstance.RemoveGoldCoins(PowerupManager.pInstance._ExtraDamagePowerupCoins);

		AnalyticAgent.LogEvent("Buy", "id:" + "XDamage");
		
		mIsDamageIncreased 	= true;		

		// Increase damage
		
		// Store the materials that blink while the damage powerup is active
		mXDamageMaterial.Clear();
		
		// Collects every child material instance so Update can blink them while the power-up
		// lasts.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in renderers)
		{
			for(int matIndex = 0; matIndex < rend.materials.Length; matIndex++ )
			{
				mXDamageMaterial.Add(rend.materials[matIndex]);			
			}
		}
		
		GameObject particleInst = GameObject.Instantiate(PowerupManager.pInstance._PrtDamagePU,
			BeaversManager.pInstance.pCurrLauncher._AmmoMarketWithHeightGO.transform.position, BeaversManager.pInstance.pCurrLauncher._AmmoMarketWithHeightGO.transform.rotation) as GameObject;
		
		// Parenting the particle to the ammo makes it travel with the ammo.
		particleInst.transform.parent = mObjTransform.transform;
		mScaleAmmo = true;
		BeaversSoundManager.pInstance.PlayScaleAmmo();
		
		BeaversManager.pInstance.pHUD.SetDamagePowerupState(KAUIState.DISABLED);
		BeaversManager.pInstance.pHUD.ShowHUD(true);
	}
	
	public void BuyDamagePowerupNo(bool isDontAskSet)
	{
		if(!PowerupManager.pInstance.pDontAskDamagePowerup)
		{
			PowerupManager.pInstance.pDontAskDamagePowerup = isDontAskSet;
		}
		BeaversManager.pInstance.pHUD.SetDamagePowerupState(KAUIState.INTERACTIVE);		
		BeaversManager.pInstance.pHUD.ShowHUD(true);
		DestroyGenericDB();
	}
	
	public void DestroyGenericDB()
	{
		// Closing the dialog also resets the camera's mouse state and lifts the pause.
		BeaversManager.DestroyGenericDB();
		CameraMovement.pInstance.ResetMouseBtn();
		BeaversManager.pInstance.SetPauseStatus(false);
	}

	public void CalculatePlungerBending()
	{
	}
	
	protected bool IsPlaying(string animName)
	{
		// Requires mAmmoAnimation, which SetAmmoOnLaunchStatus assigns.
		return mAmmoAnimation.IsPlaying(animName);
	}
	
	private void OnApplicationPause(bool isPaused)
	{
		// Only a drag cut off by the pause is undone; an ammo in flight or waiting keeps its state.
		if(!isPaused && mIsAmmoDragged)
			ResetForNextLaunch();
	}
    /// <summary>
    /// Cancels a drag without firing and releases _AmmoInFlight. mIsAmmoOnLaunchPos stays set, so
    /// the ammo remains mounted. Speed power-up buttons return only if that power-up is not already
    /// active.
    /// </summary>
    void ResetForNextLaunch()
    {
        mIsAmmoDragged = false;
        BeaversManager.pInstance.pIsAmmunitionDragged = false;
        BeaversManager.pInstance.pCurrLauncher.ResetLauncher(false);
        BeaversManager.pInstance._AmmoInFlight = null;
        mNewTailPos = new Vector3(0, 0, 0);
        CalculatePlungerBending();

        if (!PowerupManager.pInstance.pIsSpeedIncreased)
        {
            BeaversManager.pInstance.pHUD.SetSpeedPowerupState(KAUIState.INTERACTIVE);
        }
        BeaversManager.pInstance.pHUD.SetDamagePowerupState(KAUIState.INTERACTIVE);
    }
	public void SpeedIcreasedParticle()
	{
		GameObject particleObj = PrParticleManager.pInstance.CreateParticle(BeaversManager.pInstance._SpeedIncreasedParticle, mRootTranform.position);
		// Parented so the particle follows the ammo.
		particleObj.transform.parent = transform;
	}
	private void AttachCamera()
	{
	}
	
	private void EnableCamera()
	{
		// Follows the HUD camera toggle, while ReleaseAmmoCamera forces the switch off.
		BeaversManager.pInstance.SwitchCamera(BeaversManager.pInstance.pHUD.pBtnSwitchCamera.IsChecked());
	}
	
	private void ReleaseAmmoCamera()
	{
		BeaversManager.pInstance.SwitchCamera(false);
	}
}
