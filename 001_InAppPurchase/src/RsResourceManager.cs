/*
 * Loads levels, bundles and Resources assets for the game. LoadLevel hands the scene to the
 * engine; Load reports through an RsResourceEventHandler; the issue on resources completes
 * bundle loading, unloading and the level loading screen.
 */
using UnityEngine;

public enum RsResourceLoadEvent
{
    NONE,
    PROGRESS,
    COMPLETE,
    ERROR
}

public delegate void RsResourceEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject);

public static class RsResourceManager
{
    private static GameObject mLevelLoadingScreen = null;
    public static GameObject pLevelLoadingScreen
    {
        get { return mLevelLoadingScreen; }
    }

    public static void LoadLevel(string inLevelName)
    {
        UtDebug.Log("RsResourceManager.LoadLevel " + inLevelName);
        Application.LoadLevel(inLevelName);
    }

    public static void ProcessTransitionLevel()
    {
    }

    public static void Load(string inURL, RsResourceEventHandler inCallback)
    {
        Load(inURL, inCallback, false);
    }

    public static void Load(string inURL, RsResourceEventHandler inCallback, bool inDontDestroy)
    {
    }

    public static Object LoadAssetFromResources(string inName)
    {
        return null;
    }

    public static void Unload(string inURL)
    {
    }

    public static void DestroyLoadScreen()
    {
    }
}
