/*
 * Runs the in-game pause menu. It shows the chapter-level label and the music and SFX toggle
 * states, pauses the game through BeaversManager when shown, and routes each button to restart,
 * level select, help, close or next level. The next-level path returns to level selection when a
 * mastery popup is pending; otherwise it loads the next level, offers to skip by spending coins,
 * prompts an upgrade in the lite version, or opens the coin store. The dialogs call back into the
 * On... methods by name. The upgrade button acts only after a timed hold, and on Android or in the
 * editor Escape triggers the close button one frame later.
 */
using Glu.Plugins.AStore;
using UnityEngine;

public class UiPause : KAUI
{
	private KAWidget 	mLevelIndicator 	= null;
	private KAWidget 	mResetBtn			= null;
	private KAWidget	mLevelSelectionBtn	= null;
	private KAWidget	mHelpBtn			= null;
	private KAWidget	mNextLevelBtn		= null;
	private KAWidget	mCloseBtn			= null;
	private KAToggleButton 	mMusicBtn	= null;
	private KAToggleButton 	mSFXBtn 	= null;
	private KAWidget 	mBtnFullVersionUpgrade = null;
	
	private UiHUD		mHUD				= null;
	
	/// <summary>
	/// This flag is set in Start and never cleared, so UpdatePauseMenuStatus runs on every frame
	/// after Start.
	/// </summary>
	private bool 		mUpdatePauseMenu 	= false;
	private bool		mOnBackKeyPressed	= false;

	public float _TimeForButtonPress = 3.0f;
	private float mTimerForButtonPress = 0.0f;
	private bool mIsButtonPressed = false;
	private KAWidget mBtnPressed;

	protected override void Start()
	{	
		base.Start();

		mResetBtn 				= FindItem("BtnReset");			
		mLevelIndicator 		= FindItem("TxtLevelIndicator");
		mMusicBtn 				= (KAToggleButton)FindItem("BtnMusic");
		mSFXBtn 				= (KAToggleButton)FindItem("BtnSFX");
		mLevelSelectionBtn 		= FindItem("BtnLevelSelection");
		mHelpBtn 				= FindItem("BtnHelp");
		mNextLevelBtn 			= FindItem("BtnNextLevel");
		mCloseBtn 				= FindItem("BtnClose");	
		mBtnFullVersionUpgrade 	= FindItem("BtnUpgrade");
		
		// The upgrade button is null-checked here, but SetVisibility uses it without a check.
		if(mBtnFullVersionUpgrade != null)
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

		mHUD = BeaversManager.pInstance.pHUD;

		mUpdatePauseMenu = true;
        // Next level is disabled on the final level. SetVisibility repeats this each time the menu
        // is shown.
        mNextLevelBtn.SetState(GameSettings.pInstance.IsFinalLevel() ? KAUIState.DISABLED : KAUIState.INTERACTIVE);	
	}

	protected override void Update()
	{		
		base.Update();
		
		if(mUpdatePauseMenu)
		{
			UpdatePauseMenuStatus();
		}

		if (mIsButtonPressed) {
						// The hold is measured with UtIgnoreTimeScale.pRealTimeDelta instead of
						// Time.deltaTime, which Time.timeScale would scale.
						mTimerForButtonPress += UtIgnoreTimeScale.pRealTimeDelta;
						if (mTimerForButtonPress >= _TimeForButtonPress && mBtnPressed != null) {
								mIsButtonPressed = false;
								mTimerForButtonPress = 0.0f;
								OnButtonPress (mBtnPressed);
						}
				} else {
						mTimerForButtonPress = 0.0f;
				}
		
		// processing for back button - currently done only for android
        if ((Application.platform == RuntimePlatform.Android) || (Application.isEditor))
		{
            // The pending flag is handled before Escape is read, so the close runs on the frame
            // after the key release.
            if (mOnBackKeyPressed)
            {
                OnBackBtnClick();
            }
            if (Input.GetKeyUp(KeyCode.Escape) && IsBackBtnEnabled())
			{
                mOnBackKeyPressed = true;
			}
		}
	}

