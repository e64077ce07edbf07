/*
 * Sound helpers. SafeClipCompare tells whether two clips are the same sound, by name, and is false
 * when either is missing.
 */
using UnityEngine;

public static class SnUtility
{
    public static bool SafeClipCompare(AudioClip inClip1, AudioClip inClip2)
    {
        return inClip1 != null && inClip2 != null && inClip1.name == inClip2.name;
    }
}
