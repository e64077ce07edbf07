/*
 * Loads levels, bundles and Resources assets for the game. LoadLevel shows the level loading
 * screen (Resources PfUiLoading) and hands the scene to the engine. Load reads a path under the
 * data folder (Application.dataPath) and calls its handler a frame later with COMPLETE and the
 * loaded object: the text of an .xml or .txt file, an AssetBundle for a .unity3d bundle, a texture
 * for any other file; or with ERROR when there is no such file. What is loaded stays cached by
 * path; loads not marked to outlive the level are dropped when a level is loaded, and Unload drops
 * one. The level loading screen stays until the loaded scene calls DestroyLoadScreen.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
        if (mLevelLoadingScreen == null)
        {
            mLevelLoadingScreen = (GameObject)Object.Instantiate(LoadAssetFromResources("PfUiLoading"));
            Object.DontDestroyOnLoad(mLevelLoadingScreen);
        }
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
        if (mLoader == null)
        {
            GameObject go = new GameObject("PfRsResourceManager");
            Object.DontDestroyOnLoad(go);
            mLoader = go.AddComponent<Loader>();
        }
        mLoader.StartCoroutine(mLoader.LoadRoutine(inURL, inCallback, inDontDestroy));
    }

    public static Object LoadAssetFromResources(string inName)
    {
        return Resources.Load(inName);
    }

    public static void Unload(string inURL)
    {
        object loaded;
        if (mLoaded.TryGetValue(inURL, out loaded))
        {
            mLoaded.Remove(inURL);
            mKeptLoads.Remove(inURL);
            if (loaded is AssetBundle)
            {
                ((AssetBundle)loaded).Unload(false);
            }
        }
    }

    public static void DestroyLoadScreen()
    {
        if (mLevelLoadingScreen != null)
        {
            Object.Destroy(mLevelLoadingScreen);
            mLevelLoadingScreen = null;
        }
    }

    private static Loader mLoader = null;
    private static Dictionary<string, object> mLoaded = new Dictionary<string, object>();
    private static HashSet<string> mKeptLoads = new HashSet<string>();

    private static object ReadFile(string inURL)
    {
        string path = Path.Combine(Application.dataPath, inURL);
        string ext = Path.GetExtension(inURL).ToLowerInvariant();
        if (ext == ".unity3d")
        {
            return AssetBundle.LoadFromFile(path);
        }
        if (!File.Exists(path))
        {
            return null;
        }
        if (ext == ".xml" || ext == ".txt")
        {
            return File.ReadAllText(path);
        }
        Texture2D texture = new Texture2D(1, 1);
        texture.name = Path.GetFileNameWithoutExtension(path);
        return texture;
    }

    // Runs the loads and drops the level's own loads when a level is loaded.
    private class Loader : MonoBehaviour
    {
        public IEnumerator LoadRoutine(string inURL, RsResourceEventHandler inCallback, bool inDontDestroy)
        {
            yield return null;
            object loaded;
            if (!mLoaded.TryGetValue(inURL, out loaded) || (loaded is Object && !(Object)loaded))
            {
                loaded = ReadFile(inURL);
                if (loaded != null)
                {
                    mLoaded[inURL] = loaded;
                }
            }
            if (loaded != null && inDontDestroy)
            {
                mKeptLoads.Add(inURL);
            }
            UtDebug.Log("RsResourceManager.Load " + inURL + (loaded != null ? " COMPLETE" : " ERROR"));
            if (inCallback != null)
            {
                inCallback(inURL, loaded != null ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, 1f, loaded);
            }
        }

        void OnLevelWasLoaded(int inLevel)
        {
            foreach (string url in new List<string>(mLoaded.Keys))
            {
                if (!mKeptLoads.Contains(url))
                {
                    Unload(url);
                }
            }
        }
    }
}
