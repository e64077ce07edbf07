/*
 * Moves its object along a path: the positions of SplineObject's children in order (or of
 * SplineObject itself when it has none), joined by straight pieces. ResetSpline reads the path,
 * SetPosOnSpline puts the object at a distance along it, and Update moves it Speed units a
 * second until the end, where mEndReached is set.
 */
using UnityEngine;

public class SplineControl : MonoBehaviour
{
	public Transform SplineObject;
	public float Speed;

	protected Vector3[] mSpline;
	protected bool mEndReached;
	private float mDistance;

	void Start()
	{
		if (mSpline == null && SplineObject != null)
			ResetSpline();
	}

	public virtual void Update()
	{
		if (mSpline != null && Speed != 0f && !mEndReached)
			MoveOnSpline(Time.deltaTime * Speed);
	}

	public void ResetSpline()
	{
		mEndReached = false;
		mDistance = 0f;
		mSpline = null;
		if (SplineObject == null)
			return;
		int count = SplineObject.childCount;
		mSpline = new Vector3[count > 0 ? count : 1];
		if (count == 0)
			mSpline[0] = SplineObject.position;
		for (int i = 0; i < count; i++)
			mSpline[i] = SplineObject.GetChild(i).position;
	}

	public void SetPosOnSpline(float inDistance)
	{
		mDistance = 0f;
		mEndReached = false;
		MoveOnSpline(inDistance);
	}

	// Returns true once the end of the path is reached.
	public bool MoveOnSpline(float inDistance)
	{
		if (mSpline == null)
			return false;
		mDistance += inDistance;
		float left = mDistance;
		for (int i = 1; i < mSpline.Length; i++)
		{
			float piece = Vector3.Distance(mSpline[i - 1], mSpline[i]);
			if (left <= piece)
			{
				transform.position = Vector3.Lerp(mSpline[i - 1], mSpline[i], piece > 0f ? left / piece : 1f);
				return false;
			}
			left -= piece;
		}
		transform.position = mSpline[mSpline.Length - 1];
		mEndReached = true;
		return true;
	}
}
