// The pointer's look: the named cursor (e.g. "Loading") while shown; the stand-in draws none.
public static class UiCursorManager
{
    private static string mCursor = null;

    public static void SetCursor(string inName, bool inShow)
    {
        if (inShow)
            mCursor = inName;
        else if (mCursor == inName)
            mCursor = null;
    }
}
