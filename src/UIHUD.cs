/*
 * In-game HUD that persists across scene loads and routes its buttons to pausing, the speed and
 * damage power-ups, camera switching and a held-press upgrade popup. Start registers the HUD with
 * BeaversManager and GameSettings, caches widgets by name and starts an asynchronous icon-bundle
 * load, whose result UpdateAmmoHelpInfo later uses. Update turns Escape into a pause click on the
 * following frame, hides the ammo help on any touch or left mouse press, and times how long the
 * upgrade button is held. The pause and level-end menus are instantiated from prefabs the first
 * time they are shown. The buy-coins dialog calls back into this object by method name.
 */
using UnityEngine;

public class UiHUD : KAUI
{
    /// <summary>
    /// UpdateScoreTxt looks up this label by its ID, with its text as fallback, and puts it before
    /// the score number.
    /// </summary>
    public LocaleString _ScoreMsg = new LocaleString("Score");

    /// <summary>
    /// Bundle loaded in Start; ammo-help icon textures are taken from it by name once it arrives.
    /// </summary>
    public string _IconsBundlePath = "RS_DATA/StoreIcons.unity3d";

    private KAWidget mPauseBtn;
    private KAWidget mSpeedPowerupBtn;
    private KAWidget mDamagePowerupBtn;

    private KAWidget mScoreTxt;
    private KAWidget mGoldTxt;
    private KAWidget mAmmoHelpTxt;
    private KAWidget mAmmoHelpAni;
    private KAWidget mBtnFullVersionUpgrade;

    private KAToggleButton mBtnSwitchCamera;

    private UiPause mPause;
    private UiLevelEnd mLevelEnd;

    public GameObject _PauseMenu;
    public GameObject _LevelEnd;

    /// <summary>
    /// Set when Escape is released in Update and consumed on the next Update by OnBackBtnClick.
    /// IsBackBtnEnabled also checks it, so a second Escape before that is not queued.
    /// </summary>
    private bool mOnBackKeyPressed;

    /// <summary>
    /// Stays null until the load completes, and remains null if it fails; UpdateAmmoHelpInfo skips
    /// the texture while it is null.
    /// </summary>
    private AssetBundle mIconBundle;

    //vars for checking button press events
    public float _TimeForButtonPress = 3.0f;
    /// <summary>
    /// Seconds the upgrade button has been held so far; reset to zero whenever no hold is active.
    /// </summary>
    private float mTimerForButtonPress;
    private bool mIsButtonPressed;
    /// <summary>
    /// Last widget that received a press; OnButtonPress is only called when it is non-null.
    /// </summary>
    private KAWidget mBtnPressed;

    
    
    

    public KAToggleButton pBtnSwitchCamera
    {
        get { return mBtnSwitchCamera; }
    }

    protected override void Start()
    {
        base.Start();

        // Keeps the HUD alive across level loads; GameSettings is also given the object for its
        // list of in-game persistent objects.
        DontDestroyOnLoad(gameObject);

        GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
        
        if (BeaversManager.pInstance != null)
        {
            BeaversManager.pInstance.pHUD = this;
        }

        mPauseBtn = FindItem("PauseBtn");
        mSpeedPowerupBtn = FindItem("BtnSpeedPowerup");
        mDamagePowerupBtn = FindItem("BtnDamagePowerup");
        mAmmoHelpTxt = FindItem("TxtAmmoHelp");
        mAmmoHelpAni = mAmmoHelpTxt.FindChildItem("AniAmmoHelp");
        mBtnFullVersionUpgrade = FindItem("BtnUpgrade");

        mScoreTxt = FindItem("TxtScore");
        mGoldTxt = FindItem("TxtGold");

        // Direct cast, so the widget named BtnSwitchCamera must be a KAToggleButton or an
        // InvalidCastException is thrown; the toggle starts unchecked and hidden.
        mBtnSwitchCamera = (KAToggleButton)FindItem("BtnSwitchCamera");
        mBtnSwitchCamera.SetChecked(false);
        mBtnSwitchCamera.SetVisibility(false);

        // The callback receives load events; only COMPLETE and ERROR are acted on, and any other
        // event is ignored.
        RsResourceManager.Load(_IconsBundlePath, OnIconsBundleReady);
    }

    private void OnIconsBundleReady(string inURL, RsResourceLoadEvent inEvent,float inProgress,object inObject)
    {
        if(inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mIconBundle = (AssetBundle)inObject;

        }else if(inEvent == RsResourceLoadEvent.ERROR)
        {
            Debug.LogError("Error Loading Icon bundle!");
        }
    }

