/*
 * The purchase flow between the store screens and the device's billing service. IAPInit hands the
 * catalogue to billing; billing's answer (supported, and which products it offers) goes to every
 * object in the message list as billingSupportedEvent and OnProductsReceivedCallback.
 * PurchaseProduct asks billing for a product and tells the buying object, and the message list,
 * OnPurchaseSuccessful(product ID) when it was paid, OnPurchaseFailed otherwise.
 * RestoreTransactions asks billing for the products bought before: the message list hears
 * OnPurchaseSuccessful for each, then restoreTransactionsFinished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InAppPurchase
{
    public class IAPManager : MonoBehaviour
    {
        private static IAPManager mInstance = null;
        private static IAPStoreData mIAPStoreData = null;
        private List<GameObject> mMsgList = new List<GameObject>();

        public static IAPManager pInstance
        {
            get { return mInstance; }
        }

        public static IAPStoreData pIAPStoreData
        {
            get { return mIAPStoreData; }
        }

        void Awake()
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void IAPInit(IAPStoreData inStoreData)
        {
            mIAPStoreData = inStoreData;
            List<string> productIDs = new List<string>();
            foreach (IAPItemCategory category in inStoreData.CategoryData)
            {
                foreach (IAPItemData item in category.ItemDataList)
                {
                    productIDs.Add(item.AppStoreID);
                }
            }
            Billing.Init(productIDs.ToArray(), OnBillingReady);
        }

        private void OnBillingReady(bool inSupported, string[] inAvailableIDs)
        {
            List<string> available = new List<string>(inAvailableIDs);
            foreach (IAPItemCategory category in mIAPStoreData.CategoryData)
            {
                foreach (IAPItemData item in category.ItemDataList)
                {
                    item.ItemAvailable = available.Contains(item.AppStoreID);
                }
            }
            UtDebug.Log("IAPManager: billing supported " + inSupported + ", " + available.Count + " products");
            SendToAll(null, "billingSupportedEvent", inSupported);
            SendToAll(null, "OnProductsReceivedCallback", inSupported);
        }

        public void AddToMsglist(GameObject inObject)
        {
            if (!mMsgList.Contains(inObject))
            {
                mMsgList.Add(inObject);
            }
        }

        public void RemoveFromMsglist(GameObject inObject)
        {
            mMsgList.Remove(inObject);
        }

        public void PurchaseProduct(IAPItemData inItem, IAPStoreCategory inCategory, GameObject inMsgObject)
        {
            UtDebug.Log("IAPManager: purchase " + inItem.AppStoreID + " (" + inCategory + ")");
            Billing.Purchase(inItem.AppStoreID, (productID, paid) =>
            {
                if (paid)
                {
                    SendToAll(inMsgObject, "OnPurchaseSuccessful", productID);
                }
                else
                {
                    SendToAll(inMsgObject, "OnPurchaseFailed", null);
                }
            });
        }

        public void RestoreTransactions()
        {
            UtDebug.Log("IAPManager: restore");
            Billing.Restore(restoredIDs =>
            {
                foreach (string productID in restoredIDs)
                {
                    SendToAll(null, "OnPurchaseSuccessful", productID);
                }
                SendToAll(null, "restoreTransactionsFinished", null);
            });
        }

        // Sends to the given object and to each listener once; a null value sends the message bare.
        private void SendToAll(GameObject inObject, string inMessage, object inValue)
        {
            List<GameObject> targets = new List<GameObject>(mMsgList);
            if (inObject != null && !targets.Contains(inObject))
            {
                targets.Add(inObject);
            }
            foreach (GameObject target in targets)
            {
                if (target == null)
                {
                    continue;
                }
                if (inValue == null)
                {
                    target.SendMessage(inMessage, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    target.SendMessage(inMessage, inValue, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
