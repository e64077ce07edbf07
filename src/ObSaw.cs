using UnityEngine;
#pragma warning disable 219 // disable warning: variable is assigned but never used



/*
 * -- ObSaw --
 * This script will emit wood log which comes down until the end node of the spline.
 * When the log reaches the ground, particles will be instantiated on the point of collision.
 */

public class ObSaw : MonoBehaviour
{
    public float _Interval;
    public GameObject _WoodLog;
    public GameObject _Stack;   
    public Transform _LogSpline;
    public float _Speed;
    
    private float mTimer;
    private bool mEmit;

	// Use this for initialization
	void Start () 
    {
        Emit(true);
    }

    void Update()
    {
        if (mEmit)
        {
            if (_LogSpline != null)
            {
                mTimer -= Time.deltaTime;
                if (mTimer <= 0)
                {
                    mTimer = _Interval;
                    GameObject wood = (GameObject)Instantiate(_WoodLog);
                    wood.transform.parent = BeaversManager.pInstance.pLevelObject.transform;
                    SplineControl splineController = wood.GetComponent<SplineControl>();
                    if (splineController != null)
                    {
                        splineController.SplineObject = _LogSpline;
                        splineController.ResetSpline();
                        splineController.SetPosOnSpline(0.0f);
                        splineController.Speed = _Speed;
                    }
                }
            }
        }
    }

    public void Emit(bool bEmit)
    {
        mEmit = bEmit;
        if (bEmit)
        {
            mTimer = _Interval;
        }
    }

    public void Ignite()
    {
        Emit(false);
    }
}
