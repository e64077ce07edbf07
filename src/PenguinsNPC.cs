/*
 * Plays NPC animations chosen per mode or taken from a queue. SetMode picks the first entry in
 * AllModes whose type matches and cross-fades to a random clip from it. Update then waits for the
 * current clip to stop or outlive its time limit. At that point it plays the oldest queued clip if
 * there is one, or otherwise a new random clip of the current mode when auto change is on and
 * SetMode found that mode.
 * PlayAnim plays a clip at once and PlayAnimNext queues one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PenguinsNPC : MMOMonoBehaviour
{
	[Serializable]
    public enum eMode
    {
        IDLE,
        HOLD,
        FLUSH
    }
    [Serializable]
    public class AnimProps
    {
        public string _AnimName;
        public WrapMode _WrapMode;
        public float _CrossFadeValue;
        /// <summary>
        /// Seconds a clip may run before Update treats it as finished, even while it loops; the
        /// default of 1000 means the limit is practically never reached.
        /// </summary>
        public float _MaxTime = 1000.0f;
    }
    [Serializable]
    public class Mode
    {
        public eMode _Type = eMode.IDLE;
        public AnimProps[] _Anims;
    }
    public Mode[] AllModes;
    Mode _CurrMode = null;
    bool _AutoAnimChange = false;

    List<AnimProps> mNextAnimations = new List<AnimProps>();
    /// <summary>
    /// Together with mMaxAnimTime this sets the deadline: a clip started at time 10 with a limit of
    /// 3 counts as done after time 13.
    /// </summary>
    float mAnimStartTime = 0.0f;
    float mMaxAnimTime = 0.0f;

    public void SetMode(eMode emode, bool EnableAuto)
    {
        _AutoAnimChange = EnableAuto;
        _CurrMode = null;
        foreach (Mode md in AllModes)
        {
            if (md._Type == emode)
            {
                _CurrMode = md;
                break;
            }
        }

        if (_CurrMode != null)
        {
            // Random.Range with ints excludes the upper bound, so every index of _Anims can be
            // chosen.
            AnimProps ap = _CurrMode._Anims[UnityEngine.Random.Range(0, _CurrMode._Anims.Length)];
            PlayAnim(ap._AnimName, ap._WrapMode, ap._CrossFadeValue, ap._MaxTime);
        }
    }
    void Update()
    {
        if (!animation.isPlaying || mAnimStartTime+mMaxAnimTime < Time.time)
        {
            if (mNextAnimations.Count > 0)
            {
                AnimProps ap = mNextAnimations[0];
                PlayAnim(ap._AnimName, ap._WrapMode, ap._CrossFadeValue, ap._MaxTime);
                mNextAnimations.RemoveAt(0);
                // Returning here stops the auto branch below from replacing the queued clip in the
                // same frame.
                return;
            }
        }
        //Check next animation
        if (_AutoAnimChange && _CurrMode != null)
        {
            //Check if current animation is completed or not
            if ( !animation.isPlaying || mAnimStartTime+mMaxAnimTime < Time.time)
            {
                AnimProps ap = _CurrMode._Anims[UnityEngine.Random.Range(0, _CurrMode._Anims.Length)];
                PlayAnim(ap._AnimName, ap._WrapMode, ap._CrossFadeValue, ap._MaxTime);
            }
        }
    }

    public void PlayAnim(string AnimName, WrapMode mode, float CrossFadeValue, float MaxTime)
    {
        animation.CrossFade(AnimName, CrossFadeValue);
        animation.wrapMode = mode;
        mAnimStartTime = Time.time;
        mMaxAnimTime = MaxTime;
    }

    public void PlayAnimNext(string AnimName, WrapMode mode, float CrossFadeValue, float MaxTime)
    {
        AnimProps ap = new AnimProps();
        ap._AnimName = AnimName;
        ap._CrossFadeValue = CrossFadeValue;
        ap._WrapMode = mode;
        ap._MaxTime = MaxTime;
        mNextAnimations.Add(ap);
    }

    public void PlayAnim(string AnimName, WrapMode mode, float CrossFadeValue)
    {
        animation.CrossFade(AnimName, CrossFadeValue);
        animation.wrapMode = mode;
        mAnimStartTime = Time.time;
        mMaxAnimTime = 1000.0f;
    }

    public void PlayAnimNext(string AnimName, WrapMode mode, float CrossFadeValue)
    {
        AnimProps ap = new AnimProps();
        ap._AnimName = AnimName;
        ap._CrossFadeValue = CrossFadeValue;
        ap._WrapMode = mode;
        ap._MaxTime = 1000.0f;
        mNextAnimations.Add(ap);
    }


}