	public override void SetVisibility (bool inVisible)
	{		
		base.SetVisibility(inVisible);
		// The upgrade button is looked up again on each visibility change, and it is used without
		// a null check below.
		mBtnFullVersionUpgrade = FindItem("BtnUpgrade");
        if (inVisible) {
            if (mNextLevelBtn != null) {
                mNextLevelBtn.SetState(GameSettings.pInstance.IsFinalLevel() ? KAUIState.DISABLED : KAUIState.INTERACTIVE);
            }
            UpdatePauseMenuStatus();
            // Showing the menu pauses the game, but hiding it does not unpause. Each branch that
            // resumes play calls SetPauseStatus(false) itself.
            BeaversManager.pInstance.SetPauseStatus(true);
        }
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

	private void OnButtonPress(KAWidget inWidget)
	{
		if (inWidget == mBtnFullVersionUpgrade) {
						KAUiUpgrade.PopUp (this);
				}
	}

	public override void OnPress (KAWidget inWidget, bool inPressed)
	{
		base.OnPress (inWidget, inPressed);
		
		mBtnPressed = inWidget;
		if (inWidget == mBtnFullVersionUpgrade) {
						if (inPressed) {
								mIsButtonPressed = true;
						} else {
								mIsButtonPressed = false;
								mBtnPressed = null;
						}
				}
	}

	public override void OnClick (KAWidget inWidget)
	{
		base.OnClick(inWidget);
		
		if(inWidget == mLevelSelectionBtn)
		{
			SetVisibility(false);
			BeaversManager.pInstance.SetPauseStatus(false);
			BeaversManager.pInstance.ResetParams();
			BeaversSoundManager.pInstance.PlayAmbient(true, false);
			BeaversSoundManager.pInstance.StopSFX();
			GameSettings.pInstance.LoadTitleScreen();
		}		
		else if(inWidget == mNextLevelBtn)
		{
			SetVisibility(false);
            bool isReportCardNext = false;
            // A per-user MASTERY_POPUP value other than "0" sends the player to level selection
            // instead of the next level.
            if (GameSettings.pInstance.pPairData.GetStringValue(GameSettings.pInstance.GetUserName() + "MASTERY_POPUP", "0") != "0")
            {
                isReportCardNext = true;
            }
            if (isReportCardNext)
            {
                // This reuses the level-select branch so that unpausing, the sound reset and the
                // title load happen the same way.
                OnClick(mLevelSelectionBtn);
            }
			else if(GameSettings.pInstance.IsNextLevelAllowed())
			{
				BeaversManager.pInstance.SetPauseStatus(false);
				BeaversManager.pInstance.LoadNextLevel();
			}
            else if (GameSettings.pInstance.pLevelNumber < GameSettings.pInstance._Chapters[GameSettings.pInstance.pChapterSelected]._NumberOfLevels)
			{
                int reqCounForUnlockingLvl = GameSettings.pInstance._CoinsToUnlockLevel;

                // In the lite version, finishing level 5 with a lite count of 5 gives 5 >= 5, so
                // the upgrade popup opens instead of offering to skip.
                if (!GameSettings.pInstance.pIsFullVersion &&
                    (GameSettings.pInstance.pLevelNumber >= GameSettings.pInstance._Chapters[GameSettings.pInstance.pChapterSelected]._NumberOfLevelsAvailOnLite))
                {
                    KAUiUpgrade.PopUp(this);
                }
                else if(GameSettings.pInstance.pGoldCoinsCount >= reqCounForUnlockingLvl)
				{
                    // The localized text is formatted with the coin cost. The dialog calls
                    // OnSkipThisLevelYes or OnSkipThisLevelNo on this object by name.
                    BeaversManager.ShowGenericDB(string.Format(BeaversManager.pInstance._BuyNextLevelText.GetLocalizedString(), reqCounForUnlockingLvl), 
                        "OnSkipThisLevelYes", "OnSkipThisLevelNo", gameObject);	
				}
				else
				{
                    BeaversManager.ShowBuyCoins(string.Format(BeaversManager.pInstance._SkipLevelNoCoins.GetLocalizedString(), reqCounForUnlockingLvl),
						gameObject, "OnBuyCoins", "OnBuyDBClose");
				}
			}
            else if (GameSettings.pInstance.IsChapterLocked(GameSettings.pInstance.pChapterSelected + 1))
            {
                    BeaversManager.pInstance.SetPauseStatus(false);
                    BeaversManager.pInstance.LoadNextLevel();
            }
		}
		
		else if(inWidget == mResetBtn)
		{
			Reset();
		}
		
		else if(inWidget == mMusicBtn)
		{
			// The setting is flipped here, and UpdatePauseMenuStatus shows it inverted, so a
			// checked toggle means off.
			GameSettings.pInstance.pIsMusicOn = !GameSettings.pInstance.pIsMusicOn;
		}				
		else if(inWidget == mSFXBtn)
		{
			GameSettings.pInstance.pIsSFXOn = !GameSettings.pInstance.pIsSFXOn;
		}	
		
		else if(inWidget == mHelpBtn)
		{
			SetVisibility(false);
			KAUiABHelp.pInstance.PopulateHelpInstructions();
			KAUiABHelp.pInstance.SetHelpInstrVisibility(true);
		}
		else if(inWidget == mCloseBtn)
		{
			SetVisibility(false);
			// Closing tells the HUD rather than unpausing here.
			mHUD.OnPauseMenuClose();
		}
		else if(inWidget == mBtnFullVersionUpgrade)
		{
		}
	}		
	
	private void Reset()
	{
		// The chapter is logged one-based by adding 1, and the level number is logged as stored.
		AnalyticAgent.LogEvent ("RestartedLevel",
			"Chapter " + (GameSettings.pInstance.pChapterSelected + 1) + ": Level" + GameSettings.pInstance.pLevelNumber);
		SetVisibility(false);
		BeaversManager.pInstance.ResetLevel();
		BeaversManager.pInstance.CancelLevelEndInvoke();
		BeaversManager.pInstance.SetPauseStatus(false);		
	}

	public void UpdatePauseMenuStatus()
	{
		if(mLevelIndicator != null)
		{
			mLevelIndicator.SetText((GameSettings.pInstance.pChapterSelected + 1) 
				+ " - " + GameSettings.pInstance.pLevelNumber);
		}
		
		if(mMusicBtn != null)
		{
			// Checked means the music is off; the SFX toggle below works the same way.
			mMusicBtn.SetChecked(!GameSettings.pInstance.pIsMusicOn);
		}
		
		if(mSFXBtn != null)
		{
			mSFXBtn.SetChecked(!GameSettings.pInstance.pIsSFXOn);
		}
	}
		
	// Called from Generic DB Yes Callback
	public void OnSkipThisLevelYes()
	{
		SetVisibility(false);	
		BeaversManager.pInstance.SetPauseStatus(false);	
		BeaversManager.pInstance.SetSkipLevel();
	}
	// Called from Generic DB No Callback
	public void OnSkipThisLevelNo()
	{		
		// Declining the skip brings the pause menu back and removes the dialog.
		SetVisibility(true);	
		BeaversManager.DestroyGenericDB();
	}
	private void OnBuyCoins()
	{
		BeaversManager.DestroyBuyDB();
		GameSettings.pInstance.ShowStore (gameObject);
	}
	private void OnBuyDBClose()
	{
		SetVisibility(true);
		BeaversManager.DestroyBuyDB();
	}
	private void DestroyGenericMessage()
	{		
		SetVisibility(true);
		BeaversManager.DestroyBuyDB();		
	}
    private void OnIAPClosed() 
    {		
		SetVisibility(true);
    }		
	
	/// <summary>
	/// Unlike the level screen, the back key here depends on the close button's state and
	/// visibility.
	/// </summary>
	private bool IsBackBtnEnabled()
	{
		if(Application.isLoadingLevel == false 
			&& gameObject.activeSelf 
			&& enabled 
			&& GetVisibility() 
			&& GetState() == KAUIState.INTERACTIVE
			&& mCloseBtn.GetState() == KAUIState.INTERACTIVE
			&& mCloseBtn.GetVisibility()
			&& KAUI._GlobalExclusiveUI == null
            && mOnBackKeyPressed == false)
		{
			return true;
		}
		
		return false;
	}
	
	private void OnBackBtnClick()
	{
        mOnBackKeyPressed = false;
		OnClick(mCloseBtn);
	}
}
