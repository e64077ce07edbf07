/*
 * Plays sounds in named pools (music, ambience, effects...) through channels kept under one object
 * that outlives level loads. Play with inForce stops what the pool is playing first, for sounds that
 * play one at a time (music, ambience); without it the sound joins the others of its pool. A muted
 * pool keeps playing silently and starts new sounds muted; StopPool silences all of a pool.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SnChannel
{
    private static GameObject mRoot = null;
    private static List<SnIChannel> mChannels = new List<SnIChannel>();
    private static HashSet<string> mMutedPools = new HashSet<string>();

    public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce)
    {
        return Play(inClip, inPool, 0, inForce, null);
    }

    public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce)
    {
        return Play(inClip, inPool, inPriority, inForce, null);
    }

    public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce, GameObject inMsgObject)
    {
        SnSettings settings = new SnSettings();
        settings._Pool = inPool;
        settings._Priority = inPriority;
        return Play(inClip, settings, inForce, inMsgObject);
    }

    public static SnIChannel Play(AudioClip inClip, SnSettings inSettings, bool inForce)
    {
        return Play(inClip, inSettings, inForce, null);
    }

    private static SnIChannel Play(AudioClip inClip, SnSettings inSettings, bool inForce, GameObject inMsgObject)
    {
        if (inForce)
        {
            StopPool(inSettings._Pool);
        }
        SnIChannel channel = GetFreeChannel();
        channel.Play(inClip, inSettings, mMutedPools.Contains(inSettings._Pool), inMsgObject);
        return channel;
    }

    public static void MutePool(string inPool, bool inMute)
    {
        List<SnIChannel> channels = Channels();
        if (inMute)
        {
            mMutedPools.Add(inPool);
        }
        else
        {
            mMutedPools.Remove(inPool);
        }
        foreach (SnIChannel channel in channels)
        {
            if (channel.pIsPlaying && channel.pPool == inPool)
            {
                channel.SetMute(inMute);
            }
        }
    }

    public static void StopPool(string inPool)
    {
        foreach (SnIChannel channel in Channels())
        {
            if (channel.pIsPlaying && channel.pPool == inPool)
            {
                channel.Stop();
            }
        }
    }

    private static List<SnIChannel> Channels()
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("PfSnChannels");
            Object.DontDestroyOnLoad(mRoot);
            mChannels.Clear();
            mMutedPools.Clear();
        }
        return mChannels;
    }

    private static SnIChannel GetFreeChannel()
    {
        foreach (SnIChannel channel in Channels())
        {
            if (!channel.pIsPlaying)
            {
                return channel;
            }
        }
        GameObject go = new GameObject("SnChannel");
        go.transform.parent = mRoot.transform;
        SnIChannel newChannel = go.AddComponent<SnIChannel>();
        mChannels.Add(newChannel);
        return newChannel;
    }
}
