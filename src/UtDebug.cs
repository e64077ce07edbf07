/*
 * The framework's log: every line goes to the engine's log as Debug would print it. The level of the
 * two-argument Log only ranks a line; all levels print.
 */
using UnityEngine;

public static class UtDebug
{
    public static void Log(object inMessage)
    {
        Debug.Log(inMessage);
    }

    public static void Log(object inMessage, int inLevel)
    {
        Debug.Log(inMessage);
    }

    public static void LogWarning(object inMessage)
    {
        Debug.LogWarning(inMessage);
    }

    public static void LogError(object inMessage)
    {
        Debug.LogError(inMessage);
    }
}
