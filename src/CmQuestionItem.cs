/*
 * One multiple-choice question of the lessons content (CmInterface makes them): the text shown,
 * one entry a line, and the answers offered, the right one marked pbCorrect.
 */
using System.Collections.Generic;

public class CmQuestionItem
{
    public class CmAnswer
    {
        public bool pbCorrect;
        public List<string> pText = new List<string>();
    }

    public class CmDisplayArea
    {
        public List<string> pText = new List<string>();
    }

    public List<CmAnswer> pAnswerList = new List<CmAnswer>();
    public CmDisplayArea pDisplayArea = new CmDisplayArea();
}
