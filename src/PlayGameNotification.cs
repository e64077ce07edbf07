/*
 * Serializable settings for one notification: a day count and a player message.
 */
using UnityEngine;

[System.Serializable]
public class PlayGameNotification
{
	public int _Days;
	public LocaleString _PlayerMessage;

	[System.NonSerialized]
	public int mNotificationID = -1;
}
