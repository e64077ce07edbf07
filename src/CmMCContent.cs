/*
 * The multiple-choice content handed out for a round (CmInterface.GetContent): its questions.
 */
using UnityEngine;

public class CmMCContent
{
    public CmQuestionItem[] pQuestionList = new CmQuestionItem[0];

    // Puts the questions in a random order.
    public void ShuffleContent()
    {
        for (int i = pQuestionList.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            CmQuestionItem item = pQuestionList[i];
            pQuestionList[i] = pQuestionList[j];
            pQuestionList[j] = item;
        }
    }
}
