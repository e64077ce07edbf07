/*
 * A product of the billing catalogue: its store ID, its price as shown, its type and whether the
 * store offers it.
 */
namespace InAppPurchase
{
    public class IAPItemData
    {
        public string AppStoreID;
        public string FormattedPrice;
        public UnityEngine.Purchasing.ProductType ItemType;
        public bool ItemAvailable;
    }
}