    protected override void Update()
    {
        base.Update();

        //check for BACK button on device
        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            // The flag is checked before the key is read, so a Back press is handled one frame
            // after it is seen.
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (this.IsBackBtnEnabled())
                {
                    mOnBackKeyPressed = true;
                }
                
            }
        }
        // Any touch or held left mouse button hides the ammo help; the visibility check keeps this
        // from repeating every frame while held.
        if(Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            if(mAmmoHelpTxt.GetVisibility())
            {
                ShowAmmoHelp(false);
            }
        }

        // Long-press timer. With the default 3.0 s and a 0.02 s frame time, the timer reaches 3.0
        // after 150 frames, the hold is cleared, and OnButtonPress runs once. Releasing earlier
        // clears mIsButtonPressed in OnPress, and the else branch resets the timer.
        if (mIsButtonPressed)
        {
            mTimerForButtonPress += Time.deltaTime;
            if (mTimerForButtonPress >= _TimeForButtonPress)
            {
                if (mBtnPressed != null)
                {
                    // Stop countdown.
                    mIsButtonPressed = false;
                    mTimerForButtonPress = 0.0f;
                    OnButtonPress(mBtnPressed);
                }
            }
        }
        else
        {
            mTimerForButtonPress = 0.0f;
        }
    }


    /// <summary>
    /// called when <see cref="_TimeForButtonPress"/> is passed. Created to have
    /// buttons with delayed press events.
    /// </summary>
    /// <param name="inWidget"></param>
    private void OnButtonPress(KAWidget inWidget)
    {
        // The upgrade button is the only widget that acts on a long press; its ordinary click
        // branch does nothing.
        if (inWidget == mBtnFullVersionUpgrade)
        {
            KAUiUpgrade.PopUp(this);
        }
    }

    public override void OnPress(KAWidget inWidget, bool inPressed)
    {
        base.OnPress(inWidget, inPressed);
        // Every pressed widget is recorded, but only the upgrade button starts or cancels the hold
        // timer.
        mBtnPressed = inWidget;
        if (inWidget == mBtnFullVersionUpgrade)
        {
            if (inPressed)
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

    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);

        if(inWidget == mPauseBtn)
        {
            // Pausing hides the HUD, pauses the game and shows the pause menu; OnPauseMenuClose
            // undoes these steps.
            CameraMovement.pInstance.ResetMouseBtn();

            this.SetVisibility(false);
            BeaversManager.pInstance.SetPauseStatus(true);
            this.ShowPauseMenu(true);

        }else if(inWidget == mSpeedPowerupBtn)
		{
			// Coins are checked only while speed is not yet boosted. Example: with 5 coins and a
			// cost of 10, the HUD is hidden, the game is paused through ShowHUD(false), and the
			// buy-coins dialog opens; its callbacks restore the HUD.
			if(!PowerupManager.pInstance.pIsSpeedIncreased &&
               GameSettings.pInstance.pGoldCoinsCount < PowerupManager.pInstance._ExtraSpeedPowerupCoins)
			{
				UtDebug.LogError("Not enough coins for Extra Speed Powerup.");
				ShowHUD(false);
				// The power-up cost is inserted as format argument 0 into the localized no-coins
				// text.
				string generalMsg = string.Format(PowerupManager.pInstance._NoCoinsText.GetLocalizedString(),PowerupManager.pInstance._ExtraSpeedPowerupCoins);
                BeaversManager.ShowBuyCoins(generalMsg, gameObject, "OnBuyCoins", "OnBuyDBClose");
			}else
			{
	       		  if (PowerupManager.pInstance != null)
	       		  {
	       		      PowerupManager.pInstance.EnableExtraSpeedPowerup(true);
	       		  }
	
	       		 // The button is disabled right after activation so the power-up cannot be
	       		 // triggered again from it.
	       		 mSpeedPowerupBtn.SetState(KAUIState.DISABLED);
			}
        }else if(inWidget == mDamagePowerupBtn)
        {
            // The damage boost applies to the ammo on the tail; nothing happens if there is none
            // or if it is already boosted.
            if (BeaversManager.pInstance != null && BeaversManager.pInstance.pAmmoOnTail != null)
            {
                BeaverAmmunition beaverAmmo = BeaversManager.pInstance.pAmmoOnTail.GetComponent<BeaverAmmunition>();
                if (beaverAmmo != null && !beaverAmmo.pIsDamageIncreased)
                {
                    if (GameSettings.pInstance.pGoldCoinsCount < PowerupManager.pInstance._ExtraDamagePowerupCoins)
                    {
                        UtDebug.LogError("Not enough coins for Extra Damage Powerup.");
                        ShowHUD(false);
                        string generalMsg = string.Format(PowerupManager.pInstance._NoCoinsText.GetLocalizedString(),PowerupManager.pInstance._ExtraDamagePowerupCoins);
                        BeaversManager.ShowBuyCoins(generalMsg, gameObject, "OnBuyCoins", "OnBuyDBClose");
                    }
                    else
                    {
                        beaverAmmo.SetExtraDamagePowerup();
                        mDamagePowerupBtn.SetState(KAUIState.DISABLED);
                    }
                }
            }

        }else if(inWidget == mBtnSwitchCamera)
        {
            // The camera switch is acted on only while ammo is in flight, and it passes the
            // toggle's checked state to SwitchCamera.
            if(BeaversManager.pInstance._AmmoInFlight == null ||
                BeaversManager.pInstance._AmmoInFlight.pIsAmmoInFlight == false)
            {
                return;
            }

            BeaversManager.pInstance.SwitchCamera(mBtnSwitchCamera.IsChecked());
        }
        else if(inWidget == mBtnFullVersionUpgrade)
        {
        }
    }

    public void SetPauseInteractive(bool interactive)
    {
        mPauseBtn.SetState(interactive ? KAUIState.INTERACTIVE : KAUIState.NOT_INTERACTIVE);
    }

    public void UpdateScoreTxt(int score)
    {
        // The localized label, a space and the score are joined; gold is refreshed at the same
        // time from GameSettings.
        mScoreTxt.SetText( StringTable.GetStringData( _ScoreMsg._ID, _ScoreMsg._Text ) + " "+ score.ToString());
        mGoldTxt.SetText(GameSettings.pInstance.pGoldCoinsCount.ToString());
    }

    /// <summary>
    /// Updates gold coins HUD count.
    /// </summary>
    /// <param name="count"></param>
    public void UpdateGoldCoins(int count)
    {
        mGoldTxt.SetText(count.ToString());
    }

    public void ShowPauseMenu(bool inShow)
    {

        // Lazy creation: GetComponent(...) as UiPause yields null if the prefab has no UiPause,
        // and the next line would then throw.
        if(mPause == null)
        {
            GameObject gmPause = (GameObject) GameObject.Instantiate(_PauseMenu);
            mPause = gmPause.GetComponent(typeof(UiPause)) as UiPause;
        }
        mPause.SetVisibility(inShow);
    }

    /// <summary>
    /// Shows the level end menu.
    /// </summary>
    /// <param name='inShow'>
    /// if set to <c>true</c> [in show].
    /// </param>
    public void ShowLevelEndMenu(bool inShow)
    {

        if(mLevelEnd == null)
        {
            GameObject gmLevelEnd = (GameObject) GameObject.Instantiate(_LevelEnd);
            mLevelEnd = gmLevelEnd.GetComponent(typeof(UiLevelEnd)) as UiLevelEnd;
        }

        // The HUD and the level-end menu are given opposite visibility.
        this.SetVisibility(!inShow);
        mLevelEnd.SetVisibility(inShow);
    }

    public void OnPauseMenuClose()
    {
        // Mouse state and camera speed are restored before unpausing and showing the HUD again.
        CameraMovement.pInstance.ResetMouseBtn();
        CameraMovement.pInstance.SetPrevCamSpeed();
        BeaversManager.pInstance.SetPauseStatus(false);
        this.SetVisibility(true);
    }

    public override void SetVisibility (bool inVisible)
    {
        base.SetVisibility (inVisible);
        // Whenever the HUD is shown, the upgrade button appears only when this is not the full
        // version; hiding leaves the button to the base call.
        if(inVisible)
        {
            if(GameSettings.pInstance.pIsFullVersion)
            {
                mBtnFullVersionUpgrade.SetVisibility(false);
            }else
            {
                mBtnFullVersionUpgrade.SetVisibility(true);
            }
        }
    }
    /// <summary>
    /// Determines whether this instance is level end visible.
    /// Just a check for LevelEnd menu refrence
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is level end visible; otherwise, <c>false</c>.
    /// </returns>
    public bool IsLevelEndVisible()
    {
        if(mLevelEnd == null)
        {
            // The level-end menu is not yet instantiated, so it counts as not visible.
            return false;
        }
        return mLevelEnd.GetVisibility();
    }

    public void SetPowerupBtnsState(KAUIState inState)
    {
        this.SetSpeedPowerupState(inState);
        this.SetDamagePowerupState(inState);

    }

    public void SetSpeedPowerupState(KAUIState inState)
    {
        // Speed is forced to DISABLED at level end, or when it is already boosted and a
        // non-disabled state is asked for. Example: INTERACTIVE while boosted gives DISABLED.
        if(BeaversManager.pInstance.pIsLevelEnd || (inState != KAUIState.DISABLED && PowerupManager.pInstance.pIsSpeedIncreased))
        {
            inState = KAUIState.DISABLED;
        }
        mSpeedPowerupBtn.SetState(inState);
    }

    public void SetDamagePowerupState(KAUIState inState)
    {
        // The requested state is overridden to DISABLED when the ammo on the tail is already
        // damage-boosted or when the level has ended.
        if (BeaversManager.pInstance.pAmmoOnTail != null)
        {
            BeaverAmmunition beaverAmmo = BeaversManager.pInstance.pAmmoOnTail.GetComponent<BeaverAmmunition>();
            if (beaverAmmo != null && beaverAmmo.pIsDamageIncreased)
            {
                inState = KAUIState.DISABLED;
            }
        }
        if (BeaversManager.pInstance.pIsLevelEnd)
        {
            inState = KAUIState.DISABLED;
        }
        mDamagePowerupBtn.SetState(inState);
    }

    /// <summary>
    /// Shows the H ud.
    /// </summary>
    /// <param name='inShow'>
    /// if set to <c>true</c> [in show].
    /// </param>
    public void ShowHUD(bool inShow)
    {
        this.SetVisibility(inShow);
        // Visibility and pause are linked: hiding the HUD pauses the game and showing it unpauses.
        BeaversManager.pInstance.SetPauseStatus(!inShow);
    }

    /// <summary>
    /// Shows the ammo help.
    /// </summary>
    /// <param name='bShow'>
    /// true to show the ammo help.
    /// </param>
    public void ShowAmmoHelp(bool bShow)
    {
        mAmmoHelpTxt.SetVisibility(bShow);
    }

    /// <summary>
    /// Updates the ammo help info.
    /// </summary>
    /// <param name='IcoName'>
    /// name of texture to use for Icon
    /// </param>
    /// <param name='HelpInfo'>
    /// Help text string.
    /// </param>
    public void UpdateAmmoHelpInfo(string IcoName,string HelpInfo)
    {
        mAmmoHelpTxt.SetText(HelpInfo);
        // Before the bundle loads, only the text changes and the previous icon texture stays; a
        // missing asset name gives a null texture.
        if (mIconBundle != null)
            mAmmoHelpAni.SetTexture(mIconBundle.LoadAsset(IcoName) as Texture2D, false);
    }


    /// <summary>
    /// This and OnBuyDBClose are reached through the names passed to ShowBuyCoins, so renaming them
    /// breaks the dialog callbacks.
    /// </summary>
    private void OnBuyCoins()
    {
        BeaversManager.DestroyBuyDB();
        GameSettings.pInstance.ShowStore(gameObject);
    }
    
    private void OnBuyDBClose()
    {
        ShowHUD(true);
        BeaversManager.DestroyBuyDB();
    }

    /// <summary>
    /// Restores the HUD, which also unpauses, and destroys the buy dialog.
    /// </summary>
    private void DestroyGenericMessage()
    {
        ShowHUD(true);
        BeaversManager.DestroyBuyDB();
    }

    private void OnIAPClosed()
    {
        ShowHUD(true);
    }

    /// <summary>
    /// Determines if "Back" button is enabled.
    /// </summary>
    private bool IsBackBtnEnabled()
    {
        // Back is accepted only when no level is loading, the HUD is active, enabled, visible and
        // interactive, the pause button is interactive and visible, no exclusive UI is open, and
        // no Back press is already pending.
        if (Application.isLoadingLevel == false &&
            this.gameObject.activeSelf == true &&
            this.enabled == true &&
            this.GetVisibility() == true &&
            this.GetState() == KAUIState.INTERACTIVE &&
            this.mPauseBtn.GetState() == KAUIState.INTERACTIVE &&
            this.mPauseBtn.GetVisibility() == true &&
            KAUI._GlobalExclusiveUI == null &&
            mOnBackKeyPressed == false)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Simulates a click on "Pause" btn.
    /// </summary>
    private void OnBackBtnClick()
    {
        // The flag is cleared before the simulated pause click, so the pause path runs only once
        // per press.
        mOnBackKeyPressed = false;
        this.OnClick(this.mPauseBtn);
    }
}
