// Stand-ins for the device's outside services: push notifications (NtNotificationManager), analytics
// (AnalyticAgent) and the social game network (SocialGameNetwork). They print what they are given.
using System;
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

	internal static void Reset() { pNotificationReceievedHandler = null; pNotificationErrorHandler = null; pInstallID = null; }

	public static void RegisterAppInstall()
	{
		if (pInstallID == null) pInstallID = Guid.NewGuid().ToString("N");
		Debug.Log("NtNotificationManager: app install registered");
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
