using UnityEngine;

public class BeaversLauncher : MonoBehaviour
{
    public float _RadiusOFCatapult = 1.0f;
    public float _MinRangeOfRotation = 75;
    public float _MaxRangeOfRotation = 150; 

    //Dort for Tail
    public GameObject _SkipperMarker;//For resting position angle calculation
    public GameObject _RecoMarker;//For Max Tension position calculation
    public GameObject _KowaskiMarker;//For default angle basically adjust for ellipesoid
    public GameObject _AmmoMarkerGO;

    public GameObject _AmmoMarketWithHeightGO;//To fit the define height with position
    public GameObject _TailEndGO;//To fit the define height with position
    public GameObject _BoardGO; //rotates on y axis to take shot

    public Transform _ZDCenterOfRotation;//Naming Convention for future Rendering Sorting

    // used when stretching the slingshot tensor.
    public GameObject _GhostLauncher;
    public GameObject _GhostTail;
    public GameObject _SpeedBoostAnimGO;
    public GameObject _InitTailPos;
    public bool _CanPlugerBend;

    public Collider _SelectionCollider;
    public Collider _LauncherCollider;

    protected Vector3 mZeroTailPosition;
    protected Vector3 mZeroAmmoPosition;
    protected float mZeroTailToCenterMag, mZeroAmmoToCenterMag;
    protected bool mIsResetLauncher;

    public Vector3 pZeroTailPosition
    {
        get { return mZeroTailPosition; }
    }

    public Vector3 pZeroAmmoPosition
    {
        get { return mZeroAmmoPosition; }
    }

    public bool pIsResetLaucher
    {
        set { mIsResetLauncher = value; }
    }

    public virtual void Awake()
    {
    }

    // Use this for initialization

    public virtual void Start()
    {
    }

    protected virtual void CalculateAngleVariables(Vector3 DirnMag)
    {
    }
    protected virtual void ResetAngleVariables()
    {
    }

    public virtual void StretchTail(Vector3 ToPos)
    {
    }

    public virtual Vector3 GetRealTouchPoint(Vector3 FingerPos)
    {
        return Vector3.zero;
    }
    public virtual void ResetTail()
    {
    }

    public virtual void ResetLauncher(bool bLerp)
    {
    }

    public virtual bool IsBusy()
    {
        return true;
    }

    public virtual void PlayTailTensionSound()
    {
    }

    // Update is called once per frame

    public virtual void Update()
    {
    }

    public virtual bool IsTouchingTail(Vector3 WorldPos)
    {
        return false;
    }

    //For Launcher Touch requirement

    public virtual bool isInsideLauncherTouchArea(Vector3 WorldPos)
    {
        //WorldPos is unused as touch has been taken from the center
        return true;
        
    }




    public virtual void EnableGhostTail(bool Enable, Vector3 position, Quaternion rot)
    {
    }

    public virtual void BeginTailStretch(Vector3 FingerPos)
    {
    }

    public virtual void EndTailStretch(Vector3 FingerPos)
    {
    }

    public virtual void EnableSpeedBoastAnim(bool bEnable)
    {

    }

}
