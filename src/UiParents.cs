/*
 * Drives the parents' page. It shows login and register or logout depending on whether a parent is
 * logged in, the earned coin count with a sync button, and entry points to options, the report
 * card, the store and an upgrade. Start wires up the widgets, can jump straight into login and
 * starts looping menu music. On each visit, Update waits for UserInfo to become ready before it
 * refreshes coins and unlocks this page and the child login panel. Coins are merged into a
 * per-user pair-data key and uploaded through SetGameCurrency, whose handler zeroes or restores
 * them. Store and upgrade open only after a held press, and static flags and ObjRefManager
 * references link the page to the title, login and child panels.
 */
using UnityEngine;

public class UiParents : KAUI {
	public AudioClip _MenuMusic;   // parent's page music
	
    private SnIChannel mPlayMusicChnl;
	
	public UiLogIn _UiLogin;
	public UiReport _UiReport;
	public UiOptions _UiOption;
	
	public GameObject _UiNotificationNews;
	/// <summary>
	/// Reset in Start and GoBack, so the one-time ready step in Update runs again on every visit.
	/// </summary>
	public bool _IsUpdatedUserInfo = false;
		
	/// <summary>
	/// Added up in Update and logged by GoBack as whole minutes, rounded up.
	/// </summary>
	private float mTimeSpentInScene = 0.0f;
	private KAWidget mBtnRegistration;
	private KAWidget mBtnLogin;
	private KAWidget mBtnLogout;
	private KAWidget mBtnSettings;
	private KAWidget mBtnReport;
	private KAWidget mBtnBack;
	private KAWidget mTxtCoins;
	private KAWidget mBtnSync;
    private KAWidget mBtnSyncInfo;
	private KAWidget mAniCoinsGroup;
	private KAWidget mBtnStore;
	private KAWidget mBtnStoreWin;
	private KAWidget mBtnFullVersionUpgrade;
	
    public LocaleString _NoNetworkTitleText = new LocaleString("Connection Error!");
    public LocaleString _NoNetworkText = new LocaleString("Oops, you have lost connection to the server! Please check your connection and tap retry to try again.");
    public LocaleString _SyncErrorText = new LocaleString("Sync Error!");
    public LocaleString _SyncInfoTxt = new LocaleString("Earn coins by tracing letters. Click the sync button to transfer your coins to online. Go to www.kidsgames.example to spend your coins in our kid-friendly online world.");
    public LocaleString _ConfirmLogoutOption = new LocaleString("Are you sure you want to logout?");
    public LocaleString _NoNetworkForNews = new LocaleString("You need to be online to view the news");
	
	private KAUiGenericDB mUiGenericDB = null;	
	
	/// <summary>
	/// Hold time in seconds before a store or upgrade press counts.
	/// </summary>
	public float _TimeForButtonPress = 3.0f;
	private float mTimerForButtonPress = 0f;
	private bool mIsButtonPressed = false;
	private KAWidget mBtnPressed = null;
	
	public LocaleString _ReviewTitle = new LocaleString("If you like Madagascar Penguins: Operation Rescue, please rate it.");
	public LocaleString _ReviewMessage = new LocaleString("Your ratings keep the updates coming.");
	public int _LaunchCount = 5;
	public int _HoursBetweenPrompts = 1;
	
	/// <summary>
	/// When set before Start, the page opens straight into the login flow instead of the main
	/// buttons.
	/// </summary>
	public static bool _LoginSelected = false;
	
	/// <summary>
	/// ShowButtons touches the child login panel only while this is true; GoBack and the
	/// unauthorized-user path clear it.
	/// </summary>
	public static bool _IsInParentsPage = false;
	private bool mOnBackKeyPressed = false;	
	
	
	protected override void Awake()
	{

		base.Awake();
    	// Registered in Awake so that other panels, such as UiOptions on close, can reach this
    	// page through ObjRefManager.
    	ObjRefManager.pInstance._UiParents = this;
	}
	
	
	protected override void Start()
    {
		mBtnRegistration = FindItem( "BtnRegister" );
		mBtnLogin = FindItem( "BtnLogin" );
		mBtnLogout = FindItem( "BtnLogout" );
		mBtnSettings = FindItem("BtnSettings");
		mBtnBack = FindItem("BtnBack");
        mBtnSyncInfo = FindItem("BtnInfo");
        mTxtCoins = FindItem("TxtCoins");
		mBtnSync = FindItem("BtnSync");
		mAniCoinsGroup = FindItem("CoinsEarned");
		mBtnStore = FindItem("BtnStore");
		mBtnStoreWin = FindItem("BtnStoreWin");
		mBtnFullVersionUpgrade = FindItem("BtnUpgrade");
        mBtnReport = FindItem("BtnReportCard");
		
		base.Start();
        _IsUpdatedUserInfo = false;
		
		// OnClick(mBtnLogin) hides the buttons itself, so only one of the two branches shows them.
		if (_LoginSelected) 
			OnClick(mBtnLogin);
        else
            ShowButtons(true);

		// Once parent info exists, Register stays hidden, even though ShowButtons bases it on the
		// logged-in flag.
		if (LoginManager.pInstance.pParentInfo != null)
			mBtnRegistration.SetVisibility(false);

        UpdatedCreditsEarned();
		
		// play bg music
		if (_MenuMusic != null)
		{
			// Plays on the "Ambient_Pool" channel with looping on.
			mPlayMusicChnl = SnChannel.Play(_MenuMusic, "Ambient_Pool", 0, true);
			mPlayMusicChnl.pLoop = true;
		}
		
	} // end Start()


