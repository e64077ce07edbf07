/*
 * Destroys its own GameObject once the SplineControl update reports mEndReached.
 */
using UnityEngine;

public class AmmoSplineManager : SplineControl
{
	
	public override void Update()
	{
		base.Update();                
		if(mEndReached)
		{                       
			Destroy(gameObject); 			                        		                       
		}
	}
}
