/*
 * The lesson chosen for the content: ContentLoader fills it from the lessons file (the subject,
 * activity, skill packet and lesson tables), and CmInterface reads the content file, its question
 * table and the questions a round asks from it.
 */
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
