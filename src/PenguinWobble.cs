/*
 * Rocks an object back and forth around the chosen axes. OnEnable records the starting angle and
 * picks a random swing size and half-period. Update then interpolates between the negative and
 * positive swing and flips direction after each half-period, and OnDisable puts the angle back.
 */
using UnityEngine;

public class PenguinWobble : MonoBehaviour
{
	public Vector3 _AxisOfRotation = Vector3.zero;
	public int _MaxAngleOfRotation = 5;
	public int _MinAngleOfRotation = 2;
	public float _MaxTimeOfRotation = 1.0f;
	public float _MinTimeOfRotation = 0.5f;
	
	float mInitAngle = 0.0f;
	
	int mMaxRotationValue = 0;
	float mMaxTime = 0.0f;
	
	float mCurrTime = 0.0f;
	float mCurrAngle = 0.0f;
	int mPositive = 1;
	
	void OnEnable() 
	{
		// Projects the Euler angles onto the axis, so with an axis of (0,0,1) this is just the z
		// angle.
		mInitAngle = transform.localRotation.eulerAngles.x*_AxisOfRotation.x +
						transform.localRotation.eulerAngles.y*_AxisOfRotation.y +
						transform.localRotation.eulerAngles.z*_AxisOfRotation.z;
		
		mMaxTime = Random.Range(_MinTimeOfRotation,_MaxTimeOfRotation);
		// Starting half-way puts the first frame at zero offset: with mMaxTime 0.8, time 0.4 gives
		// Lerp(-3,3,0.5) = 0.
		mCurrTime = 0.5f*mMaxTime;
		
		// The int overload excludes the maximum, so the defaults give 2, 3 or 4 degrees.
		mMaxRotationValue = Random.Range(_MinAngleOfRotation,_MaxAngleOfRotation);
	}
	
	void OnDisable()
	{
		transform.localRotation = Quaternion.Euler(_AxisOfRotation.x>0.0f?mInitAngle:transform.localRotation.eulerAngles.x,
		                                           _AxisOfRotation.y>0.0f?mInitAngle:transform.localRotation.eulerAngles.y,
		                         						    _AxisOfRotation.z>0.0f?mInitAngle:transform.localRotation.eulerAngles.z);
	}

	void Update ()
	{
		mCurrTime += Time.deltaTime;
			
		if( mPositive > 0)
		{
			mCurrAngle = Mathf.Lerp(-mMaxRotationValue,mMaxRotationValue,mCurrTime/mMaxTime);
		}
		else
		{
			mCurrAngle = Mathf.Lerp(mMaxRotationValue,-mMaxRotationValue,mCurrTime/mMaxTime);
		}
		
		// Only axes with a positive component are driven; the other axes keep their current angle.
		transform.localRotation = Quaternion.Euler(_AxisOfRotation.x>0.0f?mInitAngle+mCurrAngle:transform.localRotation.eulerAngles.x,
		                                           _AxisOfRotation.y>0.0f?mInitAngle+mCurrAngle:transform.localRotation.eulerAngles.y,
		                                           _AxisOfRotation.z>0.0f?mInitAngle+mCurrAngle:transform.localRotation.eulerAngles.z);
		
		if( mCurrTime > mMaxTime )
		{
			mCurrTime = 0.0f;
			mPositive = -mPositive;
		}
	}
}
