using UnityEngine;

// interpolate Ammo Movement from start pos and location to end pos and location
// used for ammo movement from the AmmoStand to the launcher

public class AmmoSwapPath : MonoBehaviour
{
	Vector3 mStartPos;
	Quaternion mStartRot;
	
	Vector3 mTargetPos;
	Quaternion mTargetRot;
	
	float mElapsedTime = 0;
	
	public float pSwapDuration = 0;
	
	bool mIsSwapTriggered = false;
	
	Vector3 mCenter = Vector3.zero;
	Quaternion mCenterRot = new Quaternion();
	
	Transform mObjTransform = null;
	
	GameObject mMessgeObj = null; // used to send message to ammo on launch status
	
	bool mIsTowardsLaunchPos = false;
		
	void  Awake()
	{
		enabled = false;
		mObjTransform = gameObject.transform;
	}
	
	public void TriggerSwap(Vector3 startPos,Quaternion startRot,Vector3 targetPos,Quaternion targetRot,GameObject messgeObj,bool isTowardLaunchPos)
	{
		mIsTowardsLaunchPos = isTowardLaunchPos;
		mMessgeObj = messgeObj;
		enabled = true;
		mStartPos = startPos;
		mStartRot = startRot;
		
		mTargetPos = targetPos;
		mTargetRot = targetRot;
		
		
		mElapsedTime = 0;
		mIsSwapTriggered = true;
		
		mCenter = (mStartPos + mTargetPos)/2;
	}
	
	void  Update()
	{
		if(BeaversManager.pInstance.pIsGamePaused)
		{
			return;
		}
		
		if(mIsSwapTriggered)
		{
			mElapsedTime+=Time.deltaTime;
			float fracComplete = (mElapsedTime)/(pSwapDuration);
			
			if(fracComplete < 1)
			{
				mCenter -= new Vector3(0,0.1f,0);

				Vector3 riseRelCenter = mStartPos - mCenter;
				Vector3 setRelCenter = mTargetPos - mCenter;
				mObjTransform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
				mObjTransform.rotation = Quaternion.Slerp(mStartRot,mTargetRot,fracComplete);
				mObjTransform.position += mCenter;
				
			}
			else
			{
				
				// make sure ammo goes to the tail of launcher and adopts its rot
				if(mIsTowardsLaunchPos)
				{
					mObjTransform.position = BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.position;
					mObjTransform.rotation = BeaversManager.pInstance.pCurrLauncher._AmmoMarkerGO.transform.rotation;
				}
				else
				{
					mObjTransform.position = mTargetPos;
					mObjTransform.rotation = mTargetRot;
				}
				
				mMessgeObj.SendMessage("SetAmmoOnLaunchStatus",mIsTowardsLaunchPos,SendMessageOptions.DontRequireReceiver);
				mIsSwapTriggered = false;
				enabled = false;
			}
		}
	}
}
