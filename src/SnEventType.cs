/*
 * What a sound channel reports to its message object: END when its clip has played to the end,
 * then STOP as the channel falls silent.
 */
public enum SnEventType
{
    END,
    STOP
}
