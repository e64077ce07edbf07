/*
 * A sound channel's report, sent as OnSnEvent to the object that started the sound.
 */
using UnityEngine;

public class SnEvent
{
    public AudioClip mClip;
    public SnEventType mType;
}
