/*
 * A category of the billing catalogue: its name, its type and its products.
 */
public class IAPItemCategory
{
    public string CategoryName;
    public IAPCategoryType CategoryType;
    public InAppPurchase.IAPItemData[] ItemDataList;
}
