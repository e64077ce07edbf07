/*
 * The billing catalogue that IAPManager.IAPInit is given: the purchasable categories of the store
 * data. GetItemDataOfProductID finds a product by its store ID in any category, or gives null.
 */
public class IAPStoreData
{
    public IAPItemCategory[] CategoryData;

    public InAppPurchase.IAPItemData GetItemDataOfProductID(string inProductID)
    {
        foreach (IAPItemCategory category in CategoryData)
        {
            foreach (InAppPurchase.IAPItemData item in category.ItemDataList)
            {
                if (item.AppStoreID == inProductID)
                {
                    return item;
                }
            }
        }
        return null;
    }
}
