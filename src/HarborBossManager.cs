/*
 * Runs a crane-and-ship boss fight. PickUpLog spawns a log under the claw, and DropLog releases it
 * with physics onto the boat. LogDeposited counts logs in the front and back containers, and the
 * back-minus-front difference picks a tilt angle. Update eases the ship toward that angle at a
 * fixed rate. When the difference reaches _LogDifference, the anchor animation plays and a static
 * flag is set. SinkShip plays the sink animation, stops the claw's float and, after a delay,
 * DestroyCrane removes the crane pieces. The static anchor flag and last-ammo reference are shared
 * with collision scripts through properties.
 */
using UnityEngine;

public class HarborBossManager : MonoBehaviour {
	public GameObject _Claw;
	public GameObject _WoodLog;
	public GameObject _Ship;
	public GameObject _AnchorCollision;
	public GameObject _CraneTarget;
	public GameObject _AnimObject;
	public int		_LogDifference = 5;
	public float	_DestroyCraneTimer = 1.0f;
	
	public float		_TweenTime = 1.2f;
	/// <summary>
	/// LogDeposited indexes this with the back-minus-front difference, which can reach
	/// _LogDifference - 1. It therefore needs at least _LogDifference entries; the defaults, five
	/// angles for a difference of 5, fit exactly.
	/// </summary>
	public float[] 	_TiltAngles = { 0.0f, -5.0f, -8.5f, -12.0f, -14.5f };
	public Transform	_BoatTransform;
	public float        _RotationSpeed = 3.5f;
	
	private bool	mIsRotating = false;
	private float	mEndAngle;
	private float	mCurrentAngle;
	private int		mNumLogsFront = 0;
	/// <summary>
	/// Starting at one back log gives an initial difference of 1, matching the tilt index Start
	/// applies.
	/// </summary>
	private int		mNumLogsBack = 1;
	private GameObject mWoodLog;
	private int		mTiltLevel;
	private Animation	mShipAnim;
	/// <summary>
	/// Static so other scripts can read it without a reference; Start resets it for each new boss.
	/// </summary>
	private static bool	mIsAnchorDropped;
	
	/// <summary>
	/// Static so collision scripts can ignore repeated hits from the same ammo object.
	/// </summary>
	private static BeaverAmmunition mLastAmmoDroppedLog = null;
	private ObImpact mImpact;
	
	private ObFloat		floatScript;
    
    public static bool pIsAnchorDropped 
    {
        get { return mIsAnchorDropped; }
    }
    
    public static BeaverAmmunition pLastAmmoDroppedLog 
    {
        set { mLastAmmoDroppedLog = value; }
		get { return mLastAmmoDroppedLog; }
    }
	
	// Use this for initialization
	void Start () {
		mShipAnim = _AnimObject.GetComponent<Animation>();
		mImpact = _CraneTarget.GetComponent<ObImpact>();

		mTiltLevel = 1;
		// Sets only the target; Update performs the actual rotation over the following frames.
		SetRotation(_TiltAngles[mTiltLevel]);
		// The pitch in degrees, from -180 to 180 as the tilt angles are given.
		mCurrentAngle = Mathf.Repeat(_Ship.transform.eulerAngles.x + 180.0f, 360.0f) - 180.0f;
		mIsAnchorDropped = false;
		
		floatScript = _Claw.GetComponent<ObFloat>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(mIsRotating && mCurrentAngle != mEndAngle)
		{
			// Steps the pitch toward the target. With speed 3.5 and deltaTime 0.02, that is 0.07
			// degrees a frame, so going from -5 to -8.5 takes about one second.
			mCurrentAngle += Mathf.Sign(mEndAngle - mCurrentAngle) * _RotationSpeed * Time.deltaTime;
			// Snaps to the target once it is within one step, so the angle cannot oscillate around
			// it.
			if(Mathf.Abs(mCurrentAngle - mEndAngle) < _RotationSpeed * Time.deltaTime)
			{
				mCurrentAngle = mEndAngle;
				UtDebug.Log("Stop rotating");
				mIsRotating = false;
			}
			
			// Writes all three Euler angles, fixing yaw at 270 and roll at 0.
			_Ship.transform.eulerAngles = new Vector3(mCurrentAngle, 270, 0);
		}
		
	}
	
	public void PickUpLog()
	{
		// Only one log is held at a time; a call while holding one does nothing.
		if(mWoodLog == null)
		{
			mWoodLog = (GameObject)Instantiate(_WoodLog, 
				_Claw.transform.position + new Vector3(1,-2,0), Quaternion.identity);
			mWoodLog.transform.localScale = Vector3.one;
			// Parenting to the claw makes the log follow it, and kinematic mode keeps physics from
			// pulling it loose.
			mWoodLog.transform.parent = _Claw.transform;
			mWoodLog.GetComponent<Rigidbody>().isKinematic = true;
		}
	}
	
	public void DropLog()
	{
		if(mWoodLog != null)
		{
			WoodLogThick script = (WoodLogThick)(mWoodLog.gameObject.GetComponent("WoodLogThick"));
			script.mLogCollided = false;
			script.mLogHit = false;
			// Re-enabling physics lets the log fall once it is unparented from the claw.
			mWoodLog.GetComponent<Rigidbody>().isKinematic = false;
			if (_BoatTransform != null)
				mWoodLog.transform.parent = _BoatTransform;
			else
				Debug.LogError("Boat Doesn't exist");
			// Pushes sideways at twice the claw's x velocity and upward by 10; Acceleration mode
			// ignores the log's mass.
			mWoodLog.GetComponent<Rigidbody>().AddForce(new Vector3(_Claw.GetComponent<Rigidbody>().velocity.x * 2, 10, 0), ForceMode.Acceleration);

			// Clearing the reference lets the next PickUpLog spawn a fresh log.
			mWoodLog = null;
		}
	}
	
	public void LogDeposited(ShipContainer container)
	{
		// After the anchor drops, deposits no longer change counts or tilt.
		if (mIsAnchorDropped)
				return;
		if(container == ShipContainer.FRONT)
		{
			mNumLogsFront++;
			mTiltLevel--;
		}
		else
		{
			mNumLogsBack++;
			mTiltLevel++;
		}
		
		// For example, 1 front and 3 back logs give a difference of 2, which targets -8.5 degrees.
		int diff = mNumLogsBack - mNumLogsFront;
		
		if(diff >= _LogDifference)
		{
			mIsAnchorDropped = true;
			mShipAnim.Play("Anchor");
		}
		else if(diff >= 0)
		{
			SetRotation(_TiltAngles[diff]);
		}
	}
	
	public void SinkShip()
	{
		mShipAnim.Play("Sink");
		BeaversSoundManager.pInstance.PlaySubMarineSink();
		// Invoke looks DestroyCrane up by name, so renaming that method breaks the delayed call.
		Invoke( "DestroyCrane",_DestroyCraneTimer);
		
		if (floatScript != null)
		{
			floatScript.enabled = false;
		}
		
	}
	
	void DestroyCrane()
	{
		// Without an ObImpact on the crane target, the claw and anchor collision stay active.
		if(mImpact != null)
		{
			mImpact.DestroyObj();
			_Claw.SetActive(false);
			_AnchorCollision.SetActive(false);
		}
	}
	
	void SetRotation(float angle)
	{
		mIsRotating = true;
		mEndAngle = angle;
	}
}