	protected override void Update()
	{
		// accumulate timer
		mTimeSpentInScene += Time.deltaTime;
		base.Update();
		
		if ( (Application.platform == RuntimePlatform.Android) || Application.isEditor ) 
		{
			if (mOnBackKeyPressed) {
				OnBackBtnClick();	
			}
			
			if ( Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled() ) {
				mOnBackKeyPressed = true;	
			}
		}

		

        // Runs once per visit when UserInfo turns ready: coins are recomputed, now with the user's
        // key, and this page and the child login panel become interactive.
        if (UserInfo.pIsReady && !_IsUpdatedUserInfo)
        {
            _IsUpdatedUserInfo = true;
            UpdatedCreditsEarned();
            SetState(KAUIState.INTERACTIVE);
            ObjRefManager.pInstance._UiChildLogIn.SetState(KAUIState.INTERACTIVE);
        }
		
		// With the 3 s default and frames of about 0.016 s, a steady hold fires after roughly 188
		// frames; the flags are cleared first, so one hold fires only once.
		if(mIsButtonPressed)
		{
			mTimerForButtonPress += Time.deltaTime;
			if(mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null)
			{
				mIsButtonPressed = false;
				mTimerForButtonPress = 0f;
				OnButtonPress(mBtnPressed);
			}
		}
		else
		{
			// Any frame without a hold resets the count, so an interrupted press starts again from
			// zero.
			mTimerForButtonPress = 0f;
		}
    } // end Update()
	
	
	public override void OnPress(KAWidget inWidget, bool inPressed)
	{
		base.OnPress(inWidget, inPressed);
		
		mBtnPressed = inWidget;
		// Only the store and upgrade buttons start or stop the hold timer; a release also forgets
		// the pressed widget.
		if(inWidget == mBtnStore || inWidget == mBtnFullVersionUpgrade)
		{	
			if(inPressed)
			{
				mIsButtonPressed = true;
			}
			else
			{
				mIsButtonPressed = false;
				mBtnPressed = null;
			}
		}
	}
	
	/// <summary>
	/// Store and upgrade take effect only here, after a full hold; their OnClick branches do
	/// nothing.
	/// </summary>
	private void OnButtonPress(KAWidget inWidget)
	{	
		if(inWidget == mBtnStore)
		{
			// The store gets this GameObject, and OnIAPClosed shows the buttons again.
			GameSettings.pInstance.ShowStore(this.gameObject);
			ShowButtons(false);
		}
		else if(inWidget == mBtnFullVersionUpgrade)
		{
			KAUiUpgrade.PopUp(this);
		}
	}
	
	/// <summary>
	/// Every visibility change also refreshes the coin count and the buttons; on show, the upgrade
	/// button stays hidden in the full version.
	/// </summary>
	public override void SetVisibility(bool inVisible)
    {
        base.SetVisibility(inVisible);
        UpdatedCreditsEarned();
        ShowButtons(inVisible);
        if (inVisible)
        {
			if(GameSettings.pInstance.pIsFullVersion)
			{
				mBtnFullVersionUpgrade.SetVisibility(false);
			}
			else
			{
				mBtnFullVersionUpgrade.SetVisibility(true);
			}
		}
    }

