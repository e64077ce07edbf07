// Texts by id for the current locale (loaded by LocaleTable.Init); the given text where it has none.
public static class StringTable
{
    public static string GetStringData(int inID, string inDefault)
    {
        string text = (LocaleData.pCurrent != null) ? LocaleData.pCurrent.GetString(inID) : null;
        return text ?? inDefault;
    }
}
