/*
 * Declares callbacks for waits and tutorial steps, in-app purchase delegates, store categories and
 * purchase statuses, and the ad network choices.
 */
using System.Collections.Generic;
using UnityEngine;



public delegate void WaitEndEvent();

public delegate void TutStartEvent();
public delegate void StepStartedEvent(int stepIdx, string stepName);
public delegate void StepEndedEvent(int stepIdx, string stepName, bool tutQuit);


namespace InAppPurchase {
	public delegate void OnPendingReceiptComplete(List<global::Receipt> receipt);
	public delegate void OnSyncComplete(bool success);
	
	public enum IAPStoreCategory
	{
		/// <summary>
		/// Categories start at 1, so a zero value matches no named category.
		/// </summary>
		GOLD = 1,
		MEMBERSHIP = 2
	}
	
	public enum PurchaseStatus
	{
		NONE,
		
		CANCELLED,
		SUCCESSFUL,
		FAILED
	}
} // namespace InAppPurchase

[System.Serializable]
public enum AdType
{
	MOPUB,
	CHARTBOOST,
	PLAYHAVEN,
	TAPJOY
}
