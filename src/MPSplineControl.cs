/*
 * Moves along the spline by Speed times frame time, calls OnSplineEndReachCallback when
 * MoveOnSpline returns true, and clears mEndReached while Speed is zero.
 */
using UnityEngine;

public class MPSplineControl : SplineControl 
{
	public delegate void OnSplineEndReach();
	public OnSplineEndReach OnSplineEndReachCallback = null;
	
	
	public override void Update()
	{
		if (mSpline != null)
        {
			if(Speed != 0f)
			{
	            if (MoveOnSpline(Time.deltaTime * Speed))
	            {
					if(OnSplineEndReachCallback != null)
						OnSplineEndReachCallback();
	            }
			}
			else
			{
				mEndReached = false;
			}
        } 
	}
}
