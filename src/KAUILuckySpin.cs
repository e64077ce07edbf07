/*
 * Runs a prize wheel that the player drags to turn and releases to spin at a random, decaying
 * speed. Update drives each phase from shared flags: mIsLuckySpinDragged while the wheel is being
 * dragged, mIsSpinning while it turns, and mShowScore once the prize is shown. When the force runs
 * out, the final angle selects a sector. The coins are then added and today's date is saved. About
 * two seconds later DestroyBoard hides or removes the board and runs the completion callback.
 */
using UnityEngine;
using System;

public class KAUILuckySpin : KAUI 
{
	public	Transform		_DailySpin;
	public	AudioClip		_SpinSFX;
	public	LocaleString	_ScoreText;
	public	LocaleString	_ScoreZeroText = new LocaleString("Better Luck Next Time");
	public	int[]			_Scores = new int[]{5, 25, 0, 100, 10, 50};
	/// <summary>
	/// Holds the same prizes in mirrored order for counterclockwise spins: entry i equals
	/// _Scores[(6 - i) % 6], so index 1 gives 50 and index 4 gives 0.
	/// </summary>
	public	int[]			_RevScores = new int[]{5, 50, 10, 100, 0, 25};
	public OnSpinComplete	_SpinCompleteCallback;

	public delegate void OnSpinComplete();

	private	Vector3			mPrevFingerPos;
	private KAWidget		mBtnSpinMessage;
	private	KAWidget		mBtnClose;
	private	KAWidget		mBtnDailySpin;
	private	bool			mIsLuckySpinDragged = false;
	private	bool			mIsSpinning;
	private bool			mShowScore;
	private	DateTime		mPrevFrameTime;
	private	Quaternion		mInitialRotation;
	private	float			mPrevAngle;
	private	float			mSpinForce = 1000;
	private	float			mMinSpinForce = 700;
	private	float			mMaxSpinForce = 1500;
	private	int				mReverse = 1;
	private	float			mAngleRotated;
	/// <summary>
	/// Added to the rotated angle before the sector lookup; with six sectors of 60 degrees, it
	/// moves the boundaries by half a sector.
	/// </summary>
	private	float			mAngleOffset = 30;
	private	bool			mSpinShownInLevel;
	private	SnIChannel		mSpinPool = null;
	private static KAUILuckySpin mInstance = null;
	
	public bool		pSpinShownInLevel { set { mSpinShownInLevel = value; } }

	
	public static KAUILuckySpin		pInstance
	{
		get
		{
			return mInstance;	
		}
	}
	
	private void	ResetBoard()
	{
		mIsLuckySpinDragged = false;
		mIsSpinning = false;
		mShowScore = false;
		mSpinForce = 1000;
		mReverse = 1;
		mPrevAngle = 0;
		mAngleRotated = 0;
		mAngleOffset = 30;
		_DailySpin.rotation = mInitialRotation;
	}
	
	protected override void Start()
	{
		base.Start();
		mInstance = this;
		mInitialRotation = _DailySpin.rotation;
		mBtnDailySpin = FindItem("DailySpin");
		mBtnSpinMessage = FindItem("TxtMessage");
		mBtnClose = FindItem("BtnClose");
	}
	
	public override void OnPress(KAWidget item, bool inPressed)
    {
		if (item == mBtnDailySpin)
		{
			if (inPressed)
				MouseDown();
			else
			{	
				MouseUp();
				
				if (GameSettings.pInstance.pIsSFXOn)
				{
					mSpinPool = SnChannel.Play(_SpinSFX, "Spin_Pool", true);
					if (mSpinPool != null)
						mSpinPool.pLoop = true;
				}
			}
		}
	}

	/// <param name="item">
	/// A <see cref="KAWidget"/>
	/// </param>
	public override void OnClick(KAWidget item)
	{		
		base.OnClick(item);
		
		if (item == mBtnClose)
		{
			DestroyBoard();
		}
	}
	
	protected override void Update()
	{
		base.Update();	
		
		if (mIsSpinning)
			StartSpinning();
		
		if (mIsLuckySpinDragged)
		{
			Vector3		currFingerPos = new Vector3();
			bool		mouseUp = false;
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Touch		mouseTouch = Input.GetTouch(0);
				
				currFingerPos = mouseTouch.position;
				mouseUp = mouseTouch.phase == TouchPhase.Ended;
			}
			else
			{
				currFingerPos = Input.mousePosition;
				mouseUp = Input.GetMouseButtonUp(0);
			}
			
			if (mouseUp)
			{
				MouseUp();
				CameraMovement.pInstance.ResetMouseBtn();
			}
			else
				ControlSpinBoard(currFingerPos);	
		}
		
