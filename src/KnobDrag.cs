/*
 * Turns touch input into rotation of a dial and reports which of four positions it settles on.
 * While a drag lasts, each drag event rotates the knob by the signed angle between successive
 * pointer headings. On release, the knob glides to 0, 90, 180 or 270 degrees, then bounces around
 * that angle and sends SelectedOption with the index to _MessageObject. Update runs the stages
 * through shared flags: the glide (mMovingToTarget) hands over to the bounce (mIsKnobBouncing).
 * When the UI forbids rotation, Update only plays the tutorial, driving the knob from an animated
 * finger position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class KnobDrag : MMOMonoBehaviour, ITouchCallback
{
	#region MEMBERS

	/// <summary>
	/// True from a touch or drag start on the dial until release; it gates UpdateKnob in OnDrag and
	/// the per-frame mouse sampling in Update.
	/// </summary>
	bool			mCanRotateKnob;
	
	Vector3			mInitHeading;
	Vector3			mCurHeading;
	
	/// <summary>
	/// Ring buffer of recent mouse positions: mMousePosCount is the next slot to write and wraps at
	/// mMousePosMaxCount, and mMousePosDirty marks slots not written since the last ResetMousePos.
	/// </summary>
	Vector3[] 		mPrevMousePos;
	bool[]			mMousePosDirty;
	int				mMousePosCount;
	int				mMousePosMaxCount = 5;
	
	/// <summary>
	/// Start divides 360 by this to get mMarkerAngle; Update plays the dial click whenever the z
	/// angle enters a new marker sector.
	/// </summary>
	float			mMarkersOnDial = 16; /// markers written on dial every 22.5 degree
	float			mMarkerAngle;	
	
	
	bool			mMovingToTarget;
	
	// for knob bounce
	bool			mIsKnobBouncing;
	/// <summary>
	/// Set when a move comes to rest, so the first bounce swing sends SelectedOption once and later
	/// swings do not.
	/// </summary>
	bool			mSendAnswerMsg;	
	
	/// <summary>
	/// Bounce swings: counts 1 and 2 go to the target plus or minus mBounceOffset with alternating
	/// sign, and count 3 uses direction 0 so the last swing ends exactly on the target.
	/// </summary>
	int				mBounceCount;
	/// <summary>
	/// Added to mBounceTimeParam per second, so each bounce swing lasts 1/20 = 0.05 s.
	/// </summary>
	float			mBounceRotSpeed = 20.0f;
	float			mBounceTimeParam;
	float			mBounceStartAngle;
	float			mBounceEndAngle;
	float			mBounceOffset = 1.0f;
	
	// for knob flick
	bool			mMoveOnFlick;
	/// <summary>
	/// Spin rate in degrees per second for UpdateKnobOnFlick; each frame it drops by
	/// mFlickForceDrag / mFlickForce times the frame time, so it decays faster as it slows.
	/// </summary>
	float			mFlickForce;
	float			mMinFlickSpeed = 150.0f;
	float			mMinFlickForce = 50.0f;
	float			mFlickForceFactor = 45.0f;
	/// <summary>
	/// Marker sector index from the previous click, compared in Update to play one click per sector
	/// crossed.
	/// </summary>
	int				mPrevPointer;
	float			mFlickForceDrag;
	float			mFlickForceDragFactor = 5000.0f;
	float			mMinFlickForceDrag = 5000.0f;
	float			mMinDragDistance = 50.0f;
	/// <summary>
	/// +1 or -1; it is the spin direction of a flick and also the sign of the first bounce
	/// overshoot.
	/// </summary>
	int				mFlickDirection;
	Vector2			mDragStartPos;
	
	/// <summary>
	/// Slerp parameter of the glide; once it reaches 1, the next UpdateKnobToTarget ends the glide
	/// and starts the bounce.
	/// </summary>
	float			mDialRotTimeParam = 1.0f;
	/// <summary>
	/// Base glide rate; CalcTargetAngle doubles it for targets under 95 degrees away, so a glide
	/// lasts 0.25 s instead of 0.5 s.
	/// </summary>
	float			mActualDialRotSpeed = 2.0f;
	
	
	UserHand mUserHand = new UserHand();

	Quaternion		mStartRotation;
	float			mDialRotSpeed;
	
	float			mTargetAngle;
	/// <summary>
	/// z angle read just before the last glide step, used to pick the direction of the first
	/// bounce.
	/// </summary>
	float			mTargetPrevAngle;
	/// <summary>
	/// 0 to 3; the option index sent in SelectedOption, with the target angle equal to 90 times it.
	/// </summary>
	int				mTargetIndex;
	
	public GameObject _MessageObject;
	Quaternion		mDefaultRotation ;
	Quaternion 		mDefualtRotationForTutorial;
	
	#endregion
	
	#region MONOBEHAVIOUR METHODS
	void Start()
	{
		// Captured before any input turns the knob; ResetKnob and the tutorial loop restore it.
		mDefaultRotation = gameObject.transform.rotation;
		mDefualtRotationForTutorial = Quaternion.identity;
		mCanRotateKnob = false;
		mPrevMousePos = new Vector3[mMousePosMaxCount];
		mMousePosDirty = new bool[mMousePosMaxCount];
		mMarkerAngle = 360.0f / mMarkersOnDial;
		mDialRotSpeed = mActualDialRotSpeed;		
		
		// Registers for touch callbacks; OnDestroy removes the registration so the manager does
		// not keep calling a destroyed component.
		TouchManager.AddListener(this, 5);
	}
	void OnDestroy()
	{
		TouchManager.RemoveListener(this);
	}
	void Update()
	{
		mUserHand.UpdateTouch();
		
		// Tutorial path: UpdateKnob follows the animated finger. If the angle lies between 70 and
		// 180 degrees and moved under 0.1 degrees this frame, the knob returns to
		// mDefaultRotation.
		if(!EquationatorManager.pInstance._UiEquationator.CanKnobRotate())
		{
			if(BeaversManager.pInstance.pShowEquationatorTut && EquationatorManager.pInstance._UiEquationator.pTutDialRotate)
			{
				float zRot = gameObject.transform.eulerAngles.z;
				UpdateKnob();
				if(gameObject.transform.eulerAngles.z>70)
				{
					if(gameObject.transform.eulerAngles.z<180)
					{
						if(Mathf.Abs(zRot-gameObject.transform.eulerAngles.z) <0.1f)
						{
							gameObject.transform.rotation = mDefaultRotation;
						}
					}
				}
			}
			return;
		}
			
		if(mCanRotateKnob)
			SaveMousePos();
		// The glide takes priority; its last frame sets mIsKnobBouncing, so the bounce starts on
		// the next frame.
		if(mMovingToTarget)
			UpdateKnobToTarget();
		else if(mIsKnobBouncing)
			UpdateKnobBounce();
		
		if(mMoveOnFlick || mMovingToTarget || mCanRotateKnob)
		{
			// Sector index, e.g. z = 50 gives 50 / 22.5 = 2; passing 67.5 degrees changes it to 3
			// and plays one click.
			int currentPointer = (int) (gameObject.transform.eulerAngles.z / mMarkerAngle);
			if(_MessageObject != null && currentPointer != mPrevPointer)
			{
				mPrevPointer = currentPointer;
				BeaversSoundManager.pInstance.PlaySndEqDialCutter();
			}			
		}
	}
	
	#endregion

	#region PUBLIC METHODS
	
	/// to reset dial at original angle
	public void ResetKnob(bool isHelpRound)
	{
		// Help rounds and the tutorial start at identity on non-EASY levels and reseed
		// mInitHeading from the knob's up vector for the tutorial drag. Every branch clears all
		// motion flags, so Update leaves the knob where it was placed.
		if(isHelpRound || BeaversManager.pInstance.pShowEquationatorTut)
		{
			if(EquationatorManager.pInstance._UiEquationator.pEquationDifficulty   != UiEquationator.Difficulty.EASY)
			{
				gameObject.transform.rotation = mDefualtRotationForTutorial;
				mInitHeading = gameObject.transform.up;
			}
			else
			{
				gameObject.transform.rotation = mDefaultRotation;
			}
		}
		else
		{
			gameObject.transform.rotation = mDefaultRotation;
		}
		mMovingToTarget = false;
		mMoveOnFlick = false;
		mIsKnobBouncing = false;
		mCanRotateKnob = false;
	}
	
	#endregion

	#region PRIVATE METHODS
	
	/// at starting drag calculate initial heading based on mouse input
	void SetKnobInitialHeading()
	{
		// Both headings are set equal, so the first UpdateKnob of a drag rotates by zero and the
		// knob does not jump to the pointer.
		Vector3 point = KAUIManager.pInstance.camera.ScreenToWorldPoint(Input.mousePosition);
		mCurHeading = (point - transform.position).normalized;
		mInitHeading = mCurHeading;
	}
	
	/// called every frame in OnDrag, calculate new mouse heading and rotate knob by angle differnce
	void UpdateKnob()
	{
		Vector3 point ;
		
		if(BeaversManager.pInstance.pShowEquationatorTut && EquationatorManager.pInstance._UiEquationator.pTutDialRotate)
		{
			point = KAUIManager.pInstance.camera.ScreenToWorldPoint(EquationatorManager.pInstance._UiEquationator.GetAnimFingerScreenPos());
		}
		else
		{
			point = KAUIManager.pInstance.camera.ScreenToWorldPoint(Input.mousePosition);
		}

		mCurHeading = (point - transform.position).normalized;
		
		// Vector3.Angle is unsigned, from 0 to 180; the z of the cross product gives the turn
		// direction. Example: from up (0,1,0) to left (-1,0,0), the cross product is (0,0,1), so
		// the angle is +90, and rotating +90 about z brings the knob's up to the left as well.
		float angle = Vector3.Angle(mInitHeading, mCurHeading);
		
		Vector3 cross = Vector3.Cross(mInitHeading, mCurHeading);
		
		float dot = Vector3.Dot(cross, Vector3.forward);
		
		if(dot < 0) angle *= -1.0f;
		
		transform.Rotate(Vector3.forward * angle);
		
		// Storing the heading means the next call applies only the new increment.
		mInitHeading = mCurHeading;
	}
	
	/// on tapping/ flicking knob moves to corresponding target, snap to nearest marker on knob
	void UpdateKnobToTarget()
	{
		if(mDialRotTimeParam < 1.0f)
		{
			// mTargetPrevAngle is read before this step's Slerp, so at the end of the glide it
			// holds the angle from one step earlier.
			mDialRotTimeParam += Time.deltaTime * mDialRotSpeed;
			mTargetPrevAngle = transform.eulerAngles.z;
			transform.rotation = Quaternion.Slerp(mStartRotation, Quaternion.Euler(Vector3.forward * mTargetAngle), mDialRotTimeParam);
		}
		else
		{
			UtDebug.Log("Stopped on Drag or Tap = " + mTargetIndex);
			mMovingToTarget = false;
			mIsKnobBouncing = true;
			mSendAnswerMsg = true;
			
			mBounceTimeParam = 0.0f;
			mBounceCount = 1;
			
			// The first bounce goes +1 if the last step was increasing or the difference exceeds
			// 10 degrees (for example, a wrap from 359.5 to target 0 gives -359.5); otherwise it
			// goes -1.
			float angleDiff = mTargetAngle - mTargetPrevAngle;
			
			if(Mathf.Abs(angleDiff) > 10.0f || angleDiff > 0)
			{
				mFlickDirection = 1;
			}
			else
			{
				mFlickDirection = -1;
			}
		}
	}
	/// <summary>
	/// Spins while the rate exceeds mMinFlickSpeed. Below that, it keeps creeping at 30 deg/s or
	/// more while within 5 degrees past a marker, then stops. If within 2 degrees of a multiple of
	/// 90 it snaps there, e.g. 179 gives quadNum 1 and 180 with index 2, and 91 gives a distance of
	/// 89 &gt; 88, so 90 with index 1. Otherwise the target stays at the current angle and
	/// mTargetIndex is left unchanged.
	/// </summary>
	void UpdateKnobOnFlick()
	{
		UtDebug.Log(mFlickForceDrag + "flickForce = " + mFlickForce);

		if(mFlickForce > mMinFlickSpeed)
		{
			transform.Rotate((Vector3.forward) * mFlickDirection * (mFlickForce) * Time.deltaTime);
			mFlickForce -= mFlickForceDrag * ( 1/mFlickForce) * Time.deltaTime;
		}
		else
		{
			float modAngle = transform.eulerAngles.z % mMarkerAngle;
			
			if(modAngle < 5.0f)
			{
				transform.Rotate((Vector3.forward) * mFlickDirection * mFlickForce * Time.deltaTime);
				mFlickForce -= mFlickForceDrag * ( 1/mFlickForce) * Time.deltaTime;
				if(mFlickForce < 30.0f)
				{
					mFlickForce =  30.0f;
				}
			}
			else
			{
				float curAngle = transform.eulerAngles.z;
				
				int quadNum = (int)(transform.eulerAngles.z)/90;

				int targetMultiplier = 0;
				
				bool shouldSnap = false;
				
				float threshold = 2.0f;///when to snap to nearest 90 degree
				
				if(Mathf.Abs(curAngle - (quadNum+1)*90) < threshold)
				{
					targetMultiplier = quadNum + 1;
					shouldSnap = true;
				}
				else if(Mathf.Abs(curAngle - (quadNum+1)*90) > (90-threshold))
				{
					targetMultiplier = quadNum ;
					shouldSnap = true;
				}
				if(shouldSnap)
				{
					mTargetIndex = targetMultiplier % 4;
					mTargetAngle = (targetMultiplier ) * 90;
				}
				else
				{
					mTargetAngle = curAngle; /// dont snap
				}
				
				UtDebug.Log("stopped on Flick currentAngle = " + curAngle);
				UtDebug.Log("stopped on Flick mTargetAngle = " + mTargetAngle);
				mMoveOnFlick = false;
				mIsKnobBouncing = true;
				mSendAnswerMsg = true;
				
				mBounceCount = 1;
				mBounceTimeParam = 0.0f;
			}
		}
	}
	
	
	/// called after snap knob, bounce around target angle to simulate knob collision, sends selected option when knob stops on a marker
	void UpdateKnobBounce()
	{
		// The start of each swing fixes its endpoints. The answer is sent only for multiples of
		// 90, e.g. a target of 180 gives 180 % 90 = 0 and sends, while a target of 137 gives 47
		// and sends nothing.
		if(mBounceTimeParam == 0)
		{
			mBounceStartAngle = transform.eulerAngles.z;
			mBounceEndAngle = mTargetAngle + mBounceOffset * mFlickDirection ;
			
			if(Mathf.Round(mTargetAngle % 90.0f) == 0 && mSendAnswerMsg)
			{
				mSendAnswerMsg = false;
				UtDebug.Log("selected option is = " + mTargetIndex);
				if(_MessageObject != null)
				{
					_MessageObject.SendMessage("SelectedOption" ,mTargetIndex.ToString() ,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		if(mBounceTimeParam  < 1.0f)
		{
			mBounceTimeParam += Time.deltaTime * mBounceRotSpeed;
			transform.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.forward * mBounceStartAngle),Quaternion.Euler(Vector3.forward * mBounceEndAngle), mBounceTimeParam );
		}
		else if(mBounceCount >2)
		{
			mIsKnobBouncing = false;
			UtDebug.Log("bounce back and set to = " + mTargetAngle % 90.0f);
			transform.rotation = Quaternion.Euler(Vector3.forward * mTargetAngle);
		}
		else
		{
			++mBounceCount;
			mFlickDirection *= -1;
			mBounceTimeParam = 0.0f;
			if(mBounceCount == 3)
			{
				mFlickDirection = 0;
			}
		}
		return ;
	}
	
	/// called on Tap or on Drag to get target angle, it will range from 0 to 270 in multiples of 90, mTargetIndex is direction Index based on direction and quadrant
	void CalcTargetAngle(Vector3 curDir)
	{
		// Converts the direction into 0 to 360 degrees from up, signed the same way as UpdateKnob,
		// then rounds to the nearest quadrant. For example, 50 gives quadNum 0 and, being over 45,
		// index 1 and 90 degrees; 320 gives quadNum 3 and, being over 315, index 4 % 4 = 0.
		float angle = Vector3.Angle(Vector3.up, curDir);
		
		Vector3 axisAngle = Vector3.Cross(Vector3.up, curDir);
		float dot = Vector3.Dot(axisAngle, Vector3.forward);
		
		if(dot < 0) angle = 360.0f - angle;

		int quadNum= (int)angle/90;
		
		if(angle > 90.0f * (quadNum+0.5f))
		{
			mTargetIndex = quadNum+1;
			mTargetIndex = mTargetIndex % 4;
		}
		else
			mTargetIndex = quadNum;
		
		mTargetAngle = (90.0f * mTargetIndex);///  0,90,180,270
		
		mStartRotation = transform.rotation;
			
		// Shortest angular distance, e.g. a target of 0 with the knob at 300 gives 300, which
		// becomes 60 and so the double speed.
		float dist = Mathf.Abs(mTargetAngle - transform.eulerAngles.z);
		if(dist >180)
		{
			dist = 360 - dist;
		}
		if(dist<95)
		{
			mDialRotSpeed = mActualDialRotSpeed * 2;
		}
		else
		{
			mDialRotSpeed = mActualDialRotSpeed;
		}
	}
	
	/// <summary>
	/// Aims the glide at the quadrant the pointer is in; within 5 degrees, a parameter of 1 skips
	/// the glide and goes straight to the bounce.
	/// </summary>
	void SetTappedTarget()
	{
		Vector3 point = KAUIManager.pInstance.camera.ScreenToWorldPoint(Input.mousePosition);
		Vector3 curDir = (point - transform.position).normalized;
		mMovingToTarget = true;
		mMoveOnFlick = false;
		
		CalcTargetAngle(curDir);
		
		if(Mathf.Abs(mTargetAngle - gameObject.transform.eulerAngles.z) < 5.0f)
		{
			mDialRotTimeParam = 1.0f;
		}
		else
		{
			mDialRotTimeParam = 0f;
		}
	}
		
	/// <summary>
	/// A release within mMinDragDistance (50 px) of the drag start counts as a tap on the pointer's
	/// direction; a longer drag glides to the quadrant nearest the knob's current up vector.
	/// </summary>
	void DragOrFlickDial(Vector2 inVecPosition, bool isFlicked)
	{
		Vector2 avgDist   = mUserHand.GetAvgDisplacements(0,mMousePosMaxCount);
		float avgDistMagnitude = avgDist.magnitude;
		UtDebug.Log("GetAvgDisplacements = "+avgDist);

		UtDebug.Log("magnitude = " + avgDistMagnitude);

		float dragDist = Vector2.Distance(inVecPosition, mDragStartPos);
		
		UtDebug.Log("OnDragEnd" + dragDist);
		
		if(dragDist < mMinDragDistance)
		{
			SetTappedTarget();
		}
		else
		{	
			mMovingToTarget = true;
			mMoveOnFlick = false;
			mDialRotTimeParam = 0f;
			CalcTargetAngle(transform.up);
		}
		
		// Ends the drag, stopping OnDrag rotation and the sampling in Update.
		mCanRotateKnob = false;

		return ;
	}
	
	/// save mouse position every frame while dragging
	void SaveMousePos()
	{
		mPrevMousePos[mMousePosCount] = Input.mousePosition; ///Not saving 'z' or pixels to world conversion 
		mMousePosDirty[mMousePosCount] = false;
		++mMousePosCount;
		// Wraps, so only the last mMousePosMaxCount samples are kept.
		if(mMousePosCount >= mMousePosMaxCount)
			mMousePosCount = 0;
	}
	
	void ResetMousePos()
	{
		mMousePosCount = 0;
		for(int i = 0; i < mMousePosMaxCount ; ++i)
			mMousePosDirty[i] = true;
	}
	
	/// average of the saved mouse positions
	Vector3 GetPrevAvgMousePos()
	{
		// Averages only written slots and returns the zero vector when none are written.
		int count = 0;
		Vector3 avgPos = new Vector3(0.0f, 0.0f, 0.0f);
		for(int i = 0; i < mMousePosMaxCount ; ++i)
		{
			if(mMousePosDirty[i] == false)
			{
				count++;
				avgPos += mPrevMousePos[i];
			}
		}
		if(count > 0)
			avgPos /= count;
		return avgPos;
	}
	
	// average displacement between consecutive saved mouse positions
	Vector3 GetAvgDisplacement()
	{
		
		Vector3 avgDisplacement = new Vector3(0.0f, 0.0f, 0.0f);
		int count = 0;
		// Sums differences between adjacent array slots whose later slot is written; after the
		// buffer wraps, slot order is not time order.
		for(int i = 1; i < mMousePosMaxCount ; ++i)
		{
			if(mMousePosDirty[i] == false)
			{
				count++;
				avgDisplacement += mPrevMousePos[i] - mPrevMousePos[i-1];
			}
		}
		
		avgDisplacement /= count;
		
		return avgDisplacement;
	}
	
	
	bool IsOnDial()
	{
		Vector3 point = KAUIManager.pInstance.camera.ScreenToWorldPoint(Input.mousePosition);
	
		// Checks x and y against the collider bounds only, with strict comparisons, so a point
		// exactly on an edge counts as off the dial.
		if(point.x > collider.bounds.min.x && point.x < collider.bounds.max.x && point.y > collider.bounds.min.y && point.y < collider.bounds.max.y)
			return true;
		return false;
	}
	#endregion

	#region  CALLBACK METHODS
	public void DisableSwipe(bool isDisable)
	{
		
	}
	
	/// <summary>
	/// Cancels any glide or bounce so the drag takes over from the current angle, and records the
	/// start position for the tap and drag distinction.
	/// </summary>
	public virtual void OnDragStart(Vector2 inVecPosition, int inFingerID)
	{
		UtDebug.Log("OnDragStart");

		/// if level is not loaded or not in play mode then consume event
		if( EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && IsOnDial())
		{
			mMoveOnFlick = false;
			mFlickDirection = 1;
			mDragStartPos = inVecPosition;
			mCanRotateKnob = true;
			
			SetKnobInitialHeading();
			mMovingToTarget = false;
			mIsKnobBouncing = false;
			SaveMousePos();
		}
		return;
	}
	
	public virtual void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
	{
		/// if level is not loaded or not in play mode then consume event
		if( EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && mCanRotateKnob)
		{
			UpdateKnob();
		}
		return;
	}
	
	/// <summary>
	/// Does nothing unless a drag began on the dial, since mCanRotateKnob is set only by
	/// OnDragStart or OnTouch.
	/// </summary>
	public virtual void OnDragEnd(Vector2 inVecPosition, int inFingerID)
	{
		/// if level is not loaded or not in play mode then consume event
		if( EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && mCanRotateKnob)
		{
			DragOrFlickDial(inVecPosition, false);
		}
			
		return;
	}
	
	protected IEnumerator ResetDrag()
	{
		yield return new WaitForSeconds(0.2f);
		
	}
	
	
	public virtual void OnFingerDown(int inFingerId, Vector2 inVecPosition)
	{
		return;
	}
	
	/// <summary>
	/// Takes the same release path as OnDragEnd, but also requires the pointer to still be over the
	/// dial.
	/// </summary>
	public virtual void OnFlick(int inFingerID,Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude)
	{
		UtDebug.Log(inDeltaPos + "flick on " + inMagnitude );
		
		/// if level is not loaded or not in play mode then consume event
		if( EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && IsOnDial() && mCanRotateKnob)
		{
			DragOrFlickDial(inVecPosition, true);
		}
	
		return;
	}
	
	public virtual void OnTap(int inFingerId, Vector2 inVecPosition)
	{
		UtDebug.Log("OnTap");
		
		/// if level is not loaded or not in play mode then consume event
		if(EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && IsOnDial() && !mMoveOnFlick && !mMovingToTarget)
		{
			SetTappedTarget();
		}
		return;
	}
	
	
	/// <summary>
	/// Like OnDragStart, but takes the start from Input.mousePosition and empties the sample buffer
	/// before the first sample.
	/// </summary>
	public virtual void OnTouch()
	{
		UtDebug.Log("OnTouch");
		
		if(EquationatorManager.pInstance._UiEquationator.CanKnobRotate() && IsOnDial())
		{
			mMoveOnFlick = false;
			mFlickDirection = 1;
			mDragStartPos = (Vector2)Input.mousePosition;
			mCanRotateKnob = true;
			
			SetKnobInitialHeading();
			mMovingToTarget = false;
			mIsKnobBouncing = false;
			ResetMousePos();
			SaveMousePos();
		}
		
		return;
	}

	
	public virtual void OnFingerUp(int inFingerID, Vector2 inVecPosition)
	{
		return;
	}
	
	#endregion




	public void OnZoom(bool inZoomIn, float inDist)
	{
	}

	public void OnRotate(bool inRight)
	{
	}

	public void OnGesture(string inGesture)
	{
	}
}
