/*
 * Loads the in-app store catalogue from XML into a static cache and answers lookups on it. Init
 * starts a load only while nothing is cached. Without a connection, LocalData parses the copy
 * saved in PlayerPrefs or falls back to the bundled XML; with a connection, the XML is requested
 * through the resource manager and handled by XmlLoadEventHandler. Both parse paths fill
 * mStoreData and the launcher and skipper lists of GameSettings, then set pIsReady, so callers
 * should wait for that flag. The lookup methods read the cache and turn it into the purchase
 * platform's structures.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using InAppPurchase;
using UnityEngine.Purchasing;

[Serializable]
[XmlRootAttribute("PenguinsStoreData", Namespace="")]
public class PenguinsStoreData
{
    public static PenguinsStoreData pStoreData
    {
        get
        {
            // Null until one of the parse paths has run, and null again after a load error.
            return mStoreData;
        }
    }
    private static string mKeyName = "STORESETTINGS";
    private static PenguinsStoreData mStoreData = null;
    /// <summary>
    /// Becomes true once XML has been parsed into mStoreData and the GameSettings lists are filled.
    /// </summary>
    public static bool pIsReady = false;

    private static string mTarget = "Android";

    private static string mSlideStoreSettingsLocal = "RS_DATA/PenguinsStoreDataLite.xml";

    private static string mSlideStoreSettingsDataPath = "http://media.example/Mobile/Penguins/" + mTarget + "/1.0.0/Locale/en-US/Data/PenguinsStoreDataLite.xml";

    /// <summary>
    /// XmlElement on an array makes each Category a direct child of the root element, with no
    /// wrapping element around them.
    /// </summary>
    [XmlElementAttribute(ElementName = "Category")]
    public IAPCategory[] _CategoryArray;

    public static void Init()
    {
        // The path is replaced by the local one before any branch runs, so the connected branch
        // also requests the bundled XML through the resource manager.
        mSlideStoreSettingsDataPath = mSlideStoreSettingsLocal;
        if (mStoreData == null && mSlideStoreSettingsDataPath != string.Empty)
        {
            if (!UtUtilities.IsConnectedToWWW())
            {
                UnityEngine.Debug.Log("Load Slider Store Settings Locally ");
                LocalData();
            }
            else
            {
                UtDebug.Log("Load Slider Store Settings from CDN");
                RsResourceManager.Load(mSlideStoreSettingsDataPath, XmlLoadEventHandler);
            }
        }
    }

    public static void XmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                if (inObject != null)
                {
                    UtDebug.Log("Slider Store Settings loaded \n" + (string)inObject);
                    using (StringReader textReader = new StringReader((string)inObject))
                    using (XmlReader xmlReader = XmlReader.Create(textReader))
                    {
                        XmlSerializer xSerial = new XmlSerializer(typeof(PenguinsStoreData));
                        mStoreData = xSerial.Deserialize(xmlReader) as PenguinsStoreData;
                        // The raw XML is saved so that a later offline start can parse it in
                        // LocalData without the resource manager.
                        PlayerPrefs.SetString(mKeyName, (string)inObject);
                        GameSettings.pInstance._Launcherdata = GetItemsForCategory("Launchers");
                        GameSettings.pInstance._Skippers = GetItemsForCategory("Skippers");
                        pIsReady = true;
                    }
                }
                break;
            case RsResourceLoadEvent.ERROR:
                {
                    // A failed load leaves no catalogue, so GetCategory returns null and the other
                    // lookups return empty results.
                    mStoreData = null;
                    UtDebug.LogError("Slider Store settings missing!!!");
                }
                break;
        }
    }

    /// <summary>
    /// Compares names ignoring case and keeps looping after a match, so if two categories share a
    /// name the last one wins; returns null when nothing matches or nothing is loaded.
    /// </summary>
    public static IAPCategory GetCategory(string inName)
    {
        IAPCategory cat = null;
        if (mStoreData != null)
        {
            foreach (IAPCategory iapCat in mStoreData._CategoryArray)
            {
                if (string.Compare(iapCat._Name, inName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cat = iapCat;
                }
            }
        }
        return cat;
    }

    /// <summary>
    /// Builds the purchase platform's store description from the categories that have at least one
    /// store ID. Every item of such a category is copied, including items without an ID, and each
    /// is marked available.
    /// </summary>
    public static IAPStoreData GetInAppStoreData()
    {
        List<IAPCategory> purchasableCategories = GetPurchasableCategories();

        IAPStoreData iapStoreData = new IAPStoreData();
        iapStoreData.CategoryData = new IAPItemCategory[purchasableCategories.Count];

        for (int j = 0; j < purchasableCategories.Count; j++)
        {
            iapStoreData.CategoryData[j] = new IAPItemCategory();

            iapStoreData.CategoryData[j].CategoryName = purchasableCategories[j]._Name;

            // A ProductType of 0 in the XML marks the category non-consumable; any other value
            // marks it consumable.
            iapStoreData.CategoryData[j].CategoryType = (purchasableCategories[j].productType == 0)
                                                            ? IAPCategoryType.NonConsumable
                                                            : IAPCategoryType.Consumable;

            #region _Item Data
            IAPItemData[] itemData = purchasableCategories[j]._ItemDataArray;
            iapStoreData.CategoryData[j].ItemDataList = new InAppPurchase.IAPItemData[itemData.Length];
            IAPItemCategory iapItemCategory = iapStoreData.CategoryData[j];

            for (int i = 0; i < itemData.Length; i++)
            {
                iapItemCategory.ItemDataList[i] = new InAppPurchase.IAPItemData();

                // The store ID is copied as given; the displayed price is the XML price with two
                // decimals and a dollar sign in front, so 1.99 becomes $1.99 and 2.5 $2.50.
                iapItemCategory.ItemDataList[i].AppStoreID = itemData[i].appStoreID;

                #region Set Item Price

                // Now SLider 1.3 use Price from XML
                iapItemCategory.ItemDataList[i].FormattedPrice = "$" + itemData[i].price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

                #endregion

                // The item type is the category's integer cast straight to ProductType.
                iapItemCategory.ItemDataList[i].ItemType = (ProductType)purchasableCategories[j].productType;

                iapItemCategory.ItemDataList[i].ItemAvailable = true; // product should be available to buy.
            }
            #endregion
        }
        return iapStoreData;
    }

    /// <summary>
    /// A missing category or an unloaded catalogue yields an empty array rather than null.
    /// </summary>
    public static IAPItemData[] GetItemsForCategory(string inName)
    {
        IAPCategory cat = GetCategory(inName);
        if (cat != null)
        {
            return cat._ItemDataArray;
        }
        else
        {
            return new IAPItemData[0];
        }
    }

    /// <summary>
    /// Prefers the XML string saved in PlayerPrefs by an earlier load. If the key is missing or
    /// holds an empty string, it requests the bundled XML instead, and the handler then parses that
    /// XML and writes it to the cache.
    /// </summary>
    public static void LocalData()
    {
        if (PlayerPrefs.HasKey(mKeyName))
        {
            UtDebug.Log("Load Slider Store Settings from PlayerPref");
            string xmlText = PlayerPrefs.GetString(mKeyName);
            if (xmlText != string.Empty)
            {
                UtDebug.Log("Slider Settings loaded \n" + xmlText);
                using (StringReader textReader = new StringReader(xmlText))
                using (XmlReader xmlReader = XmlReader.Create(textReader))
                {
                    XmlSerializer xSerial = new XmlSerializer(typeof(PenguinsStoreData));
                    mStoreData = xSerial.Deserialize(xmlReader) as PenguinsStoreData;
                    GameSettings.pInstance._Launcherdata = GetItemsForCategory("Launchers");
                    GameSettings.pInstance._Skippers = GetItemsForCategory("Skippers");
                    pIsReady = true;
                }
            }
            else
            {
                UtDebug.Log("Load Slider Store Settings from local XML");
                RsResourceManager.Load(mSlideStoreSettingsLocal, XmlLoadEventHandler);
            }
        }
        else
        {
            UtDebug.Log("Load Slider Store Settings from local XML");
            RsResourceManager.Load(mSlideStoreSettingsLocal, XmlLoadEventHandler);
        }
    }

    /// <summary>
    /// Getting All purchasable cateogires
    /// </summary>
    private static List<IAPCategory> GetPurchasableCategories()
    {
        // A category counts as purchasable when at least one of its items has a non-empty store
        // ID; catalogue order is kept.
        List<IAPCategory> purchasableCategories = new List<IAPCategory>();
        if (mStoreData != null)
        {
            foreach (IAPCategory iapItemCat in mStoreData._CategoryArray)
            {
                List<IAPItemData> itemDataList = new List<IAPItemData>();
                // Items come through the name lookup, so with duplicate names they belong to the
                // last category of that name.
                itemDataList.AddRange(GetItemsForCategory(iapItemCat._Name));
                IAPItemData purchasableItem = itemDataList.Find(possibleAvailableItem => !string.IsNullOrEmpty(possibleAvailableItem.appStoreID));
                if (purchasableItem != null)
                {
                    purchasableCategories.Add(iapItemCat);
                }
            }
        }
        return purchasableCategories;
    }
}

[Serializable]
[XmlRootAttribute("Category", Namespace="")]
public class IAPCategory
{
    [XmlElementAttribute(ElementName = "Name")]
    public string _Name;

    [XmlElementAttribute(ElementName = "Position")]
    public int _Position;

    [XmlElementAttribute(ElementName = "IAPItemData")]
    public IAPItemData[] _ItemDataArray;

    /// <summary>
    /// In GetInAppStoreData, 0 means non-consumable and any other value means consumable; the same
    /// value is also cast to ProductType for each item.
    /// </summary>
    [XmlElementAttribute(ElementName = "ProductType")]
    public int productType;
}

[Serializable]
public class IAPItemData
{
    [XmlElementAttribute(ElementName = "Type")]
    public int type;

    [XmlElementAttribute(ElementName = "ItemName")]
    public string itemName;

    [XmlElementAttribute(ElementName = "Price")]
    public float price;

    [XmlElementAttribute(ElementName = "IconName")]
    public string iconName;

    [XmlElementAttribute(ElementName = "Description")]
    public string description;

    [XmlElementAttribute(ElementName = "PrefabName")]
    public string prefabName;

    /// <summary>
    /// An empty or missing value leaves the item out of the purchasable check.
    /// </summary>
    [XmlElementAttribute(ElementName = "AppStoreID")]
    public string appStoreID;

    [XmlElementAttribute(ElementName = "VerizonStoreID")]
    public string verizonAppStoreID;

    [XmlElementAttribute(ElementName = "NumberOfCoins")]
    public int numberOfCoins;
}

public class PSSlideStoreDataExt
{
}
