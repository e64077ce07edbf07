/*
 * Moves a singleton game camera between a beaver-side position and a structure-side position, and
 * zooms it toward a fully zoomed-out point; CamFocusPoint sets all three through
 * SetupFocusPositions. Update runs only once the level is loaded and unpaused. It places the
 * camera through InitCamPos and, after a shot, counts down to either settle back on the beavers or
 * run the level-end zoom. It also steps any settle movement, turns mouse or touch drags and flicks
 * into motion, and applies scroll-wheel and pinch zoom. FallowAmmunition is called from outside
 * with the ammo state, and pans and raises the camera after the projectile. Most shared state is
 * the two settle targets, the speed vector and a set of flags that the other members read and
 * clear.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    /*Objects & transforms*/
    private Transform mCamTransform;

    /*Camera pos to get Focus on Beaver or Structure*/
    private Vector3 mCamPosToFocusBeaver;
    /// <summary>
    /// These are the current settle targets for the two sides; InitCamPos resets them to the
    /// zoom-in foci, and SetZoomLevel slides them toward or away from mZoomOutFocus as the zoom
    /// changes.
    /// </summary>
    private Vector3 mCamPosToFocusStructure;

    /*Focus positions to Beavers and structure*/
    Vector3 mZoomInBeaverFocus;
    Vector3 mZoomInStructureFocus;
    /// <summary>
    /// This is the fully zoomed-out position; its x also decides whether a finished settle move
    /// snaps to the beaver side or the structure side.
    /// </summary>
    Vector3 mZoomOutFocus;

	/*flags to know status*/
	/*1. to know whether the FocusTime count has started*/
	private bool mIsInitialFocusSetting = false;
    /// <summary>
    /// Maximum height above mZoomOutFocus.y that the camera may climb while following rising ammo.
    /// </summary>
    public float _CamMaxYPos = 15.0f;

    public float _FocusBackTime = 2.0f;
    public float _CamMoveAwayRate = 5.0f;

    private bool mIsCamPosSet = false;
    private bool mIsMouseLeftBtnDown = false;
    private bool mTriggerCamMove = false;
    /// <summary>
    /// Last sampled pointer x during a drag; 0 means no sample yet, so the first frame of a drag
    /// only records a position.
    /// </summary>
    private float mPrevMousePos = 0.0f;
    /// <summary>
    /// Seconds the button has been held; it is compared with _MouseDownTime to tell a direct drag
    /// from a flick.
    /// </summary>
    private float mMouseDownTimer = 0.0f;
    private bool mIsTowardBeavers;
    private float mMouseDownPos = 0.0f;
    private float mMouseUpPos = 0.0f;
    public float _ThresholdMouseDragSpeed = 2.0f;
    public float _SettleCheckDist = 0.25f;
    private bool mCountDownFocusTime = false;
	private float mCounter = 0.0f;

    public float _AmmoXPosInViewPort = 0.5f;
    public float _AmmoMaxYPosInViewPort = 0.97f;

    private Camera mCamera;
    /// <summary>
    /// True when the camera is fully zoomed out; both settle targets then equal mZoomOutFocus and
    /// only zooming in is accepted.
    /// </summary>
    private bool mIsCamAtMid;
    /// <summary>
    /// Settle speed as of the current frame, kept so SetPrevCamSpeed can resume it.
    /// </summary>
    private Vector3 mSaveCamSpeed;
    private bool mIsInputAvailable;
    private Vector3 mInputPos;
    private float mPrevFingersDist;
    /// <summary>
    /// Reference point between the two zoom-in foci, set by GetFocusPos; the zoom percentage is
    /// measured against it.
    /// </summary>
    private Vector3 mCamFocusPos;
    private float mInitZoomPercentage;
    /// <summary>
    /// Reads 0 at mCamFocusPos, 100 at mZoomOutFocus, and goes negative when the camera moves past
    /// the focus point.
    /// </summary>
    private float mCamZoomOutPercentage;
    /// <summary>
    /// Set when a zoom happens while ammo is dragged, so FallowAmmunition skips one frame of
    /// following.
    /// </summary>
    private bool mIsZooming;

    public float _ScrollSpeedMultiplier = 25.0f;
    public float _HorizantalFOV = 38.0f;
    public float _MinSpeed = 0.1f;
    public float _MaxScrollSpeed = 10.0f;

    /// <summary>
    /// Angle in the x–z plane, seen from mZoomOutFocus, between the two zoom-in foci;
    /// CalculateAngle sets it.
    /// </summary>
    private float mMaxAngle;
    public bool pTriggerCamMove {
        get { return mTriggerCamMove; }
        set { this.mTriggerCamMove = value; }
    }
    public bool  pCountDownInitFocusTime {
        get {return mCountDownFocusTime;}
    }

	public float _MouseDownTime; 
    public float _SettleSpeed;
    public Vector3 _BeaverFocusOffset;

	/*singleton*/
	private static CameraMovement mInstance;
	/*Public methods*/
	public static CameraMovement pInstance {
		get { return mInstance; }
	}
	private Vector3 mCamTransSpeed;
	public Vector3 pCamTransSpeed {
		get {return mCamTransSpeed;}
	}
	private float mPeakOfLevel;
	public float pPeakOfLevel {
		get {return mPeakOfLevel;}
		set {mPeakOfLevel = value;}
	}
	private bool mIsAmmunitionOutOfRange;
	public bool pIsAmmunitionOutOfRange {
		get {return mIsAmmunitionOutOfRange;}
		set {mIsAmmunitionOutOfRange = value;}
	}
    private bool mIsCamInUserControl = false;
    public bool pIsCamInUserControl {
        get { return mIsCamInUserControl; }
    }

    /// <summary>
    /// mbZoomIn marks a level-end zoom-in that is pending or running, and mbZoomInCompleted marks
    /// one that finished or was cut short.
    /// </summary>
    private bool mbZoomIn = false;
    private bool mbZoomInCompleted = false;

    private Vector3 mZoomInitPos;
    private Vector3 mZoomInPos = Vector3.zero;

    public float _ZoomTime = 2.0f;
    private float mCurrZoomTime;
	// Use this for initialization	
    void Awake() 
	{
		// The most recent instance to wake becomes pInstance, and CamFocusPoint reaches this
		// object through it.
		mInstance = this;
		mCamTransform = gameObject.transform;
        mCamera = GetComponent<Camera>();
        SetFOV();
        DontDestroyOnLoad(gameObject);
        GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}

    public bool pIsCamLevelEndZoomingDone
    {
        // Reports false outside level end, even if an earlier zoom completed.
        get { return BeaversManager.pInstance.pIsLevelEnd ? mbZoomInCompleted : false; }
    }

	void Update() 
	{
		// Nothing runs before a BeaversManager exists, before its level is loaded, or while the
		// game is paused.
		if (BeaversManager.pInstance == null)
			return;

		if (!BeaversManager.pInstance.pIsLevelLoaded)
			return;
		
        if (BeaversManager.pInstance.pIsGamePaused)
            return;
        
        // The first active frame after start or after Reset places the camera at the structure
        // focus and starts the focus countdown.
        if (!mIsCamPosSet)
        {
            InitCamPos();
            // Zeroes all input axes for the rest of this frame, so the scroll value read below is
            // 0 on the placement frame.
            Input.ResetInputAxes();
        }

        // Each frame adds delta time to the counter; dragging ammo cancels the countdown through
        // ResetFocusTime.
        if (mCountDownFocusTime)
        {
            mCounter += Time.deltaTime;
            if (BeaversManager.pInstance.pIsAmmunitionDragged)
            {
                ResetFocusTime();
            }
            // Once _FocusBackTime seconds have passed and the structure is stable, the camera
            // either starts the level-end zoom or settles back on the beavers; with 2 s, this
            // fires on the first frame the counter reaches 2.
            if (mCounter >= _FocusBackTime && BeaversManager.pInstance.pIsStructureStable)
            {
				// to zoom in onto Beavers/Structure
				if(mbZoomIn)
				{
			 	    UtDebug.Log(" CameraMovement::Update Before SetCamFocusToStructure"+Time.time);
					mCounter = 0.0f;
                    // A lost level ends the zoom on the spot and marks it complete without moving
                    // the camera.
                    if (BeaversManager.pInstance.IsLevelLost())
                    {
                        mbZoomIn = false;
                        mTriggerCamMove = false;
                        mCountDownFocusTime = false;
                        mbZoomInCompleted = true;
                    }
                    else
                    {
                        LerpCamTo(BeaversManager.pInstance.IsLevelLost() ? mZoomInStructureFocus : mZoomInBeaverFocus );
                    }
				}
				else // Regular Beaver focus
				{
			 	    UtDebug.Log(" CameraMovement::Update Before SetCamFocusToBeaver"+Time.time);
                    mCounter = 0.0f;
                    SetCamFocusToBeaver();
				}
            }
        }
		
		// The level-end zoom runs while mbZoomIn is set at level end with the countdown off, as
		// LerpCamTo leaves it; any touch or held button ends it, though this frame's step is still
		// applied.
		if(mbZoomIn && BeaversManager.pInstance.pIsLevelEnd && !mCountDownFocusTime)
		{
            if (Input.touchCount>0 || Input.GetMouseButton(0))
            {
                mbZoomIn = false;
                mbZoomInCompleted = true;
            }

            // Progress is clamped, so with _ZoomTime 2 the Slerp factor is 0.5 after one second
            // and exactly 1 on the last frame.
            mCurrZoomTime += Time.deltaTime;
            if (mCurrZoomTime > _ZoomTime)
                mCurrZoomTime = _ZoomTime;

            mCamTransform.position = Vector3.Slerp(mZoomInitPos, mZoomInPos, mCurrZoomTime / _ZoomTime);
            if (mCurrZoomTime >= _ZoomTime)
            {
                mbZoomIn = false;
                mbZoomInCompleted = true;
            }
            // to update percentage when zooming-in happens
            SetZoomOutPercentage();
			if(mTriggerCamMove)
			{
				Debug.LogError("EROOOR in CAMERA ZOOMING ... ");
			}
		}
		
		// The speed is saved before stepping so SetPrevCamSpeed can resume it;
		// CheckSettlePointReached zeroes the speed axis by axis and ends the move once all axes
		// are zero.
		if (mTriggerCamMove) 
		{
			mSaveCamSpeed = mCamTransSpeed;
            TranslateCam();
            mTriggerCamMove = !CheckSettlePointReached();
            if (!mTriggerCamMove)
            {
				// When the move ends, the camera snaps to the settle target on its side of
				// mZoomOutFocus.x and the zoom reference follows; arriving on the beaver side also
				// clears the ammo out-of-range flag.
				if(mCamTransform.position.x < mZoomOutFocus.x)
				{
					mCamTransform.position = mCamPosToFocusBeaver;
					mCamFocusPos = mZoomInBeaverFocus;
					ResetOutOfRange();
				}
				else
				{
					mCamTransform.position = mCamPosToFocusStructure;
					mCamFocusPos = mZoomInStructureFocus;
				}
				// Cleared so SetPrevCamSpeed cannot resume a move that has finished.
				mSaveCamSpeed = Vector3.zero;
            }
        }

        // The camera tracks a held drag directly, except while ammo is dragged, enemies are
        // cleared or the level-end HUD shows.
        if (!BeaversManager.pInstance.pIsAmmunitionDragged && mIsMouseLeftBtnDown &&
            !BeaversManager.pInstance.pIsEnemiesCleared && 
            !BeaversManager.pInstance.pHUD.IsLevelEndVisible()) // when ammo is dragged camera should not move
        {
            mInputPos = Input.mousePosition;
            float newMousePos = mInputPos.x;
            // Pointer movement in pixels is scaled by 5 to get the speed; a 4-pixel step gives 20.
            float drDist = 5.0f;
            if (mPrevMousePos != 0.0f)
            {
                float mouseDrag = (mPrevMousePos - newMousePos) * drDist;
                // A frame with no pointer movement resets the sample to 0. If a settle or fling
                // move is running, it also stops the camera in place and recomputes the focus
                // reference from there.
                if (mouseDrag == 0.0f)
                {
                    newMousePos = 0.0f;
                    if (mTriggerCamMove)
                    {
                        mCamTransSpeed = Vector3.zero;
                        OnCameraStops(true);
                        mTriggerCamMove = false;
                        mbZoomIn = false;
                        mbZoomInCompleted = false;
                        mCamFocusPos = mCamTransform.position;
                        GetFocusPos();
                    }
                }
                else
                {
                    // The camera follows the pointer only after the button has been held longer
                    // than _MouseDownTime; a drag toward higher x heads for the beaver side, which
                    // lies at lower x.
                    if (mMouseDownTimer > _MouseDownTime)
                    {
                        mIsTowardBeavers = (mPrevMousePos - newMousePos) < 0 ? true : false;
                        SetCamSpeed(Mathf.Abs(mouseDrag));
                        Vector3 tranPos = mCamTransform.position;
                        // The step is taken only if the camera hasn't already reached the limit on
                        // that side, and any overshoot snaps back to the settle target.
                        if((!mIsTowardBeavers && tranPos.x <= mCamPosToFocusStructure.x) ||
                            (mIsTowardBeavers && tranPos.x >= mCamPosToFocusBeaver.x))
                        {
                            TranslateCam();
                            tranPos = mCamTransform.position;
                            if (tranPos.x  < mCamPosToFocusBeaver.x)
                            {
                                mCamTransform.position = mCamPosToFocusBeaver;
                            }
                            else if (tranPos.x > mCamPosToFocusStructure.x)
                            {
                                mCamTransform.position = mCamPosToFocusStructure;
                            }
                            GetFocusPos();
                        }
                    }
                }
            }
            mPrevMousePos = newMousePos;
            mMouseDownTimer += Time.deltaTime;
        }

        // Press and release edges are ignored for the first two frames after the level loads.
        if ((Time.frameCount-BeaversManager.pInstance.pLevelLoadedFrame)>2)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                bool validPress=true;
                // On mobile, edges with more than one finger down are dropped so a pinch doesn't
                // count as a drag; presses inside the launcher's touch area are dropped too.
                if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if(Input.touchCount>1)
					{
						validPress=false;		
					}
                }
                if(BeaversManager.pInstance!=null && BeaversManager.pInstance.pCurrLauncher!=null)
                {
                    if(BeaversManager.pInstance.pCurrLauncher.isInsideLauncherTouchArea(GetScreenToWorldPos(Input.mousePosition)))
                    {
                        validPress=false;
                    }
                }
                if (validPress)
                {
					// GetMouseButton tells a press from a release here: it is true on a down edge
					// and false on an up edge.
					mIsMouseLeftBtnDown = Input.GetMouseButton(0);
					SetInputStatus(true, Input.mousePosition);
				}
            }
        }
		
		// A press stores the start x, stops the focus countdown and marks user control; a release
		// compares the start x with the end x.
		if (!BeaversManager.pInstance.pIsAmmunitionDragged && mIsInputAvailable && !mIsCamAtMid &&
            mIsCamPosSet && !BeaversManager.pInstance.pIsEnemiesCleared &&
            !BeaversManager.pInstance.pHUD.IsLevelEndVisible() ) // when ammo is dragged camera should not move
        {
            if (mIsMouseLeftBtnDown)
            {
                mMouseDownPos = mInputPos.x;
                ResetFocusTime();
                mIsCamInUserControl = true;
            }
            else
            {
                mIsCamInUserControl = false;
                mPrevMousePos = 0.0f;
                mMouseUpPos = mInputPos.x;
                // A release counts as a flick only if the button was held less than _MouseDownTime
                // and the resulting x speed exceeds _ThresholdMouseDragSpeed in either direction;
                // the speed's size is about the drag distance in pixels, so a 120-pixel flick
                // gives about 120.
                if (mMouseDownPos != mMouseUpPos && mMouseDownPos != 0.0f)
                {
                    float mouseDrag = mMouseDownPos - mMouseUpPos;
                    mIsTowardBeavers = mouseDrag < 0 ? true : false;
                    SetCamSpeed(Mathf.Abs(mouseDrag));
                    if (mMouseDownTimer < _MouseDownTime)
                    {
                        if (mCamTransSpeed.x > _ThresholdMouseDragSpeed || 
                            mCamTransSpeed.x < -_ThresholdMouseDragSpeed)
                        {
                            mTriggerCamMove = true;   
                        }
                    }
                }
                mMouseDownTimer = 0.0f;
            }
        }
		
		// The scroll axis value is scaled by _ScrollSpeedMultiplier, then capped at
		// ±_MaxScrollSpeed inside SetZoomLevel.
		float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (IsZoomingAllowed(scroll))
        {
            SetZoomLevel(scroll * _ScrollSpeedMultiplier, false);
        }
		
		// zooming feature with two fingers
        if (Input.touchCount == 2) 
		{
            // Pinch zoom works from the change in finger distance; resetting mPrevFingersDist to 0
            // whenever there aren't exactly two touches makes the next pinch start fresh.
            Zoom();
        }
		else if(mPrevFingersDist != 0.0f)
		{
			mPrevFingersDist = 0.0f;	
		}
		
        // The recorded input edge is used up once per frame.
        if (mIsInputAvailable)
        {
            SetInputStatus(false, Vector3.zero);
        }
	}
	
    /// <summary>
    /// Points the speed from the camera toward the chosen settle target with the given size, then
    /// raises any nonzero component smaller than _MinSpeed to _MinSpeed; a component of 0.04 with
    /// _MinSpeed 0.1 becomes 0.1.
    /// </summary>
    private void SetCamSpeed(float speed)
	{
		if(mIsTowardBeavers)
		{
            mCamTransSpeed = (mCamPosToFocusBeaver - mCamTransform.position).normalized * speed;
		}
		else
		{
            mCamTransSpeed = (mCamPosToFocusStructure - mCamTransform.position).normalized * speed;
		}
        mCamTransSpeed += new Vector3(SetMinSpeed(mCamTransSpeed.x), SetMinSpeed(mCamTransSpeed.y),
                                      SetMinSpeed(mCamTransSpeed.z));
	}

    /// <summary>
    /// Returns the amount to add so the component reaches _MinSpeed with its sign kept; -0.04 gives
    /// -0.06, making -0.1. Zero, and components already at least _MinSpeed, give 0.
    /// </summary>
    private float SetMinSpeed(float speed)
    {
        float fixSpeed = 0.0f;
        if (speed > 0)
        {
            if (speed < _MinSpeed)
            {
                fixSpeed = _MinSpeed - speed;
            }
        }
        else if (speed < 0 && speed > -_MinSpeed)
        {
            fixSpeed = -(_MinSpeed + speed);
        }
        return fixSpeed;
    }
	
	 void LateUpdate()
	{
	}
	
    /// <summary>
    /// Moves by speed times delta time, in the camera's local space as Transform.Translate reads a
    /// vector by default.
    /// </summary>
    private void TranslateCam()
	{
        mCamTransform.Translate(mCamTransSpeed * Time.deltaTime);
	}
	
    /// <summary>
    /// Clamps each axis against the current side's target; once every axis has stopped, it reports
    /// arrival and fires OnCameraStops as an unforced stop.
    /// </summary>
    private bool CheckSettlePointReached()
    {
        if (mIsTowardBeavers)
        {
            CheckSpeedAndPos(mCamPosToFocusBeaver);
        }
        else
        {
            CheckSpeedAndPos(mCamPosToFocusStructure);
        }
            
        if (mCamTransSpeed == Vector3.zero)
        {
            OnCameraStops(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// For each axis, once the camera is at or past the target in its direction of travel, that
    /// speed component becomes 0 and that coordinate snaps to the target; an axis that already has
    /// 0 speed counts as stopped.
    /// </summary>
    private void CheckSpeedAndPos(Vector3 checkPos)
    {
        Vector3 camPos = mCamTransform.position;
        //Compare Speed X
        if (mCamTransSpeed.x > 0.0f && camPos.x >= checkPos.x ||
            mCamTransSpeed.x < 0.0f && camPos.x <= checkPos.x)
        {
            mCamTransSpeed = new Vector3(0.0f, mCamTransSpeed.y, mCamTransSpeed.z);
            mCamTransform.position = camPos = new Vector3(checkPos.x, camPos.y, camPos.z);
        }
        //Compare Speed X

        //Compare Speed Y
        if (mCamTransSpeed.y > 0.0f && camPos.y >= checkPos.y ||
            mCamTransSpeed.y < 0.0f && camPos.y <= checkPos.y)
        {
            mCamTransSpeed = new Vector3(mCamTransSpeed.x, 0.0f, mCamTransSpeed.z);
            mCamTransform.position = camPos = new Vector3(camPos.x, checkPos.y, camPos.z);
        }
        //Compare Speed Y

        //Compare Speed Z
        if (mCamTransSpeed.z > 0.0f && camPos.z >= checkPos.z ||
            mCamTransSpeed.z < 0.0f && camPos.z <= checkPos.z)
        {
            mCamTransSpeed = new Vector3(mCamTransSpeed.x, mCamTransSpeed.y, 0.0f);
            mCamTransform.position = new Vector3(camPos.x, camPos.y, checkPos.z);
        }
        //Compare Speed Z
    }
	
    /// <summary>
    /// Prepares the level-end zoom from the current position to Pos, which Update then runs because
    /// mbZoomIn is set and the countdown is cleared; any settle move is dropped.
    /// </summary>
    public void LerpCamTo(Vector3 Pos)
    {
        mbZoomIn = true;
        UtDebug.Log(" CameraMovement::SetCamFocusToBeaver After "+Time.time);
        mTriggerCamMove = false;
        mCurrZoomTime = 0.0f;
        mZoomInPos = Pos;
        mZoomInitPos = mCamTransform.position;
        mCountDownFocusTime = false;
    }

    /// <summary>
    /// Starts a settle move to the beaver target at _SettleSpeed and ends the countdown.
    /// </summary>
    public void SetCamFocusToBeaver()
    {
        UtDebug.Log(" CameraMovement::SetCamFocusToBeaver After "+Time.time);
        mIsTowardBeavers = true;
        SetCamSpeed(_SettleSpeed);
        mTriggerCamMove = true;
        mCountDownFocusTime = false;
    }

    /// <summary>
    /// Uses the current distance as the speed, so the move to the structure target takes about one
    /// second.
    /// </summary>
    public void SetCamFocusToStructure()
    {
        UtDebug.Log(" CameraMovement::SetCamFocusToStructure After " + Time.time);
        mIsTowardBeavers = false;
        float dist = Vector3.Distance(mCamPosToFocusStructure, mCamTransform.position);
        SetCamSpeed(dist);
        mTriggerCamMove = true;
        mCountDownFocusTime = false;
    }
	
    /// <summary>
    /// Called with the ammo's flight state, velocity and position. It pans after the ammo only
    /// while the camera is left of the structure target; otherwise it hands over to
    /// SetCamFocusToStructure.
    /// </summary>
    public void FallowAmmunition(bool isAmmoInFlight, Vector3 speed, Vector3 pos)
    {
        mIsTowardBeavers = false;
        Vector3 camPos = mCamTransform.position;
        // level failed camera should not properly follow ammo...hence used this if check.
        if (!isAmmoInFlight && Input.GetMouseButtonDown(0))
        {
            BeaversManager.pInstance.pIsAmmunitionDragged = false;
        }

        if (camPos.x < mCamPosToFocusStructure.x)
        {
            // A zoom made while dragging skips one frame of following and clears the flag.
            if (mIsZooming)
            {
                mIsZooming = false;
                return;
            }
            Vector3 moveTo = new Vector3();
            Vector3 posInViewPort = mCamera.WorldToViewportPoint(pos);
            // In flight, the camera pans in x to the ammo's x once the ammo reaches
            // _AmmoXPosInViewPort of the screen width. Out of flight, it pans only if the ammo's x
            // speed exceeds 0.75 and the camera lies between the two targets.
            if (isAmmoInFlight)
            {
                if (posInViewPort.x >= _AmmoXPosInViewPort)
                {
                    moveTo = new Vector3(pos.x - camPos.x, 0, 0);
                }
            }
            else
            {
                if (Mathf.Abs(speed.x) > 0.75f && camPos.x > mCamPosToFocusBeaver.x && camPos.x < mCamPosToFocusStructure.x)
                {
                    moveTo = new Vector3(pos.x - camPos.x, 0, 0);
                }
            }
            // Rising ammo pushes the camera back by _CamMoveAwayRate per second, on the beaver
            // side and no further than mZoomOutFocus.z; falling ammo brings it forward again up to
            // the structure target's z.
            if (isAmmoInFlight && speed.y > 0.0f && camPos.x < mZoomOutFocus.x &&
                camPos.z - _CamMoveAwayRate * Time.deltaTime > mZoomOutFocus.z)
            {
                moveTo += new Vector3(0, 0, -(_CamMoveAwayRate * Time.deltaTime));
            }
            else if (speed.y < -0.5f)
            {
                // While the ammo falls, a camera at or above the structure target's height also
                // eases down by the ammo's distance below the top viewport line, scaled by delta
                // time.
                if (camPos.y >= mCamPosToFocusStructure.y)
                {
                    Vector3 maxPosInWorld = mCamera.ViewportToWorldPoint(new Vector3(posInViewPort.x, _AmmoMaxYPosInViewPort, posInViewPort.z));
                    float yPos = (pos.y - maxPosInWorld.y) * Time.deltaTime;
                    if (camPos.y + moveTo.y < mCamPosToFocusStructure.y)
                    {
                        yPos = 0.0f;
                    }
                    moveTo += new Vector3(0, yPos, 0);

                }
                if (camPos.z + _CamMoveAwayRate * Time.deltaTime <= mCamPosToFocusStructure.z)
                {
                    moveTo += new Vector3(0, 0, _CamMoveAwayRate * Time.deltaTime);
                }
            }
            // Rising ammo at or above the top viewport line lifts the camera so the ammo sits on
            // that line. The lift stops at _CamMaxYPos above the zoom-out height and is skipped
            // when the ammo is higher than the helicopter's extreme point.
            if (posInViewPort.y >= _AmmoMaxYPosInViewPort && speed.y > 0.0f && camPos.y < (mZoomOutFocus.y + _CamMaxYPos))
            {
                bool allowCamYMovement = true;
                if (BeaversManager.pInstance.pHelicopterRef)
                {
                    if (pos.y > BeaversManager.pInstance.pHelicopterRef.GetExtremePos().y)
                    {
                        allowCamYMovement = false;
                    }
                }

                if (allowCamYMovement)
                {
                    Vector3 maxPosInWorld = mCamera.ViewportToWorldPoint(new Vector3(posInViewPort.x, _AmmoMaxYPosInViewPort, posInViewPort.z));
                    moveTo += new Vector3(0, pos.y - maxPosInWorld.y, 0);
                }
            }
            mCamTransform.Translate(moveTo);
            // After the move, the camera's z is held at or below the beaver target's z.
            if (mCamTransform.position.z > mCamPosToFocusBeaver.z)
            {
                mCamTransform.position -= new Vector3(0, 0, (mCamTransform.position.z - mCamPosToFocusBeaver.z));
            }
        }
        else if (!BeaversManager.pInstance.pCheckStructureStatus)
        {
            // On reaching the structure side, ammo past the structure target is marked out of
            // range and dragging ends, unless the camera is fully zoomed out.
            if (!mIsCamAtMid)
            {
                if (pos.x > mCamPosToFocusStructure.x)
                {
                    mIsAmmunitionOutOfRange = true;
                    BeaversManager.pInstance.pIsAmmunitionDragged = false;
                }
            }
            SetCamFocusToStructure();
        }
    }
	
    /// <summary>
    /// Does nothing while a zoom, countdown or move is running. At level end it also flags the
    /// zoom-in, so the countdown ends in LerpCamTo instead of a beaver settle.
    /// </summary>
    public void StartFocusCountDown()
    {
        if (mbZoomIn || pCountDownInitFocusTime || pTriggerCamMove)
        {
            return;
        }
        // to zoom in onto new focus position for end-of-level zoom-in action
        if (BeaversManager.pInstance.pIsLevelEnd)
        {
            UtDebug.Log("StartFocusCountDown");
            mbZoomIn = true;
        }
        if (!mCountDownFocusTime)
        {
            UtDebug.Log(" CameraMovement::StartFocusCountDown is true"+Time.time);
            mCountDownFocusTime = true;
            mCounter = 0.0f;
        }
    }
	
    /// <summary>
    /// Zooms along the line from the focus reference, or from the dragged ammo's x, toward
    /// mZoomOutFocus; positive scrollSpeed moves in and negative moves out. Both settle targets
    /// slide by the same amount along their own lines.
    /// </summary>
    private void SetZoomLevel(float scrollSpeed, bool isInitialSetting)
    {		
		BeaverAmmunition ammoInFlight = BeaversManager.pInstance._AmmoInFlight;
		
        // no zoom out when mouse-anchored ammo is moving
        if(ammoInFlight && ammoInFlight.pIsAmmoOnTailDragged) return;

        Vector3 amountToZoom = Vector3.zero;
        bool allowZoomCamera = false;
        // User input is capped at ±_MaxScrollSpeed, but the initial setting from InitCamPos is
        // not.
        if (!isInitialSetting)
        {
            if (scrollSpeed > _MaxScrollSpeed)
            {
                scrollSpeed = _MaxScrollSpeed;
            }
            else if (scrollSpeed < -_MaxScrollSpeed)
            {
                scrollSpeed = -_MaxScrollSpeed;
            }
        }
        // Zooming in is allowed while the percentage is above 0, and zooming out while it is at
        // most 100; when fully zoomed out, only zooming in is taken, and it leaves that state.
        if (!mIsCamAtMid)
        {
            if (scrollSpeed > 0 && mCamZoomOutPercentage > 0 || 
                scrollSpeed < 0 && mCamZoomOutPercentage <= 100)
            {
                allowZoomCamera = true;
            }
        }
        else
        {
            if (scrollSpeed > 0)
            {
                allowZoomCamera = true;
                mIsCamAtMid = false;
            }
        }
        
        if (allowZoomCamera)
        {
            if (BeaversManager.pInstance.pIsAmmunitionDragged)
            {
                mIsZooming = true;
            }
            Vector3 dirBeaver = new Vector3();
            Vector3 dirStructure = new Vector3();
            Vector3 ammoDir = new Vector3();
            Vector3 initFocusPos = mCamFocusPos;
            Vector3 ammoFocusPos = mCamFocusPos;
            // With ammo dragged, the zoom heads toward a point at the ammo's x on the beaver focus
            // height and depth.
            if (BeaversManager.pInstance.pIsAmmunitionDragged)
            {
                Vector3 ammoPos = BeaversManager.pInstance._AmmoInFlight.GetAmmoPos();
                if (ammoPos.x >= mZoomInBeaverFocus.x)
                    initFocusPos = new Vector3(ammoPos.x, mZoomInBeaverFocus.y, mZoomInBeaverFocus.z);

                ammoFocusPos = new Vector3(ammoPos.x, mZoomInBeaverFocus.y, mZoomInBeaverFocus.z);
            }
            dirBeaver = (mZoomOutFocus - mZoomInBeaverFocus).normalized;
            dirStructure = (mZoomOutFocus - mZoomInStructureFocus).normalized;
            ammoDir = (mZoomOutFocus - initFocusPos).normalized;
          
			
            amountToZoom -= scrollSpeed * ammoDir;
            mCamTransform.Translate(amountToZoom);

            // The percentage is recomputed after the step to catch overshoot in either direction.
            SetZoomOutPercentage();
            // Moving past the focus reference snaps the camera onto it, or onto the ammo point
            // when dragging, then lifts the camera if the ammo would sit above the top viewport
            // line.
            if (mCamZoomOutPercentage < 0)
            {
                mCamTransform.position = ammoFocusPos;
                if (BeaversManager.pInstance.pIsAmmunitionDragged)
                {
                    Vector3 ammoPos = BeaversManager.pInstance._AmmoInFlight.GetAmmoPos();
                    Vector3 posInViewPort = mCamera.WorldToViewportPoint(ammoPos);
                    if (posInViewPort.y >= _AmmoMaxYPosInViewPort)
                    {
                        Vector3 maxPosInWorld = mCamera.ViewportToWorldPoint(new Vector3(posInViewPort.x, _AmmoMaxYPosInViewPort, posInViewPort.z));
                        mCamTransform.position += new Vector3(0, ammoPos.y - maxPosInWorld.y, 0);
                    }
                }
            }
            else if (mCamTransform.position.z <= mZoomOutFocus.z)
            {
                // Reaching or passing the zoom-out depth snaps the camera there and makes that
                // point both settle targets. It also marks the camera fully zoomed out and stops
                // the countdown.
                mCamTransform.position = mCamPosToFocusStructure = mCamPosToFocusBeaver = mZoomOutFocus;
                mIsCamAtMid = true;
                ResetFocusTime();
                return;
            }
			
			Vector3 camPos = mCamTransform.position;

			// Each target moves by scrollSpeed along its own line to mZoomOutFocus. If a target
			// passes its zoom-in focus in x, both targets reset to the foci; the beaver target is
			// checked on the beaver side and the structure target otherwise.
			if(camPos.x < mZoomOutFocus.x)
			{        
                mCamPosToFocusBeaver -= scrollSpeed * dirBeaver;
				mCamPosToFocusStructure -= scrollSpeed * dirStructure;
								
				// fix for the zoom resized  problem
	            if (mCamPosToFocusBeaver.x < mZoomInBeaverFocus.x)
	            {
	                mCamPosToFocusBeaver = mZoomInBeaverFocus;
	                mCamPosToFocusStructure = mZoomInStructureFocus;
	            }
			}
			else
			{
				mCamPosToFocusStructure -= scrollSpeed * dirStructure;
				mCamPosToFocusBeaver -= scrollSpeed * dirBeaver;
				// fix for the zoom resized  problem
				if (mCamPosToFocusStructure.x > mZoomInStructureFocus.x)
				{
					mCamPosToFocusStructure = mZoomInStructureFocus;
					mCamPosToFocusBeaver = mZoomInBeaverFocus;
				}
			}
        }
    }
	
    /// <summary>
    /// Measures how far the camera has come from mCamFocusPos toward mZoomOutFocus. With the focus
    /// 60 units from the zoom-out point and the camera 45 away, the result is (60-45)/60 = 25
    /// percent.
    /// </summary>
    private void SetZoomOutPercentage()
    {
        float camToDist = Vector3.Distance(mCamTransform.position, mZoomOutFocus);
        float focusDist = Vector3.Distance(mCamFocusPos, mZoomOutFocus);
        mCamZoomOutPercentage = ((focusDist - camToDist) / focusDist) * 100;
    }
	
	
	/// <summary>
	/// Ignored within two frames of level load; otherwise it cancels a running countdown, reports a
	/// forced stop and ends a pending level-end zoom as completed.
	/// </summary>
	void ResetFocusTime()
	{
        if ((Time.frameCount-BeaversManager.pInstance.pLevelLoadedFrame)<2)
        {
            return;
        }
		if(mCountDownFocusTime)
		{
			OnCameraStops(true);
			mCountDownFocusTime = false;

            if (mbZoomIn)
            {
                mbZoomIn = false;
                mbZoomInCompleted = true;
            }
			mCounter = 0.0f;		
		}
	}
	
	/// <summary>
	/// Renders one frame on pause or resume and, outside the editor, saves GameSettings pair data
	/// when pausing.
	/// </summary>
	public void OnApplicationPause(bool isPaused)
	{
        if (mCamera != null)
        {
            mCamera.Render();
        }

		if(isPaused && !Application.isEditor)
		{
			GameSettings.pInstance.SavePairData();
		}
	}
	
    /// <summary>
    /// Clears the held state and both drag samples, so the next press starts a new drag.
    /// </summary>
    public void ResetMouseBtn()
    {
        mIsMouseLeftBtnDown = false;
        mMouseDownPos = 0.0f;
        mPrevMousePos = 0.0f;
    }
	
	/// <summary>
	/// Makes the next Update run InitCamPos.
	/// </summary>
	public void Reset()
	{
		mIsCamPosSet = false;
	}
	
	/// <summary>
	/// Places the camera at the structure focus, clears the move and zoom flags and starts the
	/// focus countdown. It marks the first stop as the one that creates ammo, then applies the
	/// scene's initial zoom-out percentage.
	/// </summary>
	public void InitCamPos()
	{
        mCamPosToFocusBeaver = mZoomInBeaverFocus;
        mCamPosToFocusStructure = mZoomInStructureFocus;
		mIsCamPosSet = true;
		mCountDownFocusTime = true;
        mIsInitialFocusSetting = true;
        mCamTransform.position = mCamPosToFocusStructure;
		mCounter = 0.0f;
		mTriggerCamMove = false;
        mbZoomIn = false;
        mbZoomInCompleted = false;
		mIsCamAtMid = false;
        CalculateAngle();
        GetFocusPos();
        if (mInitZoomPercentage > 0.0f && mInitZoomPercentage <= 100.0f)
        {
            // The initial zoom is that percentage of the structure-to-zoom-out distance; 10
            // percent of 60 units gives diff 6, passed as -6 so the camera zooms out.
            float diff = Vector3.Distance(mZoomInStructureFocus, mZoomOutFocus) * (mInitZoomPercentage / 100);
            mCamZoomOutPercentage = mInitZoomPercentage;
            SetZoomLevel(-diff, true);
        }
	}
	
	 /// <summary>
	 /// Resumes the last settle move saved in Update, if there is one, and releases the held
	 /// button.
	 /// </summary>
	 public void SetPrevCamSpeed()
    {
        if (mSaveCamSpeed != Vector3.zero)
        {
            mCamTransSpeed = mSaveCamSpeed;
            mSaveCamSpeed = Vector3.zero;
            mIsMouseLeftBtnDown = false;
            mTriggerCamMove = true;
        }
    }

    /// <summary>
    /// Method to check whether the camera has reached the focus position on the Beavers
    /// </summary>
    /// <returns>The CameraMovement is focused on Beavers(true) or not(false)</returns>
    public bool IsCamFocusOnBeaverPos()
    {
        // Uses Unity's Vector3 equality, which the snaps to mCamPosToFocusBeaver satisfy.
        return mCamTransform.position == mCamPosToFocusBeaver ? true : false;
    }

    /// <summary>
    /// Reads the focus positions from the given focus point.
    /// It reads only when the scene loads.
    /// </summary>
    /// <param name="focusInstance">Focus point.</param>
    public void SetupFocusPositions(CamFocusPoint focusInstance)
    {
        if (focusInstance == null)
        {
            return;
        }
        // With _UseGlobalOffset set, this camera's _BeaverFocusOffset is added to the scene's
        // beaver focus.
        mZoomInBeaverFocus = focusInstance._UseGlobalOffset ? focusInstance._ZoomInBeaverFocusPos + _BeaverFocusOffset : focusInstance._ZoomInBeaverFocusPos;
        mZoomInStructureFocus = focusInstance._ZoomInStructurFocusPos;
        mZoomOutFocus = focusInstance._ZoomOutPos;
        mInitZoomPercentage = focusInstance._InitialZoomOutPercentage;
    }
	
    /// <summary>
    /// The Vector2 parameter drops the z of the position passed in.
    /// </summary>
    private void SetInputStatus(bool inputAvailable, Vector2 inputPos)
    {
        mIsInputAvailable = inputAvailable;
        mInputPos = inputPos;
    }
	
    /// <summary>
    /// Allowed only when the level-end zoom hasn't completed, no move is running, the input is
    /// nonzero, the camera's z lies between the zoom-out and beaver-focus depths, and the level-end
    /// HUD is hidden.
    /// </summary>
    private bool IsZoomingAllowed(float zoomSpeed)
    {
        // should not happen for close zoom positions and during screen move to next position
        if (!pIsCamLevelEndZoomingDone && !mTriggerCamMove && zoomSpeed != 0.0f && mCamTransform.position.z <= mZoomInBeaverFocus.z && mCamTransform.position.z >= mZoomOutFocus.z)
        {
            return !BeaversManager.pInstance.pHUD.IsLevelEndVisible();
        }
        return false;
    }
	
	/// <summary>
	/// The first two-finger frame only records the distance; later frames zoom by its change
	/// divided by 5, so fingers spreading 50 pixels give 10 and zoom in.
	/// </summary>
	private void Zoom()
	{
		float currFingersDist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
		float zoomDist = 0.0f;
		if(mPrevFingersDist == 0.0f)
		{
			mPrevFingersDist = currFingersDist;
			UtDebug.Log("Initial distance" + mPrevFingersDist);
		}
		else 
		{
			zoomDist = currFingersDist - mPrevFingersDist;
			mPrevFingersDist = currFingersDist;
		}

        zoomDist /= 5.0f;   // to slow down the zoom speed while pinching screen.
		if(IsZoomingAllowed(zoomDist))
		{
			SetZoomLevel(zoomDist, false);
		}
	}
	
	/// <summary>
	/// Maps the camera's angle from mZoomOutFocus, measured against the beaver focus, to an x
	/// offset between the two foci. With foci 20 apart, mMaxAngle 30 and theta 15, the offset is
	/// 10; results are clamped to 0..20.
	/// </summary>
	public void GetFocusPos()
	{
		Vector3 origin = mZoomOutFocus;
		Vector3 camDir = mCamTransform.position - origin;
		Vector3 focusDir = mZoomInBeaverFocus - origin;
		float theta = Vector3.Angle(camDir, focusDir);
		float focusDist = mZoomInStructureFocus.x - mZoomInBeaverFocus.x;
		float posDiff = focusDist / mMaxAngle * theta;
		if(posDiff > focusDist)
			posDiff = focusDist;
		else if(posDiff < 0.0f)
			posDiff = 0.0f;
		
        mCamFocusPos = mZoomInBeaverFocus + new Vector3(posDiff, 0, 0);
	}
	
	/// <summary>
	/// Uses only x and z, so mMaxAngle ignores height differences between the foci.
	/// </summary>
	private void CalculateAngle()
	{
		Vector2 origin = new Vector2(mZoomOutFocus.x, mZoomOutFocus.z);
		Vector2 dir1 = new Vector2(mZoomInBeaverFocus.x, mZoomInBeaverFocus.z) - origin;
		Vector2 dir2 = new Vector2(mZoomInStructureFocus.x, mZoomInStructureFocus.z) - origin;
		mMaxAngle = Vector2.Angle(dir1, dir2);
	}
	
    /// <summary>
    /// Sets the depth to minus the camera's z, so with the camera at z = -43 the point is taken 43
    /// units in front of it.
    /// </summary>
    public Vector2 GetScreenToWorldPos(Vector3 inputPos)
    {
        inputPos -= new Vector3(0, 0, mCamTransform.position.z);
        return mCamera.ScreenToWorldPoint(inputPos);
    }
	
    public Vector3 GetCameraPos()
	{
		return mCamTransform.position;
	}
	
    /// <summary>
    /// A point counts as visible when both of its viewport coordinates lie in (0, 1].
    /// </summary>
    public bool IsVisibleOnScreen(Vector3 pos)
    {
        Vector3 posInViewPort = mCamera.WorldToViewportPoint(pos);
        return posInViewPort.x > 0 && posInViewPort.x <= 1 && 
            posInViewPort.y > 0 && posInViewPort.y <= 1;
    }
	
    /// <summary>
    /// Divides the horizontal angle by the long-side-to-short-side ratio in portrait and landscape
    /// alike; 38 on a 1920x1080 screen gives about 21.4 as the vertical field of view.
    /// </summary>
    private void SetFOV()
	{
		float aspectRatio = 0.0f;
		if(Screen.width > Screen.height)
		{
			aspectRatio = (float)Screen.width / (float)Screen.height;
		}
		else
		{
			aspectRatio = (float)Screen.height / (float)Screen.width;
		}
		mCamera.fieldOfView = _HorizantalFOV / aspectRatio;
	}
	
	public void ResetOutOfRange()
	{
		if(mIsAmmunitionOutOfRange)
		{
			mIsAmmunitionOutOfRange = false;
		}
	}
	
	public void SetCameraPosition( Vector3 pos )
	{
		mCamTransform.position = pos;
	}
	/// <summary>
	/// Raises the camera stops event.
	/// </summary>
	private void OnCameraStops( bool isForcedToStop )
	{
		// Only the first stop after InitCamPos creates the ammo, passing whether the stop was
		// forced.
		if(mIsInitialFocusSetting)
		{	/* To instantiate Ammos */
			BeaversManager.pInstance.InstantiateAmmos( isForcedToStop );
			mIsInitialFocusSetting = false;
		}
	}
}
