/*
 * Drives the title menu. It looks up its buttons once, then sends each click to login, child
 * selection, credits, settings, upsell or the curriculum, chapter and level screens. Most
 * navigation works by switching this UI's visibility and calling show methods on other UIs,
 * reached through ObjRefManager.pInstance or the public _CurriculamUI, _ChaptersUI, _LevelsUI and
 * _BackgroundUI fields. Update polls three things each frame: a countdown after returning from the
 * parents screen that fakes a Play click, the Escape/back key, and a hold timer that fires
 * OnButtonPress for the parents, store and upgrade buttons. Dialogs and child UIs answer by method
 * name, with messages such as OnLogoutYes, QuitApp or EndScroll.
 */
using System.Collections;
using UnityEngine;

public class UiTitle : KAUI
{
    // buttons
    private KAWidget    mPlayBtn            =   null;
    
    private KAWidget	mBtnStore			=	null;
	private KAWidget	mBtnStoreWin		=	null;
	    
    private KAWidget    mCreditBtn          =   null;
    private KAWidget    mSettingBtn         =   null;
    private KAWidget    mBtnParents         =   null;
    private KAWidget	mBtnParentsWin		=	null;
	private KAWidget	mBtnFullVersionUpgrade=	null;
    private KAToggleButton mMusicBtn        =   null;
    private KAToggleButton mSFXBtn          =   null;
	   
    /// <summary>
    /// Awake sets this to the last title UI that woke, so other code can reach the title
    /// statically.
    /// </summary>
    public  static      UiTitle pInstance   =   null;
    
    private KAUiGenericDB mUiGenericDB      =   null;
    private KAUiCreditsScroll mCredits      =   null;
    
    /// <summary>
    /// Set when Escape is released while IsBackBtnEnabled holds. A later Update pass consumes it
    /// and shows the quit dialog.
    /// </summary>
    private bool mOnBackKeyPressed=false;    
    /// <summary>
    /// Set on every Play click. ShowChildSelectionPage and LogOutPlayer clear it.
    /// </summary>
    public bool _IsPlayButtonPressed        =   false;

    public LocaleString _ConErrorMsg        =   new LocaleString("Connection Error!");
    public LocaleString _NoInternetMsg      =   new LocaleString("No internet connection detected.");
	public LocaleString _QuitApplication	=	new LocaleString("Do you want to quit the application ?");
    public LocaleString _ConfirmLogoutOption=   new LocaleString("Are you sure you want to logout?");

    public AudioClip _MenuMusic             =   null;
    private SnIChannel mPlayMusicChnl       =   null;

    public Vector3 _MusicSlideOutPos        =   Vector3.zero;
    public Vector3 _SFXSlideOutPos          =   Vector3.zero;
    public Vector3 _CreditsSlideOutPos      =   Vector3.zero;
    /// <summary>
    /// Seconds used by every MoveTo in ShowSettings, for both sliding out and sliding back.
    /// </summary>
    public float _SettingsSlideDuration     =   0.5f;

    public UiCurriculam _CurriculamUI       =   null;
    public UiChapters _ChaptersUI			=	null;
	public UiLevels _LevelsUI				=	null;	
	public KAUiSelectionBackGround _BackgroundUI = null;
	
    public GameObject _Credits              =   null;

    public GameObject _TitleBackground      =   null;
	public string _UpSellURL				=	"NordeTixLinkPage.html";

