/*
 * Base for keyed animations. It advances a playhead mTime through mLength according to _Mode.
 * Subclasses set mLength in CalculateLength and read mTime after base.Update. Play enables the
 * component, resets the playhead and computes the length. Stop sends OnAnimDone, disables the
 * component and can destroy the object. Awake disables the component unless _PlayOnAwake is set.
 */
using System;

using UnityEngine;


[Serializable]
public class AlphaKey
{
	public float _Time;
	public float _Alpha;
}

[Serializable]
public class AnimBase:MonoBehaviour
{	
	
	public  Mode _Mode = Mode.FORWARD_INFINITE;
	/// <summary>
	/// Reverse modes subtract it, so a negative value there moves the playhead forward.
	/// </summary>
	public  float _timeMultiplier = 1.0f;	// negative for playing in reverse
	
	public bool _PlayOnAwake = false;
	public bool _DestroyOnDone = false;

	public GameObject _MessageObject = null;
	
	protected float mLength;
	protected double mTime;
	
	protected bool _lengthCalculated = false;
	protected bool mDone = false;
 
	/// <summary>
	/// The lower turning point for PINGPONG; AnimPosition sets it to its first key's time.
	/// </summary>
	protected float mFirstKeyTime = 0;
	protected Transform mTransform = null;
 
	protected virtual void Awake()
	{
		mTransform = transform;
		if(_PlayOnAwake)
		{
			Play();
		}
		else
		{
			enabled = false;
		}
	}
	
	public void Stop()
	{
		
		if(_MessageObject != null)
		{
			_MessageObject.SendMessage("OnAnimDone",SendMessageOptions.DontRequireReceiver);
		}
		enabled = false;
		mDone = true;
		if(_DestroyOnDone)
		{
			// Runs after the OnAnimDone message, so the receiver is called before the object is
			// destroyed.
			DestroyImmediate(gameObject);
		}
	}
	
	public virtual void Play()
	{
		enabled = true;
		mTime = 0;
		mDone = false;
 		
		CalculateLength();
	}
 
	private void SortKeys()
	{
		
	}
 
	protected virtual void CalculateLength()
	{
		SortKeys();

		// Reverse modes start at the end, and all other modes start at 0.
		if( _Mode == Mode.REVERSE_ONESHOT || _Mode == Mode.REVERSE_INFINITE)
		{
			mTime = mLength;
		}
		else
		{
			mTime = 0;
		}
		
		_lengthCalculated = true;
		
		if( _Mode == Mode.REVERSE_ONESHOT || _Mode == Mode.REVERSE_INFINITE)
		{
			mTime = mLength;
		}
		else
		{
			mTime = 0;
		}
	}
	
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(mDone)
			return;			
 
		float du = Time.deltaTime;
 
		if(!_lengthCalculated)
			CalculateLength();
		
		switch(_Mode)
		{
			case Mode.FORWARD_INFINITE:
				mTime += du * _timeMultiplier;
				// Wraps to 0 rather than carrying the overshoot. For example, with length 2, 1.98
				// plus 0.05 becomes 0.
				if(mTime >= mLength)
				{
						mTime = 0;
				}	
				break;
			
			case Mode.FORWARD_ONESHOT:
				mTime += du * _timeMultiplier;
				if(mTime >= mLength)
				{
					Stop();
					return;
				}
				break;
			
			case Mode.REVERSE_INFINITE:
				mTime -= du * _timeMultiplier;
				if(mTime <= 0)
				{
						mTime = mLength;
				}
				break;
				
			case Mode.REVERSE_ONESHOT:
				mTime -= du * _timeMultiplier;
				if(mTime <= 0)
				{
					// Leaves the playhead at mLength when stopping.
					mTime = mLength;
					Stop();
					return;
				}
				break;

			// The sign of the multiplier flips at each end, and the overshoot is not clamped; a
			// multiplier of 0 never moves.
			case Mode.PINGPONG:
				mTime += du * _timeMultiplier;
				if(_timeMultiplier > 0)
				{
					if(mTime >= mLength)
					{
						_timeMultiplier = -_timeMultiplier;
					}
				}
				else if(_timeMultiplier < 0)
				{
					if(mTime <= mFirstKeyTime)
					{
						_timeMultiplier = -_timeMultiplier;
					}
				}
				break;
		}
	}
}

[Serializable]
public class PosKey : System.Object
{
	public float _Time;
	public Vector3 _Position;
}
