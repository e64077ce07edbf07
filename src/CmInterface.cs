/*
 * Hands out the lessons content of the lesson in CmLessonData. InitCM keeps the object to answer
 * and answers it with the message given. LoadContentFile loads the lesson's content file
 * (pContentFile, through RsResourceManager) and reads its question table (pContentTableName): a
 * record a question, tfQuestion the text shown ("3 + 4 = ?") and tfAnswer the right answer; then it
 * sends its message. GetContent makes multiple-choice content of the table's questions, each with
 * its right answer and "NumDistract" wrong ones picked from the other questions' answers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmInterface
{
    GameObject mMsgObject;
    string mContentFileMessage;
    UtTable mQuestionTable;

    public void InitCM(GameObject inMsgObject, string inMessage)
    {
        mMsgObject = inMsgObject;
        mMsgObject.SendMessage(inMessage);
    }

    public int GetMinQuestionsPerRound()
    {
        return CmLessonData.pMinQuestionsPerRound;
    }

    public void LoadContentFile(string inMessage)
    {
        mContentFileMessage = inMessage;
        RsResourceManager.Load(CmLessonData.pContentFile, ContentFileReady);
    }

    void ContentFileReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            UtTableXMLReader reader = new UtTableXMLReader();
            reader.LoadString((string)inFile);
            mQuestionTable = reader[CmLessonData.pContentTableName];
            mMsgObject.SendMessage(mContentFileMessage);
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Content file could not be loaded : " + inURL);
        }
    }

    // A round asks the content that GetContent hands out; nothing else is kept for it here.
    public void BeginRound()
    {
    }

    public T GetContent<T>(int inNumQuestions, bool inMultipleChoice, string inContentType, string[] inTypes, string[] inTags, Dictionary<string, object> inOptInfo) where T : CmMCContent, new()
    {
        int questionField = mQuestionTable.GetFieldIndex("tfQuestion");
        int answerField = mQuestionTable.GetFieldIndex("tfAnswer");
        int count = mQuestionTable.GetRecordCount();
        if (count < inNumQuestions)
        {
            UtDebug.LogError("Only " + count + " questions in " + CmLessonData.pContentTableName);
        }
        int numDistract = inOptInfo.ContainsKey("NumDistract") ? (int)inOptInfo["NumDistract"] : 0;

        T content = new T();
        content.pQuestionList = new CmQuestionItem[count];
        for (int i = 0; i < count; i++)
        {
            CmQuestionItem item = new CmQuestionItem();
            item.pDisplayArea.pText.Add(mQuestionTable.GetValue<string>(questionField, i));
            string answer = mQuestionTable.GetValue<string>(answerField, i);
            AddAnswer(item, answer, true);

            List<string> others = new List<string>();
            for (int j = 0; j < count; j++)
            {
                string other = mQuestionTable.GetValue<string>(answerField, j);
                if (other != answer && !others.Contains(other))
                {
                    others.Add(other);
                }
            }
            for (int d = 0; d < numDistract && others.Count > 0; d++)
            {
                int pick = Random.Range(0, others.Count);
                AddAnswer(item, others[pick], false);
                others.RemoveAt(pick);
            }
            content.pQuestionList[i] = item;
        }
        return content;
    }

    void AddAnswer(CmQuestionItem inItem, string inText, bool inCorrect)
    {
        CmQuestionItem.CmAnswer answer = new CmQuestionItem.CmAnswer();
        answer.pbCorrect = inCorrect;
        answer.pText.Add(inText);
        inItem.pAnswerList.Add(answer);
    }
}