    /// <summary>
    /// Registers this instance in the static pInstance and in ObjRefManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        pInstance = this;
        ObjRefManager.pInstance._UiTitle = this;
    }

    protected override void Start()
    {
        // Setup runs in a coroutine, and StartEnum calls base.Start itself after the widget
        // lookups.
        StartCoroutine(StartEnum());
    }

    /// <summary>
    /// The lookups must come before SetLoginBtnVisibility and any SetVisibility call, because those
    /// methods use these fields directly.
    /// </summary>
    protected IEnumerator StartEnum()
    {
        mPlayBtn        =   FindItem("BtnPlay");
        
        mBtnStore		=	FindItem("BtnStore");
        mBtnStoreWin	=	FindItem("BtnStoreWin");
        
        mCreditBtn      =   FindItem("BtnCredits");
        mSettingBtn     =   FindItem("BtnSettings");
        mBtnParents     =   FindItem("BtnParents");
        mBtnParentsWin  =   FindItem("BtnParentsWin");
        
        mBtnFullVersionUpgrade=	FindItem("BtnUpgrade");
        
        // An explicit cast throws InvalidCastException if the found widget exists but is not a
        // KAToggleButton.
        mMusicBtn       =   (KAToggleButton)FindItem("BtnMusic");
        mSFXBtn         =   (KAToggleButton)FindItem("BtnSound");

        base.Start();
        
        //Create the in-app-purchase UI
        if(KAUiIAP.pInstance == null)
        {
            // The purchase menu is created only when no KAUiIAP instance exists yet, so a second
            // title load reuses the first one. The new menu starts hidden.
            GameObject lPrefab              =   Instantiate ( (GameObject)RsResourceManager.LoadAssetFromResources("PfUiIAPMenu") ) as GameObject;
            KAUiIAP lUiIAP = lPrefab.GetComponentInChildren(typeof(KAUiIAP)) as KAUiIAP;
            lUiIAP.SetVisibility(false);
        }
        
        
        SetLoginBtnVisibility();
        
        // If the title was not loaded from startup, the title is skipped and the curriculum screen
        // opens at once. If it was loaded from startup and comes from the parent screen, the load
        // screen stays up and Update removes it after its countdown.
        if(GameSettings.pInstance.pIsTitleLoadedFromStartup == false)
        {
            GoToCurriculamScreen();
            RsResourceManager.DestroyLoadScreen();
        }
        else if(GameSettings.pInstance._IsFromParentScreen == false)
        {
            RsResourceManager.DestroyLoadScreen();
        }
        

        if (_MenuMusic != null)
        {
            // Music plays only when a clip is assigned. Looping is also set through pLoop on the
            // returned channel.
            mPlayMusicChnl = SnChannel.Play(_MenuMusic, "Ambient_Pool", 0, true);
            mPlayMusicChnl.pLoop = true;
        }

        // for social connection
        SocialGameNetwork.Init();
        // Yields once, so the coroutine ends on the next frame.
        yield return 0;
    }

    /// <summary>
    /// Besides showing or hiding the whole UI, this hides the music, SFX and window buttons every
    /// time. It then replays ShowSettings with the current tray state, so an open tray slides its
    /// buttons back out. The upgrade button is only changed when showing: it is hidden for the full
    /// version and shown otherwise.
    /// </summary>
    public override void SetVisibility(bool inVisible)
    {
        SocialGameNetwork.ShowIcon(inVisible);
        
        base.SetVisibility(inVisible);
        
        mBtnStore.SetVisibility(inVisible);
        
        mMusicBtn.SetVisibility(false);
        mSFXBtn.SetVisibility(false);
        ShowSettings(mIsSettingsOn);
        
        mBtnStoreWin.SetVisibility(false);
        mBtnParentsWin.SetVisibility(false);
        
        if(inVisible)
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
    /// Play chooses between guest play, child selection, auto login and the login panel. Other
    /// buttons are matched by widget reference, and the link button by its GameObject name.
    /// </summary>
    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);


        if (inWidget == mPlayBtn)
        {
            _IsPlayButtonPressed = true;
            
            if(LoginManager.pInstance._IsPlayAsGuestChecked)
            {
                // Each guest play is counted. Once the count passes _MaxPlayerCanPlayAsGuest,
                // guest mode and the count are reset and the login panel is shown. With a maximum
                // of 3, clicks one to three play and the fourth resets.
                LoginManager.pInstance._PlayAsGuestCount++;
                
                if(LoginManager.pInstance._PlayAsGuestCount > LoginManager.pInstance._MaxPlayerCanPlayAsGuest)
                {
                    LoginManager.pInstance._IsPlayAsGuestChecked = false;
                    LoginManager.pInstance._PlayAsGuestCount = 0;
                    
                    //Show the login screen to login as guest or as another user
                    ShowButtons(false);
                    ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, true, false);                    
                }
                else
                {
                    ShowButtons( false );
                    ShowPlayPage(true);
                }
            }
            else
            {
                // A logged-in parent goes to child selection only while online. Auto login needs
                // REMEMBER_USERINFO equal to 1, no explicit logout in this session, and a
                // connection.
                if(LoginManager.pInstance.pIsParentLoggedIn && UtUtilities.IsConnectedToWWW())
                {
                    ShowButtons( false );
                    ShowChildSelectionPage(true);
                }
                else if((PlayerPrefs.GetInt("REMEMBER_USERINFO") == 1) && !LoginManager.pInstance.pHasUserPerformedLogout && UtUtilities.IsConnectedToWWW())
                {
                    // auto login if the user is connected to www
                    
                    // get the username
                    string lUserName=	TripleDES.DecryptUnicode( PlayerPrefs.GetString("REM_USER_NAME"),	ProductConfig.pSecret );

                    
                    // get the userpassword
                    string lPassword=	TripleDES.DecryptUnicode( PlayerPrefs.GetString("REM_PASSWORD"),	ProductConfig.pSecret);
                    
                    
                    // if the user name is unavailable, the show the login screen so that the user can login
                    if(lUserName == null || lPassword == null || UtUtilities.IsValidEmail(lUserName) == false)
                    {
                        // Reached when either stored value decrypts to null or the stored name is
                        // not a valid email. The user must then log in by hand. Otherwise the
                        // login UI's OnClick is called with its own login button, so the normal
                        // login path runs.
                        ShowButtons( false );
                        ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, true, false);                        
                    }
                    else
                    {
                        //Fake a login
                        ObjRefManager.pInstance._UiLogIn.OnClick(ObjRefManager.pInstance._UiLogIn.GetLoginButton());                        
                    }
                }
                else
                {
                    //Show the login screen to login as guest or as another user
                    ShowButtons( false );
                    // Covers being offline, having no remembered login, or having logged out.
                    ObjRefManager.pInstance._UIRegisterLoginPanel.ShowPanel(true, true, false);                    
                }
            }
        }
        else if(inWidget == mBtnStoreWin)
        {
            return;
        }
        else if(inWidget == mBtnFullVersionUpgrade)
        {
            return;
        }
        else if (inWidget == mCreditBtn)
        {
            // The credits object is built on first use inside ShowCredits.
            ShowCredits(true);
        }
        else if (inWidget == mSettingBtn)
        {
            // The settings button opens the slide-out tray if it is closed and closes it if it is
            // open.
            ShowSettings(!mIsSettingsOn);
        }
        else if (inWidget == mMusicBtn || inWidget == mSFXBtn)
        {
            // A toggle is checked when its sound is off, so each setting is the inverse of
            // IsChecked. Both settings are rewritten and saved whichever button was clicked.
            GameSettings.pInstance.pIsMusicOn = !mMusicBtn.IsChecked();
            GameSettings.pInstance.pIsSFXOn = !mSFXBtn.IsChecked();
            GameSettings.pInstance.SavePairData();
        }
        else if (inWidget == mBtnParentsWin)
        {
            return;
        }
		else if(inWidget.name == "BtnNordeTixLink")
		{
			ShowUpsellScreen();
		}
    }
	
	/// <summary>
	/// Hides the title, builds the upsell page from resources and makes it exclusive, with this
	/// object as its message target. OnUIUpsellClosed is the matching handler that restores the
	/// main page.
	/// </summary>
	public void ShowUpsellScreen()
	{
		ShowMainPage(false);
		GameObject lGameObject = Instantiate((RsResourceManager.LoadAssetFromResources("KAUIUpSellWebSite") as GameObject)) as GameObject;
		KAUIUpSellWebSite lUiUpsell = lGameObject.GetComponent<KAUIUpSellWebSite>();
		KAUI.SetExclusive( lUiUpsell);
		lUiUpsell._MessageObject = gameObject;
	}
    
	public void OnUIUpsellClosed()
	{
		ShowMainPage(true);
	}
    
    /// <summary>
    /// Builds a Yes/No dialog whose answers arrive as OnLogoutYes and OnLogoutNo messages on this
    /// object. The title stays non-interactive until one of them runs.
    /// </summary>
    private void ShowConfirmLogoutDialog()
    {
        GameObject lUiGenericDB         =   Instantiate ( (GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB") ) as GameObject;
        mUiGenericDB                    =   lUiGenericDB.GetComponent<KAUiGenericDB>();
        mUiGenericDB._MessageObject     =   gameObject;
        mUiGenericDB._YesMessage        =   "OnLogoutYes";
        mUiGenericDB._NoMessage         =   "OnLogoutNo";
        mUiGenericDB.SetButtonVisibility(true, true, false, false, false);
        
        string lText                    =   _ConfirmLogoutOption.GetLocalizedString();

        mUiGenericDB.SetText(lText, false);
        KAUI.SetExclusive(mUiGenericDB, new Color(1,1,1, 0.5f));
        SetState(KAUIState.NOT_INTERACTIVE);
    }
    
    /// <summary>
    /// Exclusivity is removed before the dialog is destroyed. The logout flag makes OnClick skip
    /// auto login from then on.
    /// </summary>
    private void OnLogoutYes()
    {
        KAUI.RemoveExclusive(mUiGenericDB);
        LoginManager.pInstance.pHasUserPerformedLogout = true;

        if(mUiGenericDB != null)
            Destroy(mUiGenericDB.gameObject);
        
        mUiGenericDB = null;
        
        SetState(KAUIState.INTERACTIVE);

        LogOutPlayer();
        
		// Cleared after LogOutPlayer so the player lists do not keep the old account's entries.
		ObjRefManager.pInstance._UIAddPlayerPage.ClearMenuItems();		
		ObjRefManager.pInstance._UiChildLogIn.ClearMenuItems();
    }
    
    private void OnLogoutNo()
    {
        KAUI.RemoveExclusive(mUiGenericDB);
        
        if(mUiGenericDB != null)
            Destroy(mUiGenericDB.gameObject);
        
        mUiGenericDB = null;
        
        SetState(KAUIState.INTERACTIVE);        
    }

    /// <summary>
    /// Clears login state in LoginManager, the child selection and the login UI, then destroys
    /// UserInfo and drops the parent record. It then reloads pair data through
    /// GameSettings.PairDataLoaded, shows the main page and sends UpdateLoginStatus to
    /// GameSettings. A receiver for that message is optional.
    /// </summary>
    private void LogOutPlayer()
    {
                
        //Remove references
        LoginManager.pInstance.pIsLoggedIn = false;
        LoginManager.pInstance._IsUnauthorizedUser = false;
        UiChildSelection.mCurrentChildButtonWidget = null;
        _IsPlayButtonPressed                    =   false;
        ObjRefManager.pInstance._UiLogIn.ResetLoginInformation();
        UiChildSelection._IsChildSelectedFirstTime = false;
        
        
        //Destroy the UserInfo instance
        if(UserInfo.pInstance != null)
            UserInfo.Destroy();
        
        //Clear parent object
        LoginManager.pInstance.pParentInfo = null;
        
        
        SetLoginBtnVisibility();
        
        //Load pair information
        PairData.Load(GameSettings.pInstance._PairDataID, new PairDataEventHandler(GameSettings.pInstance.PairDataLoaded), null);

        //Show the main screen
        ShowMainPage(true); 
        
        GameSettings.pInstance.gameObject.SendMessage("UpdateLoginStatus", SendMessageOptions.DontRequireReceiver);
    }
    
    public void ShowChildSelectionPage(bool visibilityFlag)
    {
        _IsPlayButtonPressed = false;
        ShowButtons( false );
        ObjRefManager.pInstance._UiChildSelection.ShowChildSelectionInfo(visibilityFlag);
    }

    /// <summary>
    /// Only forwards to SetVisibility.
    /// </summary>
    public void ShowButtons(bool visibilityFlag)
    {
        SetVisibility(visibilityFlag);
    }
    
    public void ShowMainPage(bool inShow)
    {
        SetVisibility(inShow);
        SetLoginBtnVisibility();
    }
    
    /// <summary>
    /// Showing goes to the curriculum screen rather than showing this UI. Hiding just hides the
    /// title.
    /// </summary>
    public void ShowPlayPage(bool inShow)
    {        
        SetLoginBtnVisibility();
        
        if(inShow)
        {
            GoToCurriculamScreen();
        }
        else
        {
            SetVisibility(inShow);
        }
    }
    
    /// <summary>
    /// The label depends only on whether a parent is logged in.
    /// </summary>
    public  void SetLoginBtnVisibility()
    {
        if(LoginManager.pInstance.pIsParentLoggedIn)
		{
            mBtnParents.SetText("Parent/Logout");
		}
        else
		{
            mBtnParents.SetText("Parent/Login");
		}
    }

	public void ShowBuyMoreCoinsUI()
	{
		
	}
	
    /// <summary>
    /// The credits object is built from _Credits on first use and kept in mCredits. Its EndScroll
    /// message shows the title again.
    /// </summary>
    public void ShowCredits(bool inShow)
    {
        SetVisibility(false);

        if (mCredits == null)
        {
            GameObject credit = GameObject.Instantiate(_Credits) as GameObject;
            mCredits = credit.GetComponent(typeof(KAUiCreditsScroll)) as KAUiCreditsScroll;
            mCredits._MessageObject = gameObject;
            ShowSettings(!mIsSettingsOn);
        }

        mCredits.SetVisibility(inShow);
    }

    /// <summary>
    /// Message target used by the credits scroll.
    /// </summary>
    void EndScroll()
    {
        SetVisibility(true);
    }

    /// <summary>
    /// Slides the music, SFX and credits buttons between the settings button's position (closed)
    /// and their slide-out positions (open). Opening refreshes the toggle states and makes the
    /// buttons visible before they move. Closing leaves them visible until EndMoveTo hides them on
    /// arrival. Nothing happens if any of the four widgets is missing.
    /// </summary>
    private  void ShowSettings( bool inShow )
    {
        if (mSettingBtn == null || mMusicBtn == null || mCreditBtn == null || mSFXBtn == null)
            return;

        Vector3 musicPos = mSettingBtn.GetPosition();
        Vector3 sfxPos = musicPos;
        Vector3 credPos = musicPos;
        if (inShow)
        {
            musicPos = _MusicSlideOutPos;
            sfxPos = _SFXSlideOutPos;
            credPos = _CreditsSlideOutPos;

            UpdateSoundButtons();

            mMusicBtn.SetVisibility(true);
            mSFXBtn.SetVisibility(true);
            mCreditBtn.SetVisibility(true);
        }

        mMusicBtn.MoveTo(musicPos, _SettingsSlideDuration);
        mSFXBtn.MoveTo(sfxPos, _SettingsSlideDuration);
        mCreditBtn.MoveTo(credPos, _SettingsSlideDuration);

        mIsSettingsOn = inShow;
    }

    /// <summary>
    /// A tray button is hidden only when it stops on the settings button's position, which means
    /// after a close. Unity's Vector3 equality allows a tiny tolerance.
    /// </summary>
    public override void EndMoveTo(KAWidget widget)
    {
        base.EndMoveTo(widget);

        if (widget == mMusicBtn || widget == mSFXBtn || widget == mCreditBtn)
        {
            if (widget.GetPosition() == mSettingBtn.GetPosition())
                widget.SetVisibility(false);
        }
    }

    /// <summary>
    /// Checked means muted, matching the inverse reading in OnClick.
    /// </summary>
    private  void UpdateSoundButtons()
    {
        if (mMusicBtn != null)
            mMusicBtn.SetChecked(!GameSettings.pInstance.pIsMusicOn);

        if (mSFXBtn != null)
            mSFXBtn.SetChecked(!GameSettings.pInstance.pIsSFXOn);
    }

    /// <summary>
    /// Message handler that shows the title again.
    /// </summary>
    private void OnIAPClosed()
    {
       SetVisibility(true);
    }

    private void OnMoreAppsLoaded()
    {
        GameSettings.pInstance.ShowLoadingGears(false);
    }

    /// <summary>
    /// Tracks whether the tray is open. Only ShowSettings writes it.
    /// </summary>
    private bool mIsSettingsOn = false;

    #region CarpoolScreenSetups

    /// <summary>
    /// The GoTo methods step through the chain title, curriculum, chapters, levels. Each hides the
    /// screen it leaves and shows the next one.
    /// </summary>
    public void GoToTitleScreen()
    {
        _CurriculamUI.ShowCurriculamMenu(false, true);
        _BackgroundUI.SetVisibility(false);
        _TitleBackground.SetActive(true);
        SetVisibility(true);
    }

    /// <summary>
    /// Leaving the title hides the social icon and swaps the title background for the selection
    /// background.
    /// </summary>
    public void GoToCurriculamScreen()
    {
        SocialGameNetwork.ShowIcon(false);
        
        SetVisibility(false);
        _CurriculamUI.ShowCurriculamMenu(true, true);
        _ChaptersUI.ShowChapterMenu(false, true);
        _BackgroundUI.SetVisibility(true);
        _BackgroundUI.UpdateBackground(false);
        _TitleBackground.SetActive(false);
    }

    public void GoToChapterScreen()
    {
        _ChaptersUI.ShowChapterMenu(true, true);
        _CurriculamUI.ShowCurriculamMenu(false, true);
        _LevelsUI.ShowLevelsMenu(false, true);
		_BackgroundUI.SetVisibility(true);
		_BackgroundUI.UpdateBackground(false);
    }

    /// <summary>
    /// UpdateBackground gets true only here. The curriculum and chapter screens pass false.
    /// </summary>
    public void GoToLevelsScreen()
    {
        _LevelsUI.ShowLevelsMenu(true, true);
        _ChaptersUI.ShowChapterMenu(false, true);
		_BackgroundUI.UpdateBackground(true);
    }

    /// <summary>
    /// Hides the level menu before GameSettings handles the chosen level.
    /// </summary>
    public void LoadLevel()
    {
        _LevelsUI.ShowLevelsMenu(false, true);
        GameSettings.pInstance.OnLevelSelected();
    }
    #endregion

    #region Update related

    protected override void Update()
    {
        // After a return from the parents screen, waits mDelayDestroyScreenTime seconds, then
        // fakes a Play click and removes the load screen. The flag is cleared first so this runs
        // only once.
        if (GameSettings.pInstance._IsFromParentScreen)
        {
            mDelayDestroyScreenTime -= Time.deltaTime;

            if (mDelayDestroyScreenTime < 0)
            {
                GameSettings.pInstance._IsFromParentScreen = false;
                OnClick(mPlayBtn);
                RsResourceManager.DestroyLoadScreen();
            }
        }

        // we need to check for the back button click, if we used this object's onclick method, we have to set the flag and process
        // the call on update, bcause as soon as we press the back button, the acvitity will be destroyed so never call the
        // on[pause method

        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            // The pending flag is checked before Escape is read. A press sets it in one frame, and
            // the dialog opens in the next.
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }

            // if the user presse the back button
            if (Input.GetKeyUp(KeyCode.Escape) == true && IsBackBtnEnabled() == true)
            {
                mOnBackKeyPressed = true;
            }
        }

        // While a tracked button stays pressed, time builds up. At _TimeForButtonPress (3 seconds
        // by default, about 180 frames at 60 fps) it fires OnButtonPress once and resets.
        // Releasing the button resets the timer.
        if (mIsButtonPressed)
        {
            mTimerForButtonPress += Time.deltaTime;

            if (mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null)
            {
                mIsButtonPressed = false;
                mTimerForButtonPress = 0;
                OnButtonPress(mBtnPressed);
            }
        }
        else
        {
            mTimerForButtonPress = 0;
        }
        
        base.Update();
    }
	
	/// <summary>
	/// Counts down only while _IsFromParentScreen is set.
	/// </summary>
	private float mDelayDestroyScreenTime = 2;

    private float mTimerForButtonPress = 0;
    public float _TimeForButtonPress = 3;
    private bool mIsButtonPressed = false;
    private KAWidget mBtnPressed = null;
    
    /// <summary>
    /// mBtnPressed records every pressed widget. Only the parents, store and upgrade buttons start
    /// the hold timer or cancel it on release.
    /// </summary>
    public override void OnPress(KAWidget inWidget,  bool inPressed)
    {
        base.OnPress(inWidget, inPressed);
       
        mBtnPressed = inWidget;
        
        if (inWidget == mBtnParents || inWidget == mBtnStore  || inWidget == mBtnFullVersionUpgrade)
        {
            if (inPressed)
            {
                // check if the widget is already pressed, if the button is not already pressed
                // if not press it
                mIsButtonPressed = true;
            }
            else
            {
                // if the button is already pressed
                // make the pressed button null
                mIsButtonPressed = false;
                mBtnPressed = null;
            }
        }
    }
    
    /// <summary>
    /// Runs after a long press. Parents opens the shared parents UI with child selection, store
    /// opens the store with this object passed in, and upgrade hides the social icon and shows the
    /// upgrade popup.
    /// </summary>
    private void OnButtonPress(KAWidget inWidget)
    {
        if (inWidget == mBtnParents)
        {
            SetVisibility(false);
            UiParents._LoginSelected = false;

            UiParents._IsInParentsPage = true;            
            
            //Parents UI is attached to PfUIParents and is shared between people with and without login
            ObjRefManager.pInstance._UiParents.enabled = true;
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
            ObjRefManager.pInstance._UiParents._IsUpdatedUserInfo = false;
            ObjRefManager.pInstance._UiParents.ShowButtons(true);
            ObjRefManager.pInstance._UiChildLogIn.ShowChildSelectionMenu(true);
        }
        else if (inWidget == mBtnStore)
        {
            GameSettings.pInstance.ShowStore(gameObject);
            SetVisibility(false);
        }
        else if(inWidget == mBtnFullVersionUpgrade)
        {
            SocialGameNetwork.ShowIcon(false);
            KAUiUpgrade.PopUp(this);
        }
    }
    #endregion

    #region Back Key related
    /// <summary>
    /// QuitApp and ContinuePlay are the yes and no messages named in OnBackBtnClick's dialog.
    /// </summary>
    private void QuitApp()
    {
        Application.Quit();
    }

    private void ContinuePlay()
    {
        BeaversManager.DestroyGenericDB();
    }

    /// <summary>
    /// Back is allowed only when the title is idle: no level loading, and this object active,
    /// enabled, visible and interactive. Play must also be visible and interactive, no exclusive UI
    /// may be open, and no back press may be pending.
    /// </summary>
    private bool IsBackBtnEnabled()
    {
        if (Application.isLoadingLevel == false && 
            this.gameObject.activeSelf == true && 
            this.enabled == true && 
            this.GetVisibility() == true && 
            this.GetState() == KAUIState.INTERACTIVE && 
            mPlayBtn.GetState() == KAUIState.INTERACTIVE && 
            mPlayBtn.GetVisibility() == true && 
            KAUI._GlobalExclusiveUI == null && 
            this.mOnBackKeyPressed == false)
        {
            return true;
        }

        return false;
    }



    private void OnBackBtnClick()
    {

        // The flag is cleared first so each press asks for the dialog only once.
        mOnBackKeyPressed = false;
        BeaversManager.ShowGenericDB(_QuitApplication.GetLocalizedString(), "QuitApp", "ContinuePlay", gameObject);
    }

    public static bool mAdShownFirstLaunch = false;

    /// <summary>
    /// Handlers for the more-games messages, which hide and show the title.
    /// </summary>
    void OnMoreGamesOpened()
    {
        SetVisibility(false);
    }

    void OnMoreGamesClosed()
    {
        SetVisibility(true);
    }

    #endregion
    /// <summary>
    /// Chapter items are filled in before the menu is shown.
    /// </summary>
    public void ShowChapters(bool visible, bool withSlide)
    {
        _ChaptersUI._ChaptersMenu.PopulateChaptersItem();
        _ChaptersUI.ShowChapterMenu(visible, withSlide);
    }

}
