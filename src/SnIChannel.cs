/*
 * One playing sound: an AudioSource on its own object under the sound channels' root. When its clip
 * has played to the end it tells the object that started it (OnSnEvent: END, then STOP); Stop
 * silences it without a report.
 */
using UnityEngine;

public class SnIChannel : MonoBehaviour
{
    private AudioSource mSource;
    private GameObject mMsgObject;
    private string mPool;
    private bool mIsPlaying = false;

    public bool pLoop
    {
        get { return mSource.loop; }
        set { mSource.loop = value; }
    }

    internal string pPool
    {
        get { return mPool; }
    }

    internal bool pIsPlaying
    {
        get { return mIsPlaying; }
    }

    internal void Play(AudioClip inClip, SnSettings inSettings, bool inMute, GameObject inMsgObject)
    {
        if (mSource == null)
        {
            mSource = gameObject.AddComponent<AudioSource>();
            mSource.playOnAwake = false;
        }
        mPool = inSettings._Pool;
        mMsgObject = inMsgObject;
        mSource.clip = inClip;
        mSource.loop = inSettings._Loop;
        mSource.volume = inSettings._MaxVolume;
        mSource.pitch = inSettings._Pitch;
        mSource.mute = inMute;
        mSource.Play();
        mIsPlaying = true;
    }

    internal void SetMute(bool inMute)
    {
        mSource.mute = inMute;
    }

    public void Stop()
    {
        if (mSource != null)
        {
            mSource.Stop();
        }
        mIsPlaying = false;
    }

    void Update()
    {
        if (mIsPlaying && !mSource.isPlaying)
        {
            mIsPlaying = false;
            SendEvent(SnEventType.END);
            SendEvent(SnEventType.STOP);
        }
    }

    private void SendEvent(SnEventType inType)
    {
        if (mMsgObject != null)
        {
            SnEvent sndEvent = new SnEvent();
            sndEvent.mClip = mSource.clip;
            sndEvent.mType = inType;
            mMsgObject.SendMessage("OnSnEvent", sndEvent, SendMessageOptions.DontRequireReceiver);
        }
    }
}
