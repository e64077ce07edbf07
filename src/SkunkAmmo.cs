/*
 * A launched projectile that the player can steer by tapping, up to a limit, while it is in flight
 * and has not yet hit anything. Each accepted tap stops it, turns it toward the tapped world
 * point, spawns release particles and plays a sound. FixedUpdate then pushes it toward that point
 * for a fixed time. A collision in flight ends the push and blocks further taps, and LateUpdate
 * keeps the model facing along its velocity.
 */
using UnityEngine; 

public class SkunkAmmo : BeaverAmmunition
{
	public GameObject _ReleaseParticles;
	public int _ReleaseParticlePriority;
	public float _ChangeForceOnTap = 50f; 
	public float _ForceApplyTime = 0.5f;
	public int _AllowedTapCount = 3; 
	private int mTapCounter;
	private float mTimer;
	private Vector3 mTargetLocation;
	private bool mHasCollided;
	private Vector3 mForceDirection;
	private bool mIsTapped;
	
	public override void Start () 
	{
		base.Start();
	} 
	 
	public override void Update () 
	{
		base.Update();	
	}  
	
	public override void LateUpdate ()
	{
		base.LateUpdate();

		if (pIsAmmoInFlight)
		{
			mObjTransform.LookAt(mObjTransform.position + mAmmoRigidBody.velocity.normalized);
		}
	}
	
	public void FixedUpdate()
	{
		if (mIsTapped)
		{	
			// The push repeats every physics step until mTimer reaches _ForceApplyTime, so with
			// the defaults a force of 50 is applied for half a second.
			mAmmoRigidBody.AddForce(mForceDirection * _ChangeForceOnTap, ForceMode.Force);
			mTimer += Time.fixedDeltaTime;
			
			if (mTimer >= _ForceApplyTime)
			{
				mIsTapped = false; 
			}
		}
	}
	
	public override void OnTapInFlight(Vector3 mouspos)
	{
		// With the default limit of 3, a fourth tap is ignored, and so is any tap after a
		// collision.
		if (pIsAmmoInFlight && !mHasCollided && mTapCounter < _AllowedTapCount)
		{
			mTapCounter ++;
			Vector3 touchPos = CameraMovement.pInstance.GetScreenToWorldPos(mouspos);
			mForceDirection = Vector3.Normalize(touchPos - transform.position);
			mObjTransform.LookAt(touchPos,Vector3.up);
			// Velocity is cleared so that the new heading comes only from the force FixedUpdate
			// applies.
			mAmmoRigidBody.velocity = Vector3.zero;
			InstantiateReleaseParticles();
			BeaversSoundManager.pInstance.PlaySkunkParticlesSnd();
			mIsTapped = true; 
			mTimer = 0;
		}
	}
	
	public override void OnCollisionEnter(Collision collision)
	{  
		// Contacts while the ammo sits on the launch position or plays Idle are ignored entirely,
		// so they never mark it as collided.
		if (mIsAmmoOnLaunchPos || animation.IsPlaying("Idle"))
		{
			return;
		}   
		base.OnCollisionEnter(collision);
		 
		if (pIsAmmoInFlight)
		{
			mHasCollided = true; 
			mTimer = 0; 
			mIsTapped = false; 
		} 
	} 
	 
	private void InstantiateReleaseParticles() 
	{
		if (_ReleaseParticles != null)
		{
			PrParticleManager.pInstance.CreateParticle(_ReleaseParticles, _ReleaseParticlePriority, mObjTransform.position); 
		}
	}
}
