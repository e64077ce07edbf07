/*
 * A projectile that switches to its flying form on the first Update in which it is flagged as in
 * flight. It plays Fly, reparents itself, and registers as the manager's ammo in flight. Its first
 * tap in flight gives a boost: it attaches a rocket particle, clears velocity and applies an
 * impulse along the previous heading, replaces the trail renderer with a speed-trail particle and
 * plays FlySpin. A collision removes the speed trail, and Update keeps the model facing along its
 * velocity.
 */
using UnityEngine; 

public class SquirrelAmmo : BeaverAmmunition
{
	public GameObject _RocketParticle; 
	public GameObject _FlySquirrelObj; 
	public GameObject _ReleaseParticles;
	public int _ReleaseParticlePriority;
	bool mIsTapped;
	GameObject mStandAmmoRef;
	bool mIsFlySet; 
	GameObject mSpeedTrail;
	public float _ForceOnDown = 80.0f; 
	public float _ForceOnUp = 100.0f;  
	
	public override void Start ()
	{
		base.Start(); 
		if (mStandAmmoRef != null)
		{
			mAmmoRigidBody.isKinematic = false;
		}
	}
	
	public override void Update ()
	{
		base.Update();  
		// mIsFlySet makes this switch happen only once.
		if (mIsAmmoInFlight && !mIsFlySet)
		{
			InstantiateFlySquirrel();
		} 
		
		if (pIsAmmoInFlight)
		{
			mObjTransform.LookAt(mObjTransform.position + mAmmoRigidBody.velocity.normalized);
		}
	}
	 
	public override void OnTapInFlight(Vector3 mouspos)
	{ 
		// The base handler runs on every tap, but the boost below happens only on the first one.
		base.OnTapInFlight (mouspos);
		
		if (!mIsTapped)
		{
			GameObject particle = PrParticleManager.pInstance.CreateParticle(_RocketParticle, 0, mObjTransform.position);
			if (particle != null)
			{
				particle.transform.rotation = mRootTranform.rotation; 
			 	particle.transform.parent = transform;
			}
			 
			Vector3 velDir = rigidbody.velocity.normalized; 
			rigidbody.velocity = Vector3.zero;
			float force = 0;
			// Example: moving upward gets the up impulse of 100; moving level or downward (y ≤ 0)
			// gets 80.
			if (velDir.y > 0)
			{
				force = _ForceOnUp; 
			}
			else
			{
				force = _ForceOnDown;
			}

			rigidbody.AddForce(velDir * force, ForceMode.Impulse); 
			mIsTapped = true;    
			BeaversSoundManager.pInstance.PlaySquirrelSpeedSnd();
			
			if (mTrailRenderer != null)
			{
				mTrailRenderer.enabled = false; 
			}
			StartTrail();
			PlayAnim("FlySpin");	
		}
	}
	
	void StartTrail()
	{
		if (_ReleaseParticles != null)
		{
			mSpeedTrail = PrParticleManager.pInstance.CreateParticle(_ReleaseParticles, _ReleaseParticlePriority, mObjTransform.position); 
			if (mSpeedTrail != null)
			{
				// The trail is parented to the squirrel so that it follows it in flight.
				mSpeedTrail.transform.parent = gameObject.transform;
			}
		}
	}
	 
	void InstantiateFlySquirrel()
	{ 
		PlayAnim("Fly");
		mStandAmmoRef = gameObject;
		mIsAmmoInFlight = true;
		mIsFlySet = true;
		mIsLaunched = true;
		gameObject.transform.parent = mObjTransform.parent;  
		BeaversManager.pInstance._AmmoInFlight = this;
	}
  
	void OnDestroy()
	{
		if (mStandAmmoRef != null)
		{
			Destroy(mStandAmmoRef);
		}
	}
	
	public override void OnCollisionEnter(Collision collision) 
	{
		base.OnCollisionEnter(collision);
	
		// The speed trail is removed on impact so it stops showing once the squirrel hits
		// something.
		if (mSpeedTrail != null)
		{
			Destroy(mSpeedTrail);
			mSpeedTrail = null;
		}
	}
}
