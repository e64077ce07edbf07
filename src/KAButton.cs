/// <summary>
/// Adds nothing to KAWidget, so it behaves exactly like a plain widget.
/// </summary>
public class KAButton : KAWidget
{
}