    /// <summary>
    /// Login and register show only when no parent is logged in, and logout only when one is. A
    /// false argument hides them all, BtnStoreWin is always hidden, and the upgrade button never
    /// shows in the full version.
    /// </summary>
    public void ShowButtons(bool isVisible)
    {
		mBtnRegistration.SetVisibility(isVisible ? !LoginManager.pInstance.pIsParentLoggedIn : false);

		mBtnLogin.SetVisibility(isVisible ? !LoginManager.pInstance.pIsParentLoggedIn : false);
		mBtnLogout.SetVisibility(isVisible ? LoginManager.pInstance.pIsParentLoggedIn : false);
		mBtnSettings.SetVisibility(isVisible);
        mBtnBack.SetVisibility(isVisible);
		mAniCoinsGroup.SetVisibility(isVisible);
        mBtnReport.SetVisibility(isVisible);
        FindItem("BtnNews").SetVisibility(isVisible);
		if(GameSettings.pInstance.pIsFullVersion)
		{
			mBtnFullVersionUpgrade.SetVisibility(false);
		}
		else
		{
			mBtnFullVersionUpgrade.SetVisibility(isVisible);
		}
		mBtnStore.SetVisibility(isVisible);
		mBtnStoreWin.SetVisibility(false);
        if (LoginManager.pInstance.pParentInfo != null && _IsInParentsPage)
        {
            // A visible child panel follows isVisible, but a hidden one is always shown. So
            // ShowButtons(false) with the panel hidden makes it visible.
            if (ObjRefManager.pInstance._UiChildLogIn.GetVisibility())
                ObjRefManager.pInstance._UiChildLogIn.SetVisibility(isVisible);
            else
                ObjRefManager.pInstance._UiChildLogIn.SetVisibility(true);
        }
    }

