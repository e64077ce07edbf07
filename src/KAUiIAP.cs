/*
 * Drives a single persistent store panel that sells gold coin packs for real money and lets the
 * player spend gold on characters, skippers and chapters, showing the chosen entry's details and a
 * buy button. Choosing a tab rebuilds the _IAPMenu rows from GameSettings or PenguinsStoreData in
 * data order, and the menu reports row picks back through SelectItem, which dispatches on
 * mSelectedTab. Real-money purchases and price lookups go through InAppPurchase.IAPManager, which
 * answers through the callback methods below once Start has put this gameObject on its message
 * list. Display prices live in the static mGoldItemPrice array, which Awake seeds and store
 * replies overwrite. A purchase or restore requested from outside the store is tracked by
 * mExternalPurchaseProdID and mRecvMsgObj until a callback reports true or false to the requester.
 */
using UnityEngine;
using System;
using System.Collections;

public class KAUiIAP : KAUI
{

	/// <summary>
	/// Sprite name that SelectFreeGold puts in the preview icon when the free-coins panel opens.
	/// </summary>
	public string _FreeGoldIcon;

    /// <summary>
    /// These lists are static so they outlive a single instance. Their order fixes the layout of
    /// mGoldItemPrice and mIAPStrings: gold items come first, then non-consumables.
    /// </summary>
    public static IAPItemData[] _NonConsumableList = null;
    public static IAPItemData[] _GoldItems = null;
    
    public KAUiIAPMenu _IAPMenu;

    public LocaleString _FreeCoins = new LocaleString("Free Coins");
    public LocaleString _TxtActivate = new LocaleString("Activate");
    public LocaleString _TxtActive = new LocaleString("Active");
    public LocaleString _TxtUnlock = new LocaleString("Unlock");
    public LocaleString _TxtConnecting = new LocaleString("");
    public LocaleString _TxtConnectionError = new LocaleString("Couldn't connect to server");
    /*
     * Currency symbols
     * http://www.htmlhelp.com/reference/html40/entities/symbols.html
     */
    public string _Currency = "$";
    public LocaleString _TxtConfirmUnlock = new LocaleString("Are you sure you want to unlock {0}");
    /// <summary>
    /// Index into _GoldItems of the pack preselected when the coin tab is built. With four packs or
    /// fewer, no pack matches index 3, so nothing is preselected and no details are shown.
    /// </summary>
    public int _DefaultGoldItem = 3;
    public StoreItem _UnlockAllChapters;
    /*************** Locale Strings **************************** */
    public LocaleString _ConnectingMsg = new LocaleString("Connecting to server...");

    public string _IconsBundlePath = "RS_DATA/StoreIcons.unity3d";

    /// <summary>
    /// App store IDs in the same order as mGoldItemPrice, built by GetProductPriceList.
    /// OnProductsReceivedCallback and OnProductListRequestFailed index it, so they rely on that
    /// method having run first.
    /// </summary>
    private string[] mIAPStrings;
    /// <summary>
    /// Maps each app store ID to the formatted price string the store returned. When an ID is
    /// repeated, only its first entry is kept.
    /// </summary>
    Hashtable mIAPList;
    /// <summary>
    /// True while the free-coins panel is shown. It forces the next tab selection to rebuild its
    /// list even when the tab itself does not change.
    /// </summary>
    bool mFreeGoldSelected = false;
    KAWidget mBtnClose = null;
    KAWidget mDailySpin = null;
    KAWidget mTwitter = null;
    KAWidget mFacebook = null;
    KAWidget mRateApp = null;
    KAWidget mTxtHeader = null;
    KAWidget mTxtDescription = null;
    KAToggleButton mBtnCharacters = null;
    KAToggleButton mBtnEnemies = null;
    KAToggleButton mBtnSkippers = null;
    KAToggleButton mBtnTabCoins = null;
    KAToggleButton mBtnTabChapters = null;
    KAWidget mBtnFreeGold = null;
    KAWidget mTxtGoldCounter = null;
    KAWidget mAniPreviewIcon = null;
    KAWidget mBtnBuy = null;
    KAWidget mLoadingGears = null;
    /// <summary>
    /// Row whose BtnFrame toggle is currently checked, so HighlightItem can uncheck it when another
    /// row is chosen.
    /// </summary>
    KAWidget mPrevSelected = null;

    /// <summary>
    /// Starts as the GameSettings icon bundle and is replaced by the bundle loaded from
    /// _IconsBundlePath once that load completes.
    /// </summary>
    AssetBundle mIconBundle = null;
    /// <summary>
    /// True from the product list request until a reply or a failure. DisplayCoinDetails uses it to
    /// choose between the connecting text and the connection error text.
    /// </summary>
    bool mIsGettingProductList = false;

    IAPItemData[] mChapterData;

    private enum Tabs
    {
        GOLD_COINS, BEAVERS, ENEMIES, CHAPTERS, SKIPPERS
    };

    /// <summary>
    /// Starts as a tab other than GOLD_COINS, so the first SelectCoinsTab call, made from Start
    /// through SetOnlyFreeGold, builds the coin list.
    /// </summary>
    Tabs mSelectedTab = Tabs.BEAVERS;
    /// <summary>
    /// Set when Escape is seen in one Update and consumed in the next, which closes the panel.
    /// While it is set, IsBackBtnEnabled returns false, so one key press is not registered twice.
    /// </summary>
    bool mOnBackKeyPressed = false;
    /// <summary>
    /// Display prices indexed like mIAPStrings, with gold items first and then non-consumables. An
    /// empty string marks a price that is not known, and DisplayCoinDetails hides the buy button
    /// for it.
    /// </summary>
    static string[] mGoldItemPrice;

    public GameObject _MessageObject = null;
    /// <summary>
    /// Product ID of a purchase or restore requested from outside the store. An empty string means
    /// no such request is pending.
    /// </summary>
    string mExternalPurchaseProdID = string.Empty;
    /// <summary>
    /// Receiver of the outcome of that outside request, called by the method name in
    /// mRecvMsgObjCallBack with true or false. It is cleared once it has been told.
    /// </summary>
    GameObject mRecvMsgObj = null;
    string mRecvMsgObjCallBack = string.Empty;
    /// <summary>
    /// Frames left for the deferred restore-finished report. It is -1 before any restore finishes,
    /// set to 5 by restoreTransactionsFinished and counted down in Update.
    /// </summary>
    int mRestoreFinishedRevCounter = -1;

    //Singleton instance of UiIAP
    private static KAUiIAP mInstance = null;
    public static KAUiIAP pInstance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Static so fetched prices carry over to later instances. Once it is true, Awake no longer
    /// reseeds the price arrays and GetProductPriceList only redraws.
    /// </summary>
    private static bool mIsIAPProductsReceived = false;
    private bool mIsBillingSupported = false;

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable the gold label has not been looked
    /// up yet. UpdateGoldCounter skips it then, and Start refreshes it again.
    /// </summary>
    public void OnEnable()
    {
        UpdateGoldCounter();
	}
		
