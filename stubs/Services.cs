// Stand-ins for the device's outside services: push and local notifications (NtNotificationManager), analytics
// (AnalyticAgent) and the social game network (SocialGameNetwork). They print what they are given; the local
// notifications are recorded from when they are scheduled until they are cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NtNotification
{
	public string mAlertText;
}

public delegate void NtNotificationReceivedHandler(NtNotification inNotification);
public delegate void NtNotificationErrorHandler(object inError);

public static class NtNotificationManager
{
	public static NtNotificationReceivedHandler pNotificationReceievedHandler;
	public static NtNotificationErrorHandler pNotificationErrorHandler;

	// The id the push service gives this install once it is registered.
	public static string pInstallID { get; private set; }

	// The local notifications scheduled and not cancelled: seconds from when they were scheduled, and the message.
	public static readonly List<KeyValuePair<int, string>> pScheduled = new List<KeyValuePair<int, string>>();
	static int sNextID;

	internal static void Reset() { pNotificationReceievedHandler = null; pNotificationErrorHandler = null; pInstallID = null; pScheduled.Clear(); }

	public static void RegisterAppInstall()
	{
		if (pInstallID == null) pInstallID = Guid.NewGuid().ToString("N");
		Debug.Log("NtNotificationManager: app install registered");
	}

	// Returns the new notification's id.
	public static int ScheduleLocalNotification(int inSeconds, string inTitle, string inMessage)
	{
		pScheduled.Add(new KeyValuePair<int, string>(inSeconds, inMessage));
		Debug.Log("NtNotificationManager: local notification scheduled in " + inSeconds + " s: " + inTitle + ": " + inMessage);
		return ++sNextID;
	}

	public static void CancelAllLocalNotifications()
	{
		Debug.Log("NtNotificationManager: " + pScheduled.Count + " local notifications cancelled");
		pScheduled.Clear();
	}

	// The device hands the game a push that has arrived (the host's `push TEXT`).
	public static void Receive(string inAlertText)
	{
		if (pNotificationReceievedHandler != null) pNotificationReceievedHandler(new NtNotification { mAlertText = inAlertText });
	}
}

public static class AnalyticAgent
{
	public static void LogEvent(string inEvent) { Debug.Log("AnalyticAgent: " + inEvent); }
	public static void LogEvent(string inEvent, string inParams) { Debug.Log("AnalyticAgent: " + inEvent + " " + inParams); }
	public static void EndSession() { Debug.Log("AnalyticAgent: session ended"); }
}

public static class SocialGameNetwork
{
	public static void Init() { Debug.Log("SocialGameNetwork: init"); }
	public static void ShowIcon(bool inShow) { Debug.Log("SocialGameNetwork: icon " + (inShow ? "shown" : "hidden")); }
}
