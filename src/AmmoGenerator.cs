/*
 * Spawns a set of ammunition prefabs for BeaversManager, one after another. StartGenerateAmmos
 * stores the prefabs, idle positions and parent. If a head animation is assigned, it plays Shoot
 * and schedules the shoot particle, and Update spawns once Shoot is nearly finished. Otherwise it
 * spawns at once. Each GenerateAmmo places the next prefab at its idle position, plays a spawn
 * particle and the ammo's zap sound, then chains to the next one. After the last, it hands the
 * list to OnAmmosReady and disables itself. The chain only continues when isAllOnSameTime is true,
 * because ShootAmmo does nothing otherwise.
 */
using UnityEngine;
using System.Collections.Generic;


public class AmmoGenerator : MonoBehaviour {
	GameObject[] mAmmos = null;
	Vector3[] mIdlePositions = null;
	/// <summary>
	/// Index of the next prefab to spawn; it also selects that ammo's idle position.
	/// </summary>
	int mAmmoIndex = 0;
	
	Transform mAmmosParentTransfrom = null;
	GameObject mShotObject = null;
	float mShotTimer = 0;
	TweenPosition mPositionTweener = null;

	bool mIsAllOnSameTime = false;
	
	public float _ShootDuration = 0.25f;
	
	/// <summary>
	/// Cleared at each start; this same list object is passed to OnAmmosReady.
	/// </summary>
	List<GameObject> mGeneratedAmmos = new List<GameObject>();
	
	public GameObject _ShootParticles = null;
	public GameObject _AmmoSpawnParticles = null;
	
	public Animation _HeadAnimation = null;
	
	public Transform _ShootStartMarker = null;
	
	public float _ParticleDelay = 0;
	
	Quaternion mShooterInitRotation;
	
	// Use this for initialization
	void Awake ()
	{
		if(BeaversManager.pInstance != null)
		{
			BeaversManager.pInstance.SeGeneratorReference(this);
		}
		
		if(_HeadAnimation != null)
		{
			_HeadAnimation.Play("Idle");
		}
	}
	
	public void StartGenerateAmmos(Transform parent, GameObject[] ammos, Vector3[] idlePositions, bool isAllOnSameTime)
	{
		mGeneratedAmmos.Clear();
		mAmmoIndex = 0;
		mIsAllOnSameTime = isAllOnSameTime;
		mAmmos = ammos;
		mIdlePositions = idlePositions;
		mAmmosParentTransfrom = parent;
		
		if(_HeadAnimation != null)
		{
			// shoot head if present
			_HeadAnimation.Play("Shoot");
			// Enabled so that Update can watch the Shoot clip; GenerateAmmo disables the component
			// again after the last ammo.
			enabled = true;
			Invoke("PlayShootParticle", _ParticleDelay);
		}
		else
		{
			// if no head object present, shoot all immediately
			SpawnAmmos();
		}
	}
	
	void PlayShootParticle()
	{
		if(_ShootStartMarker != null)
		{
			PrParticleManager.pInstance.CreateParticle(_ShootParticles,_ShootStartMarker.position);
		}
	}
	
	void SpawnAmmos()
	{
		ShootAmmo();
	}
	
	void Update()
	{
		if(_HeadAnimation != null)
		{
			// Playing Idle stops Shoot, so this fires once per shot, after 95% of the clip has
			// played.
			if(_HeadAnimation.IsPlaying("Shoot") && _HeadAnimation["Shoot"].normalizedTime>0.95f)
			{
				_HeadAnimation.Play("Idle");
				SpawnAmmos();
			}
		}
	}
	
	void GenerateAmmo()
	{
		GameObject go = Instantiate(mAmmos[mAmmoIndex]) as GameObject;
		Vector3 pos = Vector3.zero;
		// If there are more prefabs than positions, the extras reuse the first position. For
		// example, with 5 prefabs and 3 positions, the 4th and 5th go to position 0.
		if(mAmmoIndex >= mIdlePositions.Length)
		{
			pos = mIdlePositions[0];
		}
		else
		{
			pos = mIdlePositions[mAmmoIndex];
		}
		go.transform.position = pos;
		go.transform.parent = mAmmosParentTransfrom;
		mGeneratedAmmos.Add(go);
		
		PrParticleManager.pInstance.CreateParticle(_AmmoSpawnParticles, pos);
		
		// Incremented before the completion check, so reaching mAmmos.Length means every prefab
		// has been spawned.
		mAmmoIndex++;
		
		BeaverAmmunition ammo = go.GetComponent<BeaverAmmunition>();
		if(ammo != null)
		{
			BeaversSoundManager.pInstance.PlayRayGunZap(ammo._AmmoType);
		}
		
		if(mAmmoIndex == mAmmos.Length)
		{
			BeaversManager.pInstance.OnAmmosReady(mGeneratedAmmos);
			Destroy(mShotObject);
			mShotObject = null;
			enabled = false;
		}
		else
		{
			ShootAmmo();
		}
	}
	
	void ShootAmmo()
	{
		if(mIsAllOnSameTime)
		{
			OnTargetReach();
		}
	}
	
	void OnTargetReach()
	{
		GenerateAmmo();
	}
}
