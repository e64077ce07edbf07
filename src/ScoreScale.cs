/*
 * Animates a score popup that grows and rises until it reaches a size set by its distance from the
 * camera. It then shrinks and sinks, and destroys itself once its x scale reaches zero.
 */
using UnityEngine;

public class ScoreScale : MonoBehaviour
{
	public float _UpTransSpeed = 1.0f;
	public float _ScaleSpeed = 50.0f;
	public float _DistanceMultiplier = 0.1f;
	private Transform mScoreTransform;
	private bool mIsScaleDownSet = false;
	private float mMaxSize;
	private float mCamPosOnSettingMaxSize;
	
	void Start () {
		mScoreTransform = gameObject.transform;
		SetMaxSize(CameraMovement.pInstance.GetCameraPos());
	}
	
	// Update is called once per frame
	void Update () 
	{
		mScoreTransform.localScale += new Vector3(_ScaleSpeed,_ScaleSpeed,0.0f) * Time.deltaTime;
		mScoreTransform.Translate(new Vector3(0.0f,_UpTransSpeed,0.0f)*Time.deltaTime);
			
		if(!mIsScaleDownSet)
		{
			Vector3 currentCamPos = CameraMovement.pInstance.GetCameraPos();
			// Until the peak, the limit is recomputed whenever the camera's z position changes.
			if(currentCamPos.z != mCamPosOnSettingMaxSize)
			{
				SetMaxSize(currentCamPos);
			}
				
			if(mScoreTransform.localScale.x >= mMaxSize)
			{
				// Negating the speeds reverses both growth and movement for the rest of the
				// popup's life.
				_ScaleSpeed *= -1.0f;
				_UpTransSpeed *= -1.0f;
				
				mIsScaleDownSet = true;
			}
		}	
		else if(mIsScaleDownSet)
		{
			if(mScoreTransform.localScale.x <= 0.0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void SetMaxSize(Vector3 camPos)
	{
		// The size limit grows with depth: a popup 100 units in front of the camera with a
		// multiplier of 0.1 stops growing at scale 10.
		mMaxSize = (mScoreTransform.position.z-camPos.z) * _DistanceMultiplier;
		mCamPosOnSettingMaxSize = camPos.z;
	}
}
