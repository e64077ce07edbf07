/// <summary>
/// Callback signature that carries one bool flag for a blink-text event.
/// </summary>
public delegate void BlinkTextEvent(bool flag);
