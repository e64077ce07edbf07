/*
 * Level-end screen that decides win or loss from BeaversManager when shown. On a win it records
 * stars, unlocks the next level, awards gold for newly earned stars, and animates score and gold
 * counters. Start caches widgets and sets mInitialized, then calls ShowStars, which
 * SetVisibility(true) also calls. Update advances the counters each frame, finishes them all on a
 * mouse click, reveals stars as thresholds are crossed, and shows the high-score badge after a
 * delay. Buttons lead to the title screen, the next level with skip-or-upgrade prompts, a level
 * reset, or the store, which also opens after a long press.
 */
using UnityEngine;


/// <summary>
/// UI level end.
/// </summary>
public class UiLevelEnd : KAUI
{
    public LocaleString _ConErrorMsg = new LocaleString("Connection Error!");
    public LocaleString _NoInternetMsg = new LocaleString("No internet connection detected.");
    public LocaleString _PostMessage = new LocaleString("I just scored {0} points in level {1} of {2} chapter in Mad Penguins");
    public LocaleString _FBLinkText = new LocaleString("Click here to get Beaver's Revenge");
    public LocaleString _TwitterLinkText = new LocaleString("Get Beaver's Revenge: ");

    public LocaleString _ScoreMsg = new LocaleString("Score");
    public LocaleString _GoldMsg = new LocaleString("Gold");
    public LocaleString _TotalGoldMsg = new LocaleString("Total Gold");

    public string _TwitterSuccessMessage = "Message successfully posted to Twitter!";

    public float _SocialNtwkMsgTimer = 3.0f;

    /// <summary>
    /// The time gap between highscore display and its sound.
    /// </summary>
    public float _HighScoreTimeGap = 0.25f;

    /// <summary>
    /// The time gap between stars appearing one by one.
    /// </summary>
    public float _StarTimeGap = 0.25f;
    /// <summary>
    /// The rate at which the score appears on screen.
    /// </summary>
    public int _ScoreCountRate = 100;
    /// <summary>
    /// The rate at which the gold appears on screen.
    /// </summary>
    public int _GoldCountRate = 100;
    /// <summary>
    /// Time in secs for how long "Fixed Gold Reward" button should be pressed.
    /// </summary>
    public float _TimeForButtonPress = 3.0f;

    private KAWidget mLevelIndicator;
    private KAWidget mResetBtn;
    private KAWidget mLevelSelectionBtn;
    private KAWidget mNextLevelBtn;

    private KAWidget mTxtLevelEnd;
    private KAWidget mAniLevelNewHS;
    private KAWidget mAniLevelLost;

    private KAWidget mFinalScore;
    private KAWidget mFinalGold;
    private KAWidget mFinalTotalGold;

    private KAWidget mAniFinalTotalGold;
    private KAWidget mSocialNtwkMessage;

    private KAWidget mAniStars;
    private KAWidget mStar1;
    private KAWidget mStar2;
    private KAWidget mStar3;

    private KAWidget mBtnStore;
    private KAWidget mBtnStoreWin;

    /// <summary>
    /// Filled in OnEnable and passed to PlayScoreTally; it loops, so the channel has to be stopped
    /// explicitly when counting ends.
    /// </summary>
    private SnSettings mTallySnSettings = new SnSettings();

    /// <summary>
    /// True while the score tally animates: set by ShowStars on a win and cleared when the score
    /// count finishes or is skipped.
    /// </summary>
    private bool mIsScoreCountOn;
    /// <summary>
    /// Becomes true once the level-gold count reaches its target, which starts the total-gold
    /// count.
    /// </summary>
    private bool mIsTotalGoldCountOn;
    /// <summary>
    /// Lets ShowStars run only after Start has looked up the widgets, because SetVisibility(true)
    /// can arrive before Start.
    /// </summary>
    private bool mInitialized;
    /// <summary>
    /// Float counters let fractional per-frame increments add up; they are truncated to int for
    /// display.
    /// </summary>
    private float mScoreCounter;
    /// <summary>
    /// Gold awarded for this clear, computed in SetProgression; it is the target of the gold
    /// counter.
    /// </summary>
    private int mGoldEarnedInLevel;
    private bool mIsLevelCleared;
    private float mGoldCounter;
    private float mTotalGoldCounter;
    /// <summary>
    /// Countdown before the high-score badge appears; a value above zero means a reveal is pending.
    /// </summary>
    private float mSetHSTimer;

