/*
 * Moves its transform between keyed positions, interpolating linearly around the playhead each
 * frame. Keys must already be in ascending time order, since SortKeys does nothing. Times before
 * the first key or after the last key are held at that key.
 */
using System;

using UnityEngine;

[Serializable]
public class  AnimPosition : AnimBase
{
	public  PosKey[] _Keys = null;
	
	protected override void Awake()
	{
		base.Awake();
	}
 
	public override void Play()
	{
		if(mTransform == null)
			mTransform = transform;
		
		if ( _Keys!=null && _Keys.Length>0 )
		{
			mFirstKeyTime = _Keys[0]._Time;
		}
		
		base.Play();
	}
 
	private void SortKeys()
	{
	}
 
	protected override void CalculateLength()
	{
		SortKeys();

		// mLength only rises to the largest key time and is never reset, so repeated Play calls
		// keep the longest length seen.
		for(int i = 0; i < _Keys.Length; ++i)
		{
			if(mLength < _Keys[i]._Time)
				mLength = _Keys[i]._Time;
		}
		
		base.CalculateLength();
	}
	
	
	public override void Update()
	{
		if(mDone)
			return;
		
		base.Update();	
 
		// Runs even on the frame when base.Update stops the animation, so the final pose is
		// applied.
		mTransform.position = GetPos(mTime);
	}
 
	private Vector3 GetPos(double time)
	{
		if(_Keys.Length == 0)
			return Vector3.zero;
		//if time smaller than first value
		if(time <= _Keys[0]._Time)
			return _Keys[0]._Position;
		//if time greater than last value
 
		int index = _Keys.Length-1;
		if(time >= _Keys[index]._Time)
			return _Keys[index]._Position;
 
 
		PosKey before = _Keys[0],after = _Keys[1];
 
		for(int i = 0 ; i < _Keys.Length-1 ; ++i)
		{
			 before = _Keys[i];
			 after  = _Keys[i+1];
 
			if(before._Time == time)
			{
				return before._Position;
			}
			if(after._Time > time)
			{
				break;
			}
		}
 
		// Example: keys (0,0,0) at time 0 and (4,0,0) at time 2. At time 0.5, lerpVal is 0.25,
		// giving (1,0,0).
		float diffTime = after._Time - before._Time;
		double lerpVal = (time-before._Time)/diffTime;
		
		return (before._Position * (float)(1-lerpVal))+(after._Position * (float)lerpVal);
 
	}
}
