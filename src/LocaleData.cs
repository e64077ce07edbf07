/*
 * The strings of one locale. The string table is the prefab Resources/StringTable: one LocaleData
 * component per locale (_Locale as UtUtilities.GetLocaleLanguage names it, e.g. "en-US"), each
 * with its strings (_ID, _Text). Load picks the current one; Destroy drops it, so that texts fall
 * back to the code's until the table is loaded again.
 */
using UnityEngine;

public class LocaleData : MonoBehaviour
{
    public string _Locale;
    public LocaleString[] _Strings = new LocaleString[0];

    private static LocaleData mCurrent = null;
    public static LocaleData pCurrent
    {
        get { return mCurrent; }
    }

    internal static void Load(string inLocale)
    {
        mCurrent = null;
        GameObject table = Resources.Load("StringTable") as GameObject;
        if (table == null)
            return;
        foreach (LocaleData data in table.GetComponents<LocaleData>())
        {
            if (data._Locale == inLocale)
                mCurrent = data;
        }
    }

    public static void Destroy()
    {
        mCurrent = null;
    }

    public string GetString(int inID)
    {
        foreach (LocaleString s in _Strings)
        {
            if (s != null && s._ID == inID)
                return s._Text;
        }
        return null;
    }
}