    //To stop tally sound.
    private SnIChannel mTallyChannel;

    /// <summary>
    /// Number of stars currently shown, so UpdateStars reacts only when the count rises.
    /// </summary>
    private int mStarsOnScreen;

    //vars for checking button press events
    private float mTimerForButtonPress;
    private bool mIsButtonPressed;
    private KAWidget mBtnPressed;

    protected override void Start()
    {
        base.Start();

        mResetBtn = FindItem("BtnReset");
        mLevelIndicator = FindItem("TxtLevelIndicator");
        mLevelSelectionBtn = FindItem("BtnLevelSelection");
        mNextLevelBtn = FindItem("BtnNextLevel");

        mTxtLevelEnd = FindItem("TxtLevelEnd");
        mAniLevelNewHS = FindItem("AniLevelEndNewHS");
        mAniLevelLost = FindItem("AniLost");

        mFinalScore = FindItem("TxtFinalScore");
        mFinalGold = FindItem("TxtFinalGold");
        mFinalTotalGold = FindItem("TxtFinalTotalGold");

        mAniFinalTotalGold = FindItem("AniTotalGoldCountBkg");

        mSocialNtwkMessage = FindItem("TxtMessage");
        mAniStars = FindItem("AniBeavLvlBoxStar");
        mStar1 = FindItem("AniStar1");
        mStar2 = FindItem("AniStar2");
        mStar3 = FindItem("AniStar3");

        mBtnStore = FindItem("BtnStore");
        mBtnStoreWin = FindItem("BtnStoreWin");
        mBtnStoreWin.SetVisibility(false);

        mInitialized = true;

        // Called here because an earlier SetVisibility(true) would have returned from ShowStars
        // before the widgets existed.
        ShowStars();
    }

    public void OnEnable()
    {
        // Tally sound settings are reapplied each time the object is enabled: looped, full volume
        // range, normal pitch.
        mTallySnSettings._Pool = "AmmoSFX_Pool";
        mTallySnSettings._Loop = true;
        mTallySnSettings._MaxVolume = 1.0f;
        mTallySnSettings._MinVolume = 0.0f;
        mTallySnSettings._Pitch = 1.0f;
        mTallySnSettings._Priority = 0;
    }

    public override void SetVisibility(bool inVisible)
    {
        // Returning when the visibility is unchanged prevents ShowStars and the level-end sound
        // from running again on a screen that is already visible.
        if(GetVisibility() == inVisible)
        {
            return;
        }
        base.SetVisibility(inVisible);

        if(inVisible)
        {
            ShowStars();

            BeaversSoundManager.pInstance.LevelEndSnd(BeaversManager.pInstance.pIsEnemiesCleared);
        }else
        {
            // Hiding drops the tally channel reference and the cleared flag so the next showing
            // starts fresh.
            mTallyChannel = null;
            mIsLevelCleared = false;
        }
    }

