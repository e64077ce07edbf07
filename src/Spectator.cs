/*
 * A crowd spectator that reacts to play. Start finds the head bone, the instanced placard material
 * and the placard's Animation, and adds the object to the manager's _MsgObjectList; OnDestroy
 * removes it again. While Idle plays, LateUpdate turns the head toward the ammo in flight, or
 * toward the launcher's rotation center if there is none. Scores choose a placard texture set and
 * an animation by threshold, and every non-Idle reaction queues Idle after it.
 */
using UnityEngine;
 
public class Spectator : MMOMonoBehaviour
{
	public string _HeadPath = "MainRoot/Root/HeadAim/Head"; 
	public string _CelebrateAnim;
	public GameObject _Placard; 
	public string _PlacardMaterialName = "DWCardSigns"; 
	public Texture[] _PositivePlacards;
	public Texture[] _NeutralPlacards;
	public Texture[] _NegativePlacards; 
	public int _PositiveScoreTreshold = 5000;
	public int _NeutralScoreTreshold = 1;
	public string _RewardAnimName;  
	public string _SadAnimName;  
	Transform mHead; 
	Material mPlacardMaterial;
	Animation mAnim;
	Animation mPlacardAnim;
	
	void Start ()
	{
		mHead = gameObject.transform.Find(_HeadPath);
		if (mHead == null)
		{
			UtDebug.LogError("Head not found!"); 
		}
		 
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		// Renderer.materials returns instanced copies whose names end in " (Instance)", so the
		// configured name is matched with that suffix appended.
		string placardMatName = _PlacardMaterialName + " (Instance)";
		 
		foreach(Renderer renderer in renderers)
		{
			for (int i = 0; i < renderer.materials.Length; i ++)
			{
				if (renderer.materials[i].name == placardMatName)
				{
					mPlacardMaterial = renderer.materials[i]; 
					break;
				}
			}
			 
			// Scanning stops at the first match, so only the first matching material found is
			// used.
			if(mPlacardMaterial)
			{  
				break;
			}
		}
		
		if (BeaversManager.pInstance != null)
		{
			BeaversManager.pInstance._MsgObjectList.Add(gameObject);
		} 
		
		if (_Placard != null)
		{
			mPlacardAnim = _Placard.GetComponent<Animation>();
		} 
		mAnim = animation;
	}

	void LateUpdate()
	{  
		// LateUpdate runs after animation is applied, so LookAt overrides the animated head pose;
		// it only does so while Idle plays, leaving reaction animations untouched.
		if (BeaversManager.pInstance == null || !mAnim.IsPlaying("Idle"))
		{
			return;
		}  
		
		if (BeaversManager.pInstance.pCurrLauncher._ZDCenterOfRotation != null 
			&& mHead != null)
		{
			if (BeaversManager.pInstance._AmmoInFlight != null)
			{
				mHead.LookAt(BeaversManager.pInstance._AmmoInFlight.transform);
			}
			else
			{
				mHead.LookAt(BeaversManager.pInstance.pCurrLauncher._ZDCenterOfRotation);
			}
		}
	}
	
	void StopAnim()
	{ 
		mAnim.Stop();
		if (mPlacardAnim != null)
		{
			mPlacardAnim.Stop();
		}
	}
	 
	void LevelReset()
	{ 
		mAnim.Play("Idle"); 
	} 
 
	void OnDestroy()
	{
		if (BeaversManager.pInstance != null)
		{
			BeaversManager.pInstance._MsgObjectList.Remove(gameObject);
		}   
	}
	
	void EnemiesCleared()
	{
		PlayAnim(_CelebrateAnim);
	} 
	
	void PointsScored(int score)
	{ 
		// Once all enemies are cleared, score reactions are skipped so they don't cut into the
		// celebration.
		if (BeaversManager.pInstance.pIsEnemiesCleared)
		{
			return;
		}
		 
		// With the defaults, 5000 or more is positive, 1 to 4999 is neutral, and 0 or less picks
		// sad or negative with equal chance.
		if (score >= _PositiveScoreTreshold)
		{
			PlayPositive();
		}
		else if (score >= _NeutralScoreTreshold)
		{ 
			PlayNeutral();
		}
		else
		{
			float randomVal = Random.Range(0.0f, 1.0f);
			if (randomVal < 0.5f)
				PlaySad();
			else
				PlayNegative();
		}
	} 
	 
	void PlayPositive()
	{
		// Nothing restarts if the reward animation is already playing, but the reward sound still
		// plays on every positive score.
		if (!string.IsNullOrEmpty(_RewardAnimName) && !mAnim.IsPlaying(_RewardAnimName))
		{
			ShowRandomPlacard(_PositivePlacards);
			PlayAnim(_RewardAnimName);
		}
		BeaversSoundManager.pInstance.PlayChimpReward();
	}

	void PlayNeutral()
	{
		if (!string.IsNullOrEmpty(_RewardAnimName) && !mAnim.IsPlaying(_RewardAnimName))
		{
			ShowRandomPlacard(_NeutralPlacards);
			PlayAnim(_RewardAnimName);
		}
	}
	
	void PlayNegative()
	{   
		if (!string.IsNullOrEmpty(_RewardAnimName) && !mAnim.IsPlaying(_RewardAnimName))
		{
			ShowRandomPlacard(_NegativePlacards);
			PlayAnim(_RewardAnimName);
		}
	}
	 
	void ShowRandomPlacard(Texture[] textures)
	{ 
		if (mPlacardMaterial != null 
			&& textures != null
			&& textures.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so the index always falls inside
			// the array.
			int randomIndex = Random.Range(0, textures.Length);
			mPlacardMaterial.SetTexture("_MainTex", textures[randomIndex]); 
		} 
	} 
	
	void PlaySad()
	{
		if (!string.IsNullOrEmpty(_SadAnimName))
		{
			PlayAnim(_SadAnimName);
		}
	}
	
	void PlayAnim(string animName)
	{
		mAnim.Play(animName); 
		// CompleteOthers starts Idle only after the current animation finishes, which returns the
		// spectator to Idle and to head tracking.
		if (animName != "Idle")
			mAnim.PlayQueued("Idle", QueueMode.CompleteOthers);
		
		if (mPlacardAnim != null)
		{
			mPlacardAnim.Play(animName);
			if (animName != "Idle")
				mPlacardAnim.PlayQueued("Idle", QueueMode.CompleteOthers);
		} 
	}
}
