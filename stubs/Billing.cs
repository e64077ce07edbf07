// Stand-in for the device's app-store billing service, which InAppPurchase.IAPManager reaches. It answers a frame
// later: billing is supported and the products asked about are available; every purchase comes back unpaid, so a
// restore finds nothing bought before. pPaid is the one exception: a hook that only tests set, to answer a purchase paid.
using System;
using System.Linq;
using UnityEngine;

namespace InAppPurchase
{
	public static class Billing
	{
		public static bool pPaid = false;

		public static void Init(string[] inProductIDs, Action<bool, string[]> inDone)
		{
			string[] ids = inProductIDs.Where(id => !string.IsNullOrEmpty(id)).ToArray();
			Rt.Later(() => inDone(true, ids));
		}

		public static void Purchase(string inProductID, Action<string, bool> inDone)
		{
			bool paid = pPaid;
			Rt.Later(() =>
			{
				Debug.Log("Billing: purchase " + inProductID + (paid ? " paid" : " unpaid"));
				inDone(inProductID, paid);
			});
		}

		public static void Restore(Action<string[]> inDone)
		{
			Rt.Later(() =>
			{
				Debug.Log("Billing: restore, nothing bought before");
				inDone(new string[0]);
			});
		}
	}
}