    protected override void Update()
    {
        base.Update();

        //check for mouse click to stop counting animation on the level end screen
        bool isMouseDown = Input.GetMouseButtonDown(0);

        if(mIsScoreCountOn)
        {
            // Example: at rate 100 and a 0.02 s frame time, each counter gains 2 per frame, so a
            // score of 500 takes 250 frames, about 5 s.
            mScoreCounter += _ScoreCountRate * Time.deltaTime;
            mGoldCounter += _GoldCountRate * Time.deltaTime;

            // When the score count finishes, the looping tally stops, the counter snaps to the
            // exact score, and IsScoredMore decides whether to arm the high-score timer.
            if(isMouseDown || mScoreCounter >= BeaversManager.pInstance.pScore)
            {
                mIsScoreCountOn = false;

                if(mTallyChannel != null)
                {
                    mTallyChannel.pLoop = false;
                    mTallyChannel.Stop();
                }

                mScoreCounter = BeaversManager.pInstance.pScore;
                if(BeaversManager.pInstance.IsScoredMore())
                {
                    mSetHSTimer = _HighScoreTimeGap;
                }
            }

            // The gold counter is clamped to the level's gold every frame once reached, and the
            // total-gold count then starts.
            if(isMouseDown || mGoldCounter >= mGoldEarnedInLevel)
            {
                mGoldCounter = mGoldEarnedInLevel;
                mIsTotalGoldCountOn = true;
            }

            if(mIsTotalGoldCountOn)
            {
                // The total counts up to the current coin count, which already includes the gold
                // added by SetProgression.
                if(isMouseDown || mTotalGoldCounter >= GameSettings.pInstance.pGoldCoinsCount)
                {
                    mTotalGoldCounter = GameSettings.pInstance.pGoldCoinsCount;
                }else
                {
                    mTotalGoldCounter += _GoldCountRate * Time.deltaTime;
                }
            }

            // Labels are joined to the truncated counters with no separator.
            mFinalScore.SetText( StringTable.GetStringData( _ScoreMsg._ID, _ScoreMsg._Text ) + (int)mScoreCounter);
            mFinalGold.SetText( StringTable.GetStringData( _GoldMsg._ID, _GoldMsg._Text ) + (int)mGoldCounter);
            mFinalTotalGold.SetText(((int)mTotalGoldCounter).ToString());

            // Called each frame of the tally so stars pop in as the running score crosses each
            // threshold.
            UpdateStars();
        }

        if(mSetHSTimer > 0.0f)
        {
            mSetHSTimer -= Time.deltaTime;
            // The badge appears _HighScoreTimeGap seconds after counting ends, or at once on a
            // click, and the high-score sound plays with it.
            if(isMouseDown || mSetHSTimer <= 0.0f)
            {
                mSetHSTimer = 0.0f;
                mAniLevelNewHS.SetVisibility(true);
                BeaversSoundManager.pInstance.PlayHighScore();
            }
        }

        // Same long-press timer as in the HUD: holding the store button for _TimeForButtonPress
        // seconds opens the store once.
        if (mIsButtonPressed)
        {
            mTimerForButtonPress += Time.deltaTime;
            if (mTimerForButtonPress >= _TimeForButtonPress)
            {
                if (mBtnPressed != null)
                {
                    // Stop countdown for Fixed Gold.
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
        if (inWidget == mBtnStore)
        {
            GameSettings.pInstance.ShowStore(this.gameObject);
        }
    }

    public override void OnPress(KAWidget inWidget, bool inPressed)
    {
        base.OnPress(inWidget, inPressed);
        // Every pressed widget is recorded, but only the store button starts or cancels the timer.
        mBtnPressed = inWidget;
        if (inWidget == mBtnStore)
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

        if (inWidget == mLevelSelectionBtn)
        {
            // The title-screen path hides this screen, unpauses, resets level parameters, resumes
            // ambient sound and stops effects.
            SetVisibility(false);
            BeaversManager.pInstance.SetPauseStatus(false);
            BeaversManager.pInstance.ResetParams();
            BeaversSoundManager.pInstance.PlayAmbient(true, false);
            BeaversSoundManager.pInstance.StopSFX();
            GameSettings.pInstance.LoadTitleScreen();
        }
        else if (inWidget == mNextLevelBtn)
        {
            // A stored value other than "0" under the user name plus MASTERY_POPUP makes Next
            // behave exactly like Level Selection.
            if( GameSettings.pInstance.pPairData.GetStringValue( GameSettings.pInstance.GetUserName() + "MASTERY_POPUP", "0" ) != "0" )
                OnClick(mLevelSelectionBtn);
            else if (GameSettings.pInstance.IsNextLevelAllowed())
            {
                SetVisibility(false);
                BeaversManager.pInstance.SetPauseStatus(false);
                BeaversSoundManager.pInstance.StopSFX();
                BeaversManager.pInstance.LoadNextLevel();
            }
            else if (GameSettings.pInstance.pLevelNumber < GameSettings.pInstance._Chapters[GameSettings.pInstance.pChapterSelected]._NumberOfLevels)
            {
                // Reached when the next level is not yet allowed but still inside the chapter. A
                // lite build past its free levels gets the upgrade popup, enough coins get a skip
                // confirmation, and otherwise the buy-coins dialog opens. Example: a cost of 50
                // with 30 coins shows the buy-coins message with 50.
                int goldForLevel = GameSettings.pInstance._CoinsToUnlockLevel;
                if (!GameSettings.pInstance.pIsFullVersion && GameSettings.pInstance.pLevelNumber >= GameSettings.pInstance._Chapters[GameSettings.pInstance.pChapterSelected]._NumberOfLevelsAvailOnLite)
                {
                    KAUiUpgrade.PopUp(this);
                }
                else if (GameSettings.pInstance.pGoldCoinsCount >= goldForLevel)
                {
                    // The dialog calls OnSkipThisLevelYes or OnSkipThisLevelNo on this object by
                    // name.
                    BeaversManager.ShowGenericDB(
                        string.Format(BeaversManager.pInstance._BuyNextLevelText.GetLocalizedString(),
                                      goldForLevel), "OnSkipThisLevelYes",
                        "OnSkipThisLevelNo", gameObject);
                }
                else
                {
                    //display message
                    BeaversManager.ShowBuyCoins(
                        string.Format(BeaversManager.pInstance._SkipLevelNoCoins.GetLocalizedString(), goldForLevel),
                        gameObject, "OnBuyCoins", "OnBuyDBClose");
                }
            }
            else
            {
                // After the chapter's last level, the next level loads only when IsChapterLocked
                // returns true for the following chapter index; otherwise an error is logged.
                if (GameSettings.pInstance.IsChapterLocked(GameSettings.pInstance.pChapterSelected + 1))
                {
                    BeaversManager.pInstance.SetPauseStatus(false);
                    BeaversManager.pInstance.LoadNextLevel();
                }
                else
                {
                    Debug.LogError("Error : why are we here. UILevelEnd:OnClick:mNextLevelBtn");
                }
            }
        }
        else if (inWidget == mResetBtn)
        {
            Reset();
        }
        else if(inWidget == mBtnStoreWin)
        {
            GameSettings.pInstance.ShowStore(this.gameObject);
        }
    }

    void Reset()
    {
        // The chapter is reported 1-based and the level number as stored.
        AnalyticAgent.LogEvent( "LevelReset","Chapter " + (GameSettings.pInstance.pChapterSelected + 1) + ": Level "
            + GameSettings.pInstance.pLevelNumber );

        SetVisibility(false);
        BeaversManager.pInstance.ResetLevel();
        // The pending level-end invoke is cancelled so the screen does not reappear after the
        // level restarts.
        BeaversManager.pInstance.CancelLevelEndInvoke();
        BeaversManager.pInstance.SetPauseStatus(false);
    }

    void ShowStars()
    {
        if(!mInitialized)
        {
            return;
        }

        CameraMovement.pInstance.ResetMouseBtn();

        // The win or loss state is read once per showing from pIsEnemiesCleared.
        mIsLevelCleared = BeaversManager.pInstance.pIsEnemiesCleared;

        if(mIsLevelCleared)
        {
            mTxtLevelEnd.SetTextByID(900016, "Level Completed!");

            // The counters restart from zero and the looping tally sound begins; Update stops it
            // when the score count ends.
            mScoreCounter = 0;
            mGoldCounter = 0.0f;
            mIsScoreCountOn = true;

            mTallyChannel = BeaversSoundManager.pInstance.PlayScoreTally(mTallySnSettings);

            // Stars are hidden and the count zeroed so UpdateStars can reveal them one by one
            // during the tally.
            mStar1.SetVisibility(false);
            mStar2.SetVisibility(false);
            mStar3.SetVisibility(false);
            mStarsOnScreen = 0;
        }else
        {
            mTxtLevelEnd.SetTextByID(900017, "Level Failed");

            AnalyticAgent.LogEvent(
                "Failed Level",
                "Chapter " + (GameSettings.pInstance.pChapterSelected + 1) + ": Level " +
                GameSettings.pInstance.pLevelNumber);
        }

        mFinalScore.SetVisibility(mIsLevelCleared);
        mFinalGold.SetVisibility(mIsLevelCleared);
        mAniFinalTotalGold.SetVisibility(mIsLevelCleared);

        mAniLevelLost.SetVisibility(!mIsLevelCleared);
        mAniStars.SetVisibility(mIsLevelCleared);
        mAniLevelNewHS.SetVisibility(false);

        mLevelIndicator.SetText((GameSettings.pInstance.pChapterSelected + 1)
                                + " - "
                                + GameSettings.pInstance.pLevelNumber);

        // Next is disabled on the final level.
        mNextLevelBtn.SetState(GameSettings.pInstance.IsFinalLevel() ? KAUIState.DISABLED : KAUIState.INTERACTIVE);

        if(BeaversManager.pInstance.pIsEnemiesCleared)
        {
            // Progression is written only on a win, using the same flag that set mIsLevelCleared.
            SetProgression();
        }

        UpdateStars();

        if(mSocialNtwkMessage != null)
        {
            mSocialNtwkMessage.SetVisibility(false);
        }
    }

    void SetProgression()
    {
        // The previous best is read before it is overwritten because the difference drives the
        // reward. Example: previous 1 and now 3 gives starsNotEarned 2; the loop adds
        // _CoinsForStars[2], then [1], and stops, since star 1 was already paid. No new stars
        // means no gold.
        int starLevel = BeaversManager.pInstance.GetStarLevelForCurrentScore();

        int prevStars = GameSettings.pInstance.GetCurrStarsEarned();

        GameSettings.pInstance.SetCurrStarsEarned(starLevel);

        int starsNotEarned = starLevel - prevStars;

        GameSettings.pInstance.UnlockNextLevel();

        AnalyticAgent.LogEvent("CompletedLevel", "Chapter " + (GameSettings.pInstance.pChapterSelected + 1) + ": Level " + GameSettings.pInstance.pLevelNumber);

        mGoldEarnedInLevel = 0;
        if (starsNotEarned > 0)
        {
            // Indices count down from starLevel - 1, and a > -1 keeps them from going below zero.
            for(int a = starLevel - 1, b = starsNotEarned; a > -1 && b > 0; a--,b--)
            {
                mGoldEarnedInLevel += GameSettings.pInstance._CoinsForStars[a];
            }
        }

        GameSettings.pInstance.AddGoldCoins(mGoldEarnedInLevel);
    }

    void UpdateStars()
    {
        // The comparison only ever adds stars, and the sound plays once per increase even if two
        // stars appear together. Example: a count of 2 shows stars 1 and 2 and hides star 3.
        int starsOnCriteria = BeaversManager.pInstance.GetStarsForScore((int)mScoreCounter);

        if(mStarsOnScreen < starsOnCriteria)
        {
            mStar1.SetVisibility(starsOnCriteria > 0);
            mStar2.SetVisibility(starsOnCriteria > 1);
            mStar3.SetVisibility(starsOnCriteria > 2);
            mStarsOnScreen = starsOnCriteria;

            BeaversSoundManager.pInstance.PlayGoldStar();
        }
    }

    public void OnSkipThisLevelYes()
    {
        // Confirming the skip hides the screen, unpauses and hands the skip to BeaversManager.
        SetVisibility(false);
        BeaversManager.pInstance.SetPauseStatus(false);
        BeaversManager.pInstance.SetSkipLevel();
    }

    public void OnSkipThisLevelNo()
    {
        // Declining brings the screen back and closes the generic dialog.
        SetVisibility(true);
        BeaversManager.DestroyGenericDB();
    }

    private void OnBuyCoins()
    {
        BeaversManager.DestroyBuyDB();

        Debug.LogError("########### it came here");
        GameSettings.pInstance.ShowStore(gameObject);
    }

    private void OnBuyDBClose()
    {
        // SetVisibility returns early if the screen is already visible, so ShowStars runs again
        // only if the screen had been hidden.
        SetVisibility(true);
        BeaversManager.DestroyBuyDB();
    }

    private void OnIAPClosed()
    {
        SetVisibility(true);
    }

}
