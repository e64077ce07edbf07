/*
 * A text of the game: _Text as the code (or a view) gives it, _ID its entry in the string table.
 * GetLocalizedString gives the table's text for the current locale when it has that id.
 */
using System;

[Serializable]
public class LocaleString
{
    public int _ID;
    public string _Text;

    // For views that set a LocaleString field.
    private LocaleString()
    {
    }

    public LocaleString(string inText)
    {
        _Text = inText;
    }

    public string GetLocalizedString()
    {
        return StringTable.GetStringData(_ID, _Text);
    }
}