    public override void OnClick(KAWidget item)
    {
        base.OnClick(item);
        if (item == mBtnLogin)
        {
            AnalyticAgent.LogEvent("LoginClicked");
            // The main buttons are hidden so the login panel stands alone.
            ShowButtons(false);
            ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, false, true);
        }
		else if(item == mBtnLogout)
		{
			ShowConfirmLogoutDialog();
		}
		else if(item == mBtnStoreWin)
		{
			GameSettings.pInstance.ShowStore(gameObject);
			ShowButtons(false);
		}
		else if(item == mBtnFullVersionUpgrade)
		{
		}
        else if (item == mBtnRegistration)
        {
            AnalyticAgent.LogEvent("RegisterClicked");
            ShowButtons(false);
            ObjRefManager.pInstance._UiChildLogIn.SetVisibility(false);
            ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, true, false);
        }
        else if(item == mBtnSettings) {
            AnalyticAgent.LogEvent("OptionsClicked");
            ShowButtons(false);
            _UiOption.SetVisibility(true);
        }
        else if(item == mBtnBack) {
            GoBack();
        }
        else if (item == mBtnSync)
        {
            // Sync shows loading gears, uploads the JSCoinsEarned count and disables the button
            // until ServiceEventHandler reports back.
            if (UtUtilities.IsConnectedToWWW())
            {
                GameSettings.pInstance.ShowLoadingGears(true);
                int coins = GameSettings.pInstance.JSCoinsEarned();
                AddMoney(coins);
                mBtnSync.SetState(KAUIState.DISABLED);
                AnalyticAgent.LogEvent("Coins Synced", "Count: " + coins);
            }
            else
            {
                UtUtilities.Alert(_NoNetworkTitleText.GetLocalizedString(), _NoNetworkText.GetLocalizedString());
            }
        }
        else if (item == mBtnSyncInfo)
        {
            ShowDB("SyncInfoDB", "Info", _SyncInfoTxt.GetLocalizedString(), gameObject);
        }
		else if (item == mBtnStore)
		{
		}
        else if (item.name == "BtnReportCard")
        {
            ShowButtons(false);
            _UiReport.SetVisibility(true);
        }
        else if (item.name == "BtnNews")
        {
            if (UtUtilities.IsConnectedToWWW())
                Instantiate(_UiNotificationNews);
            else
                UtUtilities.Alert(_NoNetworkTitleText.GetLocalizedString(), _NoNetworkForNews.GetLocalizedString());
        }
    }
	
	private void OnIAPClosed()
	{
		ShowButtons(true);
	}
	
    /// <summary>
    /// Leaving disables this component, which stops Update and the back-key check, and hides the
    /// page and child panel. It logs the time, for example 90 s gives Ceil(1.5) = 2 minutes,
    /// returns to the title main page and clears the visit flags.
    /// </summary>
    private void GoBack()
    {
		enabled = false;
		SetVisibility(false);
		ObjRefManager.pInstance._UiChildLogIn.SetVisibility(false);
		
		AnalyticAgent.LogEvent("Parents", " Min Spent:" + Mathf.Ceil(mTimeSpentInScene / 60));
		ObjRefManager.pInstance._UiTitle.SetVisibility(true);
		ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
		_IsInParentsPage = false;
        _IsUpdatedUserInfo = false;
    }

    /// <summary>
    /// With a UserID, the generic "JSCoins" value moves into "&lt;UserID&gt;JSCoins". For example,
    /// JSCoinsEarned 4 and a generic 6 show 10, set the generic key to "0", store "10" for the user
    /// and save. Without a UserID, only JSCoinsEarned is shown.
    /// </summary>
    public void UpdatedCreditsEarned()
    {
		int coins = GameSettings.pInstance.JSCoinsEarned();
		if( UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
		{
			coins += GameSettings.pInstance.pPairData.GetIntValue("JSCoins", 0);
			GameSettings.pInstance.pPairData.SetValue("JSCoins", "0");
			GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "JSCoins", coins.ToString());
			GameSettings.pInstance.SavePairData();
		}
		
        mTxtCoins.SetText("" + coins);
		
		// Sync is usable only when there are coins, someone is logged in and the user is not
		// flagged as unauthorized.
		if (coins == 0)
		{
			mBtnSync.SetState(KAUIState.DISABLED);
		}
		else if (LoginManager.pInstance.pIsLoggedIn && !LoginManager.pInstance._IsUnauthorizedUser)
		{
			mBtnSync.SetState(KAUIState.INTERACTIVE);
		}
		else
		{
			mBtnSync.SetState(KAUIState.DISABLED);
		}
    }

    private void AddMoney(int money)
    {
        WsWebService.SetGameCurrency(money, new WsServiceEventHandler(ServiceEventHandler), null);
    }

    /// <summary>
    /// Handles only SET_GAME_CURRENCY completion and error; any other type or event is ignored.
    /// </summary>
    private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // add child's coins to database
        switch (inType)
        {
	    case WsServiceType.SET_GAME_CURRENCY:
                switch (inEvent)
                {
                    case WsServiceEvent.COMPLETE:
						// On success, the displayed count and the user's stored key go to zero;
						// the sync button stays disabled from the click.
						mTxtCoins.SetText("" + 0);
						if(UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
						{
							GameSettings.pInstance.pPairData.SetValue(UserInfo.pInstance.UserID + "JSCoins", "0");
							GameSettings.pInstance.SavePairData();
						}
						GameSettings.pInstance.ShowLoadingGears(false);
                        break;
                    case WsServiceEvent.ERROR:
						UtDebug.LogError("WEB SERVICE CALL SetGameCurrency FAILED!!!");
						// On failure, the count is shown again from JSCoinsEarned and sync is
						// re-enabled so the user can retry.
						mTxtCoins.SetText("" + GameSettings.pInstance.JSCoinsEarned());
						mBtnSync.SetState(KAUIState.INTERACTIVE);
						GameSettings.pInstance.ShowLoadingGears(false);
						// show error dialog
						ShowDB("Error", "Error", _SyncErrorText._Text, gameObject);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Builds a one-button exclusive dialog whose OK sends OnDBClose to inCallbackObj. Only the
    /// newest dialog is kept in mUiGenericDB.
    /// </summary>
    public void ShowDB(string name, string headerTxt, string inMessage, GameObject inCallbackObj)
    {
			GameObject UiGenericDB = (GameObject)Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
			UiGenericDB.name = name;
            mUiGenericDB = UiGenericDB.GetComponent<KAUiGenericDB>();
            KAUI.SetExclusive(mUiGenericDB, new Color(1.0f, 1.0f, 1.0f, 0.5f));
			mUiGenericDB.SetButtonVisibility(false,false,true,false,false);
            mUiGenericDB._MessageObject = inCallbackObj;
            mUiGenericDB._OKMessage = "OnDBClose";
			mUiGenericDB.SetText(inMessage, false);
			mUiGenericDB.SetHeader(headerTxt);
    }
	
	/// <summary>
	/// Makes the page interactive again, then destroys the dialog and releases its exclusive lock.
	/// </summary>
	public void OnDBClose()
	{
		SetState(KAUIState.INTERACTIVE);
		if (mUiGenericDB != null)
		{
			Destroy(mUiGenericDB.gameObject);
		}
		KAUI.RemoveExclusive(mUiGenericDB);
	}
	
	public void ResetUserInfo()
	{
		if(UserInfo.pInstance != null)
		{
            UserInfo.Destroy();
		}
		
	}

	/// <summary>
	/// The back key counts only under the same conditions as a tap on a visible, interactive Back
	/// button with no other exclusive UI open.
	/// </summary>
	private bool IsBackBtnEnabled()
	{
		return !Application.isLoadingLevel && gameObject.activeSelf && enabled && 
			GetVisibility() && GetState() == KAUIState.INTERACTIVE && 
			mBtnBack.GetState() == KAUIState.INTERACTIVE && mBtnBack.GetVisibility() &&
			(KAUI._GlobalExclusiveUI == null || KAUI._GlobalExclusiveUI == this) && !mOnBackKeyPressed;
	}
	
	private void OnBackBtnClick()
	{
		mOnBackKeyPressed = false;
		OnClick(mBtnBack);
	}
	
	/// <summary>
	/// A Yes/No exclusive dialog; the page stays BUSY, which also blocks the back key, until
	/// OnLogoutYes or OnLogoutNo runs.
	/// </summary>
	private void ShowConfirmLogoutDialog()
	{
        GameObject UiGenericDB = (GameObject)Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        mUiGenericDB = UiGenericDB.GetComponent<KAUiGenericDB>();
        mUiGenericDB._MessageObject = this.gameObject;
        mUiGenericDB._YesMessage = "OnLogoutYes";
        mUiGenericDB._NoMessage = "OnLogoutNo";
        mUiGenericDB.SetButtonVisibility(true, true, false,false,false);
		string message = _ConfirmLogoutOption.GetLocalizedString();
        mUiGenericDB.SetText(message, false);
        KAUI.SetExclusive(mUiGenericDB, new Color(1.0f, 1.0f, 1.0f, 0.5f));
        SetState(KAUIState.BUSY);		
	}
	
	/// <summary>
	/// Releases the dialog before logging out, so LogOutPlayer's ShowButtons call runs on an
	/// interactive page.
	/// </summary>
	void OnLogoutYes()
	{
		KAUI.RemoveExclusive(mUiGenericDB);
		LoginManager.pInstance.pHasUserPerformedLogout = true;
		
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB.gameObject);
        }
		
        mUiGenericDB = null;
        SetState(KAUIState.INTERACTIVE);
		
		LogOutPlayer();
        ObjRefManager.pInstance._UIAddPlayerPage.ClearMenuItems();
        ObjRefManager.pInstance._UiChildLogIn.ClearMenuItems();
	}
	
	private void OnLogoutNo()
	{
		KAUI.RemoveExclusive(mUiGenericDB);
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB.gameObject);
        }
        mUiGenericDB = null;
        SetState(KAUIState.INTERACTIVE);
	}
	
    /// <summary>
    /// Clears login flags, the child selection statics, the login form, user info and parent info.
    /// ShowButtons(true) then shows login and register. The child panel is hidden explicitly
    /// because, with parent info now null, ShowButtons leaves it alone.
    /// </summary>
    private void LogOutPlayer()
    {
        LoginManager.pInstance.pIsLoggedIn = false;
		LoginManager.pInstance._IsUnauthorizedUser = false;
		UiChildSelection.mCurrentChildButtonWidget = null;
		ObjRefManager.pInstance._UiLogIn.ResetLoginInformation();
		UiChildSelection._IsChildSelectedFirstTime = false;
		ObjRefManager.pInstance._UiTitle._IsPlayButtonPressed = false;
        ResetUserInfo();
		LoginManager.pInstance.pParentInfo = null;
		ShowButtons(true);
		ObjRefManager.pInstance._UiChildLogIn.SetVisibility(false);
		LoginManager.pInstance.pHasUserPerformedLogout = true;
		// With no user left, only JSCoinsEarned is shown and sync ends up disabled.
		UpdatedCreditsEarned();

	    // Tells the GameSettings object that the login status changed; a missing receiver is not
	    // an error.
	    GameSettings.pInstance.gameObject.SendMessage("UpdateLoginStatus", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// A non-empty token marks the user logged in and unlocks the page, but an unauthorized user is
	/// sent on to the title play page. A null or empty token just shows the page again.
	/// </summary>
	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{
		UtDebug.Log("UiParents ........ LoginChild_Complete");
		
		if(!string.IsNullOrEmpty(childToken)) {
			LoginManager.pInstance.pIsLoggedIn = true;
			ShowButtons(true);
			SetState(KAUIState.INTERACTIVE);
			if(LoginManager.pInstance._IsUnauthorizedUser) {
				SetVisibility(false);
				ObjRefManager.pInstance._UiChildLogIn.SetVisibility(false);
				ObjRefManager.pInstance._UiTitle.SetVisibility(true);
				ObjRefManager.pInstance._UiTitle.ShowMainPage(true);
				_IsInParentsPage = false;
				_IsUpdatedUserInfo = false;
				ObjRefManager.pInstance._UiTitle.ShowPlayPage(true);
			}
		}
		else
		{
			SetVisibility(true);
		}
    }
}
