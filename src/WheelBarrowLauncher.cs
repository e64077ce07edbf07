/*
 * Drives a wheelbarrow-style launcher from a dragged chain end. While the tail is held, each
 * StretchTail call turns the board to follow the drag angle, spins the wheels and moves the tail.
 * It also stores the angle change in mCurrentAngleDifference. Update consumes that value once to
 * scroll the chain texture and step the two PullChain animations by hand. A lerped reset snaps the
 * tail home right away, then Update eases the board back to level over mLerpTime seconds, and
 * IsBusy reports true during that ease.
 */
using UnityEngine;

public class WheelBarrowLauncher : BeaversLauncher
{
    public GrScrollUV _ChainScroll;
    public GameObject[] _WheelGO;
    /// <summary>
    /// Unit direction from the rotation centre toward the drag point; the rest position is
    /// Vector3.left.
    /// </summary>
    private Vector3 mCurrDirVector;
    /// <summary>
    /// Angle in degrees between up and mCurrDirVector. It is 90 at rest, which is why the board
    /// rotation subtracts 90.
    /// </summary>
    private float mCurrAngleWRTUp;
    private float mCurrMagnitude;

    private GameObject mKowaski;
    private GameObject mRico;

    private Vector3 mInitBoardRot;
    private Vector3 mZeroTailDirFromCenter;
    /// <summary>
    /// The angle change in degrees from the last StretchTail. Update
    /// clears it after applying it, so each change is used once.
    /// </summary>
    private float mCurrentAngleDifference;
    private float mPrevAngle;
    private bool mIsTailStretched = false;
    /// <summary>
    /// Ten times the ammo marker's distance from the centre; for example, a marker 2 units away
    /// gives a far point 20 units out on the ammo side.
    /// </summary>
    protected float mZeroAmmoFarToCenterMag;

    protected Vector3 mZeroAmmoFarPosition;
    /// <summary>
    /// Distance between the grab point and the tail end, kept so GetRealTouchPoint can shift later
    /// finger positions by the same amount.
    /// </summary>
    private float mTouchOffsetMag;
    private float mCurrLerpTime = 0;
    private float mLerpTime = 1;
    private bool mIsLerping = false;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        // Rest distances are measured from the scene layout once, so the markers must already be
        // in their rest positions when Start runs.
        mZeroTailToCenterMag = (_TailEndGO.transform.position - _ZDCenterOfRotation.transform.position).magnitude;
        mZeroAmmoToCenterMag = (_AmmoMarkerGO.transform.position - _ZDCenterOfRotation.transform.position).magnitude;
        mZeroAmmoFarToCenterMag = mZeroAmmoToCenterMag * 10;

        _GhostLauncher.SetActive(false);

        mInitBoardRot = _BoardGO.transform.rotation.eulerAngles;

