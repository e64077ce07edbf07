/*
 * Ammunition that, while in flight, releases up to _NumberOfSmallRabits small rabbits, one per
 * tap, and ignores collisions while it still rests on the launcher.
 */
using UnityEngine;

public class RabbitAmmo : BeaverAmmunition {
	
	private int mLaunchedRabbitNumber;
	
	//Rabbit Ammo properties ------
	public float		_LaunchInterval				= 0.5f;
	public float		_RabbitVelocityForLaunch	= 100.0f;
	public int			_NumberOfSmallRabits		= 3;
	public GameObject[]	_SmallRabbit;
	public GameObject[]	_SmallBackPackRAbbits;
	
	public Vector3 _SmallRabbitFirePos = new Vector3(0.0f, -0.5f, 0.0f);
	public Vector3 _SmallRabbitFireDirection = new Vector3(0.6f, -1.0f, 0.0f);
	//-----------------------------
	
	/// <summary>
	/// This function is called when  tap or click action detected on Ammunition when it is in flight.
	/// </summary>
	override public void OnTapInFlight(Vector3 mouspos)
	{	
		// The count also indexes the backpack rabbits, so it must stay below that array's length.
		if( pIsAmmoInFlight && mLaunchedRabbitNumber < _NumberOfSmallRabits )
		{
			LaunchRabbit(mLaunchedRabbitNumber);
			mLaunchedRabbitNumber++;
		}
	}
	
	#region RabbitAmmo
	/// <summary>
	/// Launchs the small rabbit.
	/// </summary>
	/// <param name='rabitIdxCount'>
	/// Index rabbit count.
	/// </param>
	void LaunchRabbit(int rabitIdxCount)
	{
		if (_SmallRabbit != null)
		{
			int idx = UnityEngine.Random.Range(0, _SmallRabbit.Length);
			
			// Unmerged on Backpack
			if( _SmallBackPackRAbbits != null && _SmallBackPackRAbbits[rabitIdxCount] != null)
            	_SmallBackPackRAbbits[rabitIdxCount].SetActive(false);
			
			// Spawned at the ammo's position plus the offset, in the resting orientation, and
			// under the ammo's parent rather than under the ammo itself.
			GameObject rabbit = (GameObject)GameObject.Instantiate(_SmallRabbit[idx], mObjTransform.position + _SmallRabbitFirePos, Quaternion.identity);
			rabbit.transform.localEulerAngles = _AmmoOrientationOnStand;
			rabbit.transform.parent = mObjTransform.parent;

			// Impulse divided by mass is the velocity change, so each rabbit gains
			// _SmallRabbitFireDirection times _RabbitVelocityForLaunch whatever its mass:
			// (60,-100,0) with the defaults.
			float force = _RabbitVelocityForLaunch * rabbit.GetComponent<Rigidbody>().mass;
			// Copies the ammo's constraints so the rabbit is limited on the same axes.
			rabbit.GetComponent<Rigidbody>().constraints = mAmmoRigidBody.constraints;
			rabbit.GetComponent<Rigidbody>().AddForce(_SmallRabbitFireDirection * force, ForceMode.Impulse);
			BeaversSoundManager.pInstance.PlayAmmoLaunchSnd(AmmoType.SMALL_RABBIT);
		}
	}
	#endregion
	
	public override void OnCollisionEnter( Collision collision )
	{
		// Contacts while on the launch position or during the Idle animation are not passed to the
		// base handling.
		if(mIsAmmoOnLaunchPos || animation.IsPlaying("Idle"))
		{
			return;
		}
		
		base.OnCollisionEnter(collision);
	}
}
