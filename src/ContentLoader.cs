/*
 * Loads a lesson and its multiple-choice questions in a chain of asynchronous callbacks.
 * Initialize clears the flags and requests the lesson bundle. AssetBundleReady parses its XML
 * tables into CmLessonData and raises mIsLessonLoaded. Update reacts to that flag once and
 * requests the level asset bundle, and ContentBundleReady then starts CmInterface. CmInterface
 * calls back InitialContentReady and then LoadContentFileReady, which builds a shuffled question
 * set, begins the round and sets _ContentReady. The shared static CmLessonData carries the lesson
 * choices from the table parsing to the content bundle request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ContentLoader : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's first frame.
    /// </summary>
    public static ContentLoader pInstance = null;

    /// <summary>
    /// Raised by AssetBundleReady once the lesson tables have filled CmLessonData, and polled by
    /// Update.
    /// </summary>
    bool mIsLessonLoaded = false;
    /// <summary>
    /// Guard that lets Update start SetUpContent only once per lesson load; only ContentReset
    /// lowers it again.
    /// </summary>
    bool mIsContentLoading = false;

    UtTableXMLReader mLessonFile;

    CmInterface mCM;
    CmMCContent mContent;

    UtTable mSubjectTable, mActivityTable, mLessonTable, mPacketTable;
    AssetBundle mCapturesAssets;
    string mCaptureFile;
    string mActName;
    int mMinNumQuestionsPerRound;
    int mCurrentQuestionNum;

    int mCurSubject;
    int mCurPacket;
    int mCurLevel;
    int mDifficultyLevel;

    public bool _ContentReady = false;

    void Start()
    {
        pInstance = this;
        DontDestroyOnLoad(gameObject);
        if (GameSettings.pInstance != null)
        {
            GameSettings.pInstance.AddToInGameDontDestroyObjects(gameObject);
        }
    }

    void Update()
    {
        // Both flags are needed: without the loading guard, SetUpContent would request the level
        // bundle again on every frame after the lesson loads.
        if (mIsLessonLoaded && !mIsContentLoading)
        {
            mIsContentLoading = true;
            SetUpContent();
        }
    }

    public void Initialize()
    {
        // Clearing the flags first lets a second Initialize run the whole load chain again from
        // the start.
        ContentReset();

        RsResourceManager.Load(GameSettings.pInstance._ContentBundleName, AssetBundleReady);
    }

    public void ContentReset()
    {
        mIsLessonLoaded = false;
        mIsContentLoading = false;
        _ContentReady = false;
    }

    void InitializeContent()
    {
        mCM = new CmInterface();
        // The second argument names the method CmInterface calls back when it is ready, so
        // renaming InitialContentReady breaks the chain.
        mCM.InitCM(gameObject, "InitialContentReady");
    }

    protected virtual void InitialContentReady()
    {
        // Replaces the value that AssetBundleReady read from the activity table with the one
        // CmInterface reports.
        mMinNumQuestionsPerRound = mCM.GetMinQuestionsPerRound();
        LoadContent();
    }

    protected virtual void LoadContent()
    {
        mContent = null;
        mCM.LoadContentFile("LoadContentFileReady");
    }


    protected virtual void LoadContentFileReady()
    {
        string[] inTags = new string[] { "128x128" };
        string[] inTypes = new string[] { "Host" };
        Dictionary<string, object> inOptInfo = new Dictionary<string, object>();

        // An option passed to GetContent, asking for 3 distractor answers per question.
        inOptInfo.Add("NumDistract", 3);

        mContent = mCM.GetContent<CmMCContent>(mMinNumQuestionsPerRound, true, "MCContentTraditional", inTypes, inTags, inOptInfo);

        mContent.ShuffleContent();

        mCurrentQuestionNum = 0;

        mCM.BeginRound();

        // Raised before GetQuestion, so callers polling _ContentReady may read the content while
        // the first question is still being logged.
        _ContentReady = true;

        GetQuestion();
    }

    void GetQuestion()
    {
        string curstring = string.Empty;

        // Returns quietly when there are no questions or the index has run past the end.
        if (mContent.pQuestionList.Length <= mCurrentQuestionNum)
        {
            return;
        }

        if (mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText != null && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count > 0)
        {

            string Qstring = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[0];
            int qsize = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count;
            // Joins the text parts with single spaces, so parts "3 +" and "4" give "3 + 4".
            for (int i = 1; i < qsize; i++)
            {
                Qstring += " " + mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[i];
            }
            curstring = Qstring;

            UtDebug.LogError("question is " + curstring);
        }
    }

    public CmMCContent GetContent()
    {
        return mContent;
    }

    void SetUpContent()
    {
        // CmLessonData.pAssetBundleName was set from the lesson table in AssetBundleReady, so this
        // path depends on that callback having run first.
        string _url = "RS_CONTENT/Assets/" + CmLessonData.pAssetBundleName;
        RsResourceManager.Load(_url, ContentBundleReady);

        UtDebug.LogError("url = " + _url);
    }

    public void ContentBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            // Only logs; the new bundle still overwrites the reference.
            if (mCapturesAssets != null)
            {
                UtDebug.LogError("Previous capture assets was not deleted");
            }

            mCapturesAssets = (AssetBundle)inFile;

            InitializeContent();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Level content assest bundle could not be loaded from the given url : " + inURL);
        }
    }

    public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            UtDebug.LogError("url is = " + inURL);
            // The lesson bundle's payload is read as XML text, from which named tables are looked
            // up.
            string lessonFileText = (string)inFile;
            mLessonFile = new UtTableXMLReader();
            mLessonFile.LoadString(lessonFileText);

            mSubjectTable = mLessonFile["tnSubjectList"];
            CmLessonData.pActivityID = mSubjectTable.GetValue<int>(mSubjectTable.GetFieldIndex("tfActivityID"), 0);
            mActivityTable = mLessonFile["tnActList"];
            mCaptureFile = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfCaptureFile"), 0);
            mActName = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfActivityName"), 0);
            mMinNumQuestionsPerRound = mActivityTable.GetValue<int>(mActivityTable.GetFieldIndex("tfMinQuestionsPerRound"), 0);

            string skillTable = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
            mPacketTable = mLessonFile[skillTable];

            UtDebug.LogError("packet count = " + mPacketTable.GetRecordCount());

            mCurSubject = 0;
            // The selected grade is used as the row index into the packet table.
            mCurPacket = GameSettings.pInstance.pGradeSelected;  //get the game grade as packet

            // This check only logs; execution continues with the same packet index.
            if (mCurPacket >= mPacketTable.GetRecordCount())
            {
                UtDebug.LogError("Wrong packet count" + mCurPacket);
            }

            mCurLevel = 0;
            mDifficultyLevel = 0;

            string lessonTable = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), mCurPacket);
            mLessonTable = mLessonFile[lessonTable];

            //prepare cmlessondata here
            CmLessonData.pSetByLessonMenu = true;
            CmLessonData.pActivityName = mActName;
            CmLessonData.pContentFile = mCaptureFile;

            string contentTableName = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfCapture"), mCurLevel);

            CmLessonData.pContentTableName = contentTableName;

            UtDebug.Log("=========PrepareLessonData" + contentTableName);
            UtDebug.Log("contentTableName:" + contentTableName + " mCurLevel:" + mCurLevel + " CmLessonData.pContentFile:" + CmLessonData.pContentFile);

            CmLessonData.pSubject = mCurSubject;
            CmLessonData.pPacket = mCurPacket;
            CmLessonData.pContentLevel = mCurLevel;
            CmLessonData.pGamePlayLevel = mDifficultyLevel;
            CmLessonData.pMinQuestionsPerRound = mMinNumQuestionsPerRound;
            CmLessonData.pCaptureBundleName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfCaptureBundle"), mCurPacket);
            CmLessonData.pAssetBundleName = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfAssetBundle"), mCurLevel);

            //get lessionID and displaylabel for the current level
            CmLessonData.pLessonID = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfLessonID"), mCurLevel);
            CmLessonData.pLessonDisplayName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), mCurPacket);
            // The question-type column is optional; when GetFieldIndex returns a negative index,
            // pLessonType is left unchanged.
            int lessonTypeIndex = mLessonTable.GetFieldIndex("tfQuestionType");
            if (lessonTypeIndex >= 0)
            {
                CmLessonData.pLessonType = mLessonTable.GetValue<string>(lessonTypeIndex, mCurLevel);
            }

            // Set last, after CmLessonData is complete, so Update never starts the bundle load
            // with partial lesson data.
            mIsLessonLoaded = true;
        }
    }

}
