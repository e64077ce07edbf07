/*
 * Brings the helicopter to rest at level end. A floating helicopter has its ObFloat disabled. A
 * spline helicopter slows by _SpeedReduceRate each frame until it reaches idle velocity, and then
 * its spline is disabled. At Start it also registers itself with BeaversManager.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {
	public float _SpeedReduceRate = 0.1f;
	
	private ObFloat mHelicopterFloat = null;
	private SplineControl mHelicopterSpline= null;
	private Vector3 mExtremeYPos = new Vector3();
	private bool mIsAmbientSet = false;

	// Use this for initialization
	void Start () 
	{
		mHelicopterFloat = gameObject.GetComponent<ObFloat>();
		if(mHelicopterFloat == null)
		{
			mHelicopterSpline = gameObject.GetComponent<SplineControl>();
		}
		else
		{
			// For example, position y 10 with float speed y -2 gives an extreme y of 8.
			mExtremeYPos = gameObject.transform.position 
				- new Vector3(0, Mathf.Abs(mHelicopterFloat._Speed.y), 0);
		}
		
		BeaversManager.pInstance.pHelicopterRef = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(BeaversManager.pInstance.pIsLevelEnd && BeaversManager.pInstance.pCheckStructureStatus)
		{
			if(mHelicopterFloat != null)
			{
				mHelicopterFloat.enabled = false;
			}
			else if(mHelicopterSpline != null
				&& mHelicopterSpline.Speed > BeaversManager.pInstance._ObjectIdleVelocity)
			{
				mHelicopterSpline.Speed -= _SpeedReduceRate; 
				if(mHelicopterSpline.Speed <= BeaversManager.pInstance._ObjectIdleVelocity)
				{
					mHelicopterSpline.enabled = false; 
				}
			}
		}
	}
	
	void OnDisable()
	{
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends)
		{
			// Destroys the per-renderer material instances that the materials property returns.
			foreach(Material mat in rend.materials)
			{
				Destroy(mat);
			}
		}
	}
	
	public Vector3 GetExtremePos()
	{
		return mExtremeYPos;
	}
}
