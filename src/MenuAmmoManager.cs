/*
 * At random intervals, spawns a random ammo prefab as a child of this object and starts it at the
 * beginning of a random spline at _SplineSpeed.
 */
using UnityEngine;

public class MenuAmmoManager : MonoBehaviour 
{
	public GameObject[]	_Ammos;
	public Transform[]	_Splines;
	public float		_LowerTime;
	public float		_UpperTime;
	public Transform	_CameraMarker;
	
	public float		_SplineSpeed = 8.0f;
	
	private float		mTimer;
	

	// Update is called once per frame
	void Update () 
	{
		// mTimer starts at zero, so the first spawn happens on the first frame.
		if(mTimer <= 0.0f)
		{
			Transform spline = _Splines[Random.Range(0, _Splines.Length)];
			
			GameObject ammo = (GameObject)Instantiate(_Ammos[Random.Range(0, _Ammos.Length)], Vector3.zero, Quaternion.Euler(0, 90, 0));
			AmmoSplineManager script = ammo.GetComponent<AmmoSplineManager>();
			
			mTimer = Random.Range(_LowerTime, _UpperTime);
			
			ammo.transform.parent = gameObject.transform;
			
			// Prefabs without AmmoSplineManager are still spawned and parented, but get no spline.
			if(script != null)
			{
				script.SplineObject = spline;
				script.ResetSpline();
				script.SetPosOnSpline(0f);
				script.Speed = _SplineSpeed;
			}
		}
		
		mTimer -= Time.deltaTime;
	}
}
