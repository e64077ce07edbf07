/*
 * Holds the game's settings and progress as one object that survives scene loads, and stores them
 * in a PairData store. Awake publishes the instance and hooks up notifications. Start sizes the
 * per-chapter star and unlock tables from _Chapters, asks for the PairData load and starts three
 * resource loads whose callbacks fill in bundle fields and readiness flags. When PairDataLoaded
 * runs, the tables are rebuilt from comma-separated stored strings; gameplay changes them in
 * memory, and SavePairData writes them back, saves and reloads. Update sends a one-time product
 * version check, and pausing schedules local notifications.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using MMOKeys;
using CielaSpike;

/// <summary>
/// Creation of global static instance.
/// </summary>

public class GameSettings : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites this static reference with its own object, and other code reads
	/// settings through it.
	/// </summary>
	public static GameSettings pInstance = null;

    #region PREF_STRINGS
    /// <summary>
    /// Key for the "True"/"False" string written by the pAllLevelsUnlocked setter and read back in
    /// ReadGameSettings.
    /// </summary>
    const string PREF_BEAVERS_UNLOCKED = "BEAVERS_UNLOCKED";

    //Prefs Keys
    const string SKIPPER_TYPE_KEY = "SkipperType";
    /// <summary>
    /// Key for the underscore-separated list of unlocked skipper ids held in mUnlockedSkippers.
    /// </summary>
    const string UNLOCKED_SKIPPER_KEY = "UnlockedSkipper";
    /// <summary>
    /// Key for the selected beaver index, written by the pSelectedBeaver setter and read in
    /// ReadGameSettings.
    /// </summary>
    const string BEAVER_TYPE = "BeaverType";
    /// <summary>
    /// Key for the underscore-separated list of unlocked beaver ids held in mUnlockedBeavers.
    /// </summary>
    const string UNLOCKED_BEAVERS_KEY = "UnlockedBeavers";
    /// <summary>
    /// Key for the full-version flag. UnlockFullVersion writes "True" to it, and ReadGameSettings
    /// reads it only while mIsFullVersion is still false, so once set the flag is not turned back
    /// off by a reload.
    /// </summary>
    const string UNLOCKED_LITE_KEY = "UnlockedGame";

    /// <summary>
    /// The gold count is stored as a string under this key. The pGoldCoinsCount getter reads it
    /// straight from PairData.
    /// </summary>
    public const string PAYOUT_PREFS_KEY = "Coins";
    /// <summary>
    /// JSCoinsEarned and AddJSCoins put the user id in front of this key when a user id exists, and
    /// use it alone otherwise, so each user and the guest keep separate totals.
    /// </summary>
    public const string JSCOINS_PREFS_KEY = "JSCoins";

    #endregion

    /// <summary>
    /// Start sizes mLevelsStarsInfo and mChaptersUnlockInfo from this array's length and from each
    /// entry's _NumberOfLevels. Its order therefore sets the chapter index used by every star and
    /// unlock method.
    /// </summary>
    public ChaptersInfo[] _Chapters;	// Information about each chapter.

    // The following is for Beta Demo to show as single lesson
    public GradesInfo[] _Grades;

    //***********IN COMMON FOR ALL E-COMMERCE CONTENT PLATFORM (MAD STORY,MAD MATHS) ********************//
    public string _IntroSceneName = "MadPenguinsIntro";
    /// <summary>
    /// OnLevelSelected loads this scene for every level except chapter 0 level 1, and
    /// OnIntroClipEnd loads it after the intro.
    /// </summary>
    public string _GameManagerBaseScene = "MadPenguins";
    /// <summary>
    /// Start loads this bundle, and SpanwnLauncher instantiates prefabs from it once
    /// OnLauncherBundleLoaded has stored it.
    /// </summary>
    public string _LaunchersBundleName;		// The bundle file to load for various launchers.
    //====================================================================================================//
    public int _LevelsCountToResetMemory = 10;

    /// <summary>
    /// ShowLoadingGears instantiates this prefab the first time the gears are shown, then reuses
    /// the copy.
    /// </summary>
    public GameObject _LoadingObj;	// Loading indicator
    public GameObject _MetroPauseObj;


    //======================================================================================================//
    public string _IconsBundlePath ="RS_DATA/StoreIcons.unity3d";	//For retrieving powerup icons
    /// <summary>
    /// Start loads this file. ContentBundleReady receives it as a string and parses it as an XML
    /// table.
    /// </summary>
    public string _ContentBundleName = "RS_CONTENT/TbMadMathLessons.xml";
    /// <summary>
    /// Read as three slash-separated parts: the first two form the bundle path used for loading and
    /// unloading, and the third is the asset name used by InitializeTutorialObject.
    /// </summary>
    public string _EquaTutorialBundleName = "RS_DATA/PfEquationatorTutorial.unity3d/PfEquationatorTutorial";
    //=====================================================================================================//
    public bool _IsChartBoostMoreAppsShown = false;

    #region CUSTOM_MSG
    public LocaleString _ConErrorMsg = new LocaleString("Connection Error!");
    public LocaleString _NoInternetMsg = new LocaleString("No internet connection detected."); //"No internet connection detected."
    public LocaleString _StoreUnavailableMsg = new LocaleString("Store Unavailable, try later."); //"Store Unavailable, try later!"
    public LocaleString _PurchaseSuccessfulMsg = new LocaleString("Purchase Successfull!"); //"Purchase Successfull!"
    public LocaleString _PurchaseFailMsg = new LocaleString("Purchase Failed!"); //"Purchase Failed!"
    public LocaleString _PurchaseCancelledMsg = new LocaleString("Purchase Cancelled!"); //"Purchase Cancelled!"
    #endregion

    //======================================================================================================//
    public int _CoinsToUnlockLevel = 3;
    public int _CoinsToRemoveAds = 3;
    public int _CoinsForFBPost = 2;
    public int _CoinsForTwitterPost = 2;
    public int _CoinsFBFollow = 100;
    public int _CoinsTwitterFollow = 100;
    public int _CoinsForRatingApp = 200;
    public int _CoinsForThousandPts = 3;
    public int _JSCoinsForEquRoundSuccess = 5;
    public int[] _CoinsForStars = new int[]{10,25,50};
    //======================================================================================================//
    //Chartboost setting parameters
    public string _ChartBoostAppID = "YOUR_CHARTBOOST_APP_ID";
    public string _ChartBoostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
    public string _DroidMoreAppsLink = "market://search?q=pub:LanvaNo, Inc.";
    /// <summary>
    /// The store id passed to every PairData.Load and PairData.Save call in this class.
    /// </summary>
    public int _PairDataID = 54444;

    //======================================================================================================//

    public LocaleString _AndroidNotificationTitle = new LocaleString("Pet is waiting");
    public LocaleString _AndroidNotificationTicker = new LocaleString("Rescue your pet");

    //======================================================================================================//
    List<GameObject> mInGameDontDestroyList = new List<GameObject>();
    /// <summary>
    /// These serve as defaults when nothing is stored, because ReadSoundSettings passes the current
    /// values as the fallback.
    /// </summary>
    bool mIsMusicOn = true;
    bool mIsSFXOn = true;
    bool mAllLevelsUnlocked;
    /// <summary>
    /// Stays -1 until a chapter is chosen. GetUnlockedInfo in level mode, SetCurrStarsEarned,
    /// UnlockNextLevel, IsNextLevelAllowed, IsFinalLevel and GetSelectedChapterInfo all index with
    /// it, so it must hold a valid chapter index before they are called.
    /// </summary>
    int mChapterSelected = -1;
    //The chapter level must never be  -1 now
    int mLevelNumber = 1;
    int mGradeSelected;	// Current grade selected 1 to 3
    int mSelectedSkipper;
    int mSelectedBeaver;
    /// <summary>
    /// Cleared by LoadTitleScreen and never set back in this class.
    /// </summary>
    bool mIsTitleLoadedFromStartup = true;
    //Right now CoinsCount = StarsCount. They might have different conversion values in the future.
    int mGoldCoinsCount;

    public delegate void OnMoreAppsLoad();
    OnMoreAppsLoad onMoreAppsLoad;
    public delegate void OnMusicStatusChange(bool isMusicOn);
    public delegate void OnSFXStatusChange(bool isSFXOn);
    public OnMusicStatusChange onMusicStatusChange;
    /// <summary>
    /// Uses the OnMusicStatusChange delegate type, which has the same bool signature; the pIsSFXOn
    /// setter invokes it.
    /// </summary>
    public OnMusicStatusChange onSFXStatusChange;

    public LocaleString _OnMasteryMsgTxt = new LocaleString("Congratulations! You have achieved Mastery in ##. You have been awarded with a Medal and %% Gold!");
    public int _OnMasteryGoldReward = 200;
    //======================================================================================================//
    bool mIsPairDataReady = false;
    /// <summary>
    /// Along with mIsPairDataReady, this controls pCanLoadTitleScene. OnIconsBundleReady sets it on
    /// both success and error, so a failed icon load does not hold up startup.
    /// </summary>
    bool mIsIconBundleReady = false;
    GameObject mLoadingObj;
    GameObject mMetroObj;
    /// <summary>
    /// The UiABLoading component of the instantiated loading prefab, passed to KAUI.SetExclusive
    /// and RemoveExclusive.
    /// </summary>
    UiABLoading mAbLoading;
    /// <summary>
    /// Stays null until OnLauncherBundleLoaded completes; pIsAllBundlesReady reports on exactly
    /// this.
    /// </summary>
    AssetBundle mLaunchersBundle;
    /// <summary>
    /// OnNookMoreAppsClosed clears this; other code sets it through pIsNookMoreAppsShown.
    /// </summary>
    bool mIsNookMoreAppsShown;
    [System.NonSerialized]
    public IAPItemData[] _Skippers;
    //======================================================================================================//

    public AssetBundle pIconBundle;
    /// <summary>
    /// Set only on a successful tutorial load. Because mIsTutorialBundleReady also turns true on
    /// error, callers learn of a failure only when InitializeTutorialObject returns null.
    /// </summary>
    AssetBundle mTutorialBundle = null;
    bool mIsTutorialBundleReady = false;

  
    //======================================================================================================//
    public const string _RateURL = "com.LanvaNo.MadMathOpsFree";
	/// <summary>
	/// Makes Update send at most one version request per run; it is set right after the request
	/// goes out.
	/// </summary>
	bool mCheckedProductVersion = false;
	bool mIsGenuineCheckDone = false;
    /// <summary>
    /// Set only by ServiceEventHandler for the two upgrade statuses; ShowUpgradeMsg and OnQuitYes
    /// branch on it.
    /// </summary>
    ErrorType mError;
    /// <summary>
    /// Turns true for an unknown or ordinary status, for a service error, or when the
    /// recommended-upgrade dialog closes. After a must-upgrade result it stays false.
    /// </summary>
    public  bool pIsCheckProductVersionComplete = false;
	//======================================================================================================//
    public const long PLAYTOMIC_GameID = 0;
    public const string PLAYTOMIC_GUID = "YOUR_PLAYTOMIC_GUID";
    public const string PLAYTOMIC_API_KEY = "YOUR_PLAYTOMIC_API_KEY";


	//======================================================================================================//

	[System.NonSerialized]
	public IAPItemData[] _Launcherdata;


	public bool pCheckedProductVersion
	{
		get{ return mCheckedProductVersion;}
	}
	public ErrorType pError
	{
		get{ return mError;}
	}
    //======================================//
    public bool pIsMusicOn
    {
        get
        {
            return mIsMusicOn;
        }
        set
        {
            // The field is set before the listeners run, so a handler that reads pIsMusicOn sees
            // the new value.
            mIsMusicOn = value;
            if (onMusicStatusChange != null)
            {
                onMusicStatusChange(mIsMusicOn);
            }
            // Saved as "True" or "False" in PairData, and written to storage only at the next
            // SavePairData. The setter dereferences mPairData, so it needs PairData loaded.
            mPairData.SetValue("MusicStatus", mIsMusicOn.ToString());
        }
    }
    //======================================//
    public bool pIsSFXOn
    {
        get
        {
            return mIsSFXOn;
        }
        set
        {
            // Same order as pIsMusicOn: field first, then listeners, then the PairData value.
            mIsSFXOn = value;
            if (onSFXStatusChange != null)
            {
                onSFXStatusChange(mIsSFXOn);
            }
            // Needs a loaded mPairData, like the music setter. The value is written to storage at
            // the next SavePairData.
            mPairData.SetValue("SFXStatus", mIsSFXOn.ToString());
        }
    }
    //======================================//
    bool[] mChaptersUnlockInfo;
    /// <summary>
    /// Jagged table indexed [chapter][level]. A value of -1 means the level is locked, 0 means
    /// unlocked with no stars, and a positive value is the best star count kept by
    /// SetCurrStarsEarned.
    /// </summary>
    int[][] mLevelsStarsInfo;
    /// <summary>
    /// Assigned in PairDataLoaded, which stores the value even when it is null.
    /// </summary>
    PairData mPairData;
    public static GameObject pKAUIManagerObject;

    /// <summary>
    /// Found or created by the first ShowStore call and reused after that.
    /// </summary>
    KAUiIAP mUiIAP;
    public PlayGameNotification[] _PlayGameNotification;
    public bool _IsFromParentScreen = false;
    /// <summary>
    /// Example: after unlocking skippers 3 and 5 from the default, this holds "0_3_5".
    /// </summary>
    string mUnlockedSkippers;
    //======================================================================================================//
    public bool pAllLevelsUnlocked
    {
        get { return mAllLevelsUnlocked; }
        set
        {
            mAllLevelsUnlocked = value;
            // Written to PairData and saved to storage by the next SavePairData.
            mPairData.SetValue(PREF_BEAVERS_UNLOCKED, mAllLevelsUnlocked.ToString());
        }
    }
    //======================================//
    public int pChapterSelected
    {
        get { return mChapterSelected; }
        set { mChapterSelected = value; }
    }
    //======================================//
    public int pGradeSelected
    {
        get { return mGradeSelected; }
        set { mGradeSelected = value; }
    }
    //======================================//
    public int pLevelNumber
    {
        get { return mLevelNumber; }
        set { mLevelNumber = value; }
    }
    //======================================//
    public int pSelectedSkipper
    {
        // Read-only here; SetSkipperType changes it and writes it to PairData.
        get { return mSelectedSkipper; }
    }
    //======================================//
    public int pSelectedBeaver
    {
        get { return mSelectedBeaver; }
        set
        {
            mSelectedBeaver = value;
            // Kept as a string in PairData; ReadGameSettings parses it back with GetIntValue.
            mPairData.SetValue(BEAVER_TYPE, mSelectedBeaver.ToString());
        }
    }
    //======================================//
    string mUnlockedBeavers;
    public string pUnlockedBeavers
    {
        get
        {
            return mUnlockedBeavers;
        }
    }
    //======================================//
    //StarsCount is the Key for everything like level unlocking.
    //GoldCoinsCount is for the purchase of items.
    public int pGoldCoinsCount
    {
        // The getter reads the stored PairData value, not mGoldCoinsCount. The setter updates both
        // and then calls SavePairData, which saves and reloads.
        get { return mPairData.GetIntValue(PAYOUT_PREFS_KEY, 0); }
        set
        {
            mGoldCoinsCount = value;
            mPairData.SetValue(PAYOUT_PREFS_KEY, mGoldCoinsCount.ToString());
            SavePairData();
        }
    }
    //======================================//
    public bool pIsTitleLoadedFromStartup
    {
        get { return mIsTitleLoadedFromStartup; }
        set { mIsTitleLoadedFromStartup = value; }
    }
    //======================================//
    public bool pIsNookMoreAppsShown
    {
        get { return mIsNookMoreAppsShown; }
        set { mIsNookMoreAppsShown = value; }
    }
    //======================================================================================================//
  

    public bool pCanLoadTitleScene
    {
        // Becomes true only after the PairData callback and the icon bundle callback have both
        // run; failed loads count as finished.
        get { return mIsPairDataReady && mIsIconBundleReady; }
    }
    //======================================//
    public PairData pPairData
    {
        get { return mPairData; }
    }
    //======================================//
    public bool pIsTutorialBundleReady
    {
        get { return mIsTutorialBundleReady; }
    }
    //======================================================================================================//

    bool mIsFullVersion;
    public bool pIsFullVersion
    {
        get { return mIsFullVersion; }
    }
    //======================================================================================================//
    private bool pIsAllBundlesReady
    {
        get 
        { return mLaunchersBundle != null; }
    }
    //======================================================================================================//
    public bool pIsInLevel
    {
        // Counts as being in a level exactly when a BeaversManager instance exists; ShowStore uses
        // this to limit the store.
        get { return BeaversManager.pInstance != null; }
    }
	//============================================================================//
	#region INITIALIZATIONS
	void Awake()
	{
		pInstance = this;
		DontDestroyOnLoad(gameObject);

        // The handlers are added once here and never removed in this class.
        NtNotificationManager.pNotificationReceievedHandler += NotificationReceivedHandler;
        NtNotificationManager.pNotificationErrorHandler += NotificationErrorHandler;
        NtNotificationManager.RegisterAppInstall();
        // Every run starts as the lite version. ReadGameSettings may switch to full from the
        // stored flag once PairData arrives.
        mIsFullVersion = false;

    }
    //====================================================================================================//
    // Use this for initialization
    void Start()
    {
        UserInfo._MsgObj = gameObject;

            // Initialises the locale table before any LocaleString in this object is localised.
            LocaleTable.Init();
            // PairDataLoaded may run later or during this call. If it runs during the call, the
            // tables are still null, so PairDataLoaded skips caching and the Cache calls below
            // fill them. If it runs later, the Cache calls here find mPairData null and leave
            // defaults until the callback rebuilds the tables.
            PairData.Load(_PairDataID, PairDataLoaded, null);

            int chapCount = _Chapters.Length;

            // First dimension of levels found.
            mLevelsStarsInfo = new int[chapCount][];
            // Allocated with one entry per chapter, matching mLevelsStarsInfo's first dimension.
            mChaptersUnlockInfo = new bool[chapCount];

            int count = 0;
            foreach (ChaptersInfo cInfo in _Chapters)
            {
                // Second dimension of levels found.
                mLevelsStarsInfo[count] = new int[cInfo._NumberOfLevels];
                mChaptersUnlockInfo[count] = false;
                count++;
            }

            // Stars must be cached before chapter unlocks, because CacheChapterUnlockInfo reads
            // stars through GetStars and may write 0 into first levels.
            CacheLevelsStarInfo();
            CacheChapterUnlockInfo();

            // Three separate loads whose callbacks run independently. The icon callback feeds
            // pCanLoadTitleScene, the launcher callback feeds SpanwnLauncher, and the content
            // callback fills _Grades labels.
            RsResourceManager.Load(_LaunchersBundleName, OnLauncherBundleLoaded, true);
            RsResourceManager.Load(_IconsBundlePath, OnIconsBundleReady, true);
            RsResourceManager.Load(_ContentBundleName, ContentBundleReady, true);
      
    }
    #endregion
    //====================================================================================================//
    //API for getting PairData.
    //PairData encapsulates all the data in the datahub
    public void LoadPairData()
    {
        // The gears shown here are hidden again at the end of PairDataLoaded.
        ShowLoadingGears(true);
        PairData.Load(_PairDataID, PairDataLoaded, null);
    }
    //======================================================================================================//
    public void UpdateLoginStatus()
    {
        // Updating login status just reloads PairData, so progress is re-read under whichever user
        // is current.
        LoadPairData();
    }
    //======================================================================================================//
    //This function will be called after PairData has been loaded. and hence no need to save anything, unless required.
    public void PairDataLoaded(PairData pData, object inUserData)
    {
        // Stored and marked ready even when null, so pCanLoadTitleScene does not wait for a
        // successful load.
        mPairData = pData;
        mIsPairDataReady = true;

        if (pData == null)
        {
            UtDebug.LogError("PairData is null");
        }
        else
        {
            // Game settings are read before sound settings. Both go through setters that write
            // values back into PairData, and the sound setters also notify listeners.
            ReadGameSettings();
            ReadSoundSettings();
        }

        // These tables are null if the callback arrives before Start has allocated them; Start
        // then builds the caches itself.
        if (mLevelsStarsInfo != null)
            CacheLevelsStarInfo();

        if (mChaptersUnlockInfo != null)
            CacheChapterUnlockInfo();

        ShowLoadingGears(false);
    }
    //======================================================================================================//
    public void SavePairData()
    {
        // Turns the in-memory tables into strings in PairData, saves the store, then reloads it
        // through UpdateLoginStatus. That reload shows the gears and re-reads every cached value
        // from what was saved.
        SaveChapterUnlockInfo();
        SaveStarsInfo();
        PairData.Save(_PairDataID);
        UpdateLoginStatus();
    }
    //======================================================================================================//
    public void ReadSoundSettings()
    {
        if (mPairData != null)
        {
            // The current field values act as fallbacks, so missing keys keep the defaults.
            pIsMusicOn = mPairData.GetBoolValue("MusicStatus", mIsMusicOn);
            pIsSFXOn = mPairData.GetBoolValue("SFXStatus", mIsSFXOn);
        }
    }
    //======================================================================================================//
    public void ReadGameSettings()
    {
        if (mPairData != null)
        {
            // Goes through the setter, so the value read is written straight back to PairData.
            pAllLevelsUnlocked = mPairData.GetBoolValue(PREF_BEAVERS_UNLOCKED, mAllLevelsUnlocked);
            // The default "0" means skipper 0 counts as unlocked when nothing is stored; beavers
            // use the same default below.
            mUnlockedSkippers = mPairData.GetStringValue(UNLOCKED_SKIPPER_KEY, "0");
            mSelectedSkipper = mPairData.GetIntValue(SKIPPER_TYPE_KEY, 0);

            mUnlockedBeavers = mPairData.GetStringValue(UNLOCKED_BEAVERS_KEY, "0");
            mSelectedBeaver = mPairData.GetIntValue(BEAVER_TYPE, 0);
            mGoldCoinsCount = mPairData.GetIntValue(PAYOUT_PREFS_KEY, 0);
            // The stored flag can only upgrade to full, never downgrade a version already unlocked
            // in this run.
            if (!mIsFullVersion)
            {
                mIsFullVersion = mPairData.GetBoolValue(UNLOCKED_LITE_KEY, false);
            }
        }
    }

    //======================================================================================================//
    void OnApplicationFocus(bool focusStatus)
    {

    }
    //======================================================================================================//
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame until the check has run, the product config is ready and a
		// connection exists. The flag is set after the request, so a failed request is not
		// retried.
		if(!mCheckedProductVersion && ProductConfig.pIsReady && UtUtilities.IsConnectedToWWW())
		{

            UtDebug.Log("checking the product version");
			CheckProductVersion();
			mCheckedProductVersion = true;
		}

	}
    //======================================================================================================//

    //======================================================================================================//
    private void CheckProductVersion()
    {
        // ServiceEventHandler receives the result.
        WsWebService.CheckProductVersionV2(ProductConfig.pProductVersion, UtUtilities.GetLocaleLanguage(), new WsServiceEventHandler(ServiceEventHandler), null);
    }//end of check Product Version
    //======================================================================================================//
    public void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // Only version-check events are handled; other service types pass through untouched.
        if (inType == WsServiceType.CHECKPRODUCTVERSION)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    // A completed version check carries a VersionStatus in inObject.
                    VersionStatus versionCode = (VersionStatus)inObject;
                    UtDebug.Log(" Status : " + versionCode);

                    // Both upgrade statuses leave pIsCheckProductVersionComplete false; for a
                    // recommended upgrade it turns true only when OnPromptMsgDBClose runs.
                    if (versionCode == VersionStatus.MustUpGrade)
                    {
                        mError = ErrorType.MUST_UPGRADE;
                        ShowUpgradeMsg();
                    }
                    else if (versionCode == VersionStatus.UpGradeRecommended)
                    {
                        mError = ErrorType.UPGRADE_RECOMMENDED;
                        ShowUpgradeMsg();
                    }
                    else if (versionCode == VersionStatus.UnknownVersion)
                    {
                        UnityEngine.Debug.LogError("this is UnknownVersion");
                        pIsCheckProductVersionComplete = true;
                    }
                    else
                    {
                        pIsCheckProductVersionComplete = true;
                    }
                    break;

                // A failed check counts as complete, so waiting code is not blocked when the
                // service cannot be reached.
                case WsServiceEvent.ERROR:
                    UnityEngine.Debug.LogError("error.......Product version check failed !!");
                    pIsCheckProductVersionComplete = true;
                    break;
            }
        }
    }
    //======================================================================================================//
    public void ShowUpgradeMsg()
    {
        UtDebug.Log("Product Upgrade message = " + mError);
        if (mError == ErrorType.MUST_UPGRADE)
        {
            // The dialog's OK button sends "OnQuitYes" to this object, which opens the store page
            // and quits.
            ShowOkMessageDialog(_ProductUpdateMustUpgrade.GetLocalizedString(), "OnQuitYes", gameObject, 5);
        }
        else if (mError == ErrorType.UPGRADE_RECOMMENDED)
        {
            // The OK button sends "OnPromptMsgDBClose" here, so the game goes on after the dialog
            // closes.
            ShowOkMessageDialog(_ProductUpdateUpgradeRecommended.GetLocalizedString(), "OnPromptMsgDBClose", gameObject, 5);
        }
    }
    //======================================================================================================//
	public LocaleString _ProductUpdateMustUpgrade = new LocaleString(" You need to update the game in order to play");
	public LocaleString _ProductUpdateUpgradeRecommended = new LocaleString(" You need to update the game in order to play");
	
	//======================================================================================================//

    //======================================================================================================//
    public void OnPromptMsgDBClose()
    {
        // Closing the recommended-upgrade dialog removes it and only then marks the version check
        // complete.
        DestroyGenericDB();
        pIsCheckProductVersionComplete = true;
    }
	//======================================================================================================//

	//======================================================================================================//
    public void OnQuitYes()
    {
        if (mError == ErrorType.MUST_UPGRADE)
        {
            // Only a forced upgrade opens the store listing built from _RateURL; the app quits in
            // either case.
            Application.OpenURL("market://details?id=" + _RateURL);
        }
        Application.Quit();
    }
    //======================================================================================================//
    /// <summary>
    /// Gets the number of chapters.
    /// </summary>
    public int GetChaptersCount()
    {
        return _Chapters.Length;
    }
    public int GetGradesCount()
    {
        return _Grades.Length;
    }
    //======================================================================================================//
    /// <summary>
    /// Calucualtes and assigns true[unlocked] to the array passed as input parameter.
    /// If the input param = true then chapter level.
    /// If the input param = false, then we consider level logic as we are inside a level.
    /// </summary>
    /// <param name="unlockedInfo">Unlocked info.</param>
    public void GetUnlockedInfo(bool isChapterInfo, ref bool[] unlockedInfo)
    {
        // Entry 0 is always unlocked, so the caller's array must have at least one element. The
        // caller sets the array length, and this fills it in place.
        unlockedInfo[0] = true;
        if (pAllLevelsUnlocked)
        {
            // When all levels are unlocked, every entry is true whether chapters or levels were
            // asked for.
            for (int count = 1; count < unlockedInfo.Length; count++)
            {
                unlockedInfo[count] = true;
            }
        }
        else if (isChapterInfo)
        {
            // Chapter mode copies the cached flags, so the array must be no longer than _Chapters.
            for (int count = 1; count < unlockedInfo.Length; count++)
            {
                unlockedInfo[count] = mChaptersUnlockInfo[count];
            }
        }
        else
        {
            for (int count = 1; count < unlockedInfo.Length; count++)
            {
                // Level mode marks a level unlocked when its stars are 0 or more. In lite mode,
                // indices at or beyond the chapter's lite limit are forced back to locked.
                // Example: with a lite limit of 5 and stored stars "2,1,0,0,0,0", index 5 reads 0
                // but reports locked.
                unlockedInfo[count] = mLevelsStarsInfo[mChapterSelected][count] >= 0 ? true : false;
                //Restricts level only if the player has explicitly unlocked the next level.
                //i.e Level would get unlocked only if he has gone thro all lite level.
                if (unlockedInfo[count] && !pIsFullVersion && count >= _Chapters[mChapterSelected]._NumberOfLevelsAvailOnLite)
                    unlockedInfo[count] = false;
            }
        }
    }
   
	#region STAR_INFO
	//======================================================================================================//
    public int GetStars(int chapterIdx, int levelIdx)
    {
        // Out-of-range chapter or level indices return -1, the same value as a locked level.
        // Callers can therefore pass the next chapter, or an index past the last level, and get
        // "locked" instead of an exception.
        if (chapterIdx < 0 || chapterIdx >= mLevelsStarsInfo.Length ||
                mLevelsStarsInfo[chapterIdx].Length == 0 ||
                levelIdx < 0 || levelIdx >= mLevelsStarsInfo[chapterIdx].Length)
            return -1;

        return mLevelsStarsInfo[chapterIdx][levelIdx];
    }
    //======================================================================================================//
    public bool IsChapterLocked(int num)
    {
        //First Chapter and first level In Every chapter is always open.
        if (pAllLevelsUnlocked || num == 0)
            return false;

        // The lite rule is checked before the stored flag, so a chapter not offered in lite stays
        // locked even if its stored flag is true.
        if (!pIsFullVersion && !_Chapters[num]._IsAvailableOnLiteVrsn)
            return true;

        return !mChaptersUnlockInfo[num];
    }
    //======================================================================================================//
    void CacheChapterUnlockInfo()
    {
        if (mPairData == null)
            return;
        // The stored format is each flag followed by a comma, for example "True,False,True,".
        // Splitting that gives four parts, the last one empty.
        string chapterInfo = mPairData.GetStringValue("ChapterUnlockInfo", string.Empty);

        string[] splitInfo = chapterInfo.Split(new char[] { ',' });

        for (int count = 0; count < mChaptersUnlockInfo.Length; count++)
        {
            // Only the parts before the trailing empty one are parsed: in the example, chapters 0
            // to 2. Missing entries default to true for chapter 0 and false for the rest. An empty
            // stored string splits into one part, so nothing is parsed.
            if (count < (splitInfo.Length - 1))
                mChaptersUnlockInfo[count] = bool.Parse(splitInfo[count]);
            else if (count == 0)
                mChaptersUnlockInfo[count] = true;
            else
                mChaptersUnlockInfo[count] = false;
        }

        // In the full version, chapter n is also unlocked when the last level of chapter n-1 has
        // at least one star. Example: chapter 0 has 10 levels and GetStars(0, 9) returns 2, so
        // chapter 1 unlocks.
        if (mIsFullVersion)
        {
            for (int count = 1; count < mChaptersUnlockInfo.Length; count++)
            {
                if (!mChaptersUnlockInfo[count] && GetStars(count - 1, _Chapters[count - 1]._NumberOfLevels - 1) > 0)
                {
                    mChaptersUnlockInfo[count] = true;
                }
            }
        }

        // Each chapter that is not "ComingSoon" gets its first level set from -1 to 0, whatever
        // its chapter lock state. Chapter locking is tracked separately in mChaptersUnlockInfo.
        for (int count = 0; count < mChaptersUnlockInfo.Length; count++)
        {
            if (_Chapters[count]._ChapterName._Text != "ComingSoon" && GetStars(count, 0) < 0)
                UpdateStars(count, 0, 0);
        }
    }
    //======================================================================================================//
    public string GetUserName()
    {
        // Returns the fixed name "Guest" when no UserInfo instance exists.
        if (UserInfo.pInstance != null)
            return UserInfo.pInstance.UserID;

        return "Guest";
    }
    //======================================================================================================//
    void CacheLevelsStarInfo()
    {
        // "ComingSoon" chapters are skipped and keep whatever values their entries already had,
        // zeros right after allocation.
        for (int count = 0; count < _Chapters.Length; count++)
        {
            if (_Chapters[count]._ChapterName._Text != "ComingSoon")
            {
                // Returns before reading anything when PairData is missing, leaving the whole
                // table as it was.
                if (mPairData == null)
                {
                    UnityEngine.Debug.Log("fghdjfhjfhdjfhdjfhfjhdjhdfjd");
                    return;
                }

                string levelInfo;
                // The key is the user id or "Guest" followed by the chapter scene name.
                // SaveStarsInfo writes under the same key, so the two must stay in step.
                if (UserInfo.pInstance != null)
                    levelInfo = mPairData.GetStringValue(UserInfo.pInstance.UserID + _Chapters[count]._SceneName, string.Empty);
                else
                    levelInfo = mPairData.GetStringValue("Guest" + _Chapters[count]._SceneName, string.Empty);

                string[] splitInfo = levelInfo.Split(new char[] { ',' });

                for (int countInner = 0; countInner < mLevelsStarsInfo[count].Length; countInner++)
                {
                    // Uses the same trailing-comma rule as the chapter flags. Example: "3,0,-1,"
                    // gives 3, 0 and -1 for levels 0 to 2, and the defaults for the rest.
                    if (countInner < (splitInfo.Length - 1))
                    {
                        mLevelsStarsInfo[count][countInner] = int.Parse(splitInfo[countInner]);
                    }
                    else if (count == 0 && countInner == 0)
                    {
                        // With no stored entry, only chapter 0 level 0 starts open at 0; every
                        // other level starts locked at -1.
                        mLevelsStarsInfo[count][countInner] = 0;
                    }
                    else
                    {
                        mLevelsStarsInfo[count][countInner] = -1;
                    }
                }
            }
        }
    }
    //======================================================================================================//
    public void SetCurrStarsEarned(int starsScored)
    {
        // Reads the current level's previous best; it is -1 if the level was locked or the index
        // is out of range.
        int oldStars = GetStars(mChapterSelected, mLevelNumber - 1);

        int starEarned = 0;
        // Only the best score is kept. Example: with a previous best of 2, scoring 3 gives
        // starEarned 1 and stores 3, while scoring 1 changes nothing. From -1, scoring 0 gives
        // starEarned 0, so nothing is written.
        if (starsScored > oldStars)
        {
            if (oldStars < 0)
                starEarned = starsScored;
            else
                starEarned = starsScored - oldStars;
        }

        // This changes memory only; the new value reaches storage at the next SavePairData.
        if (starEarned > 0)
            mLevelsStarsInfo[mChapterSelected][mLevelNumber - 1] = starsScored;
    }
    //======================================================================================================//
    public int GetCurrStarsEarned()
    {
        return GetStars(mChapterSelected, mLevelNumber - 1);
    }
    //======================================================================================================//
    void SaveChapterUnlockInfo()
    {
        // Builds a string like "True,False," with a trailing comma, the format
        // CacheChapterUnlockInfo expects.
        string chapterInfo = string.Empty;
        for (int count = 0; count < mChaptersUnlockInfo.Length; count++)
        {
            chapterInfo += mChaptersUnlockInfo[count].ToString();
            chapterInfo += ",";
        }

        mPairData.SetValue("ChapterUnlockInfo", chapterInfo);
    }
    //======================================================================================================//
    void SaveStarsInfo()
    {
        // Writes every chapter, including "ComingSoon" ones, under the current user's key or the
        // guest key.
        for (int count = 0; count < mLevelsStarsInfo.Length; count++)
        {
            string levelInfo = string.Empty;
            for (int countInner = 0; countInner < mLevelsStarsInfo[count].Length; countInner++)
            {
                levelInfo += mLevelsStarsInfo[count][countInner].ToString();
                levelInfo += ",";
            }
            //make sure user information is availble.
            if (UserInfo.pInstance != null)
                mPairData.SetValue(UserInfo.pInstance.UserID + _Chapters[count]._SceneName, levelInfo);
            else
                mPairData.SetValue("Guest" + _Chapters[count]._SceneName, levelInfo);
        }
    }
    //======================================================================================================//
    public void UpdateStars(int chapter, int level, int stars)
    {
        // Indexes the table directly, so the chapter and level must be in range.
        mLevelsStarsInfo[chapter][level] = stars;
    }
    //======================================================================================================//
    public void UnlockChapter(int chapter)
    {
        // Also opens the chapter's first level if it is still locked at -1.
        mChaptersUnlockInfo[chapter] = true;
        if (GetStars(chapter, 0) < 0 )
            UpdateStars(chapter, 0, 0);
    }
    //======================================================================================================//
    public void UnlockNextLevel() 
    {
        // The warning appears in lite mode once the current level has reached the chapter's lite
        // limit.
        if (!pIsFullVersion && mLevelNumber >= _Chapters[mChapterSelected]._NumberOfLevelsAvailOnLite)
        {
            UnityEngine.Debug.LogError(" Warning : This wouldnt update the stars. so make sure your call is proper");
        }
        // Because mLevelNumber is one-based, it is also the index of the next level, and that
        // level is opened at 0 if still locked. Example: a full version on level 4 of 10 opens
        // index 4, which is level 5.
        if ((pIsFullVersion && mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels) ||
            (!pIsFullVersion && mLevelNumber <= _Chapters[mChapterSelected]._NumberOfLevelsAvailOnLite))
        {
            if (mLevelsStarsInfo[mChapterSelected][mLevelNumber] < 0)
                UpdateStars(mChapterSelected, mLevelNumber, 0);
        }

        // Finishing a chapter's last level in the full version unlocks the next chapter, unless
        // IsFinalLevel reports that no playable chapter follows.
        if (pIsFullVersion && mLevelNumber == _Chapters[mChapterSelected]._NumberOfLevels && !IsFinalLevel())
        {
            UnlockChapter(mChapterSelected + 1);
        }
    }
    //======================================================================================================//
    //Returns ABSOLUTE total score in a particular Chapter.
    //Multiple accounts are supported.
    //This doesnt have a counter part of Set. becuase this is updated directly at PairData by GameController.
    public int GetTotalScore(int chapNum)
    {
        // Uses the user key only when both LoginManager's parent info and UserInfo are present;
        // otherwise it reads the guest total.
        if (LoginManager.pInstance.pParentInfo != null && UserInfo.pInstance != null)
            return mPairData.GetIntValue(UserInfo.pInstance.UserID + _Chapters[chapNum]._SceneName + "_TotalScore", 0);
        else
            return mPairData.GetIntValue("Guest" + _Chapters[chapNum]._SceneName + "_TotalScore", 0);
    }
    //======================================================================================================//
    //Returns the total number of stars earned over all levels of a chapter.
    public int GetChapterStarsCount(int chapter)
    {
        // Locked entries are -1 and are left out. Example: stars [3, 0, -1, 2] total 5.
        int starsCount = 0;
        int levelStarEarned = 0;
        for (int count = 0; count < mLevelsStarsInfo[chapter].Length; count++)
        {
            levelStarEarned = mLevelsStarsInfo[chapter][count];
            if (levelStarEarned > 0)
            {
                starsCount += levelStarEarned;
            }
        }
        return starsCount;
    }
	#endregion
	//======================================================================================================//
	#region Scene Load API
	//Returns chapter number for a particular scene.
    public int GetChapterNumber(string chapterName)
    {
        // Compares against the localized chapter name, so callers must pass localized text.
        // Returns -1 when nothing matches.
        for (int count = 0; count < _Chapters.Length; count++)
        {
            if (_Chapters[count]._ChapterName.GetLocalizedString() == chapterName)
                return count;
        }
        return -1;
    }
    //======================================================================================================//
    public ChaptersInfo GetSelectedChapterInfo()
    {
        return _Chapters[mChapterSelected];
    }
    //======================================================================================================//
    public string GetSelectedChapterSceneName()
    {
        return _Chapters[mChapterSelected]._SceneName;
    }
	#endregion
	//======================================================================================================//
    public void ShowStore(GameObject msgObject)
    {
        // The first call reuses an existing store instance or instantiates "PfUiIAPMenu" from
        // Resources, then caches its KAUiIAP component for later calls.
        if (mUiIAP == null)
        {
            GameObject temp = KAUiIAP.pInstance != null ? KAUiIAP.pInstance.gameObject : null;

            if (temp == null)
            {
                temp = (GameObject)UnityEngine.GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiIAPMenu"));
            }

            if (temp != null)
            {
                mUiIAP = temp.GetComponentInChildren(typeof(KAUiIAP)) as KAUiIAP;
            }

            mUiIAP.SetVisibility(true);
        }
        else
        {
            mUiIAP.SetVisibility(true);
        }
        // Every call updates the message object and, while in a level, limits the store to free
        // gold. It then hides the loading gears.
        mUiIAP._MessageObject = msgObject;
        mUiIAP.SetOnlyFreeGold(pIsInLevel);
        ShowLoadingGears(false);
    }

	//======================================================================================================//
    public void SetSkipperType(int skipperType)
    {
        // Written to PairData but saved to storage only at the next SavePairData.
        mSelectedSkipper = skipperType;
        mPairData.SetValue(SKIPPER_TYPE_KEY, mSelectedSkipper.ToString());
    }
    //======================================================================================================//
    /// <summary>
    /// true : The skipper is unlocked.
    /// false : The skipper needs to get purchased by gold.
    /// </summary>
    /// <param name="type">Type.</param>
    public bool IsSkipperUnlocked(int type)
    {
        // Matches whole tokens only. Example: "0_12" contains 12 but not 1 or 2.
        string[] splitInfo = mUnlockedSkippers.Split(new char[] { '_' });
        foreach (string id in splitInfo)
        {
            if (id.Equals(type.ToString()))
                return true;
        }
        return false;
    }
    //======================================================================================================//
    public void UpdateUnlockSkipper(int type)
    {
        if (!IsSkipperUnlocked(type))
        {
            // Adds the id with an underscore. Example: "0" becomes "0_3" after unlocking type 3.
            mUnlockedSkippers += "_" + type.ToString();
            mPairData.SetValue(UNLOCKED_SKIPPER_KEY, mUnlockedSkippers);
        }
    }
    //======================================================================================================//
    public void UnlockFullVersion()
    {
        if (!mIsFullVersion)
        {
            UnityEngine.Debug.LogError("Info : Unlocking Full version");
            // Writes the flag first, then opens the first level of every chapter after chapter 0
            // that is not "ComingSoon". SavePairData then stores and reloads everything.
            mPairData.SetValue(UNLOCKED_LITE_KEY, true.ToString());
            mIsFullVersion = true;
            //unlock Level 1 of everychapter!!
            for (int i = 1; i < _Chapters.Length; i++)
            {
                if (_Chapters[i]._ChapterName._Text != "ComingSoon")
                {
                    UnlockChapter(i);
                }
            }
            SavePairData();
        }
        else
        {
            UnityEngine.Debug.LogError("Warning : Why are we unlocking this twice");
        }
    }
    //======================================================================================================//
    public void UnlockSkipper(int type)
    {
        // Unlocks and selects the skipper, then takes its price through RemoveGoldCoins. That goes
        // through the pGoldCoinsCount setter, which saves all PairData.
        UpdateUnlockSkipper(type);
        SetSkipperType(type);
        RemoveGoldCoins((int)_Skippers[type].price);
    }
    //======================================================================================================//
    public bool IsBeaverUnlocked(int type)
    {
        // Same whole-token match on underscores as IsSkipperUnlocked.
        string[] splitInfo = mUnlockedBeavers.Split(new char[] { '_' });
        foreach (string id in splitInfo)
        {
            if (id.Equals(type.ToString()))
                return true;
        }
        return false;
    }
    //======================================================================================================//
    public void UnlockBeaver(int type)
    {
        if (!IsBeaverUnlocked(type))
        {
            // Written to PairData only; it reaches storage with the next SavePairData.
            mUnlockedBeavers += "_" + type.ToString();
            mPairData.SetValue(UNLOCKED_BEAVERS_KEY, mUnlockedBeavers);
        }
    }

    //======================================================================================================//
    public void OnLevelSelected()
    {
        // Destroys every object registered through AddToInGameDontDestroyObjects before loading
        // the next scene.
        ClearInGameDontDestroyObjects();
        // Chapter 0 level 1 goes through the intro scene, and OnIntroClipEnd then loads the base
        // scene.
        if (mChapterSelected == 0 && mLevelNumber == 1)
        {
            RsResourceManager.LoadLevel(_IntroSceneName);
        }
        else
        {
            RsResourceManager.LoadLevel(_GameManagerBaseScene);
        }
    }
    //======================================================================================================//
    public void LoadTitleScreen()
    {
        // Progress is saved before leaving, and the objects registered for the level are
        // destroyed.
        SavePairData();
        mIsTitleLoadedFromStartup = false;
        ClearInGameDontDestroyObjects();
        RsResourceManager.LoadLevel("MPTitle");
    }


    //======================================================================================================//
    public bool IsNextLevelAllowed()
    {
        // This reads the field directly and skips every lock rule when all levels are unlocked.
        if (mAllLevelsUnlocked)
            return true;
        bool Allowed = false;
        // mLevelNumber is the index of the next level. Example: on level 4 of 10, the next level's
        // stars are read at index 4.
        if (mLevelNumber < _Chapters[mChapterSelected]._NumberOfLevels)
        {
            if (pIsFullVersion)
                Allowed = (GetStars(mChapterSelected, mLevelNumber) >= 0) ? true : false;
            else
                Allowed = (GetStars(mChapterSelected, mLevelNumber) >= 0 && (mLevelNumber) < _Chapters[mChapterSelected]._NumberOfLevelsAvailOnLite) ? true : false;
        }
        else
        {
            // On a chapter's last level, moving on needs the next chapter unlocked and its first
            // level not locked.
            Allowed = (!IsChapterLocked(mChapterSelected + 1) && !(GetStars(mChapterSelected + 1, 0) < 0)) ? true : false;
        }
        return Allowed;
    }

    #region COINS


    //======================================================================================================//
    public void AddGoldCoins(int coins)
    {
        UtDebug.Log("AddGoldCoins: " + coins);
        // Adds to the cached field, not the stored value. The setter then saves all PairData and
        // the display is refreshed.
        pGoldCoinsCount = mGoldCoinsCount + coins;
        UpdateCoinsDisplay();
    }
    //======================================================================================================//
    public void RemoveGoldCoins(int coins)
    {
        // Same path as AddGoldCoins, with the amount subtracted.
        pGoldCoinsCount = mGoldCoinsCount - coins;
        UpdateCoinsDisplay();
    }
    //======================================================================================================//
    public void UpdateCoinsDisplay()
    {
        if (KAUiIAP.pInstance != null)
        {
            KAUiIAP.pInstance.UpdateGoldCounter();
        }
        if (BeaversManager.pInstance != null)
        {
            // Passes the stored value read by the pGoldCoinsCount getter to the in-level HUD.
            BeaversManager.pInstance.pHUD.UpdateGoldCoins(pGoldCoinsCount);
        }
    }
    //======================================================================================================//

    //======================================================================================================//
    public int JSCoinsEarned()
    {
        int JSCoinsEarned = 0;
        // A user with an id gets their own key; anyone else uses the plain key.
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {

            JSCoinsEarned = mPairData.GetIntValue(UserInfo.pInstance.UserID + JSCOINS_PREFS_KEY, 0);
        }
        else
        {
            JSCoinsEarned = mPairData.GetIntValue(GameSettings.JSCOINS_PREFS_KEY, 0);
        }
        return JSCoinsEarned;
    }
    //======================================================================================================//
    public void AddJSCoins(int coins)
    {
        UtDebug.Log("AddJSCoins.....  coins = " + coins);
        // Reads the total, adds to it, writes it back under the same key rule, then saves and
        // reloads through SavePairData.
        int JSCoinsEarned = this.JSCoinsEarned();

        JSCoinsEarned += coins;
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {

            mPairData.SetValue(UserInfo.pInstance.UserID + GameSettings.JSCOINS_PREFS_KEY, JSCoinsEarned.ToString());
        }
        else
        {
            mPairData.SetValue(GameSettings.JSCOINS_PREFS_KEY, JSCoinsEarned.ToString());
        }
        SavePairData();
    }
    #endregion
    //======================================================================================================//

    //The function will be invoked by the NookAgent once the ad dissappears at the title.
    public void OnNookMoreAppsClosed()
    {
        // Calls any registered listener first, then clears the shown flag.
        if (onMoreAppsLoad != null)
            onMoreAppsLoad();
        mIsNookMoreAppsShown = false;
    }

    #region SHOW_LOADING_GEARS
    public void ShowLoadingGears(bool visible)
    {
        UtDebug.Log("ShowLoadingGears is :" + visible);

        // The prefab is created only when the gears are first shown. A hide request before that
        // leaves nothing to deactivate, but still reaches RemoveExclusive below.
        if (mLoadingObj == null)
        {
            if (visible)
            {
                mLoadingObj = (GameObject)Instantiate(_LoadingObj);
                mAbLoading = mLoadingObj.GetComponent<UiABLoading>();
            }
        }
        else
        {
            // Returns early when the gears are already in the requested state, so the exclusive
            // state is not set or removed twice.
            if (mLoadingObj.activeSelf == visible)
                return;

            mLoadingObj.SetActive(visible);
        }

        if (visible)
            KAUI.SetExclusive(mAbLoading);
        else
            KAUI.RemoveExclusive(mAbLoading);
    }
	#endregion
	//======================================================================================================//
	public void AddToInGameDontDestroyObjects(GameObject go)
	{
		// Registered objects are destroyed by OnLevelSelected or LoadTitleScreen, and the list is
		// then emptied.
		mInGameDontDestroyList.Add(go);
	}
    //======================================================================================================//
    void ClearInGameDontDestroyObjects()
    {
        foreach (GameObject go in mInGameDontDestroyList)
        {
            // Skips entries that are already destroyed, so objects removed elsewhere cause no
            // error.
            if (go != null)
                Destroy(go);
        }
        mInGameDontDestroyList.Clear();
    }
    //======================================================================================================//
    public void OnIntroClipEnd()
    {
        RsResourceManager.LoadLevel(_GameManagerBaseScene);
    } 
    //======================================================================================================//
    //Returns true if its the last chapter and no  next chapter exists.
    public bool IsFinalLevel()
    {
        // True only on the last level of a chapter that is either the last chapter or followed by
        // a "ComingSoon" chapter.
        if (mChapterSelected + 1 > (_Chapters.Length - 1) || 
            _Chapters[mChapterSelected + 1]._ChapterName._Text == "ComingSoon" )
        {
            if (mLevelNumber == _Chapters[mChapterSelected]._NumberOfLevels)
                return true;
        }
        return false;
    }
    //======================================================================================================//
    void OnLauncherBundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            // Stores the loaded bundle, which makes pIsAllBundlesReady true; an error leaves it
            // null.
            mLaunchersBundle = inObject as AssetBundle;
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            Debug.LogError("Error Loading enemy bundle!");
        }
    }
    //======================================================================================================//
    public GameObject SpanwnLauncher()
    {
        // The prefab comes from _Launcherdata at the selected beaver index, so the launcher bundle
        // must be loaded and _Launcherdata filled.
        GameObject bundleObj = mLaunchersBundle.LoadAsset(_Launcherdata[mSelectedBeaver].prefabName) as GameObject;
        GameObject launcher = (GameObject)Instantiate(bundleObj);
        // Renaming drops the "(Clone)" suffix Unity adds, so the object's name matches its prefab.
        launcher.name = _Launcherdata[mSelectedBeaver].prefabName;
        return launcher;
    }

    #region CONTENT and ICONS
    //======================================================================================================//
    void OnIconsBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            pIconBundle = inObject as AssetBundle;
            mIsIconBundleReady = true;
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            // An error also counts as ready, so pCanLoadTitleScene does not wait forever;
            // pIconBundle stays null in that case.
            mIsIconBundleReady = true;
            Debug.LogError("Error Loading Icon bundle!");
        }
    }
    //======================================================================================================//
    public void ContentBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            UtDebug.Log("url is = " + inURL);
            // The content loader hands this callback the file's text as a string.
            string xmlContent = (string)inFile;
            UtTableXMLReader reader = new UtTableXMLReader();
            reader.LoadString(xmlContent);
            // Record i of the "tnMathSkills" table fills _Grades[i], so _Grades must have at least
            // as many entries as the table has records.
            UtTable gradeskill = reader["tnMathSkills"];

            for (int count = 0; count < gradeskill.GetRecordCount(); count++)
            {
                string strValue = gradeskill.GetValue<string>(gradeskill.GetFieldIndex("tfSkillParentLabel"), count);
                _Grades[count]._SkillParentLabel._Text = strValue;
                strValue = gradeskill.GetValue<string>(gradeskill.GetFieldIndex("tfSkillDisplayLabel"), count);
                _Grades[count]._SkillDisplayLabel._Text = strValue;
                strValue = gradeskill.GetValue<string>(gradeskill.GetFieldIndex("tfSkillGradeLabel"), count);
                _Grades[count]._SkillGradeLabel._Text = strValue;
            }
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
             Debug.LogError("======= Problem Problem Problem ============");
        }
    }
    #endregion

    //======================================================================================================//
    public void LoadTutorialBundle()
    {
        // Cleared before the request, so pIsTutorialBundleReady reports false until this load's
        // callback runs.
        mIsTutorialBundleReady = false;

        string[] strAssetPathSplit = _EquaTutorialBundleName.Split(new char[] { '/' });
        // Example: a name "A/B.unity3d/C" loads the bundle "A/B.unity3d".
        RsResourceManager.Load(strAssetPathSplit[0] + '/' + strAssetPathSplit[1], OnTutorialBundleLoaded,true);

    }
    //======================================================================================================//
    void OnTutorialBundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mTutorialBundle = inObject as AssetBundle;
            mIsTutorialBundleReady = true;
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Error Loading equationator tutorial bundle!");
            // An error also counts as ready, leaving mTutorialBundle unchanged, so callers must
            // handle a null result from InitializeTutorialObject.
            mIsTutorialBundleReady = true;
        }
    }
    //======================================================================================================//
    public GameObject InitializeTutorialObject()
    {
        GameObject tutorialObj = null;
        if (mTutorialBundle != null)
        {
            string[] AssetPathSplit = _EquaTutorialBundleName.Split(new char[] { '/' });
            // Requires exactly three path parts; any other shape returns null without
            // instantiating anything.
            if (AssetPathSplit.Length == 3)
            {
                GameObject bundleobj = mTutorialBundle.LoadAsset(AssetPathSplit[2]) as GameObject;
                tutorialObj = (GameObject)GameObject.Instantiate(bundleobj);
                tutorialObj.name = AssetPathSplit[2];
            }
        }
        return tutorialObj;
    }
    //======================================================================================================//
    public void UnloadTutorialBundle()
    {
        string[] strAssetPathSplit = _EquaTutorialBundleName.Split(new char[] { '/' });
        // Unloads the same two-part path that LoadTutorialBundle loaded.
        RsResourceManager.Unload(strAssetPathSplit[0] + '/' + strAssetPathSplit[1]);
    }
    #region ALERT
    //======================================================================================================//
    static GameObject mGenericDB = null;
    /// <summary>
    /// Static, so only one dialog is tracked at a time; each ShowOkMessageDialog call replaces the
    /// stored references.
    /// </summary>
    static KAUiGenericDB mGenericDBScript = null;
    public void  ShowOkMessageDialog(string displayMsg, string okMsg, GameObject messageObject, int priority = 5)
    {
        // Builds a new dialog from the "PfUiGenericDB" resource on every call.
        mGenericDB = (GameObject)GameObject.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        mGenericDB.name = "PfUiGenericDB";
        mGenericDBScript = mGenericDB.GetComponent<KAUiGenericDB>();
        mGenericDBScript.SetPriority(priority);
        mGenericDBScript.SetText(displayMsg, false);
        mGenericDBScript._MessageObject = messageObject;
        // Only the third button, the OK button, is made visible. Pressing it sends okMsg to
        // messageObject.
        mGenericDBScript.SetButtonVisibility(false, false, true, false, false);
        mGenericDBScript._OKMessage = okMsg;
        // The dialog takes exclusive input over a grey, three-quarter-opaque overlay until
        // DestroyGenericDB removes it.
        KAUI.SetExclusive(mGenericDBScript, new Color(0.5f, 0.5f, 0.5f, 0.75f));
    }
    //======================================================================================================//
    public static void DestroyGenericDB()
    {
        Destroy(mGenericDB);
        KAUI.RemoveExclusive(mGenericDBScript);
        // Also asks BeaversManager to destroy its own dialog.
        BeaversManager.DestroyGenericDB();
    }
	#endregion
    //======================================================================================================//
    //When a person registers for the first, He has to play atleast one game before he could play the mad-multi-touch meta game.
    public bool IsRegBonusRewarded()
    {
        UtDebug.Log("IsRegBonusRewarded.... check REG_PARENT (" + PlayerPrefs.GetInt(LoginManager.pInstance.pUserName + "REG_PARENT") + ") == 1");
        // Returns false only when the parent's "REG_PARENT" flag is 1 and the current user's
        // "REG_BONUS" flag is not 1. Every other case, including no user, returns true.
        if (LoginManager.pInstance.pUserName != null && PlayerPrefs.GetInt(LoginManager.pInstance.pUserName + "REG_PARENT") == 1)
        {
            if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                UnityEngine.Debug.Log("IsRegBonusRewarded .. check REG_BONUS (" + PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "REG_BONUS") + ") != 1");
            else
                UnityEngine.Debug.Log("UserInfo.pInstance.UserID = NULL");

            if (UserInfo.pInstance != null && PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "REG_BONUS") != 1)
            {
                return false;
            }
        }
        UtDebug.Log("IsRegBonusRewarded .. TRUE");
        return true;
    }

    //======================================================================================================//
    public void NotificationReceivedHandler(NtNotification notification)
    {
        // Shows the text of the received notification in an alert.
        UtUtilities.Alert("Notification", notification.mAlertText);
        UtDebug.Log("Notification received : message = " + notification.mAlertText);
		
    }
    //======================================================================================================//
    public void NotificationErrorHandler(System.Object error)
    {
        UtDebug.Log("Notification error = " + error);
    }
    //======================================================================================================//
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Each entry schedules one notification its _Days days ahead. Example: 2 days gives a
            // TimeSpan of 172800 seconds.
            for (int count = 0; count < _PlayGameNotification.Length; count++)
            {
                System.TimeSpan span = new System.TimeSpan(_PlayGameNotification[count]._Days, 0, 0, 0);
                NotificationToPlay(System.Convert.ToInt32(span.TotalSeconds), _PlayGameNotification[count]._PlayerMessage.GetLocalizedString(), count);
            }
        }
        else
        {
            // On resume, every pending local notification is cancelled, so a fresh set is
            // scheduled at the next pause.
            CancelAllNotification();
        }
    }
    //======================================================================================================//
    private void NotificationToPlay(int seconds, string message, int index)
    {
        // Keeps the id returned by the scheduler on the matching _PlayGameNotification entry.
        _PlayGameNotification[index].mNotificationID = NtNotificationManager.ScheduleLocalNotification(seconds, _AndroidNotificationTitle.GetLocalizedString(), message);
    }
    //======================================================================================================//
    private void CancelAllNotification()
    {
        NtNotificationManager.CancelAllLocalNotifications();
    }
    //======================================================================================================//
    void OnApplicationQuit()
    {
        // Ends the analytics session when the application quits.
        AnalyticAgent.EndSession();
    }
    //======================================================================================================//
    void OnDestroy()
    {

    }
    //======================================================================================================//

}
