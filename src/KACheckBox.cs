/// <summary>
/// Adds nothing to KAToggleButton: a click that gets through flips its checked state.
/// </summary>
public class KACheckBox : KAToggleButton
{
}