	protected override void Awake()
    {
        base.Awake();
        // Prices are seeded from local store data with two decimals in invariant culture, so 0.99
        // becomes "0.99" and 2 becomes "2.00". With 4 gold items and 2 non-consumables the array
        // has 6 slots, and slot 5 holds _NonConsumableList[1].
        if (!mIsIAPProductsReceived)
        {
            _GoldItems = PenguinsStoreData.GetItemsForCategory("Gold");
            _NonConsumableList = PenguinsStoreData.GetItemsForCategory("NonConsumables");
            mGoldItemPrice = new string[_GoldItems.Length + _NonConsumableList.Length];
            for (int i = 0; i < mGoldItemPrice.Length; i++)
            {
                if (i < _GoldItems.Length)
                {
                    mGoldItemPrice[i] = _GoldItems[i].price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    mGoldItemPrice[i] = _NonConsumableList[i - _GoldItems.Length].price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        // Chapter data is read on every Awake, whether or not store prices have arrived.
        mChapterData = PenguinsStoreData.GetItemsForCategory("Chapters");
	}

	protected override void Start()
    {
        base.Start();

        // A second store instance destroys its own parent object and stops before registering
        // anything. The first instance stays as pInstance, and its parent is kept across scene
        // loads.
        if (mInstance != null)
        {
            Destroy(transform.parent.gameObject);
            Debug.LogError("Error: why are we here. UIIAP:Start");
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(transform.parent.gameObject);

        mBtnClose = FindItem("BtnClose");
        mDailySpin = FindItem("BtnDailySpin");
        mTwitter = FindItem("BtnTwitter");
        mFacebook = FindItem("BtnFaceBook");
        mRateApp = FindItem("BtnRateUs");
        
        mTxtHeader = FindItem("TxtHeader");
        mTxtDescription = FindItem("TxtDescription");
        mBtnCharacters = (KAToggleButton)FindItem("BtnCharacters");
        mBtnEnemies = (KAToggleButton)FindItem("BtnEnemies");
        mBtnSkippers = (KAToggleButton)FindItem("BtnSkippers");
        mBtnTabCoins = (KAToggleButton)FindItem("BtnTabCoins");
        mBtnTabChapters = (KAToggleButton)FindItem("BtnChapters");
        mBtnFreeGold = FindItem("BtnFreeGold");
        mTxtGoldCounter = FindItem("TxtGoldCounter");
        mAniPreviewIcon = FindItem("AniPreviewIcon");
        mBtnBuy = FindItem("BtnBuy");
        mLoadingGears = FindItem("AniLoading");
        // The bundle loads asynchronously. Until OnIconsBundleReady runs, icons come from the
        // GameSettings bundle assigned on the next line.
        RsResourceManager.Load(this._IconsBundlePath, new RsResourceEventHandler(OnIconsBundleReady));
        mIconBundle = GameSettings.pInstance.pIconBundle;

        UpdateGoldCounter();

        mIAPList = new Hashtable();
        // Registration lets the IAP manager's callbacks reach the methods below. OnDestroy removes
        // this gameObject again.
        if (InAppPurchase.IAPManager.pInstance != null)
        {
            InAppPurchase.IAPManager.pInstance.AddToMsglist(this.gameObject);
        }
        
        SetFreeGoldVisibility(false);
        // SetOnlyFreeGold ends by selecting the coin tab, so the store starts on the coin list.
        // Inside a level, the other tabs are made non-interactive as well.
        SetOnlyFreeGold(GameSettings.pInstance.pIsInLevel); // if in level, the only option we have is free coins
        mBtnTabChapters.SetVisibility(false);
	}

    protected override void Update()
    {
        base.Update();
        // This is the deferred report for restoreTransactionsFinished. On the first frame after
        // the counter is set to 5, a waiting outside requester is told false and cleared. If
        // OnPurchaseSuccessful runs first for the pending product, it has already reported true
        // and cleared mRecvMsgObj, so nothing more is sent.
        if (mRestoreFinishedRevCounter > 0)
        {
            mRestoreFinishedRevCounter -= 1;
            if (mRecvMsgObj != null)
            {
                mRecvMsgObj.SendMessage(mRecvMsgObjCallBack, false);
                mExternalPurchaseProdID = string.Empty;
                mRecvMsgObj = null;
            }
        }
        // Back-key handling spans two frames. The frame that sees Escape released only sets the
        // flag, and the next Update closes the panel through OnBackBtnClick.
        if (Application.platform == RuntimePlatform.Android || (Application.isEditor))
        {
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }
            if ((Input.GetKeyUp(KeyCode.Escape)) && IsBackBtnEnabled())
            {
                mOnBackKeyPressed = true;
            }
        }
    }

    public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        // The item menu is shown and hidden together with the panel.
        if (this._IAPMenu != null)
        {
            this._IAPMenu.SetVisibility(inVisible);
        }

        // While visible, the panel holds exclusive input, and that exclusivity is released when it
        // hides.
        if (inVisible)
        {
            SetExclusive(this);
        }
        else
        {
            RemoveExclusive(this);
        }

        // Outside the editor, prices are requested every time the singleton is shown. If they were
        // fetched earlier, GetProductPriceList only redraws the list.
        if (inVisible && mInstance != null && !Application.isEditor)
        {
            GetProductPriceList();
        }
    }

    public bool isProductListReceived()
    {
        return mIsIAPProductsReceived;
    }

    /**
     * Function to retrieve prices from server
     * @param None
     * @return void
     */
    public void GetProductPriceList()
    {
        // Once prices have arrived, no new request is sent and the list is only redrawn.
        if (mIsIAPProductsReceived)
        {
            SetProductPriceList();
            return;
        }

        // IDs are laid out exactly like mGoldItemPrice, so a reply can be matched back to its
        // price slot by index.
        mIAPStrings = new string[_GoldItems.Length + _NonConsumableList.Length];
        for (int i = 0; i < _GoldItems.Length; i++)
        {
            mIAPStrings[i] = _GoldItems[i].appStoreID;
        }
        for (int i = 0; i < _NonConsumableList.Length; i++)
        {
            mIAPStrings[i + _GoldItems.Length] = _NonConsumableList[i].appStoreID;
        }
        /**
         * If not connected to WWW, show the price list as it is, else show loading widget
         */
        if (UtUtilities.IsConnectedToWWW() == false)
        {
            SetProductPriceList();
        }
        else
        {
            mIsGettingProductList = true;
            GameSettings.pInstance.ShowLoadingGears(true);
            InAppPurchase.IAPManager.pInstance.IAPInit(InAppPurchase.IAPManager.pIAPStoreData);
        }
    }

    /**
     * Refresh the displayed product price list
     * @param None
     * @return void
     */
    public void SetProductPriceList()
    {
        // Only the coin tab shows store prices, so other tabs are left untouched.
        GameSettings.pInstance.ShowLoadingGears(false);
        if (mSelectedTab == Tabs.GOLD_COINS)
        {
            AddGoldItems();
        }
    }

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        if (inWidget == mBtnClose)
        {
            // The optional _MessageObject is told the store closed before exclusivity is dropped
            // and the panel hides.
            if (this._MessageObject != null)
            {
                this._MessageObject.SendMessage("OnIAPClosed", null, SendMessageOptions.DontRequireReceiver);
            }
            RemoveExclusive(this);
            SetVisibility(false);
        }
        else if (inWidget == mDailySpin)
        {
            // The store hides during the spin, and OnLuckySpinDone shows it again.
            BeaversManager.ShowLuckySpin(OnLuckySpinDone);
            SetVisibility(false);
        }
        else if (inWidget == mTwitter)
        {
            // Each social reward is paid once. The saved pair flag is set to 1 on the first click,
            // and later clicks only open the page.
            if (GameSettings.pInstance.pPairData.GetIntValue("FOLLOWED_IN_TWITTER", 0) == 0)
            {
                GameSettings.pInstance.pPairData.SetValue("FOLLOWED_IN_TWITTER", "1");
                GameSettings.pInstance.AddGoldCoins(GameSettings.pInstance._CoinsTwitterFollow);
            }
            Application.OpenURL("https://twitter.com/ExampleGames");
        }
        else if (inWidget == mFacebook)
        {
            if (GameSettings.pInstance.pPairData.GetIntValue("FOLLOWED_IN_FB", 0) == 0)
            {
                GameSettings.pInstance.pPairData.SetValue("FOLLOWED_IN_FB", "1");
                GameSettings.pInstance.AddGoldCoins(GameSettings.pInstance._CoinsFBFollow);
            }
            Application.OpenURL("https://www.facebook.com/ExampleGames");
        }
        else if (inWidget == mRateApp)
        {
            // The rating reward follows the same once-only flag rule, but this button opens no
            // page.
            if (GameSettings.pInstance.pPairData.GetIntValue("RATED_APP", 0) == 0)
            {
                GameSettings.pInstance.pPairData.SetValue("RATED_APP", "1");
                GameSettings.pInstance.AddGoldCoins(GameSettings.pInstance._CoinsForRatingApp);
            }
        }
        else if (inWidget == mBtnTabCoins)
        {
            SelectCoinsTab();
        }
        else if (inWidget == mBtnCharacters)
        {
            SelectBeaversTab();
        }
        else if (inWidget == mBtnSkippers)
        {
            SelectSkippersTab();
        }
        else if (inWidget == mBtnTabChapters)
        {
            SelectChaptersTab();
        }
        else if (inWidget == mBtnBuy)
        {
            // Gold packs cost real money and need a connection. The other tabs spend gold and go
            // through the confirmation dialog in PromptUnlock.
            if (mSelectedTab == Tabs.GOLD_COINS)
            {
                if (UtUtilities.IsConnectedToWWW() == true)
                {
                    BuyProduct();
                }
                else
                {
                    BeaversManager.ShowGenericMessage(GameSettings.pInstance._NoInternetMsg._Text, false, this.gameObject);
                }
            }
            else
            {
                PromptUnlock();
            }
        }
        else if (inWidget == mBtnFreeGold)
        {
            SelectFreeGold();
        }
    }

    void SelectCoinsTab()
    {
        // The list is rebuilt only when switching to this tab or when leaving the free-coins
        // panel. Reselecting the current tab only refreshes the tab highlights.
        if (mSelectedTab != Tabs.GOLD_COINS || mFreeGoldSelected == true)
        {
            mSelectedTab = Tabs.GOLD_COINS;
            AddGoldItems();
        }
        HighlightTab();
    }

    void SelectChaptersTab()
    {
        if (mSelectedTab != Tabs.CHAPTERS || mFreeGoldSelected == true)
        {
            mSelectedTab = Tabs.CHAPTERS;
            AddChapterItems();
        }
        HighlightTab();
    }

    void SelectBeaversTab()
    {
        if (mSelectedTab != Tabs.BEAVERS || mFreeGoldSelected == true)
        {
            mSelectedTab = Tabs.BEAVERS;
            AddBeaverItems();
        }
        HighlightTab();
    }

    void SelectSkippersTab()
    {
        if (mSelectedTab != Tabs.SKIPPERS || mFreeGoldSelected == true)
        {
            mSelectedTab = Tabs.SKIPPERS;
            AddSkipperItems();
        }
        HighlightTab();
    }

    void HighlightTab()
    {
        // Each tab toggle is set from mSelectedTab, so at most one of them stays checked.
        this.mBtnCharacters.SetChecked(mSelectedTab == Tabs.BEAVERS ? true : false);
        this.mBtnEnemies.SetChecked(mSelectedTab == Tabs.ENEMIES ? true : false);
        this.mBtnTabCoins.SetChecked(mSelectedTab == Tabs.GOLD_COINS ? true : false);
        this.mBtnTabChapters.SetChecked(mSelectedTab == Tabs.CHAPTERS ? true : false);
        this.mBtnSkippers.SetChecked(mSelectedTab == Tabs.SKIPPERS ? true : false);
    }

    void AddBeaverItems()
    {
        _IAPMenu.ClearItems();
        SetFreeGoldVisibility(false);
        ClearDescription();
        int inxCount = 0, firstLockedItem = -1;
        // Rows are created in _Launcherdata order, so a row index, a data index and the index
        // passed to IsBeaverUnlocked all refer to the same beaver. Selection and labelling code
        // relies on this.
        foreach (IAPItemData data in GameSettings.pInstance._Launcherdata)
        {
            KAWidget currWidget = _IAPMenu.CreateWidget(_IAPMenu._Template.name);
            currWidget.SetVisibility(true);
            currWidget.FindChildItem("AniIcon").SetTexture(GetTextureFromBundle(mIconBundle, data.iconName), false);
            // Only locked beavers get a cost label here; SetActiveBeaverItem later fixes the
            // labels of every row.
            if (GameSettings.pInstance.IsBeaverUnlocked(inxCount) == false)
            {
                currWidget.FindChildItem("TxtCost").SetText(GameSettings.pInstance._Launcherdata[inxCount].price.ToString());
                if (firstLockedItem == -1)
                {
                    firstLockedItem = inxCount;
                }
            }
            inxCount++;
        }
        // The first locked beaver is preselected. For example, with beavers 0 and 1 unlocked and 2
        // locked, row 2 is chosen; with none locked, the active beaver's row is chosen.
        if (firstLockedItem == -1)
        {
            //seleect open default beaver
            firstLockedItem = GameSettings.pInstance.pSelectedBeaver;
        }
        SelectBeaverItem(firstLockedItem);
        KAWidget selectedWidget = _IAPMenu.FindItemAt(firstLockedItem);
        _IAPMenu.OnClick(selectedWidget);
        HighlightItem(selectedWidget);
    }

    void AddSkipperItems()
    {
        SetFreeGoldVisibility(false);
        _IAPMenu.ClearItems();
        ClearDescription();
        int inxCount = 0, firstLockedItem = -1;
        // Rows follow _Skippers order, so the row index is also the index passed to
        // IsSkipperUnlocked and SelectSkipperItem.
        foreach (IAPItemData data in GameSettings.pInstance._Skippers)
        {
            KAWidget currWidget = _IAPMenu.CreateWidget(_IAPMenu._Template.name);
            currWidget.SetVisibility(true);
            currWidget.FindChildItem("AniIcon").SetTexture(GetTextureFromBundle(mIconBundle, data.iconName), false);
            if (GameSettings.pInstance.IsSkipperUnlocked(inxCount) == false)
            {
                currWidget.FindChildItem("TxtCost").SetText(data.price.ToString());
                if (firstLockedItem == -1)
                {
                    firstLockedItem = inxCount;
                }
            }
            inxCount++;
        }
        // When every skipper is unlocked, the currently selected skipper's row is shown.
        if (firstLockedItem == -1)
        {
            firstLockedItem = GameSettings.pInstance.pSelectedSkipper;
        }
        SelectSkipperItem(firstLockedItem);
        KAWidget selectedWidget = _IAPMenu.FindItemAt(firstLockedItem);
        _IAPMenu.OnClick(selectedWidget);
        HighlightItem(selectedWidget);
    }

    void AddGoldItems()
    {
        _IAPMenu.ClearItems();
        ClearDescription();
        for (int i = 0; i < _GoldItems.Length; i++)
        {
            KAWidget currWidget = _IAPMenu.CreateWidget(_IAPMenu._Template.name);
            currWidget.SetVisibility(true);
            // The icon is loaded straight from mIconBundle, so this needs the bundle to be set.
            // GetTextureFromBundle is the null-tolerant path the other tabs use.
            Texture2D texture = mIconBundle.LoadAsset(_GoldItems[i].iconName) as Texture2D;
            currWidget.FindChildItem("AniIcon").SetTexture(texture, false);
            currWidget.FindChildItem("TxtCoins").SetText(_GoldItems[i].numberOfCoins.ToString());
            // An empty price gives an empty cost label, and DisplayCoinDetails hides the buy
            // button for that pack.
            if (mGoldItemPrice[i] != string.Empty)
            {
                currWidget.FindChildItem("TxtCost").SetText(mGoldItemPrice[i]);
            }
            else
            {
                currWidget.FindChildItem("TxtCost").SetText(string.Empty);
            }
            // Only the pack at _DefaultGoldItem is clicked, shown and highlighted.
            if (i == _DefaultGoldItem)
            {
                _IAPMenu.OnClick(currWidget);
                DisplayCoinDetails(i);
                HighlightItem(currWidget);
            }
        }
    }

    void AddChapterItems()
    {
        SetFreeGoldVisibility(false);
        _IAPMenu.ClearItems();
        ClearDescription();
        int firstLockedItem = -1;
        KAWidget selectedWidget = null;
        for (int i = 0; i < mChapterData.Length; i++)
        {
            selectedWidget = _IAPMenu.CreateWidget(_IAPMenu._Template.name);
            selectedWidget.SetVisibility(true);
            Texture2D texture = mIconBundle.LoadAsset(mChapterData[i].iconName) as Texture2D;
            selectedWidget.FindChildItem("AniIcon").SetTexture(texture, false);
            selectedWidget.FindChildItem("TxtCoins").SetText(mChapterData[i].itemName);
            bool locked = false;
            // The AllChapters row counts as locked while any chapter checked by
            // AllChaptersUnlocked is still locked. Other rows map item type to chapter index as
            // type minus 1, so type 3 is chapter 2.
            if (mChapterData[i].itemName == "AllChapters")
            {
                locked = !AllChaptersUnlocked();
            }
            // itemType-1 == chapterNo
            else if (GameSettings.pInstance.IsChapterLocked(mChapterData[i].type - 1) == true)
            {
                locked = true;
            }
            // Locked rows show their gold cost. Unlocked rows get an empty cost and are made
            // non-interactive by DisableItem.
            if(locked)
            {
                selectedWidget.FindChildItem("TxtCost").SetText(mChapterData[i].price.ToString());
                if (firstLockedItem == -1)
                {
                    firstLockedItem = i;
                }
            }
            else
            {
                selectedWidget.FindChildItem("TxtCost").SetText(string.Empty);
                DisableItem(selectedWidget);
            }
        }
        // With nothing locked, details come from the last row. After the loop, selectedWidget
        // holds the last row created, and that row is the one highlighted and clicked.
        if (firstLockedItem == -1)
        {
            firstLockedItem = mChapterData.Length - 1;
        }
        SelectChapterItem(firstLockedItem);
        HighlightItem(selectedWidget);
        _IAPMenu.OnClick(selectedWidget);
    }

    /**
     * Called from IAPMenu when item is selected
     */
    public void SelectItem(KAWidget selectedItem)
    {
        SetFreeGoldVisibility(false);
        // The menu's selected index is used as the data index for the current tab, which relies on
        // rows being built in data order.
        int selectedItemIndex = _IAPMenu.GetSelectedItemIndex();
        HighlightItem(selectedItem);
        if (mSelectedTab == Tabs.GOLD_COINS)
        {
            DisplayCoinDetails(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.BEAVERS)
        {
            SelectBeaverItem(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.CHAPTERS)
        {
            SelectChapterItem(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.SKIPPERS)
        {
            SelectSkipperItem(selectedItemIndex);
        }
    }

    void HighlightItem(KAWidget selectedItem)
    {
        // Every row is expected to have a BtnFrame child that is a KAToggleButton. The previous
        // frame is unchecked, so only one stays checked.
        if (mPrevSelected != null && selectedItem != mPrevSelected)
        {
            KAToggleButton prevToggle = mPrevSelected.FindChildItem("BtnFrame") as KAToggleButton;
            prevToggle.SetChecked(false);
        }
        KAToggleButton currToggle = selectedItem.FindChildItem("BtnFrame") as KAToggleButton;
        currToggle.SetChecked(true);
        mPrevSelected = selectedItem;
    }

    void SelectBeaverItem(int selected)
    {
        // Picking an unlocked beaver makes it the active one immediately. Picking a locked one
        // only shows its details and the buy button.
        DisplayDetails(GameSettings.pInstance._Launcherdata[selected]);
        if (GameSettings.pInstance.IsBeaverUnlocked(selected) == true)
        {
            GameSettings.pInstance.pSelectedBeaver = selected;
            mBtnBuy.SetVisibility(false);
        }
        else
        {
            mBtnBuy.SetVisibility(true);
        }
        SetActiveBeaverItem();
    }

    void SelectChapterItem(int selected)
    {
        bool unlock = false;
        // The buy button shows only while the chosen chapter, or any chapter for the AllChapters
        // row, is still locked.
        if (mChapterData[selected].itemName == "AllChapters")
        {
            unlock = !AllChaptersUnlocked();
        }
        else
        {
            unlock = GameSettings.pInstance.IsChapterLocked(mChapterData[selected].type - 1);
        }
        DisplayDetails(mChapterData[selected]);
        this.mBtnBuy.SetVisibility(unlock);
    }

    bool AllChaptersUnlocked()
    {
        // Chapter indices are checked from 1 up to _Chapters.Length minus 2. With 6 chapters,
        // indices 1 to 4 must all be unlocked for this to return true.
        for (int i=1; i<GameSettings.pInstance._Chapters.Length - 1; i++)
        {
            if (GameSettings.pInstance.IsChapterLocked(i) == true)
            {
                return false;
            }
        }
        return true;
    }

    void DisplayCoinDetails(int selected)
    {
        // A negative index means no row is selected, so nothing is shown.
        if (selected < 0)
        {
            return;
        }
        IAPItemData goldItem = new IAPItemData();
        string productPrice = mGoldItemPrice[selected];
        //Hack
        if (Application.isEditor)
        {
            productPrice = "10";
        }
        // With no price, the buy button is hidden and the description says whether the request is
        // still running or has ended without a price.
        if (productPrice == string.Empty)
        {
            mBtnBuy.SetVisibility(false);
            if (this.mIsGettingProductList == true)
            {
                goldItem.description = _TxtConnecting.GetLocalizedString();
            }
            else
            {
                goldItem.description = this._TxtConnectionError.GetLocalizedString();
            }
        }
        else
        {
            mBtnBuy.SetVisibility(true);
            goldItem.description = _GoldItems[selected].description;
        }
        // The item name is used as a format string with the coin count. For example, "{0} Coins"
        // with 500 gives "500 Coins".
        goldItem.itemName = string.Format(_GoldItems[selected].itemName, _GoldItems[selected].numberOfCoins);
        goldItem.iconName = _GoldItems[selected].iconName;
        DisplayDetails(goldItem);
    }

    void SelectFreeGold()
    {
        // The social buttons are shown, and mFreeGoldSelected is set so the next tab click
        // rebuilds its list.
        ClearDescription();
        SetFreeGoldVisibility(true);
        mBtnBuy.SetVisibility(false);
        mTxtHeader.SetTextByID(_FreeCoins._ID, _FreeCoins._Text);
        mAniPreviewIcon.SetSprite(this._FreeGoldIcon);
        UtDebug.Log("selected free coins");
    }

    void SelectSkipperItem(int selected)
    {
        IAPItemData data = GameSettings.pInstance._Skippers[selected];
        DisplayDetails(data);
        // Picking an unlocked skipper makes it the active type immediately; a locked one only
        // shows its details and the buy button.
        if (GameSettings.pInstance.IsSkipperUnlocked(selected) == true)
        {
            GameSettings.pInstance.SetSkipperType(selected);
            mBtnBuy.SetVisibility(false);
        }
        else
        {
            mBtnBuy.SetVisibility(true);
        }
        SetActiveSkipper();
    }

    void DisplayDetails(IAPItemData data)
    {
        mTxtHeader.SetText(data.itemName);
        mTxtDescription.SetText(data.description);
        // The icon goes through GetTextureFromBundle, so a missing bundle leaves the preview empty
        // instead of failing.
        mAniPreviewIcon.SetTexture(GetTextureFromBundle(mIconBundle, data.iconName), false);
    }

    /**
     * Set the Buy buttons and default selection for Character selection panel
     */
    public void SetActiveBeaverItem()
    {
        // Row i is labelled from beaver i. The selected unlocked beaver reads Active, other
        // unlocked ones read Activate with the cost cleared, and locked ones read Unlock and keep
        // their cost.
        for (int i = 0; i < _IAPMenu.GetNumItems(); i++)
        {
            KAWidget currWidget = _IAPMenu.FindItemAt(i);
            KAWidget txtWidget = currWidget.FindChildItem("TxtCoins");
            if (GameSettings.pInstance.IsBeaverUnlocked(i) == true)
            {
                if (GameSettings.pInstance.pSelectedBeaver == i)
                {
                    txtWidget.SetTextByID(_TxtActive._ID, _TxtActive._Text);
                }
                else
                {
                    txtWidget.SetTextByID(_TxtActivate._ID, _TxtActivate._Text);
                }
                currWidget.FindChildItem("TxtCost").SetText(string.Empty);
            }
            else
            {
                txtWidget.SetTextByID(_TxtUnlock._ID, _TxtUnlock._Text);
            }
        }
    }

    /** Set the Buy buttons and default selection for Skipper selection panel
     */
    public void SetActiveSkipper()
    {
        // Skipper rows use the same Active, Activate and Unlock labels, checked against
        // pSelectedSkipper.
        for (int i = 0; i < _IAPMenu.GetNumItems(); i++)
        {
            KAWidget currWidget = _IAPMenu.FindItemAt(i);
            KAWidget txtWidget = currWidget.FindChildItem("TxtCoins");
            if (GameSettings.pInstance.IsSkipperUnlocked(i) == true)
            {
                if (GameSettings.pInstance.pSelectedSkipper == i)
                {
                    txtWidget.SetTextByID(_TxtActive._ID, _TxtActive._Text);
                }
                else
                {
                    txtWidget.SetTextByID(_TxtActivate._ID, _TxtActivate._Text);
                }
                currWidget.FindChildItem("TxtCost").SetText(string.Empty);
            }
            else
            {
                txtWidget.SetTextByID(_TxtUnlock._ID, _TxtUnlock._Text);
            }
        }
    }

    /** 
     * Clear the cost of the unlocked chapters in the Chapters panel
     */
    public void UnlockChapterItem()
    {
        // Only rows that are now unlocked lose their cost text; locked rows keep theirs. The menu
        // rows are expected to match mChapterData in count and order.
        for (int i = 0; i < mChapterData.Length; i++)
        {
            KAWidget currWidget = _IAPMenu.FindItemAt(i);
            bool unlock = false;
            if (mChapterData[i].itemName == "AllChapters")
            {
                unlock = !AllChaptersUnlocked();
            }
            else
            {
                unlock = GameSettings.pInstance.IsChapterLocked(mChapterData[i].type - 1);
            }
            if (unlock == false)
            {
                currWidget.FindChildItem("TxtCost").SetText(string.Empty);
            }
        }
    }

    public void BuyProduct(string appStoreID, GameObject rcvrMsgObj, string CallBackFunction)
    {
        Debug.Log("BuyProduct in UiIAP " + appStoreID);
        // A pending outside request is logged but not refused. The new request's receiver and ID
        // replace the old ones, so the earlier requester is never told of its result.
        if (this.mExternalPurchaseProdID != string.Empty)
        {
            Debug.LogError("ERROR : the previous transaction is not complete, Invalid operation");
        }
        GameSettings.pInstance.ShowLoadingGears(true);
        this.InitiatePurchase(appStoreID);
        this.mRecvMsgObj = rcvrMsgObj;
        this.mExternalPurchaseProdID = appStoreID;
        this.mRecvMsgObjCallBack = CallBackFunction;
    }

    void InitiatePurchase(string appStoreID)
    {
        Debug.Log("InAppPurchase.IAPManager.pIAPStoreData : " + InAppPurchase.IAPManager.pIAPStoreData + " appStoreID : " + appStoreID);
        // Nothing is requested when the ID is unknown to the store data or no manager exists.
        // Every request uses the GOLD store category and sends its answers to this gameObject.
        InAppPurchase.IAPItemData itemData = InAppPurchase.IAPManager.pIAPStoreData.GetItemDataOfProductID(appStoreID);
        if (itemData != null && InAppPurchase.IAPManager.pInstance != null)
        {
            InAppPurchase.IAPManager.pInstance.PurchaseProduct(itemData, InAppPurchase.IAPStoreCategory.GOLD, this.gameObject);
        }
    }

	public void BuyProduct()
	{
        int inxSelected = _IAPMenu.GetSelectedItemIndex();
        InitiatePurchase(_GoldItems[inxSelected].appStoreID);
        // The buy button stays non-interactive until OnPurchaseSuccessful, OnPurchaseFailed or
        // OnPurchaseCancelled makes it interactive again.
        mBtnBuy.SetState(KAUIState.NOT_INTERACTIVE);
        GameSettings.pInstance.ShowLoadingGears(true);
	}

    public void ShowLoadingGears(bool visible)
    {
        // While the gears show, input to this panel and its menu is disabled; hiding the gears
        // enables both again.
        mLoadingGears.SetVisibility(visible);
        if (visible)
        {
            SetState(KAUIState.DISABLED);
            _IAPMenu.SetState(KAUIState.DISABLED);
        }
        else
        {
            SetState(KAUIState.INTERACTIVE);
            _IAPMenu.SetState(KAUIState.INTERACTIVE);
        }
    }

    public void PromptUnlock()
    {
        //Bring up dialog box
        float cost = 0;
        int inxSelected = _IAPMenu.GetSelectedItemIndex();
        string itemName = string.Empty;
        if (mSelectedTab == Tabs.BEAVERS)
        {
            // Beavers and chapters read price and name at the menu's selected index; skippers
            // below do the same.
            cost = GameSettings.pInstance._Launcherdata[inxSelected].price;
            itemName = GameSettings.pInstance._Launcherdata[inxSelected].itemName;
        }
        else if (mSelectedTab == Tabs.CHAPTERS)
        {
            cost = mChapterData[inxSelected].price;
            itemName = mChapterData[inxSelected].itemName;
        }
        else if (mSelectedTab == Tabs.SKIPPERS)
        {
            int idx = _IAPMenu.GetSelectedItemIndex();
            IAPItemData data = GameSettings.pInstance._Skippers[idx];
            cost = data.price;
            itemName = data.itemName;
        }
        // The confirm dialog is shown only if gold covers the price; for example, 300 coins
        // against a cost of 500 shows the not-enough-gold message. The dialog calls
        // UnlockCharacter or UnlockCancelled on this gameObject by name, so those method names
        // must not change.
        if (cost > GameSettings.pInstance.pGoldCoinsCount)
        {
            BeaversManager.ShowGenericMessage("You do not have enough gold", true, this.gameObject);
        }
        else
        {
            string msg = StringTable.GetStringData(_TxtConfirmUnlock._ID, _TxtConfirmUnlock._Text);
            msg = string.Format(msg, itemName);
            BeaversManager.ShowGenericDB(msg, "UnlockCharacter", "UnlockCancelled", this.gameObject);
        }
    }

    void UnlockCharacter()
    {
        // The menu's selected row is the item being unlocked, and its meaning depends on the
        // current tab.
        int inxSelected = _IAPMenu.GetSelectedItemIndex();
        if (mSelectedTab == Tabs.BEAVERS)
        {
            GameSettings.pInstance.UnlockBeaver(inxSelected);
            GameSettings.pInstance.pSelectedBeaver = inxSelected;
            // Gold is removed for the beaver just made active, which is the selected row.
            GameSettings.pInstance.RemoveGoldCoins((int)GameSettings.pInstance._Launcherdata[GameSettings.pInstance.pSelectedBeaver].price);
            UpdateGoldCounter();
            this.SetActiveBeaverItem();
        }
        else if (mSelectedTab == Tabs.CHAPTERS)
        {
            if (mChapterData[inxSelected].itemName == "AllChapters")
            {
                // Every chapter index from 1 is unlocked except those whose name text is
                // ComingSoon, and menu row i minus 1 is disabled for each one.
                for (int i = 1; i < GameSettings.pInstance._Chapters.Length; i++)
                {
                    if (GameSettings.pInstance._Chapters[i]._ChapterName._Text != "ComingSoon")
                    {
                        GameSettings.pInstance.UnlockChapter(i);
                        DisableItem(_IAPMenu.FindItemAt(i - 1));
                    }
                }
                AnalyticAgent.LogEvent("BuyStoreItem", "Chapters:All");
            }
            else
            {
                GameSettings.pInstance.UnlockChapter(mChapterData[inxSelected].type - 1);
                // Buying the last locked chapter on its own also disables the AllChapters row,
                // taken to be the menu's last item.
                if (AllChaptersUnlocked())
                {
                    DisableItem(_IAPMenu.FindLastItem());
                }
            }
            GameSettings.pInstance.RemoveGoldCoins((int)mChapterData[inxSelected].price);
            UpdateGoldCounter();
            DisableItem(_IAPMenu.GetSelectedItem());
            // mSelectedTab is already CHAPTERS and the free-coins panel is closed, so this does
            // not rebuild the list. UnlockChapterItem then clears the costs on the existing rows.
            SelectChaptersTab();
            UnlockChapterItem();
        }
        else if (mSelectedTab == Tabs.SKIPPERS)
        {
            GameSettings.pInstance.UnlockSkipper(inxSelected);
            UpdateGoldCounter();
            this.SetActiveSkipper();
        }
        // Whatever was unlocked, the buy button hides and the confirm dialog is closed.
        mBtnBuy.SetVisibility(false);
        BeaversManager.DestroyBuyDB();
    }

    void UnlockCancelled()
    {
        BeaversManager.DestroyBuyDB();
    }

    void ShowBuyMoreCoinsUI()
    {
        // Inside a level only the coin tab stays usable. In every case the message is closed and
        // the coin tab is selected.
        if (GameSettings.pInstance.pIsInLevel)
        {
            SetOnlyFreeGold(true);
        }
        DestroyGenericMessage();
        SelectCoinsTab();
    }

    void DestroyGenericMessage()
    {
        BeaversManager.DestroyBuyDB();
    }

    public void SetFreeGoldVisibility(bool visible)
    {
        // All four free-gold buttons are shown or hidden together.
        mFacebook.SetVisibility(visible);
        mTwitter.SetVisibility(visible);
        mDailySpin.SetVisibility(visible);
        mRateApp.SetVisibility(visible);
        if (visible == true)
        {
            // The daily spin button is clickable only when BeaversManager reports that a day has
            // passed since the PREV_SPIN_DATE entry.
            if (BeaversManager.IsDayPassed("PREV_SPIN_DATE") == false)
            {
                mDailySpin.SetState(KAUIState.NOT_INTERACTIVE);
            }
            else
            {
                mDailySpin.SetState(KAUIState.INTERACTIVE);
            }
        }
        mFreeGoldSelected = visible;
    }

    /**
     * Set the Character, Enemies, Skipper tabs grayed out in game
     */
    public void SetOnlyFreeGold(bool onlyFreeGold)
    {
        // Only tab buttons that exist are changed. The coin tab is then selected, which rebuilds
        // the coin list unless it is already shown.
        if (mBtnCharacters != null)
        {
            mBtnCharacters.SetState(onlyFreeGold ? KAUIState.NOT_INTERACTIVE : KAUIState.INTERACTIVE);
        }
        if (mBtnEnemies != null)
        {
            mBtnEnemies.SetState(onlyFreeGold ? KAUIState.NOT_INTERACTIVE : KAUIState.INTERACTIVE);
        }
        if (mBtnSkippers != null)
        {
            mBtnSkippers.SetState(onlyFreeGold ? KAUIState.NOT_INTERACTIVE : KAUIState.INTERACTIVE);
        }
        SelectCoinsTab();
    }

    /**
    * Function called by store library if resore transaction fails
    * @param error : Error string, reason for failed resore
    */
    void restoreTransactionsFailed(string error)
    {
        Debug.Log("restoreTransactionsFailed: " + error);
        GameSettings.pInstance.ShowLoadingGears(false);
        // The outside requester is told false at once, and the pending request is cleared.
        if (this.mRecvMsgObj != null)
        {
            this.mRecvMsgObj.SendMessage(this.mRecvMsgObjCallBack, false);
            this.mExternalPurchaseProdID = string.Empty;
            this.mRecvMsgObj = null;
        }
    }

    /**
     * Function called by store library if resore transaction finishes
     * @param None
     */
    void restoreTransactionsFinished()
    {
        UtDebug.Log("restoreTransactionsFinished");
        GameSettings.pInstance.ShowLoadingGears(false);
        // The report to a waiting requester is deferred to Update instead of being sent here, so a
        // success callback arriving in between can report true instead.
        this.mRestoreFinishedRevCounter = 5;
    }

    /**
 * Function called by store library if a purchase transaction fails at store
 * @param None
 */
    public void OnPurchaseFailed()
    {
        // Failure and cancel share one path. The buy button is enabled again and the gears are
        // hidden. An outside requester is told false, or a message is shown for the store's own
        // purchases. Then the pending request is cleared.
        mBtnBuy.SetState(KAUIState.INTERACTIVE);
        GameSettings.pInstance.ShowLoadingGears(false);
        if (mRecvMsgObj != null)
        {
            mRecvMsgObj.SendMessage(mRecvMsgObjCallBack, false);
        }
        else
        {
            BeaversManager.ShowGenericMessage(GameSettings.pInstance._PurchaseFailMsg._Text, false, this.gameObject);
        }
        mExternalPurchaseProdID = string.Empty;
        mRecvMsgObj = null;
    }

    /**
     * Function called by store library if a purchase transaction is cancelled by user
     * @param error: Reason for cancel
     */
    public void OnPurchaseCancelled(string error)
    {
        Debug.Log("OnPurchaseCancelled :" + error);
        mBtnBuy.SetState(KAUIState.INTERACTIVE);
        GameSettings.pInstance.ShowLoadingGears(false);
        if (mRecvMsgObj != null)
        {
            mRecvMsgObj.SendMessage(mRecvMsgObjCallBack, false);
        }
        else
        {
            BeaversManager.ShowGenericMessage(GameSettings.pInstance._PurchaseCancelledMsg._Text, false, this.gameObject);
        }
        mExternalPurchaseProdID = string.Empty;
        mRecvMsgObj = null;
    }

    /**
     * Function called by store library if a purchase transaction is successful at store
     * @param prodID : AppStore ID of the purchased item
     */
    public void OnPurchaseSuccessful(string prodID)
    {
        UtDebug.Log("UIIAP purchase successful");
        Debug.Log("OnPurchaseSuccessful in UiIAP");
        // Coins are credited for the first gold pack whose ID matches. Non-consumable products add
        // no coins here.
        for (int i = 0; i < _GoldItems.Length; i++)
        {
            if (prodID.Equals(_GoldItems[i].appStoreID))
            {
                GameSettings.pInstance.AddGoldCoins(_GoldItems[i].numberOfCoins);
                UpdateGoldCounter();
                mBtnBuy.SetState(KAUIState.INTERACTIVE);
                break;
            }
        }
        // The success message is shown only for purchases started inside the store, that is,
        // without an outside receiver.
        if (mRecvMsgObj == null)
        {
            BeaversManager.ShowGenericMessage(GameSettings.pInstance._PurchaseSuccessfulMsg._Text, false, this.gameObject);
        }
        // An outside requester is told true only when its pending ID equals the product that
        // succeeded. A success for another product leaves the request pending.
        if (mExternalPurchaseProdID != string.Empty)
        {
            for (int i = 0; i < _GoldItems.Length; i++)
            {
                if (mExternalPurchaseProdID.Equals(_GoldItems[i].appStoreID))
                {
                    if (mRecvMsgObj != null && mExternalPurchaseProdID == prodID)
                    {
                        mRecvMsgObj.SendMessage(mRecvMsgObjCallBack, true);
                        mExternalPurchaseProdID = string.Empty;
                        mRecvMsgObj = null;
                    }
                    mBtnBuy.SetState(KAUIState.INTERACTIVE);
                    break;
                }
            }
            for (int i = 0; i < _NonConsumableList.Length; i++)
            {
                if (mExternalPurchaseProdID.Equals(_NonConsumableList[i].appStoreID))
                {
                    if (mRecvMsgObj != null && mExternalPurchaseProdID == prodID)
                    {
                        mRecvMsgObj.SendMessage(mRecvMsgObjCallBack, true);
                        mExternalPurchaseProdID = string.Empty;
                        mRecvMsgObj = null;
                    }
                    mBtnBuy.SetState(KAUIState.INTERACTIVE);
                    break;
                }
            }
        }
        GameSettings.pInstance.ShowLoadingGears(false);
        AnalyticAgent.LogEvent("BuyIAP", "id:"+prodID);
    }

    /**
     * Event received from IAPManager on getting product list from AppStore
     */
    public void OnProductsReceivedCallback(bool isReady)
    {
        // A not-ready answer changes no flag, so mIsGettingProductList stays true and this method
        // hides no gears.
        if (!isReady)
        {
            return;
        }        
        mIsGettingProductList = false;
        // The list counts as received even when it turns out empty. In that case the gears are not
        // hidden here and prices keep their local values.
        mIsIAPProductsReceived = true;
        // Only the first store category's items are read.
        InAppPurchase.IAPItemData[] data = InAppPurchase.IAPManager.pIAPStoreData.CategoryData[0].ItemDataList;
        if (data.Length == 0)
        {
            UtDebug.Log(" Available items not returned from store");
            return;
        }
        GameSettings.pInstance.ShowLoadingGears(false);
        foreach (InAppPurchase.IAPItemData d in data)
        {
            if (!mIAPList.ContainsKey(d.AppStoreID))
            {
                mIAPList.Add(d.AppStoreID, d.FormattedPrice);
            }
        }
        // Store prices replace local ones where the IDs match. For example, if the ID in slot 2 is
        // in the reply, that slot gets the store's formatted price; unmatched slots keep the value
        // from Awake.
        for (int i = 0; i < mIAPStrings.Length; i++)
        {
            if (mIAPList.Contains(mIAPStrings[i]))
            {
                mGoldItemPrice[i] = (string)mIAPList[mIAPStrings[i]];
            }
        }
        SetProductPriceList();
    }

    /**
     * Called if product list request from AppStore has failed
     */
    public void OnProductListRequestFailed(string error)
    {
        this.mIsGettingProductList = false;
        UtDebug.Log("Product list request failed = " + error);
        // Only slots whose IDs were already in mIAPList get price 0 and an empty string. After a
        // failure with no earlier reply, mIAPList is empty and the local prices still show.
        for (int i = 0; i < mIAPStrings.Length; i++)
        {
            if (mIAPList.Contains(mIAPStrings[i]))
            {
                if (i < _GoldItems.Length)
                {
                    _GoldItems[i].price = 0.0f;
                }
                else
                {
                    _NonConsumableList[i - _GoldItems.Length].price = 0.0f;
                }
                mGoldItemPrice[i] = string.Empty;
            }
        }
        SetProductPriceList();
    }

    /**
     * Event received from IAPManager on checking if billing is supported
     */
    public void billingSupportedEvent(bool isSupported)
    {
        UtDebug.Log("@@@@@@@@@@@@@@@@@@@@ Billing is supported " + isSupported);
        // The flag is stored before restoring, so RestoreTransactions can read it.
        this.mIsBillingSupported = isSupported;
        RestoreTransactions();
        GameSettings.pInstance.ShowLoadingGears(false);
        SetProductPriceList();
    }

    /**
     * Starts restoring transactions
     */
    public void RestoreTransactions()
    {
        bool beaversUnlocked = GameSettings.pInstance.pPairData.GetBoolValue("BEAVERS_UNLOCKED", false);
        UtDebug.Log("Beavers_UNlocked " + beaversUnlocked);
        bool removedAds = GameSettings.pInstance.pPairData.GetBoolValue("REMOVED_ADS", false);
        if (beaversUnlocked == false || removedAds == true)
        {
            UtDebug.Log("Restoring transactions 1");
            if (this.mIsBillingSupported)
            {
                UtDebug.Log("Restoring transactions 2");
            }
        }
        UtDebug.Log("Restoring transactions 3");
    }

    /// <summary>
    /// The outside requester is recorded as BuyProduct does. In the editor, the restore is
    /// simulated: restoreTransactionsFinished arms the deferred report, then OnPurchaseSuccessful
    /// reports true and clears the requester before Update can report false.
    /// </summary>
    public void RestoreTransactions(string appStoreID, GameObject rcvrMsgObj, string CallBackFunction)
    {
        Debug.Log("RestoreTransactions in UiIAP");
        if (this.mExternalPurchaseProdID != string.Empty)
        {
            Debug.LogError("ERROR : the previous transaction is not complete, Invalid operation");
        }
        this.mRecvMsgObj = rcvrMsgObj;
        this.mExternalPurchaseProdID = appStoreID;
        this.mRecvMsgObjCallBack = CallBackFunction;
        if (mIsIAPProductsReceived == true)
        {
            UtDebug.Log("Restoring transactions 2");
            Debug.LogError("Error: we should not be here . IAP:RestoreTransactions");
        }

        if (Application.isEditor)
        {
            this.restoreTransactionsFinished();
            this.OnPurchaseSuccessful(appStoreID);
        }
        else
        {
            InAppPurchase.IAPManager.pInstance.RestoreTransactions();
        }
        UtDebug.Log("Restoring transactions 3");
    }

    public void ClearDescription()
    {
        // Clearing the details also hides the buy button; the selection code shows it again when
        // needed.
        mTxtHeader.SetText(string.Empty);
        mTxtDescription.SetText(string.Empty);
        mAniPreviewIcon.SetTexture(null, false);
        mBtnBuy.SetVisibility(false);
    }

    public void UpdateGoldCounter()
    {
        // Each target is checked first, so nothing is updated for a label or HUD that does not
        // exist yet.
        if (mTxtGoldCounter != null && GameSettings.pInstance != null)
        {
            mTxtGoldCounter.SetText(GameSettings.pInstance.pGoldCoinsCount.ToString());
        }
        if (BeaversManager.pInstance != null && GameSettings.pInstance != null)
        {
            BeaversManager.pInstance.pHUD.UpdateGoldCoins(GameSettings.pInstance.pGoldCoinsCount);
        }
    }

    private void DisableItem(KAWidget item)
    {
        // The row is expected to have BtnFrame, AniIcon and TxtCoins children.
        item.FindChildItem("BtnFrame").SetState(KAUIState.NOT_INTERACTIVE);
        item.FindChildItem("AniIcon").SetState(KAUIState.NOT_INTERACTIVE);
        item.FindChildItem("TxtCoins").SetState(KAUIState.NOT_INTERACTIVE);
    }

    /**
	 * Callback after lucky spin is complete
	 */
    void OnLuckySpinDone()
    {
        // The store was hidden when the spin started, so it is shown again here.
        SetVisibility(true);
    }

    /**
     * Callback after AssetBundle for store textures is ready
     */
    void OnIconsBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
    {
        // A finished load replaces the bundle and rebuilds the coin tab, switching back to it if
        // another tab was open. On error, the earlier bundle stays in use.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mIconBundle = inObject as AssetBundle;
            SelectCoinsTab();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Error Loading Icon bundle!");
        }
    }

    /**
    * Load a Texture2D with given name from Asset bundle
    * @param inBundle : Reference to asset bundle
    * @param name : Name of the Texture2D
    */
    private UnityEngine.Texture2D GetTextureFromBundle(UnityEngine.AssetBundle inBundle, string name)
    {
        // A missing bundle gives a null texture instead of a failed load.
        if (inBundle == null)
        {
            return null;
        }
        return inBundle.LoadAsset(name) as Texture2D;
    }

    private void OnMoreAppsLoaded()
    {
        GameSettings.pInstance.ShowLoadingGears(false);
    }

    void OnDestroy()
    {
        // This undoes the registration made in Start, so the manager stops sending callbacks to a
        // destroyed object.
        if (InAppPurchase.IAPManager.pInstance != null)
        {
            InAppPurchase.IAPManager.pInstance.RemoveFromMsglist(this.gameObject);
        }
    }

    private bool IsBackBtnEnabled()
    {
        // Escape closes the store only when nothing blocks input. No level may be loading; the
        // object must be active and enabled; the panel and its close button must be visible and
        // interactive. No other exclusive UI may be open, and no close may already be pending.
        if ((Application.isLoadingLevel == false) && (gameObject.activeSelf) && enabled && (GetVisibility() == true) &&
            (GetState() == KAUIState.INTERACTIVE) && (mBtnClose.GetState() == KAUIState.INTERACTIVE) && (mBtnClose.GetVisibility() == true))
        {
            if ((_GlobalExclusiveUI == null) || (_GlobalExclusiveUI == this))
            {
                if (mOnBackKeyPressed == false)
                    return true;
            }
        }
        return false;
    }

    private void OnBackBtnClick()
    {
        // The flag is cleared first, then the panel closes through the same path as the close
        // button, including the OnIAPClosed notice.
        mOnBackKeyPressed = false;
        OnClick(mBtnClose);
    }

}
