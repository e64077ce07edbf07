/// <summary>
/// Hides the framework's static culture lookup, so any name yields the current culture.
/// </summary>
public class CultureInfo : System.Globalization.CultureInfo {
    protected CultureInfo(string name) : base(name) {
    }

    /// <summary>
    /// inName is never read, so null or unknown names cannot throw here.
    /// </summary>
    public static System.Globalization.CultureInfo GetCultureInfo(string inName) {
        return System.Globalization.CultureInfo.CurrentCulture;
    }
}
