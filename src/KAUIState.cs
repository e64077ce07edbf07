/// <summary>
/// A screen's state; KAUI.AcceptsInput lets input through only while it is INTERACTIVE.
/// </summary>
public enum KAUIState
{
    INTERACTIVE,
    NOT_INTERACTIVE,
    DISABLED,
    BUSY
}
