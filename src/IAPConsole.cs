/*
 * Holds two static purchase flags, both false at launch.
 */
using UnityEngine;

public class IAPConsole : MonoBehaviour
{
	public static bool _BlockSyncWithServer = false;
    public static bool _ReceiptIncomplete = false;
	
}