		if (mShowScore)
		{
			TimeSpan	tsInterval = DateTime.Now - mPrevFrameTime;
			
			// mPrevFrameTime was last set on the final turning frame, so the score stays up for
			// just over two seconds after the wheel stops.
			if (tsInterval.TotalSeconds > 2) //show the score for 2 seconds
				DestroyBoard();
		}
	}
	
	public void MouseDown()
	{
		mPrevFingerPos = Input.mousePosition;
		mIsLuckySpinDragged = true;
	}
	
	private void MouseUp()
	{
		// The guard turns a second release into a no-op once the spin has started, whether that
		// release comes from OnPress or from Update.
		if (mIsLuckySpinDragged == true)
		{
			mIsLuckySpinDragged = false;
			mIsSpinning = true;
			// The starting force is anywhere from 700 to 1500 degrees per second. Resetting
			// mPrevFrameTime keeps the first spin frame from using a stale interval.
			mSpinForce = UnityEngine.Random.Range(mMinSpinForce, mMaxSpinForce);
			mPrevFrameTime = DateTime.Now;
			
			mBtnClose.SetState(KAUIState.NOT_INTERACTIVE);
			SetState(KAUIState.DISABLED);
		}
	}
	
	public void StartSpinning()
	{
		if (mSpinForce > 0)
		{
			TimeSpan	tsInterval =  DateTime.Now - mPrevFrameTime;

			mPrevFrameTime = DateTime.Now;
			
			// Turns by elapsed seconds times force around the local z axis; for example, 0.02 s at
			// force 1000 turns 20 degrees.
			_DailySpin.Rotate(mReverse * Vector3.forward * (float)tsInterval.TotalSeconds * mSpinForce, Space.Self);	
			// Decay is per frame and grows as the force falls: at 1000 the force loses 8 per
			// frame, at 100 it loses 80, so the wheel stops sharply at the end.
			mSpinForce -= 8000.0f / mSpinForce; // {don't change it | Lucky Spin}
			
			float	angleRotated = 0;
			
			angleRotated = Quaternion.Angle ( _DailySpin.rotation, mInitialRotation );
			// Quaternion.Angle only returns 0 to 180, so a falling angle is read as the second
			// half-turn: going from 170 to 160 gives mAngleRotated 200.
			if ( angleRotated - mPrevAngle < 0 )
			{
				mAngleRotated = 360 - angleRotated ;
			}
			else
			{
				mAngleRotated = angleRotated ;
			}
			mPrevAngle = angleRotated;
		}
		else
		{
			float	reqAngle = mAngleRotated + mAngleOffset;
			
			if (reqAngle > 360)
				reqAngle -= 360;
			
			// For example, mAngleRotated 100 plus the offset 30 gives 130, and 130 / 60 is sector
			// 2, which pays _Scores[2] = 0 and shows the zero text.
			int		objectSectorNumber = (int)(reqAngle / ((float)360 / (float)_Scores.Length));
			int		score = 0;
			
			if (mReverse == -1)
				score = _RevScores[objectSectorNumber];
			else
				score = _Scores[objectSectorNumber];
			
			GameSettings.pInstance.AddGoldCoins(score);
			
			string		message;
			
			if (score == 0)
				message = _ScoreZeroText.GetLocalizedString();
			else
				message = _ScoreText.GetLocalizedString();
			
			mBtnSpinMessage.SetText(string.Format(message, score));
			mShowScore = true;
			
			mIsSpinning = false;
			
			mBtnClose.SetState(KAUIState.INTERACTIVE);
			
			string		today = DateTime.Today.ToString();
			
			GameSettings.pInstance.pPairData.SetValueAndSave("PREV_SPIN_DATE", today);
			
			if (mSpinPool != null)
			{
				mSpinPool.Stop();
			}
		}
	}
	
	public void DestroyBoard()
	{
		if (mSpinShownInLevel)
			SetVisibility(false);
		else
			KAUiIAP.pInstance.SetFreeGoldVisibility(true);
		
		KAUI.RemoveExclusive(this);
		_SpinCompleteCallback();
		
		Destroy((transform.root).gameObject);;
	}
	
	/// <param name="inputPos">
	/// A <see cref="Vector3"/>
	/// </param>
	public void ControlSpinBoard(Vector3 inputPos)
	{
		Vector2 movement1 = mPrevFingerPos;
		Vector2 movement2 = inputPos;
		
		Vector2 moveCenter = new Vector2(512 + _DailySpin.position.x, 384 + _DailySpin.position.y); 
		
		movement1 = movement1 - moveCenter;
		movement2 = movement2 - moveCenter;
		
		// Vector2.Angle is unsigned, so the z sign of the cross product of the two offsets decides
		// the direction; a zero angle leaves mReverse unchanged.
		float	angle = Vector2.Angle(movement2, movement1);
		
		// Finding cross product
		
		Vector3		cross = Vector3.Cross(movement2, movement1);
		
		if (cross.z > 0)      /*clockwise*/
			angle = -angle;
		
		if (angle < 0)
			mReverse = -1; //- counterclock direction
		else if (angle> 0)
			mReverse = 1; //+ clockwise direction
		
		if (!mShowScore)
			_DailySpin.Rotate(Vector3.forward * angle, Space.Self);
		
		mPrevFingerPos = inputPos;
	}
}
