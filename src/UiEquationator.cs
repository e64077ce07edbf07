/*
 * Runs the equation puzzle screen: it works out a difficulty tier from a saved round number, takes
 * up to four questions from ContentLoader and shows each as a five-field equation. The player then
 * picks (EASY) or dials in (other tiers) answers, and the code checks them, saving progress per
 * user name and grade. A round runs BeginRound → WaitForContent → InitEquationator →
 * ShowEquationator → ShowEquationatorMenu, which requests the tutorial bundle; Update then starts
 * StartEquationatorTutorial, whose flag releases WaitForContent to call DisplayContent. The verify
 * button leads to OnRoundFinish, which starts the EASY second round or zooms the camera out.
 * OnZoomOut then runs OnEquationatorDone. mEquations, mEqAnswers and the menu items are parallel
 * lists that share one index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UiEquationator : KAUI {
    /// <summary>
    /// EASY asks the player to pick the one equation showing its correct result; MEDIUM, HARD and
    /// EXPERT ask for a blank field to be filled from the dial; EXPERT also has a time limit.
    /// ShowEquationatorMenu picks the tier from mCurRound.
    /// </summary>
    public enum Difficulty {
        EASY,
        MEDIUM,
        HARD,
        EXPERT
    }

    public UiEquationatorMenu _EquationatorMenu;
    public GameObject _PenguinMessage;

    /// <summary>
    /// Round thresholds for each tier: with the defaults, rounds 1–7 are EASY, 8–15 MEDIUM, 16–23
    /// HARD and 24 onward EXPERT. The fail path also uses these values as fall-back round numbers.
    /// </summary>
    public int _MediumDiffRoundStart = 8;
    public int _HardDiffRoundStart = 16;
    public int _ExpertDiffRoundStart = 24;
    /// <summary>
    /// Number of EXPERT rounds past _ExpertDiffRoundStart that must be passed before mastery is
    /// recorded: with defaults, mCurRound must go above 24 + 30 = 54.
    /// </summary>
    public int _MasteryLevelCount = 30;
    /// <summary>
    /// EXPERT time limit in seconds. An EXPERT pass moves the round forward only if
    /// mStartTimeCounter is still below this value. Update also uses it to drive the countdown text
    /// and segments.
    /// </summary>
    public float _TimerTimeForExpert = 30.0f;
    /// <summary>
    /// Count of failed rounds in a row that drops mCurRound back to the start of the tier below, or
    /// to 1 from MEDIUM/EASY.
    /// </summary>
    public int _MaxRoundFails = 2;
    /// <summary>
    /// Wrong verify presses allowed in one round; the press that reaches this count fails the
    /// round.
    /// </summary>
    public int _MaxAttemptCount = 3;

    /// <summary>
    /// Seconds spent in the current round. It grows only while the timer widget is visible and the
    /// round is unfinished, so it stays 0 in tiers where the timer is hidden. InitEquationator
    /// resets it.
    /// </summary>
    public float mStartTimeCounter = 0.0f;
    /// <summary>
    /// Failed rounds in a row, saved under the CONTENT_RND_FAILS_ key; a pass resets it to 0.
    /// </summary>
    int mRoundsFailCount = 0;
    /// <summary>
    /// Wrong verify presses in the current round; OnRoundFinish resets it. Once above 0 it also
    /// changes how SelectedEquation resets field sprites.
    /// </summary>
    int mCurFails = 0;
    /// <summary>
    /// WaitForContent waits on this before it calls DisplayContent; only StartEquationatorTutorial
    /// sets it to true.
    /// </summary>
    bool mLoadedEqTutorial = false;
    /// <summary>
    /// Once set, Update stops the timer and SelectedEquation ignores input; OnEquationatorDone acts
    /// only when it is true.
    /// </summary>
    bool mRoundFinished = false;

    /// <summary>
    /// Set when the correct gizmo clip ends (OnSnEvent). OnEquationatorDone waits for it, for at
    /// most 2.5 seconds.
    /// </summary>
    bool mGameEndSoundFinished = false;

    /// <summary>
    /// EASY plays two rounds back to back; only a pass in the second one moves mCurRound forward.
    /// </summary>
    bool mSecondRoundStarted = false;
    bool mRoundHelp = false;
    
    bool mCamDefaultZoomIn = false;

    /// <summary>
    /// Result of the last non-tutorial round, read by OnEquationatorDone to decide whether to
    /// unlock the next level.
    /// </summary>
    bool mRoundPassed = false;

    /// <summary>
    /// Passes since the last MoveCamBackAndFront. Coins are given when it is 2 in EASY (both rounds
    /// passed) or 1 in the other tiers.
    /// </summary>
    int mPassedRoundCount = 0;

    /// <summary>
    /// Sprite names set on the "BG" child of an answer field to show its state: idle, selected,
    /// correct or wrong.
    /// </summary>
    string mSpriteBlank = "AniMPenguinsFigStandByState";
    string mSpriteSelect = "AniMPenguinsFigHighlight";
    string mSpriteCorrect = "AniMPenguinsFigCorrect";
    string mSpriteWrong = "AniMPenguinsFigIncorrect";

    /// <summary>
    /// OnRoundFinish checks this once per second and waits while it is true; OnPenguinMessageEnded
    /// or OnMastery clears it.
    /// </summary>
    bool bWaitForLock = false;

    /// <summary>
    /// Set by Escape in one Update and handled in the next. IsBackBtnEnabled also reads it, so the
    /// key cannot queue a second back action.
    /// </summary>
    bool mOnBackKeyPressed = false;

    KAWidget mDialer;
    KAWidget mVerifyBtn;

    KAWidget mOption1;
    KAWidget mOption2;
    KAWidget mOption3;
    KAWidget mOption4;

    KAWidget mBtnKnob;
    KAWidget mTimerRoot;
    /// <summary>
    /// One segment per tenth of the EXPERT time limit, found as AniTimeColor0 … AniTimeColor9;
    /// Update hides them as time runs out.
    /// </summary>
    KAWidget[] mTimerItems;
    int mTimerItemCount = 10;
    KAWidget mTxtTimerTime;

    /// <summary>
    /// Chosen questions, in the same order as the menu items and mEqAnswers: entry i describes the
    /// equation shown in menu item i.
    /// </summary>
    List<CmQuestionItem> mEquations = new List<CmQuestionItem>();
    /// <summary>
    /// For each question, _Index is the field that holds the blank (0 or 2 for an operand, 4 for
    /// the result) and _Answer is the text that field must show to be correct.
    /// </summary>
    List<EqAnswer> mEqAnswers = new List<EqAnswer>();

    /// <summary>
    /// Dial options in order TxtOption1..4; SelectedOption and DisplayAnswers index into this list.
    /// </summary>
    List<KAWidget> mAnswerFields = new List<KAWidget>();

    /// <summary>
    /// Number of equations asked for per round; GetQuestions may find fewer and then shrinks the
    /// menu to match.
    /// </summary>
    int mNumQuestions = 4;
    /// <summary>
    /// EASY only: index of the one equation that shows its correct result. DisplayContent picks it
    /// at random, or uses _TutSelectItemIdx in the tutorial.
    /// </summary>
    int mCorrectEquation = -1;

    /// <summary>
    /// -1 means no equation is selected. The EASY reset and a non-EASY verify both set it to -1,
    /// and SelectedOption does nothing while it is -1.
    /// </summary>
    int mSelectedEquation = 0;
    int mPrevSelectedEquation = 0;

    /// <summary>
    /// Set by isVerificationPassed to the first wrong equation and its blank field.
    /// ClearWrongAnswers uses them to select that field again.
    /// </summary>
    int mFirstWrongAnswer = -1;
    int mFirstWrongAnswerIndex = -1;

    /// <summary>
    /// Child names of the five fields, in the order GetSplitValues returns: left operand, operator,
    /// right operand, "=", result.
    /// </summary>
    string[] mEquationFields = { "Field1", "Field2", "Field3", "Field4","Field5"};

    bool mCanKnobRotate;
    Difficulty mEquationDifficulty = Difficulty.EASY;
    int mCurRound;

    /// <summary>
    /// Equation the tutorial works with: it is the correct EASY equation, the starting selection in
    /// non-EASY tutorials and the finger's target.
    /// </summary>
    public int _TutSelectItemIdx = 1;
    /// <summary>
    /// Delays in seconds: before wrong fields are cleared, before answers are shown on a fail, how
    /// long shown answers stay, before the next tutorial step, and before the EASY second round.
    /// </summary>
    float mWrongAnsClearingDelay = 2.0f;
    float mWrongAnsDelay = 1.0f;
    float mRightAnsDelay = 2.0f;
    float mTutProceedDelay = 2.0f;
    float mSecondRoundDelay = 0.2f;

    public EquationatorTutManager _TutorialManager = null;
    public KAWidget _AnimatedFinger = null;

    /// <summary>
    /// Set when the tutorial bundle is requested; Update polls it together with
    /// pIsTutorialBundleReady and starts the tutorial once.
    /// </summary>
    bool mWaitForTutBundle;
    /// <summary>
    /// Passed to StartEquationatorTutorial as isHelp so that a help request always shows the
    /// tutorial, even one already played.
    /// </summary>
    bool mIsHelpTutorial = false;

    /// <summary>
    /// True during MEDIUM and HARD tutorial steps where the finger drags across the dial; it is
    /// read from outside through pTutDialRotate.
    /// </summary>
    bool mTutDialRotate = false;

    KAWidget mBtnHelp;

    KAWidget mBtnBack;

    public Difficulty pEquationDifficulty
    {
        get
        {
            return mEquationDifficulty;
        }
    }

    public bool pTutDialRotate
    {
        get
        {
            return mTutDialRotate;
        }
    }

    protected override void Awake()
    {
		base.Awake();
    }

    /// <summary>
    /// Finds all widgets by name and loads the saved fail count (default 0) and round (default 1).
    /// The keys are built as user name + key + selected grade, the same way OnRoundFinish builds
    /// them when it saves.
    /// </summary>
    protected override void Start()
    {
		base.Start();
        mVerifyBtn = FindItem("BtnVerify");
        mDialer = FindItem("Dialer");
        mOption1 = FindItem("TxtOption1");
        mOption2 = FindItem("TxtOption2");
        mOption3 = FindItem("TxtOption3");
        mOption4 = FindItem("TxtOption4");

        // Insert order must match TxtOption1..4 so that a dial index i names option i+1.
        mAnswerFields.Add(mOption1);
        mAnswerFields.Add(mOption2);
        mAnswerFields.Add(mOption3);
        mAnswerFields.Add(mOption4);

        mTimerRoot = FindItem("Timer");
        mTxtTimerTime = FindItem("TxtTime");

        mTimerItems = new KAWidget[mTimerItemCount];
        for (int i = 0; i < mTimerItemCount; ++i)
        {
            mTimerItems[i] = FindItem("AniTimeColor" + i);
        }
        // The timer starts hidden; only EXPERT outside the tutorial, or the EXPERT tutorial steps,
        // show it.
        mTimerRoot.SetVisibility(false);

        mBtnKnob = FindItem("AniKnob");

        mBtnHelp = FindItem("BtnHelp");
        mBtnBack = FindItem("BtnBack");
        mRoundsFailCount = GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_RND_FAILS_" + GameSettings.pInstance.pGradeSelected, 0);
        mCurRound = GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_CUR_ROUND_" + GameSettings.pInstance.pGradeSelected, 1);
    }

    public Vector3 GetAnimFingerScreenPos()
    {
        return _AnimatedFinger.GetScreenPosition();
    }
    /// <summary>
    /// Builds the tutorial objects only the first time, then hooks this class's step, start and end
    /// handlers to the tutorial manager. If no object or manager is found, _TutorialManager stays
    /// null.
    /// </summary>
    public void InitializeEquaTutorial()
    {
        if (_TutorialManager == null)
        {
            GameObject go = GameSettings.pInstance.InitializeTutorialObject();
            if (go != null)
            {
                _TutorialManager = go.GetComponentInChildren<EquationatorTutManager>();

                UiAnimatedFinger animatedFinger = go.GetComponentInChildren<UiAnimatedFinger>();
                if (animatedFinger != null)
                {
                    // Any animated finger found replaces _AnimatedFinger; tutorial moves take
                    // their z position from it.
                    _AnimatedFinger = animatedFinger.FindItem("IndexFinger");
                }

                if (_TutorialManager != null)
                {
                    _TutorialManager._StepStartedEvent = OnTutStepStartEvent;
                    _TutorialManager._StepEndedEvent = OnTutStepEndEvent;
                    _TutorialManager._WaitEnd = OnTutEnd;
                    _TutorialManager._TutStartEvent = OnTutStart;
                }
            }
        }
    }

    /// <summary>
    /// Verify, help and back buttons. Verify first requires all blanks filled (non-EASY), then
    /// scores the round. A pass finishes the round; a wrong press counts an attempt, and at
    /// _MaxAttemptCount the round fails.
    /// </summary>
    public override void OnClick(KAWidget inWidget)
    {
        base.OnClick(inWidget);
        if (inWidget == mVerifyBtn)
        {
            if (isAllAnswered())
            {
                bool passed;

                // In the tutorial, the check still runs so the marks show, but the round always
                // counts as passed.
                if (BeaversManager.pInstance.pShowEquationatorTut)
                {
                    isVerificationPassed();
                    passed = true;
                }
                else
                {
                    passed = isVerificationPassed();
                    if (passed)
                    {
                        mBtnHelp.SetVisibility(false);
                    }
                }

                BeaversSoundManager.pInstance.PlaySndEqAnswered(passed);
                if (passed)
                {
                    StartCoroutine(OnRoundFinish(true));
                }
                else
                {
                    // With the default of 3, the first two wrong presses allow another try and the
                    // third fails the round.
                    mCurFails++;
                    BeaversSoundManager.pInstance.PlaySndEqGizmo(false, this.gameObject);
                    if (mCurFails >= _MaxAttemptCount)
                    {
                        StartCoroutine(OnRoundFinish(false));
                    }
                    else
                    {
                        // Verify stays disabled until the next step turns it back on. In EASY, a
                        // new SelectedEquation call does that; in other tiers, ClearWrongAnswers
                        // does it after its delay.
                        mVerifyBtn.SetState(KAUIState.DISABLED);
                        if (mEquationDifficulty != Difficulty.EASY)
                        {
                            StartCoroutine(ClearWrongAnswers());
                        }
                    }
                    UtDebug.LogError("try again");
                }
            }
        }
        else if (inWidget == mBtnHelp)
        {
            // Help restarts the current round as a help round. It also requests the tutorial
            // bundle, so Update starts the tutorial with isHelp set and it plays even if already
            // seen.
            mBtnHelp.SetState(KAUIState.DISABLED);
            BeginRound(mSecondRoundStarted, true);
            GameSettings.pInstance.LoadTutorialBundle();
            mWaitForTutBundle = true;
            mIsHelpTutorial = true;
        }
        else if (inWidget == mBtnBack)
        {         
           // Back hides this UI, resets the game manager and sounds, and loads the title screen.
           // Progress saved so far is kept.
           SetVisibility(false);
           BeaversManager.pInstance.SetPauseStatus(false);
           BeaversManager.pInstance.ResetParams();
           BeaversSoundManager.pInstance.StopAmbient();
           BeaversSoundManager.pInstance.StopSFX();
           BeaversSoundManager.pInstance.PlayAmbient(true, false);
		   GameSettings.pInstance.LoadTitleScreen();
        }
    }

    /// <summary>
    /// Runs only after a failed non-EASY verify outside the tutorial, so isVerificationPassed has
    /// set mFirstWrongAnswer to a valid index. After the delay it puts "?" back only in wrong
    /// fields, selects the first wrong one and turns verify back on.
    /// </summary>
    IEnumerator ClearWrongAnswers()
    {
        // The knob is locked while wrong answers are still on show.
        mCanKnobRotate = false;
        yield return new WaitForSeconds(mWrongAnsClearingDelay);
        mCanKnobRotate = true;
        
        List<KAWidget> equations = _EquationatorMenu.GetItems();
        // Loops over the menu item count, which must not be more than the number of mEqAnswers
        // entries.
        for (int i = 0; i < equations.Count; i++)
        {
            int index = mEqAnswers[i]._Index; ;
            KAWidget fieldWidget = equations[i].FindChildItem(mEquationFields[index]);

            if (fieldWidget.GetText() != mEqAnswers[i]._Answer)
            {
                fieldWidget.SetText("?");
            }
        }
        // isVerificationPassed left mSelectedEquation at -1; setting it here lets the dial write
        // into the first wrong field again.
        mSelectedEquation = mFirstWrongAnswer;
        SetItemSprite(equations[mFirstWrongAnswer].FindChildItem(mEquationFields[mFirstWrongAnswerIndex]), "BG", mSpriteSelect);

        mVerifyBtn.SetState(KAUIState.INTERACTIVE);
    }

    /// <summary>
    /// Called with the dial option index as a string, e.g. "1" for TxtOption2. It copies that
    /// option's text into the selected equation's blank field. It then lets isQuestionsAnswered
    /// move the selection to the next "?" field, or turns verify on when none are left.
    /// </summary>
    void SelectedOption(string inOptionIndex)
    {
        BeaversSoundManager.pInstance.PlaySndEqDialer();
        int dialNum = int.Parse(inOptionIndex);

        if (mSelectedEquation != -1)
        {
            List<KAWidget> equations = _EquationatorMenu.GetItems();
            int index = mEqAnswers[mSelectedEquation]._Index;
            KAWidget selectedFieldWidget = equations[mSelectedEquation].FindChildItem(mEquationFields[index]);
            selectedFieldWidget.SetText(mAnswerFields[dialNum].GetText());
        }

        // Example: filling equation 0 while equation 2 still shows "?" selects equation 2 and
        // leaves verify unchanged.
        if (isQuestionsAnswered())
        {
            BeaversSoundManager.pInstance.PlaySndEqVerify();
            mVerifyBtn.SetState(KAUIState.INTERACTIVE);            
          }
    }

    /// <summary>
    /// Ends a round. It locks verify and marks the round finished. Outside the tutorial it updates
    /// round progress, fail counters and the all-pass/all-fail counts, and saves them. It waits for
    /// any penguin-message lock, then continues to the next tutorial step, the EASY second round,
    /// or the zoom-out.
    /// </summary>
    IEnumerator OnRoundFinish(bool successfull)
    {
        UnityEngine.Debug.LogError("congratulations = " + successfull + " with " + mEquationDifficulty + " Round:" + mCurRound + " Time:" + mStartTimeCounter);

        mVerifyBtn.SetState(KAUIState.DISABLED);
        mRoundFinished = true;
        // Attempts are per round, so the next round starts with a full set.
        mCurFails = 0;
        if (!BeaversManager.pInstance.pShowEquationatorTut)
        {
            mRoundPassed = successfull;
            if (successfull)
            {
                bool success = true;
                mPassedRoundCount++;
                mRoundsFailCount = 0;
                // A pass in the first EASY round does not move mCurRound and sets success false,
                // so the all-pass count is not raised. Only the second round counts.
                if (mEquationDifficulty == Difficulty.EASY)
                {
                    if (mSecondRoundStarted)
                    {
                        mCurRound++;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else if (mEquationDifficulty == Difficulty.EXPERT)
                {
                    // A timed EXPERT pass moves forward one round. Mastery is written once, when
                    // the round goes past _ExpertDiffRoundStart + _MasteryLevelCount (54 with
                    // defaults) and the saved flag is not yet "1". Writing it also resets the
                    // timed-fail count and stores the grade label for a popup.
                    if (mStartTimeCounter < _TimerTimeForExpert)
                    {
                        mCurRound++;
                        if (mCurRound > _ExpertDiffRoundStart + _MasteryLevelCount
                            && GameSettings.pInstance.pPairData.GetStringValue(GameSettings.pInstance.GetUserName() + "CONTENT_MASTERY_" + GameSettings.pInstance.pGradeSelected, "0") != "1")
                        {
                            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_MASTERY_" + GameSettings.pInstance.pGradeSelected, "1");
                            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "TIMED_MODE_FAILS_" + GameSettings.pInstance.pGradeSelected, 0.ToString());
                            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "MASTERY_POPUP", GameSettings.pInstance._Grades[GameSettings.pInstance.pGradeSelected]._SkillDisplayLabel.GetLocalizedString());
                        }
                    }
                    else
                    {
                        // A pass over the time limit does not move mCurRound. The second such pass
                        // (count 2) sends the round back to _ExpertDiffRoundStart and resets the
                        // count. It then shows a penguin message with "%%" replaced by the mastery
                        // count and locks this UI until the message's callback runs.
                        int timedModeFails = (GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "TIMED_MODE_FAILS_" + GameSettings.pInstance.pGradeSelected, 0)) + 1;
                        GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "TIMED_MODE_FAILS_" + GameSettings.pInstance.pGradeSelected, timedModeFails.ToString());                 
                        if (timedModeFails > 1)
                        {
                            mCurRound = _ExpertDiffRoundStart;
                            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "TIMED_MODE_FAILS_" + GameSettings.pInstance.pGradeSelected, 0.ToString());
                            GameObject msgObject = GameObject.Instantiate(_PenguinMessage) as GameObject;

                            
                            UiPenguinMessage penguin = msgObject.GetComponent<UiPenguinMessage>();

                            penguin._Msg = penguin._Msg.Replace("%%", _MasteryLevelCount.ToString());
                            penguin.SetVisible(new UiPenguinMessage.OnMessageComplete(this.OnPenguinMessageEnded));


                            SetState(KAUIState.NOT_INTERACTIVE);
                            bWaitForLock = true;
                        }
                    }
                }
                else
                {
                    // MEDIUM and HARD passes move forward one round with no other condition.
                    mCurRound++;
                }

                int allPass = GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_PASS_" + GameSettings.pInstance.pGradeSelected, 0) + 1;
                if (success)
                {
                    GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_PASS_" + GameSettings.pInstance.pGradeSelected, allPass.ToString());
                }
            }
            else
            {
                // A failed round adds to the fail streak; reaching _MaxRoundFails drops one tier.
                // Example: HARD round 20 failed twice → 8 (MEDIUM start); EXPERT → 16; MEDIUM or
                // EASY → 1. Then the correct answers are shown and the all-fail count is raised,
                // except after a first-round EASY fail.
                bool bIsEquationatorDone = true;

                mRoundsFailCount++;
                if (mRoundsFailCount >= _MaxRoundFails)
                {
                    mRoundsFailCount = 0;
                    if (mEquationDifficulty == Difficulty.EXPERT)
                    {
                        mCurRound = _HardDiffRoundStart;
                    }
                    else if (mEquationDifficulty == Difficulty.HARD)
                    {
                        mCurRound = _MediumDiffRoundStart;
                    }
                    else if (mEquationDifficulty == Difficulty.MEDIUM || mEquationDifficulty == Difficulty.EASY)
                    {
                        mCurRound = 1;
                    }
                }

                // The player sees the wrong marks for mWrongAnsDelay, then the correct answers for
                // mRightAnsDelay, before the flow goes on.
                yield return new WaitForSeconds(mWrongAnsDelay);
                ShowAnswers();
                yield return new WaitForSeconds(mRightAnsDelay);
                mBtnHelp.SetVisibility(true);
                if (mEquationDifficulty == Difficulty.EASY && !mSecondRoundStarted)
                {
                    bIsEquationatorDone = false;
                }

                int failCount = GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_FAIL_" + GameSettings.pInstance.pGradeSelected, 0) + 1;
                if (bIsEquationatorDone)
                {
                    GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_ALL_FAIL_" + GameSettings.pInstance.pGradeSelected, failCount.ToString());
                }
            }

            // Saved under the same keys Start and ShowEquationatorMenu read, so the next round
            // picks its tier from the updated value.
            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_RND_FAILS_" + GameSettings.pInstance.pGradeSelected, mRoundsFailCount.ToString());
            GameSettings.pInstance.pPairData.SetValue(GameSettings.pInstance.GetUserName() + "CONTENT_CUR_ROUND_" + GameSettings.pInstance.pGradeSelected, mCurRound.ToString());
        }
        else
        {
            // Tutorial rounds never count as passed, so OnEquationatorDone does not unlock a level
            // for them.
            mRoundPassed = false;
        }

        // Loops until OnPenguinMessageEnded or OnMastery clears the lock; with no message shown,
        // it exits at once.
        while (bWaitForLock == true)
        {
            yield return new WaitForSeconds(1.0f);
        }

        if (BeaversManager.pInstance.pShowEquationatorTut)
        {
            yield return new WaitForSeconds(mTutProceedDelay);
            ProceedTutorial();
        }
        else
        {
            // After the first EASY round, pass or fail, a second EASY round starts. Any other
            // finish gives coins and zooms the camera out through MoveCamBackAndFront.
            if (mEquationDifficulty == Difficulty.EASY)
            {
                if (!mSecondRoundStarted)
                {
                    yield return new WaitForSeconds(mSecondRoundDelay);
                    BeginRound(true, false);
                }
                else
                {
                    MoveCamBackAndFront();
                }
            }
            else
            {
                MoveCamBackAndFront();
            }
            mBtnHelp.SetVisibility(true);
        }
    }


    /// <summary>
    /// Sound-event handler: only the END of the clip matching _EqGizmoCorrect by name marks the end
    /// sound as done.
    /// </summary>
    void OnSnEvent(SnEvent sndEvent)
    {
        if (sndEvent.mType == SnEventType.END)
        {
            if (sndEvent.mClip.name == BeaversSoundManager.pInstance._EqGizmoCorrect._Clip.name)
            {
                mGameEndSoundFinished = true;
            }
        }
    }

    void ProceedTutorial()
    {
        _TutorialManager.StartNextTutorial();        
    }
    /// <summary>
    /// Checks that no blank still shows "?" before scoring. The check applies only to non-EASY
    /// tiers outside the tutorial; in all other cases it returns true. Each blank found flashes its
    /// BG for mFlashTime and disables verify; UpdateWidgetFlash turns verify back on when the flash
    /// ends.
    /// </summary>
    bool isAllAnswered()
    {
		if (!BeaversManager.pInstance.pShowEquationatorTut && mEquationDifficulty != Difficulty.EASY)
		{
			List<KAWidget> equations = _EquationatorMenu.GetItems();
			bool answered = true;

			for (int i = 0; i < mEquations.Count; ++i)
			{
				int index = mEqAnswers[i]._Index;
				KAButton fieldWidget = equations[i].FindChildItem(mEquationFields[index]) as KAButton;
				if (fieldWidget.GetText() == "?")
				{
					answered = false;

					KAWidget fieldWidgetBG = fieldWidget.FindChildItem("BG");

					mWidgetsToFlash.Add(fieldWidgetBG);

					// Each blank found restarts the same flash window, so all found fields flash
					// together and start in the hidden phase.
					mFlashEndTime = Time.time + mFlashTime;
					mStartFlashing = true;
					mFlashStateHL = true;
					mFlashChangedTime = 0.0f;

					mVerifyBtn.SetState(KAUIState.DISABLED);
				}
			}

			return answered;
		}

		return true;

    }

    /// <summary>
    /// Flash timing in seconds: the flash lasts 0.8 and alpha toggles when more than 0.1 has built
    /// up since the last toggle.
    /// </summary>
    float mFlashTime = 0.8f;
    float mFlashInterval = 0.1f;
    bool mStartFlashing = false;
    bool mFlashStateHL = false;
    float mFlashEndTime = 0.0f;
    float mFlashChangedTime = 0.0f;

    List<KAWidget> mWidgetsToFlash = new List<KAWidget>();

    /// <summary>
    /// Called from Update while mStartFlashing is set. Before mFlashEndTime it flips background
    /// alpha between 0 and 1 for all listed widgets; after that it restores alpha 1, empties the
    /// list and turns verify back on.
    /// </summary>
    void UpdateWidgetFlash()
    {
        if (Time.time < mFlashEndTime)
        {
            mFlashChangedTime += Time.deltaTime;
            // Time builds up from deltaTime, so the toggle count depends on frame rate: at 60 fps
            // a toggle happens about every seventh frame, roughly seven times in 0.8 seconds.
            if (mFlashChangedTime > mFlashInterval)
            {
                mFlashChangedTime = 0.0f;
                foreach (KAWidget widget in mWidgetsToFlash)
                {
                    if (mFlashStateHL == true)
                    {
                        widget.pBackground.alpha = 0;
                    }
                    else
                    {
                        widget.pBackground.alpha = 1;
                    }
                }
                mFlashStateHL = !mFlashStateHL;
            }
        }
        else
        {
            mStartFlashing = false;
            foreach (KAWidget widget in mWidgetsToFlash)
            {
                widget.pBackground.alpha = 1;
            }
            mWidgetsToFlash.Clear();
            mVerifyBtn.SetState(KAUIState.INTERACTIVE);
        }
    }

    /// <summary>
    /// Scores the round and marks the result on screen. EASY passes only if the selected equation
    /// is the one chosen as correct. Other tiers compare each blank field's text with its stored
    /// answer and pass only if all match. The number correct sets the blender texture.
    /// </summary>
    bool isVerificationPassed()
    {
		List<KAWidget> equations = _EquationatorMenu.GetItems();
        for (int i = 0; i < equations.Count; i++)
        {
            equations[i].FindChildItem("AniWrongAnswer").SetVisibility(false);
            equations[i].FindChildItem("AniHighlight").SetVisibility(false);
        }

        // EASY verify becomes active only through SelectedEquation, so mSelectedEquation is a
        // valid index here.
        if (mEquationDifficulty == Difficulty.EASY)
        {
            if (mCorrectEquation == mSelectedEquation)
            {
                equations[mSelectedEquation].FindChildItem("AniRightAnswer").SetVisibility(true);
                if (!BeaversManager.pInstance.pShowEquationatorTut && mSecondRoundStarted)
                {
                    // A pass in the second EASY round outside the tutorial sets the blender
                    // texture to its full level of 4.
                    EquationatorManager.pInstance.SetBlenderTex(false, 4);
                }
                return true;
            }
            else
            {
                equations[mSelectedEquation].FindChildItem("AniWrongAnswer").SetVisibility(true);
            }
        }
        else
        {
            bool rightAnswer = true;
            int corrects = 0;
            mFirstWrongAnswer = -1;
            mFirstWrongAnswerIndex = -1;
            for (int i = 0; i < equations.Count; i++)
            {
                int index = mEqAnswers[i]._Index;

                if (equations[i].FindChildItem(mEquationFields[index]).GetText() != mEqAnswers[i]._Answer)
                {
                    rightAnswer = false;
                    if (BeaversManager.pInstance.pShowEquationatorTut == true)
                    {
                        // The tutorial resets wrong fields to the idle sprite and records no
                        // first-wrong index, so ClearWrongAnswers is never needed there.
                        SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteBlank);
                    }
                    else
                    {
                        if (mFirstWrongAnswer == -1)
                        {
                            mFirstWrongAnswer = i;
                            mFirstWrongAnswerIndex = index;
                        }
                        SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteWrong);
                    }                 
                }
                else
                {
                    SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteCorrect);
                    corrects++;
                    // A correct equation is disabled, so it keeps its answer during further
                    // attempts.
                    equations[i].SetState(KAUIState.DISABLED);
                }
                // Clears the selection so that no dial input lands in a field until
                // ClearWrongAnswers or SelectedEquation picks one again.
                mSelectedEquation = -1;
            }
            if (!BeaversManager.pInstance.pShowEquationatorTut)
            {
                // The number correct (0–4) is passed on, so the blender level shows partial
                // progress.
                EquationatorManager.pInstance.SetBlenderTex(false, corrects);
            }
            return rightAnswer;
        }
        return false;
    }

    /// <summary>
    /// Returns false at the first field still showing "?" and selects that equation as a side
    /// effect, so dial input moves in order through the blanks.
    /// </summary>
    bool isQuestionsAnswered()
    {
		List<KAWidget> equations = _EquationatorMenu.GetItems();

        for (int i = 0; i < mEquations.Count; ++i)
        {
            int index = mEqAnswers[i]._Index; ;
            KAWidget fieldWidget = equations[i].FindChildItem(mEquationFields[index]);

            if (fieldWidget.GetText() == "?")
            {
                SelectedEquation(i);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reveals the solution. EASY shows the right-answer mark on the correct equation; other tiers
    /// write the stored answer into each wrong field, give it the correct sprite outside the
    /// tutorial and fill the blender. The tutorial also calls this at its reveal steps.
    /// </summary>
    void ShowAnswers()
	{
		List<KAWidget> equations = _EquationatorMenu.GetItems();
        if (mEquationDifficulty == Difficulty.EASY)
        {
            equations[mCorrectEquation].FindChildItem("AniRightAnswer").SetVisibility(true);
            if (mSecondRoundStarted)
            {
                EquationatorManager.pInstance.SetBlenderTex(false, 4);
            }
        }
        else
        {
			for (int i = 0; i < equations.Count; ++i)
			{
                int index = mEqAnswers[i]._Index; ;
                KAWidget fieldWidget = equations[i].FindChildItem(mEquationFields[index]);

                if (fieldWidget.GetText() != mEqAnswers[i]._Answer)
                {
                    if (!BeaversManager.pInstance.pShowEquationatorTut)
                    {
                        SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteCorrect);
                    }
                    fieldWidget.SetText(mEqAnswers[i]._Answer);
                }
            }

            if (!BeaversManager.pInstance.pShowEquationatorTut)
            {
                EquationatorManager.pInstance.SetBlenderTex(false, 4);
            }       
        }
    }

    /// <summary>
    /// Per frame, in this order: start the tutorial once the bundle is ready, handle the back key,
    /// run the blank-field flash, and advance the EXPERT timer.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (mWaitForTutBundle && GameSettings.pInstance.pIsTutorialBundleReady)
        {
            mWaitForTutBundle = false;
            StartCoroutine(StartEquationatorTutorial(mEquationDifficulty, mIsHelpTutorial));
            // Reset right after use, so a later normal start is not treated as a help request.
            mIsHelpTutorial = false;
        }        

        // Escape is read only on Android and in the editor. The first Update sets the flag and the
        // next one performs the back click.
        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (mOnBackKeyPressed == true)
            {
                OnBackBtnClick();
            }

            if (Input.GetKeyUp(KeyCode.Escape) == true && IsBackBtnEnabled() == true)
            {
                mOnBackKeyPressed = true;
            }
        }

        if (mStartFlashing)
        {
            UpdateWidgetFlash();
        }

		// Worked example with a 30-second limit after 12 seconds: p = 40 used → 60 left. Segments
		// with i*10 < 60 stay visible (i = 0..5, six of ten). The text shows ceil(18) = 18; after
		// the limit it stays at 0.
		if (!mRoundFinished && mTimerRoot.GetVisibility() == true)
		{
			mStartTimeCounter += Time.deltaTime;
			if (mEquationDifficulty == Difficulty.EXPERT)
			{
				float p = (mStartTimeCounter / _TimerTimeForExpert) * 100.0f;
			
				p = 100.0f - p;

                int remainingTime = Mathf.CeilToInt(_TimerTimeForExpert - mStartTimeCounter);
                if (remainingTime < 0)
                {
                    remainingTime = 0;
                }

                mTxtTimerTime.SetText((remainingTime % 60).ToString());
			
				for (int i = 0; i < mTimerItemCount; ++i)
				{
					if (((float)i / (float)mTimerItemCount) * 100 < p)
					{
						mTimerItems[i].SetVisibility(true);
					}
					else
					{
						mTimerItems[i].SetVisibility(false);
					}
				}
			}
		}
    }

    /// <summary>
    /// Returns the EXPERT timer display to its full state, e.g. "30" with all ten segments showing,
    /// before a round starts.
    /// </summary>
    void ResetTimer()
    {
        mTxtTimerTime.SetText(((int)_TimerTimeForExpert).ToString());
        for (int i = 0; i < mTimerItemCount; ++i)
        {
            mTimerItems[i].SetVisibility(true);
        }
    }

    /// <summary>
    /// Clears the flag first, so the back action runs only once per key press.
    /// </summary>
    void OnBackBtnClick()
    {
       	mOnBackKeyPressed = false;
		OnClick(mBtnBack);
    }

    /// <summary>
    /// The back key works only when no level is loading and this UI and its back button are active,
    /// visible and interactive. No exclusive UI may be open and no earlier press may still be
    /// pending.
    /// </summary>
    bool IsBackBtnEnabled()
    {
        if (Application.isLoadingLevel == false &&
            gameObject.activeSelf == true &&
            enabled == true &&
            GetVisibility() == true &&
            GetState() == KAUIState.INTERACTIVE &&
            mBtnBack.GetState() == KAUIState.INTERACTIVE &&
            mBtnBack.GetVisibility() == true &&
            _GlobalExclusiveUI == null &&
            mOnBackKeyPressed == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills the board for a new round. It reloads the question lists and chooses the correct
    /// equation for EASY. It sets verify, resets widget states, writes the equations and dial
    /// labels, and finally shows the UI with its menu.
    /// </summary>
    void DisplayContent()
    {
        mEquations.Clear();
        mEqAnswers.Clear();
		GetQuestions();
		
		if (BeaversManager.pInstance.pShowEquationatorTut)
		{
		    mCorrectEquation = _TutSelectItemIdx; 
		    mVerifyBtn.SetState(KAUIState.DISABLED); 
		}
		else
		{
            // Range(int, int) excludes the upper bound, so the index is 0..count-1 and always
            // names a loaded equation.
            mCorrectEquation = UnityEngine.Random.Range(0, mEquations.Count);
            
            ShowEquationatorHelpBtn(true);
            if (mEquationDifficulty != Difficulty.EASY)
            {
                // Non-EASY verify starts active; pressing it with blanks left goes through the
                // flash path in isAllAnswered and does not count as an attempt.
                mVerifyBtn.SetState(KAUIState.INTERACTIVE);
            }
            else
            {
                mVerifyBtn.SetState(KAUIState.DISABLED);
            }
		}
        
		ResetEquationatorUI();
		
        DisplayQuestions();        
        DisplayAnswers();
		EnableEquationsUI(true, true);
		
		if (!BeaversManager.pInstance.pShowEquationatorTut)
		{
            // Outside the tutorial the knob is free once content is shown; in the tutorial it
            // stays locked.
            mCanKnobRotate = true;
		}

        
    }

    /// <summary>
    /// Picks questions from the content list in its order until mNumQuestions are found or the list
    /// runs out. For each it decides which field is blank and what that field must show. MEDIUM
    /// skips questions whose answer repeats, and HARD/EXPERT skip ones whose blanked operand value
    /// repeats, so no two dial options match.
    /// </summary>
    void GetQuestions()
    {
        CmMCContent content = ContentLoader.pInstance.GetContent();

        List<CmQuestionItem> loadedEquations = new List<CmQuestionItem>();
        List<string> list = new List<string>();
        foreach (CmQuestionItem item in content.pQuestionList)
        {
            loadedEquations.Add(item);
        }

        while (mEquations.Count < mNumQuestions && loadedEquations.Count != 0)
        {
            bool addQuestion = false;
            int line = 0;
            string equAnswer = string.Empty;

            CmQuestionItem equation = loadedEquations[0];
            loadedEquations.Remove(loadedEquations[0]);

            if (mEquationDifficulty == Difficulty.EASY)
            {
                // Field 4 is the result; EASY and MEDIUM always hide the result.
                line = 4;
                equAnswer = getCorrectAnswer(equation);
                addQuestion = true;
            }
            else if (mEquationDifficulty == Difficulty.MEDIUM)
            {
                string answer = getCorrectAnswer(equation);
                if (list.Contains(answer) == false)
                {
                    list.Add(answer);
                    line = 4;
                    equAnswer = answer;
                    addQuestion = true;
                }
                else
                {
                    UtDebug.LogError("duplicate in Medium " + answer);
                }
            }
            else if (mEquationDifficulty == Difficulty.HARD || mEquationDifficulty == Difficulty.EXPERT)
            {
                // Range(0, 2) returns 0 or 1, so the blank is the left or right operand with equal
                // odds.
                int rand = UnityEngine.Random.Range(0, 2);
                if (rand == 0)
                {
                    line = 0;//LHS
                }
                else
                {
                    line = 2;// RHS 
                }
                string[] splitValues = GetSplitValues(equation.pDisplayArea.pText[0]);
                Char eqSymb = splitValues[1][0];
                Char mul = '\u00d7';
                Char div = '\u00f7';
                bool skipQuestion = false;
				
				// When a product or quotient is 0, the blank is forced onto the zero operand,
				// because with a 0 result the other operand can be any number. Example: "0 × 7"
				// forces field 0 with answer "0". If both operands are 0, the question is skipped.
				if(int.Parse(getCorrectAnswer(equation)) == 0)
				{
                    if(eqSymb == mul || eqSymb == div)
					{
						if(int.Parse(splitValues[0]) == 0)
						{
							line = 0;
						}
						else if(int.Parse(splitValues[2]) == 0)
						{
							line = 2;
						}
                    
						if(int.Parse(splitValues[0]) == 0 && int.Parse(splitValues[2]) == 0)
						{
							skipQuestion = true;
						}
					}
				}
				
				string cur = splitValues[line];
                if (skipQuestion == false && list.Contains(cur) == false)
                {
                    list.Add(cur);
                    equAnswer = cur;
                    addQuestion = true;
                }
                else
                {
                    UtDebug.LogError("duplicate in Hard " + cur);
                }
            }

            // Both lists grow together, so entry i of mEqAnswers always belongs to entry i of
            // mEquations.
            if (addQuestion)
            {
                EqAnswer equationAnswer = new EqAnswer(line, equAnswer);
                mEqAnswers.Add(equationAnswer);
                mEquations.Add(equation);
            }
        }

        // With fewer unique questions than asked for, the menu is rebuilt with only as many items
        // as were found, so loops over the menu items stay within the lists.
        if (mEquations.Count < mNumQuestions)
        {
            UtDebug.LogError("Failed to Load unique questions");
            _EquationatorMenu.PopulateEquationatorItems(mEquations.Count);
        }
    }

    /// <summary>
    /// Returns the first text of the first answer flagged correct; with none flagged it returns an
    /// empty string.
    /// </summary>
    public string getCorrectAnswer(CmQuestionItem question)
    {
        for (int i = 0; i < question.pAnswerList.Count; i++)
        {
            if (question.pAnswerList[i].pbCorrect)
            {
                return question.pAnswerList[i].pText[0];
            }
        }

        UtDebug.Log("there is no answer for this question");
        return string.Empty;
    }

    void SetItemVisibility(KAWidget widget, string itemName, bool visibility)
    {
        widget.FindChildItem(itemName).SetVisibility(visibility);
    }

    void SetItemSprite(KAWidget widget, string itemName, string spriteName)
    {
        widget.FindChildItem(itemName).SetSprite(spriteName);
    }

    /// <summary>
    /// Handles a tap on an equation, or the automatic move from isQuestionsAnswered. It does
    /// nothing after the round ends. EASY highlights only the chosen item and turns verify on.
    /// Other tiers give the chosen blank the select sprite and reset others to idle.
    /// </summary>
    public void SelectedEquation(int index)
    {
        if (mRoundFinished)
        {
            return;
        }

        mPrevSelectedEquation = mSelectedEquation;
        mSelectedEquation = index;

        if (mEquationDifficulty == Difficulty.EASY)
        {
            BeaversSoundManager.pInstance.PlaySndEqVerify();
            mVerifyBtn.SetState(KAUIState.INTERACTIVE);            
        }

        List<KAWidget> equations = _EquationatorMenu.GetItems();

        equations[mSelectedEquation].FindChildItem("AniWrongAnswer").SetVisibility(false);
        equations[mSelectedEquation].FindChildItem("AniRightAnswer").SetVisibility(false);

        for (int i = 0; i < equations.Count; i++)
        {
            if (mEquationDifficulty == Difficulty.EASY)
            {
                if (i == mSelectedEquation)
                {
                    SetItemVisibility(equations[i], "AniHighlight", true);
                }
                else
                {
                    SetItemVisibility(equations[i], "AniHighlight", false);
                }
            }
            else
            {
                if (mSelectedEquation == i)
                {
                    SetItemSprite(equations[i].FindChildItem(mEquationFields[mEqAnswers[i]._Index]), "BG", mSpriteSelect);
                }
                else
                {          
                    index = mEqAnswers[i]._Index; ;
                    // After a failed attempt only the previously selected field is reset to idle,
                    // so the correct and wrong sprites from verification stay on the others.
                    if (mCurFails > 0)
                    {
                        UtDebug.Log("prev = " + mPrevSelectedEquation);
                        if (mPrevSelectedEquation == i)
                        {
                            SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteBlank);
                        }
                    }
                    else
                    {
                        SetItemSprite(equations[i].FindChildItem(mEquationFields[index]), "BG", mSpriteBlank);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears right/wrong/highlight marks, turns items back on and hides all field backgrounds. For
    /// non-EASY it shows the select background on one blank: equation 0, or equation 1 in
    /// HARD/EXPERT tutorials. It then sets the starting selection, the dial visibility and the knob
    /// state for the tier.
    /// </summary>
    void ResetEquationatorUI()
    {    
		List<KAWidget> equations = _EquationatorMenu.GetItems();

        for (int i = 0; i < equations.Count; i++)
        {
            equations[i].FindChildItem("AniWrongAnswer").SetVisibility(false);
            equations[i].FindChildItem("AniHighlight").SetVisibility(false);
            equations[i].FindChildItem("AniRightAnswer").SetVisibility(false);
    
            equations[i].SetState(KAUIState.INTERACTIVE);

            for (int j = 0; j < mEquationFields.Length; j++)
            {
                KAWidget fieldWidgetBG = equations[i].FindChildItem(mEquationFields[j]).FindChildItem("BG");
                if (fieldWidgetBG != null)
                {
                    fieldWidgetBG.SetVisibility(false);
                }

                if (mEquationDifficulty == Difficulty.MEDIUM || mEquationDifficulty == Difficulty.HARD || mEquationDifficulty == Difficulty.EXPERT)
                {
                    int onlyEqForTut = 0;
                    if (BeaversManager.pInstance.pShowEquationatorTut)
                    {
                        if (mEquationDifficulty == Difficulty.HARD || mEquationDifficulty == Difficulty.EXPERT)
                        {
                            // In HARD/EXPERT tutorials, only equation 1's blank gets the select
                            // background at the start.
                            onlyEqForTut = 1;
                        }
                    }

                    if (i == onlyEqForTut && j == mEqAnswers[i]._Index)
                    {
                        SetItemSprite(equations[i].FindChildItem(mEquationFields[mEqAnswers[i]._Index]), "BG", mSpriteSelect);
                        if (fieldWidgetBG != null)
                        {
                            fieldWidgetBG.SetVisibility(true);
                        }
                    }
                }
            }
        }

		bool menuVisible = true;
		if (mEquationDifficulty == Difficulty.EASY)
		{
            mSelectedEquation = -1;
			menuVisible = false;

            // The blender is reset only in the first EASY round, so the level InitEquationator
            // sets for the second round stays in place.
            if (!mSecondRoundStarted)
            {
                EquationatorManager.pInstance.SetBlenderTex(true, 0); 
            }
		}
        else
        {
            if (BeaversManager.pInstance.pShowEquationatorTut)
            {
                mSelectedEquation = _TutSelectItemIdx;
            }
            else
            {
                mSelectedEquation = 0;
            }

            EquationatorManager.pInstance.SetBlenderTex(true, 0); 
        }
		
		// EASY hides the dial options and locks the knob; other tiers show them and unlock it.
		foreach (KAWidget widget in mAnswerFields)
        {
            widget.SetVisibility(menuVisible);
        }

		if(menuVisible)
		{
            mBtnKnob.SetState(KAUIState.INTERACTIVE);
		}
		else
		{
            mBtnKnob.SetState(KAUIState.DISABLED);
		}
    }
    
    /// <summary>
    /// Writes the split equation text into the five fields of each menu item. In EASY the result
    /// "?" becomes the correct answer for mCorrectEquation and a wrong option for the others. In
    /// HARD/EXPERT the result shows the correct answer and the blank operand shows "?". In MEDIUM
    /// the result stays "?".
    /// </summary>
    void DisplayQuestions()
    {
		List<KAWidget> equations = _EquationatorMenu.GetItems();
	
        for (int i = 0; i < equations.Count; i++)
        {
            string[] splitValues = GetSplitValues(mEquations[i].pDisplayArea.pText[0]);
            for (int j = 0; j < mEquationFields.Length; j++)
            {
                equations[i].FindChildItem(mEquationFields[j]).SetText(splitValues[j]);
                
                if (mEquationDifficulty == Difficulty.EASY)
                {
                    if (splitValues[j] == "?")
                    {
                        for (int k = 0; k < mEquations[i].pAnswerList.Count; k++)
                        {
                            if (mCorrectEquation == i)
                            {
                                if (mEquations[i].pAnswerList[k].pbCorrect)
                                {
                                    equations[i].FindChildItem(mEquationFields[j]).SetText(mEquations[i].pAnswerList[k].pText[0]);
                                }
                            }
                            else
                            {
                                // The loop goes on after a match, so with several wrong answers
                                // the last one in the list is shown.
                                if (mEquations[i].pAnswerList[k].pbCorrect == false)
                                {
                                    equations[i].FindChildItem(mEquationFields[j]).SetText(mEquations[i].pAnswerList[k].pText[0]);
                                }
                            }
                        }
                    }
                }
                else if (mEquationDifficulty == Difficulty.HARD || mEquationDifficulty == Difficulty.EXPERT)
                {
                    if (splitValues[j] == "?")
                    {
                        for (int k = 0; k < mEquations[i].pAnswerList.Count; k++)
                        {
                            if (mEquations[i].pAnswerList[k].pbCorrect)
                            {
                                equations[i].FindChildItem(mEquationFields[j]).SetText(mEquations[i].pAnswerList[k].pText[0]);
                            }
                        }
                    }
                    
                    int index = mEqAnswers[i]._Index; ;
                    if (j == index)
                    {
                        equations[i].FindChildItem(mEquationFields[j]).SetText("?");
                    }
                }

                // Non-EASY tiers show the background on the blank field only; ResetEquationatorUI
                // hid all the others.
                if (mEquationDifficulty == Difficulty.MEDIUM || mEquationDifficulty == Difficulty.HARD || mEquationDifficulty == Difficulty.EXPERT)
                {
                    int index = mEqAnswers[i]._Index; ;
                    if (j == index)
                    {
                        equations[i].FindChildItem(mEquationFields[j]).FindChildItem("BG").SetVisibility(true);   
                    }
                }
            }
			
			equations[i].SetVisibility(true);
        }
    }

    /// <summary>
    /// Writes each stored answer onto a dial option. Outside the tutorial the values are sorted
    /// ascending and written from the last option back. Example: answers 7, 2, 9, 4 give Option1=9,
    /// Option2=7, Option3=4, Option4=2. In the tutorial, option i shows equation i's answer, so
    /// option 2 holds the answer for equation 1.
    /// </summary>
    void DisplayAnswers()
    {
        List<int> itemIndex = new List<int>();
        List<int> equationAnswers = new List<int>();
        for (int i = 0; i < mEquations.Count; i++)
        {         
            itemIndex.Add(i);
            // int.Parse expects each answer to be whole-number text; EASY answers go through it
            // too.
            equationAnswers.Add(int.Parse(mEqAnswers[i]._Answer));
        }

        if (!BeaversManager.pInstance.pShowEquationatorTut)
        {
            equationAnswers.Sort();
            itemIndex.Reverse();
        }

        for (int i = 0; i < mEquations.Count; i++)
        {
            int index = itemIndex[i];
            // With fewer than four equations, the options past the count keep their old text.
            mAnswerFields[index].SetText(equationAnswers[i].ToString());
        }
    }

    /// <summary>
    /// Splits equation text into the five field values. The operand tokens come from splitting on
    /// the operators, "=" and spaces; the operator is the last operator char found. Example: "12 +
    /// 5 =" gives {"12", "+", "5", "=", "?"}. The result field is always "?", whatever the text
    /// says.
    /// </summary>
    public string[] GetSplitValues(string equation)
    {
        string[] chars = new string[5];
        string[] splitWords = equation.Split(new char[] { '+', '-', '\u00d7', '\u00f7', '=', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < equation.Length; i++)
        {
            char newChar = equation[i];
            if (newChar == '+' || newChar == '-' || newChar == '\u00d7' || newChar == '\u00f7')
            {
                chars[1] = newChar.ToString();
            }
        }
        chars[3] = "=";
        chars[0] = splitWords[0];
        chars[2] = splitWords[1];
        chars[4] = "?";

        return chars;
    }

    /// <summary>
    /// Resets per-round state before content is shown: flags, the timer counter and the knob. A
    /// normal second EASY round starts the blender at level 2.
    /// </summary>
    public void InitEquationator(bool isSecondRound, bool isHelpRound)
    {
        mCanKnobRotate = false;
        mRoundHelp = isHelpRound;
        mRoundFinished = false;
        mStartTimeCounter = 0.0f;
        mLoadedEqTutorial = false;
        mSecondRoundStarted = isSecondRound;
        mBtnKnob.gameObject.transform.GetComponent<KnobDrag>().ResetKnob(isHelpRound);

        if (isSecondRound && !isHelpRound)
        {
            EquationatorManager.pInstance.SetBlenderTex(false, 2);
        }
    }

    /// <summary>
    /// The knob never turns in EASY; in other tiers it follows mCanKnobRotate, which is off during
    /// the wrong-answer delay and in the tutorial.
    /// </summary>
    public bool CanKnobRotate()
    {
        if (mEquationDifficulty == Difficulty.EASY)
        {
            return false;
        }
        return mCanKnobRotate;
    }

    /// <summary>
    /// Snaps the camera to the zoom-in marker only once until OnEquationatorDone clears
    /// mCamDefaultZoomIn, so the second EASY round does not jump the camera again.
    /// </summary>
    public void ShowEquationator()
    {
        if (!mCamDefaultZoomIn)
        {
            mCamDefaultZoomIn = true;
            EquationatorManager.pInstance._EqCamera.transform.position = EquationatorManager.pInstance._EqCamera._ZoomInMarker.position;
            EquationatorManager.pInstance._EqCamera.transform.rotation = EquationatorManager.pInstance._EqCamera._ZoomInMarker.rotation;
        }
        ShowEquationatorMenu(true);
    }

    /// <summary>
    /// Finishes a set of rounds: gives coins when the pass count fits the tier, resets it, plays
    /// the gizmo end sound and hides the UI before zooming out.
    /// </summary>
    void MoveCamBackAndFront()
    {
        if (mEquationDifficulty == Difficulty.EASY)
        {
            if (mPassedRoundCount == 2)
            {
                GameSettings.pInstance.AddJSCoins(GameSettings.pInstance._JSCoinsForEquRoundSuccess);
            }
        }
        else if (mPassedRoundCount == 1)
        {
            GameSettings.pInstance.AddJSCoins(GameSettings.pInstance._JSCoinsForEquRoundSuccess);
        }

        mPassedRoundCount = 0;

        mGameEndSoundFinished = false;
        BeaversSoundManager.pInstance.PlaySndEqGizmo(true, this.gameObject);
        EnableEquationsUI(false, false);

        EquationatorManager.pInstance._EqCamera.ZoomToEquationator(false);
    }

    /// <summary>
    /// Rebuilds the menu with mNumQuestions items, reloads the saved round and picks the tier.
    /// Examples: round 8 → MEDIUM, 23 → HARD, 24 → EXPERT. It then requests the tutorial bundle so
    /// that Update starts the tutorial step that WaitForContent is waiting on.
    /// </summary>
    public void ShowEquationatorMenu(bool inShow)
    {
        _EquationatorMenu.PopulateEquationatorItems(mNumQuestions);

        mCurRound = GameSettings.pInstance.pPairData.GetIntValue(GameSettings.pInstance.GetUserName() + "CONTENT_CUR_ROUND_" + GameSettings.pInstance.pGradeSelected, 1);
        mTimerRoot.SetVisibility(false);

        if (mCurRound < _MediumDiffRoundStart)
        {
            mEquationDifficulty = Difficulty.EASY;
        }
        else if (mCurRound < _HardDiffRoundStart)
        {
            mEquationDifficulty = Difficulty.MEDIUM;
        }
        else if (mCurRound < _ExpertDiffRoundStart)
        {
            mEquationDifficulty = Difficulty.HARD;
        }
        else
        {
            mEquationDifficulty = Difficulty.EXPERT;
        }

        UtDebug.Log("Round Number = " + mCurRound);

        GameSettings.pInstance.LoadTutorialBundle();
        mWaitForTutBundle = true;
        mIsHelpTutorial = mRoundHelp;
    }

    /// <summary>
    /// Shows or hides help and back together. Hiding also re-enables a help button left disabled by
    /// a help click, so it works the next time it appears.
    /// </summary>
    public void ShowEquationatorHelpBtn(bool show)
    {
        mBtnHelp.SetVisibility(show);
        mBtnBack.SetVisibility(show);
        if (show == false && mBtnHelp.GetState() == KAUIState.DISABLED)
        {
            mBtnHelp.SetState(KAUIState.INTERACTIVE);
        }
    }

    /// <summary>
    /// EASY leaves the dial options alone because ResetEquationatorUI has already hidden them.
    /// </summary>
    void EnableEquationsUI(bool inShow, bool inShowMenu)
    {
        SetVisibility(inShow);
        _EquationatorMenu.SetVisibility(inShowMenu);
		
        if (mEquationDifficulty != Difficulty.EASY)
        {
            mOption1.SetVisibility(inShowMenu);
            mOption2.SetVisibility(inShowMenu);
            mOption3.SetVisibility(inShowMenu);
            mOption4.SetVisibility(inShowMenu);
        }    
    }

    public void OnZoomIn()
    {
    }

    public void OnZoomOut()
    {    
        // Started by name, so a name-based StopCoroutine could cancel it.
        StartCoroutine("OnEquationatorDone");
    }

    /// <summary>
    /// Places the verify button and dialer on the screen projection of their 3D objects, and puts
    /// the menu at the monitor's x/y while keeping its own z. Each widget is detached while moved
    /// and then re-attached to its old parent.
    /// </summary>
    void AlignUIPositions()
    {
        Vector3 screenPos = EquationatorManager.pInstance._EqCamera.camera.WorldToScreenPoint(EquationatorManager.pInstance._ObjVerify.transform.position);

        Transform parent = mVerifyBtn.gameObject.transform.parent;
        mVerifyBtn.gameObject.transform.parent = null;
        mVerifyBtn.SetToScreenPosition(screenPos);
        mVerifyBtn.gameObject.transform.parent = parent;

        screenPos = EquationatorManager.pInstance._EqCamera.camera.WorldToScreenPoint(EquationatorManager.pInstance._ObjKnob.transform.position);
        parent = mDialer.gameObject.transform.parent;
        mDialer.gameObject.transform.parent = null;
        mDialer.SetToScreenPosition(screenPos);
        mDialer.gameObject.transform.parent = parent;

        Transform menuParent = _EquationatorMenu.transform.parent;
        _EquationatorMenu.transform.parent = null;
        Vector3 newPos = EquationatorManager.pInstance._ObjMonitor.transform.position;
        _EquationatorMenu.transform.position = new Vector3(newPos.x, newPos.y, _EquationatorMenu.transform.position.z);
        _EquationatorMenu.transform.parent = menuParent;

    }

    /// <summary>
    /// Starts a round: hides help/back, locks verify and resets content loading. It switches and
    /// aligns the camera UI, shows the UI without the menu, and hands over to WaitForContent. A
    /// help round also resets the blender.
    /// </summary>
    public void BeginRound(bool isSecondRound, bool isHelpRound)
    {
       
         ShowEquationatorHelpBtn(false);        
         mVerifyBtn.SetState(KAUIState.DISABLED);
         if (isHelpRound == true)
         {
             EquationatorManager.pInstance.SetBlenderTex(true, 0);
         }
        
        ContentLoader.pInstance.Initialize();
        EquationatorManager.pInstance._EqCamera.SwitchToEquationatorCam(true);
        AlignUIPositions();
        EnableEquationsUI(true, false);
        StartCoroutine(WaitForContent(isSecondRound, isHelpRound));
        mTimerRoot.SetVisibility(false);
        ResetTimer();
    }

    /// <summary>
    /// Shows loading gears while it waits for content and then for the tutorial flag. Between those
    /// waits, InitEquationator and ShowEquationator start the tutorial request. It waits one more
    /// frame before DisplayContent.
    /// </summary>
    IEnumerator WaitForContent(bool isSecondRound, bool isHelpRound)
    {
        GameSettings.pInstance.ShowLoadingGears(true);
        while (!ContentLoader.pInstance._ContentReady)
        {
            yield return 0;
        }
        InitEquationator(isSecondRound, isHelpRound);
        ShowEquationator();
        while (!mLoadedEqTutorial)
        {
            yield return 0;
        }
        yield return new WaitForEndOfFrame();
        DisplayContent();
        GameSettings.pInstance.ShowLoadingGears(false);
    }

    /// <summary>
    /// Runs after the zoom-out and only for a finished round. It waits up to 2.5 seconds for the
    /// end sound, then resets camera, knob and blender state, and unlocks the next level after a
    /// pass.
    /// </summary>
    public IEnumerator OnEquationatorDone()
    {
		 if(mRoundFinished)
		{
            float timePassed = 0.0f;
            while (!mGameEndSoundFinished)
            {
                if (timePassed > 2.5f)
                {
                    mGameEndSoundFinished = true;
                }
                timePassed += Time.deltaTime;

                yield return 0;
            }
            mGameEndSoundFinished = false;

            EquationatorManager.pInstance.StopRandomAnim();
            EquationatorManager.pInstance._EqCamera.SwitchToEquationatorCam(false);
            mCamDefaultZoomIn = false;
            mCanKnobRotate = false;
            EquationatorManager.pInstance.SetBlenderTex(true, 0);

            if (mRoundPassed)
            {
                GameSettings.pInstance.UnlockNextLevel();
            }
		}
    }

    /// <summary>
    /// Loads tutorial data for the tier, then decides whether to show it. Help always shows it from
    /// step 0; otherwise it shows only if not yet played. When skipped, the manager instance is
    /// deleted and EXPERT shows its timer. mLoadedEqTutorial is set in every case, so
    /// WaitForContent goes on.
    /// </summary>
    public IEnumerator StartEquationatorTutorial(Difficulty inDifficulty, bool isHelp)
    {
        InitializeEquaTutorial();
        yield return StartCoroutine(_TutorialManager.SetTutorialDataForDifficulty(inDifficulty));
        
        if (BeaversManager.pInstance != null)
        {
            if (isHelp)
            {
                BeaversManager.pInstance.pShowEquationatorTut = true;
                _TutorialManager.ShowTutorial(0, true);
                ShowEquationatorHelpBtn(false);
            }
            else
            {
                BeaversManager.pInstance.pShowEquationatorTut = !_TutorialManager.TutorialPlayed();
                UnityEngine.Debug.Log("Tutorial Completed Is: " + _TutorialManager.TutorialPlayed());
                if (BeaversManager.pInstance.pShowEquationatorTut)
                {
                    mBtnKnob.gameObject.transform.GetComponent<KnobDrag>().ResetKnob(false);
                    _TutorialManager.ShowTutorial();
                    ShowEquationatorHelpBtn(false);
                }
                else
                {
                    _TutorialManager.DeleteInstance();
                    if (mEquationDifficulty == Difficulty.EXPERT)
                    {
                        mTimerRoot.SetVisibility(true);
                    }
                }
            }
        }

        mLoadedEqTutorial = true;
        yield return 0;
    }

    /// <summary>
    /// Voice-over is muted while the tutorial plays.
    /// </summary>
    void OnTutStart()
    {
        UtDebug.Log(" Tutorial STARTED ");
        SnChannel.MutePool("VO_Pool", true);
    }

    /// <summary>
    /// Hands control back to the player, restores voice-over to match the music setting, clears the
    /// tutorial flag and starts a fresh normal round. A skipped tutorial has its skip flag reset
    /// first.
    /// </summary>
    void OnTutEnd()
    {
        UtDebug.Log(" Tutorial ENDED ");
        SetState(KAUIState.INTERACTIVE);
        _EquationatorMenu.SetState(KAUIState.INTERACTIVE);
        SnChannel.MutePool("VO_Pool", !GameSettings.pInstance.pIsMusicOn);
        BeaversManager.pInstance.pShowEquationatorTut = false;
        if (_TutorialManager.pIsTutorialSkipped)
        {
            _TutorialManager.pIsTutorialSkipped = false;
            BeginRound(mSecondRoundStarted, false);
        }
        else
        {
            BeginRound(mSecondRoundStarted, false);
        }
    }

    /// <summary>
    /// Moves a tutorial widget between two points on the finger's z position, so it draws on the
    /// same layer as the finger.
    /// </summary>
    public void MoveTutorialObject(KAWidget inMoveObject, Vector3 startPosition, Vector3 endPosition, float inDuration)
    {
        startPosition.z = _AnimatedFinger.GetWorldPosition().z;
        endPosition.z = _AnimatedFinger.GetWorldPosition().z;
        inMoveObject.MoveTo(startPosition, endPosition, inDuration);
    }

    /// <summary>
    /// Locks this UI and the menu for each step, then moves the tutorial object for the step.
    /// Listed steps follow their configured path, and some steps aim at the tutorial equation, the
    /// dial options, the timer or the verify button. Reveal steps call ShowAnswers. The step
    /// numbers index _TutSteps, so they must match the step order of that tier's tutorial.
    /// </summary>
    void OnTutStepStartEvent(int stepIndex, string stepName)
    {
        UtDebug.Log("Started : " + stepIndex + ", " + stepName);

        if (mEquationDifficulty == Difficulty.EASY)
        {
            SetState(KAUIState.NOT_INTERACTIVE);
            _EquationatorMenu.SetState(KAUIState.NOT_INTERACTIVE);

            if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21 || stepIndex == 22 || stepIndex == 26)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds;
                    MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, _TutorialManager._TutSteps[stepIndex]._StepDetails._EndPosition, duration);
                }
            }
            else if (stepIndex == 10)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    KAWidget go = _EquationatorMenu.FindItemAt(_TutSelectItemIdx);
                    if (go != null)
                    {
                        // Half of the step time is used for these moves to a target.
                        float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                        MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, go.GetWorldPosition(), duration);
                    }
                }
            }
            else if (stepIndex == 16)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    KAWidget go = _EquationatorMenu.FindItemAt(_TutSelectItemIdx);
                    if (go != null)
                    {
                        float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                        MoveTutorialObject(moveObject, go.GetWorldPosition(), mVerifyBtn.GetWorldPosition(), duration);
                    }
                }
            }
        }
        else if (mEquationDifficulty == Difficulty.MEDIUM)
        {
            SetState(KAUIState.NOT_INTERACTIVE);
            _EquationatorMenu.SetState(KAUIState.NOT_INTERACTIVE);

            if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21 || stepIndex == 23 || stepIndex == 27)
            {
                mTutDialRotate = false;

                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds;
                    MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, _TutorialManager._TutSteps[stepIndex]._StepDetails._EndPosition, duration);
                }
            }
            else if (stepIndex == 10)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    KAWidget go = _EquationatorMenu.FindItemAt(_TutSelectItemIdx);
                    if (go != null)
                    {
                        float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                        MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, go.GetWorldPosition(), duration);
                    }
                }
            }
            else if (stepIndex == 16)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    KAWidget go = _EquationatorMenu.FindItemAt(_TutSelectItemIdx);
                    if (go != null)
                    {
                        float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                        // Marks that the finger is now dragging across the dial, from option 1 to
                        // option 2.
                        mTutDialRotate = true;
                        MoveTutorialObject(moveObject, mOption1.GetWorldPosition(), mOption2.GetWorldPosition(), duration);
                    }
                }
            }
            else if (stepIndex == 22)
            {
                ShowAnswers();
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                    MoveTutorialObject(moveObject, mOption2.GetWorldPosition(), mVerifyBtn.GetWorldPosition(), duration);
                }

            }
        }
        else if (mEquationDifficulty == Difficulty.HARD)
        {
            SetState(KAUIState.NOT_INTERACTIVE);
            _EquationatorMenu.SetState(KAUIState.NOT_INTERACTIVE);

            if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    mTutDialRotate = false;
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds;
                    MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, _TutorialManager._TutSteps[stepIndex]._StepDetails._EndPosition, duration);
                }
            }
            else if (stepIndex == 10)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    mTutDialRotate = true;
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                    MoveTutorialObject(moveObject, mOption1.GetWorldPosition(), mOption2.GetWorldPosition(), duration);
                }
            }
            else if (stepIndex == 16)
            {
                ShowAnswers();
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                    MoveTutorialObject(moveObject, mOption2.GetWorldPosition(), mVerifyBtn.GetWorldPosition(), duration);
                }
            }
        }
        else if (mEquationDifficulty == Difficulty.EXPERT)
        {
            SetState(KAUIState.NOT_INTERACTIVE);
            _EquationatorMenu.SetState(KAUIState.NOT_INTERACTIVE);

            if (stepIndex == 0 || stepIndex == 3 || stepIndex == 10 || stepIndex == 14)
            {
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    mTutDialRotate = false;
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds;
                    MoveTutorialObject(moveObject, _TutorialManager._TutSteps[stepIndex]._StepDetails._StartPosition, _TutorialManager._TutSteps[stepIndex]._StepDetails._EndPosition, duration);
                }
            }
            else if (stepIndex == 7)
            {
                mTimerRoot.SetVisibility(true);
            }
            else if (stepIndex == 8)
            {
                UnityEngine.Debug.Log("6");
                mTimerRoot.SetVisibility(true);
                ShowAnswers();
                KAWidget moveObject = _TutorialManager._TutSteps[stepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
                if (moveObject != null)
                {
                    float duration = _TutorialManager._TutSteps[stepIndex]._StepDetails._StepTimeSeconds / 2.0f;
                    MoveTutorialObject(moveObject, mTxtTimerTime.GetWorldPosition(), mVerifyBtn.GetWorldPosition(), duration);
                }
            }
        }
    }

    /// <summary>
    /// Lets the tutorial press verify through the same path as a player click.
    /// </summary>
    public void ClickVerifyBtn()
    {
        OnClick(mVerifyBtn);
    }

    /// <summary>
    /// Lets the tutorial dial option 2, which is index 1 in mAnswerFields.
    /// </summary>
    public void ClickAnswerOptionBtn()
    {
        SelectedOption(mAnswerFields.IndexOf(mOption2).ToString());
    }

    /// <summary>
    /// When a step ends, it selects the tutorial equation or moves the finger to the dial or timer.
    /// For the listed path steps, it snaps the moved object to its end position.
    /// </summary>
    void OnTutStepEndEvent(int stepIndex, string stepName, bool isQuit)
    {
        UtDebug.Log("Ended : " + stepIndex + ", " + stepName + ", \t\tQUIT = " + isQuit);

        if (mEquationDifficulty == Difficulty.EASY)
        {
            if (stepIndex == 10)
            {
                SelectedEquation(_TutSelectItemIdx);
            }
            else if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21 || stepIndex == 22 || stepIndex == 26)
            {
                ResetCharPosition(stepIndex);
            }
        }

        if (mEquationDifficulty == Difficulty.MEDIUM)
        {
            if (stepIndex == 10)
            {
                SelectedEquation(_TutSelectItemIdx);
                _AnimatedFinger.MoveTo(mOption1.GetWorldPosition(), 0.5f);
            }
            else if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21 || stepIndex == 23 || stepIndex == 27)
            {
                ResetCharPosition(stepIndex);
            }
        }
        else if (mEquationDifficulty == Difficulty.HARD)
        {
            if (stepIndex == 7)
            {
                _AnimatedFinger.MoveTo(mOption1.GetWorldPosition(), 0.5f);
            }
            else if (stepIndex == 0 || stepIndex == 4 || stepIndex == 5 || stepIndex == 9 || stepIndex == 11 || stepIndex == 15 || stepIndex == 17 || stepIndex == 21)
            {
                ResetCharPosition(stepIndex);
            }
        }
        else if (mEquationDifficulty == Difficulty.EXPERT)
        {
            if (stepIndex == 7)
            {
                _AnimatedFinger.MoveTo(mTxtTimerTime.GetWorldPosition(), 0.5f);
            }
            else if (stepIndex == 0 || stepIndex == 3 || stepIndex == 10 || stepIndex == 14)
            {
                ResetCharPosition(stepIndex);
            }
        }
    }

    /// <summary>
    /// Moves the step's object to its configured end point on the finger's z position within 0.5
    /// seconds; it does nothing while no tutorial manager exists.
    /// </summary>
    public void ResetCharPosition(int currStepIndex)
    {
        if (_TutorialManager != null)
        {
            KAWidget moveObject = _TutorialManager._TutSteps[currStepIndex]._StepDetails._TranslateObject.GetComponent<KAWidget>();
            if (moveObject != null)
            {
                Vector3 toPos = _TutorialManager._TutSteps[currStepIndex]._StepDetails._EndPosition;
                toPos.z = _AnimatedFinger.GetWorldPosition().z;
                moveObject.MoveTo(toPos, 0.5f);
            }
        }
    }

    /// <summary>
    /// Mastery callback: it calls GameSettings.DestroyGenericDB, makes this UI interactive again
    /// and releases the lock OnRoundFinish waits on.
    /// </summary>
    public void OnMastery()
    {
        GameSettings.DestroyGenericDB();
        SetState(KAUIState.INTERACTIVE);
        bWaitForLock = false;
    }

    /// <summary>
    /// Passed as the penguin message's completion callback; it releases the lock so OnRoundFinish
    /// can finish the round.
    /// </summary>
    public void OnPenguinMessageEnded()
    {
        SetState(KAUIState.INTERACTIVE);
        bWaitForLock = false;
    }
}
