/// <summary>
/// Empty KAUI subclass; all its behaviour comes from the base class.
/// </summary>
public class ObbLoading : KAUI
{
}
