/*
 * Keeps one randomly chosen flying object on a spline at a time, and replaces it with a new random
 * one each time it reaches the end.
 */
using UnityEngine;

public class FlyObjectsController : MonoBehaviour 
{
	public MPSplineControl[] _FlyingObjects;
	private MPSplineControl mCurrentFlyingControl;

	private void Start()
	{
		PlaceFlyingObject();
	}

	private void PlaceFlyingObject()
	{
		// With an empty array nothing is spawned, and the chain never starts.
		if(_FlyingObjects.Length > 0)
		{
			mCurrentFlyingControl = (MPSplineControl) Instantiate(_FlyingObjects[Random.Range(0,_FlyingObjects.Length)]);
			mCurrentFlyingControl.OnSplineEndReachCallback += OnSplineEndReached;
		}
	}

	private void OnSplineEndReached()
	{
		mCurrentFlyingControl.OnSplineEndReachCallback -= OnSplineEndReached;
		Destroy(mCurrentFlyingControl.gameObject);
		PlaceFlyingObject();
	}
}
