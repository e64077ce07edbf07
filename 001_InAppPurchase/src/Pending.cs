/*
 * Shells so the game compiles; each later issue moves its classes out into their own files with
 * real behaviour. Nothing else goes here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UiLib;

// ---------------------------------------------------------------- product, user, login


// ---------------------------------------------------------------- data and utilities



// ---------------------------------------------------------------- content

public class CmQuestionItem
{
    public class CmAnswer
    {
        public bool pbCorrect;
        public List<string> pText;
    }

    public class CmDisplayArea
    {
        public List<string> pText;
    }

    public List<CmAnswer> pAnswerList;
    public CmDisplayArea pDisplayArea;
}

public class CmMCContent
{
    public CmQuestionItem[] pQuestionList;

    public void ShuffleContent() { }
}

public class CmInterface
{
    public void InitCM(GameObject inMsgObject, string inMessage) { }
    public void LoadContentFile(string inMessage) { }
    public int GetMinQuestionsPerRound() { return 0; }
    public void BeginRound() { }
    public T GetContent<T>(int inNumQuestions, bool inFlag, string inContentType, string[] inTypes, string[] inTags, object inOptInfo) { return default(T); }
}

public static class CmLessonData
{
    public static int pActivityID;
    public static string pActivityName;
    public static string pAssetBundleName;
    public static string pCaptureBundleName;
    public static string pContentFile;
    public static int pContentLevel;
    public static string pContentTableName;
    public static int pGamePlayLevel;
    public static string pLessonDisplayName;
    public static int pLessonID;
    public static string pLessonType;
    public static int pMinQuestionsPerRound;
    public static int pPacket;
    public static bool pSetByLessonMenu;
    public static int pSubject;
}

// ---------------------------------------------------------------- tutorials

public class InteractiveTutStep
{
    public InteractiveTutInterface[] _StepEndInterfaces;
    public InteractiveTutStepDetails _StepDetails;
    public bool _CanSkipStep;
    public int _SkipToStep;
}

public class TutorialStepHandler
{
    public static UiInterface ResolveInterface(string inName) { return null; }
    public static KAUI ResolveKAUInterface(string inName) { return null; }

    public void FinishTutorialStep() { }
}

public class InteractiveTutManager : MonoBehaviour
{
    public int _MaxTimesToBeShown;
    public int _PairID;
    public string _RecordIdxName;
    public InteractiveTutStep[] _TutSteps;
    public StepStartedEvent _StepStartedEvent;
    public StepEndedEvent _StepEndedEvent;
    public TutStartEvent _TutStartEvent;
    public WaitEndEvent _WaitEnd;

    protected bool mCompletedTutorial;
    protected int mCurrentTutIndex;
    protected bool mIsPairDataReady;
    protected bool mIsPairDataRequested;
    protected bool mIsShowingTutorial;
    protected PairData mPairData;
    protected ObStatus mStatus;
    protected int mTimesShown;
    protected GameObject mTutorialDB;
    protected GameObject mTutorialMsg;
    protected TutorialStepHandler mTutorialStepHandler;

    public int pCurrentTutIndex { get { return mCurrentTutIndex; } }

    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void Exit() { }
    public virtual void DeleteInstance() { }
    public void CleanUp() { }
    public void EnableAllItems() { }
    public void MarkTutorialDone() { }
    public void RestoreUI() { }
    public void ShowTutorial() { }
    public void ShowTutorial(int inIndex, bool inForce) { }
    public void StartNextTutorial() { }
    public bool TutorialPlayed() { return false; }
}

// ---------------------------------------------------------------- KA UI
