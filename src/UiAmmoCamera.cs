/*
 * Moves the camera toward _EndPosition plus an offset while _Move is set, and keeps it across
 * scene loads. It also turns about its up axis for as long as its yaw stays at or below 90
 * degrees.
 */
using UnityEngine;

public class UiAmmoCamera : MonoBehaviour 
{
	public Transform _EndPosition;
	public bool _Move; 
	public Vector3 _Direction;
	public Vector3 _CamOffset;
	public float _CamSpeed;
	public float _CamRoatationSpeed;
	Vector3 mDirection = new Vector3();

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
	}
	
	void OnDestroy ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{ 
		if (_Move && _EndPosition != null)
		{ 		
			mDirection = _EndPosition.position - transform.position; 
			// The step is a fraction of the remaining gap, so the camera slows as it nears the
			// target. For example, a speed of 2 at 60 frames per second closes about 3% of the gap
			// each frame.
			transform.Translate((mDirection + _CamOffset) * _CamSpeed * Time.deltaTime, Space.World);			
			// A squared distance of 0.1 means stopping within about 0.32 units of the target.
			if ((_EndPosition.position + _CamOffset - transform.position).sqrMagnitude < 0.1f)
			{
				_Move = false;
			}			
		}
		
		// eulerAngles.y runs from 0 to 360, so turning continues only while the yaw is between 0
		// and 90 degrees.
		if (transform.rotation.eulerAngles.y <= 90)
		transform.Rotate(Vector3.up * _CamRoatationSpeed * Time.deltaTime);
	}
}