        mKowaski = PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.KOWASKI).gameObject;
        mRico = PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.RICO).gameObject;

        // Speed 0 freezes PullChain so its frame is set only by Update advancing the clip time in
        // step with the drag.
        mRico.GetComponent<Animation>()["PullChain"].speed = 0;
        mKowaski.GetComponent<Animation>()["PullChain"].speed = 0;

        mIsResetLauncher = false;
        ResetAngleVariables();
    }

    public override void BeginTailStretch(Vector3 FingerPos)
    {
        if (!IsTouchingTail(FingerPos))
            Debug.LogError("====== ERROR ====== we should not be here ");

        mTouchOffsetMag = Vector3.Distance(_TailEndGO.transform.position, FingerPos);

        // A grab left of the tail end gets no offset, so GetRealTouchPoint then returns the finger
        // position unchanged.
        if (FingerPos.x < _TailEndGO.transform.position.x)
            mTouchOffsetMag = 0;

      
        mIsTailStretched = true;

        PenguinNPCManager.pInstance.PlayAnim(PenguinNPCManager.NPCs.PRIVATE, "LauncherIdle", WrapMode.Loop, 0.5f);

        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.KOWASKI).SetMode(PenguinsNPC.eMode.HOLD, false);
        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.RICO).SetMode(PenguinsNPC.eMode.HOLD, false);

        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.RICO).PlayAnim("PullChain", WrapMode.Loop, 0);
        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.KOWASKI).PlayAnim("PullChain", WrapMode.Loop, 0);

        // Speed is zeroed again after PlayAnim so the clip still moves only when Update advances
        // its time.
        mRico.GetComponent<Animation>()["PullChain"].speed = 0;
        mKowaski.GetComponent<Animation>()["PullChain"].speed = 0;
    }

    public override void EndTailStretch(Vector3 FingerPos)
    {
        // Clearing this flag makes Update stop scrolling the chain and stepping the pull
        // animations.
        mIsTailStretched = false;
        mTouchOffsetMag = 0;

        PenguinNPCManager.pInstance.PlayAnim(PenguinNPCManager.NPCs.PRIVATE, "Idle", WrapMode.Loop, 0.5f);

        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.KOWASKI).SetMode(PenguinsNPC.eMode.IDLE, true);
        PenguinNPCManager.pInstance.GetNPC(PenguinNPCManager.NPCs.RICO).SetMode(PenguinsNPC.eMode.IDLE, true);


    }

    protected override void CalculateAngleVariables(Vector3 DirnMag)
    {
        mCurrMagnitude = DirnMag.magnitude;
        mCurrDirVector = DirnMag.normalized;

        mCurrAngleWRTUp = Vector3.Angle(Vector3.up, mCurrDirVector);

        // The tail rest point lies along the drag direction and both ammo points lie on the
        // opposite side of the centre, so the board pivots between them.
        mZeroTailPosition = _ZDCenterOfRotation.position + mCurrDirVector * mZeroTailToCenterMag;
        mZeroAmmoPosition = _ZDCenterOfRotation.position - mCurrDirVector * mZeroAmmoToCenterMag;
        mZeroAmmoFarPosition = _ZDCenterOfRotation.position - mCurrDirVector * mZeroAmmoFarToCenterMag;
    }

    protected override void ResetAngleVariables()
    {
        mCurrMagnitude = 0;
        mCurrDirVector = Vector3.left;

        mCurrAngleWRTUp = Vector3.Angle(Vector3.up, mCurrDirVector);

        mZeroTailPosition = _ZDCenterOfRotation.position + mCurrDirVector * mZeroTailToCenterMag;
        mZeroAmmoPosition = _ZDCenterOfRotation.position - mCurrDirVector * mZeroAmmoToCenterMag;
        mZeroAmmoFarPosition = _ZDCenterOfRotation.position - mCurrDirVector * mZeroAmmoFarToCenterMag;
    }

    public override void StretchTail(Vector3 ToPos)
    {
        Vector3 CurTailPos;
        // The previous angle is kept so the change can be worked out after CalculateAngleVariables
        // overwrites it.
        float PrevAngle = mCurrAngleWRTUp;

        CalculateAngleVariables(ToPos - _ZDCenterOfRotation.transform.position);

        mCurrentAngleDifference = mCurrAngleWRTUp - PrevAngle;

        CurTailPos = _TailEndGO.transform.position;
        // Example: a drag direction 30 degrees below left gives an angle of 120, so the board
        // turns +30 degrees about z from its starting rotation.
        _BoardGO.transform.rotation = Quaternion.Euler(mInitBoardRot.x, mInitBoardRot.y, mInitBoardRot.z + (mCurrAngleWRTUp - 90));

        foreach (GameObject g in _WheelGO)
        {
            // Multiplying by 3.14f/180 turns the degree change into radians for this RotateAround
            // overload, so the wheels roll by the same angle the board tilts.
            g.transform.RotateAround(g.transform.right, mCurrentAngleDifference * 3.14f / 180);
        }
        // The tail sits the drag distance from the centre along its own negative forward axis, not
        // along mCurrDirVector.
        _TailEndGO.transform.position = _ZDCenterOfRotation.transform.position - mCurrMagnitude * _TailEndGO.transform.forward;
         
        // The sound manager gets both the new and the old tail positions, which were captured
        // before the move.
        BeaversSoundManager.pInstance.StretchTail(_TailEndGO.transform.position, CurTailPos);


    }

    public override void ResetTail()
    {
        _TailEndGO.transform.position = pZeroTailPosition;
    }


    public override void ResetLauncher(bool bLerp)
    {
        if (bLerp)
        {
            // With lerping on, only the tail snaps home now; the board and angle fields are reset
            // by Update once the ease ends.
            _TailEndGO.transform.position = pZeroTailPosition;
            mIsLerping = true;
            mCurrLerpTime = 0;
        }
        else
        {
            mIsLerping = false;
            mIsResetLauncher = false;
            ResetAngleVariables();
            _BoardGO.transform.rotation = Quaternion.Euler(mInitBoardRot.x, mInitBoardRot.y, mInitBoardRot.z);
            _TailEndGO.transform.position = pZeroTailPosition;


        }
    }


    public override void PlayTailTensionSound()
    {
        // Distance past the cancel threshold as a fraction of the usable radius; with cancel 1,
        // radius 5 and the tail 3 units from rest, the value is 0.5. Abs makes a tail inside the
        // cancel distance also give a positive value, so 0 units gives 0.25.
        float dist = Mathf.Abs((Vector3.Distance(_TailEndGO.transform.position, mZeroTailPosition) - BeaversManager.pInstance._CancelShotDistance) / (_RadiusOFCatapult - BeaversManager.pInstance._CancelShotDistance));

        BeaversSoundManager.pInstance.PlayTailTension(dist);

    }

    public override bool IsTouchingTail(Vector3 WorldPos)
    {
        // The ray starts 20 units behind the point and is cast 40 units forward, so it hits the
        // collider anywhere within 20 units of the point in depth.
        Ray AmmoRay = new Ray(WorldPos + Vector3.back * 20f, Vector3.forward * 40f);
        RaycastHit hit = new RaycastHit();

        return (_SelectionCollider.Raycast(AmmoRay, out hit, 40f));

    }
    public override bool isInsideLauncherTouchArea(Vector3 WorldPos)
    {
        Ray AmmoRay = new Ray(WorldPos + Vector3.back * 20f, Vector3.forward * 40f);
        RaycastHit hit = new RaycastHit();

        return (_LauncherCollider.Raycast(AmmoRay, out hit, 40f));
    }


    public override Vector3 GetRealTouchPoint(Vector3 FingerPos)
    {

        Vector3 DirvectorFromTouchPointToCenter = this._ZDCenterOfRotation.position - FingerPos;

        // Flipping makes the direction point toward negative x whatever side of the centre the
        // finger is on.
        if (DirvectorFromTouchPointToCenter.x > 0)
            DirvectorFromTouchPointToCenter = -DirvectorFromTouchPointToCenter;

        // Near the centre's x the direction is unreliable, so the rest tail-to-ammo direction is
        // used instead.
        if (Mathf.Abs(DirvectorFromTouchPointToCenter.x) < 0.5f) //from center x is too close
            DirvectorFromTouchPointToCenter = this.pZeroTailPosition - this.pZeroAmmoPosition;

        DirvectorFromTouchPointToCenter = DirvectorFromTouchPointToCenter.normalized;


        // Example: centre at the origin, finger at (3,0,0) and offset 0.4 give direction (-1,0,0)
        // and a result of (2.6,0,0).
        return FingerPos + DirvectorFromTouchPointToCenter * mTouchOffsetMag;
    }

    public override void EnableGhostTail(bool Enable, Vector3 position, Quaternion rot)
    {
        if (Enable)
        {
            // The ghost tail is placed before the ghost launcher is shown, so it never appears at
            // an old pose.
            this._GhostTail.transform.position = position;
            this._GhostTail.transform.rotation = rot;
            _GhostLauncher.SetActive(true);
        }
        else
        {
            _GhostLauncher.SetActive(false);
        }
    }


    public override void Update()
    {
        // A pending reset request is handled first, before the lerp and chain steps run in the
        // same frame.
        if (mIsResetLauncher) 
        {
            ResetLauncher(false);
        }

        if (mIsLerping)
        {
            mCurrLerpTime += Time.deltaTime;
            // Elapsed seconds are used directly as the lerp factor, and mCurrAngleWRTUp stays
            // fixed during the ease. Example: from 120, after 0.5 s the angle is 105, so the board
            // is at +15.
            float angle = Mathf.Lerp(mCurrAngleWRTUp, 90, mCurrLerpTime);

            if (mCurrLerpTime >= mLerpTime)
            {
                ResetLauncher(false);
            }
            else
            {
                _BoardGO.transform.rotation = Quaternion.Euler(mInitBoardRot.x, mInitBoardRot.y, mInitBoardRot.z + (angle - 90));
            }
        }

        if (mIsTailStretched == true && mCurrentAngleDifference != 0)
        {
            _ChainScroll.pMaterial.mainTextureOffset += new Vector2(Time.deltaTime * mCurrentAngleDifference, Time.deltaTime * 0);
            mRico.GetComponent<Animation>()["PullChain"].time += 1 * Time.deltaTime * mCurrentAngleDifference;
            // mKowaski's clip is set from mRico's time after that time has already been advanced,
            // so it runs one step further ahead.
            mKowaski.GetComponent<Animation>()["PullChain"].time = mRico.GetComponent<Animation>()["PullChain"].time + 1 * Time.deltaTime * mCurrentAngleDifference;
            mCurrentAngleDifference = 0;
            BeaversSoundManager.pInstance.PlaySndRampTilt();
        }
        else
        {
            _ChainScroll._USpeed = 0;
        }
    }

    public override void EnableSpeedBoastAnim(bool bEnable)
    {
        // This switches emission on the legacy ParticleEmitter on the speed-boost object.
        _SpeedBoostAnimGO.GetComponent<ParticleEmitter>().emit = bEnable;
    }

    public override bool IsBusy()
    {
        return mIsLerping;
    }
}
