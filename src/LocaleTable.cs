// Loads the string table of the device's locale (UtUtilities.GetLocaleLanguage) into LocaleData.
public static class LocaleTable
{
    public static void Init()
    {
        LocaleData.Load(UtUtilities.GetLocaleLanguage());
    }
}
