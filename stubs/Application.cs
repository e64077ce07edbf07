// Stand-in for the Unity engine: Application (level loading, platform, URLs), Time, Debug, PlayerPrefs, Resources and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string sPendingLevel;
		internal static bool sQuit;
		public static string dataPath { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		/// <summary>
		/// The platform is fixed to Android in this stub, where Unity reports the one the game runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always false here; in Unity it is true while running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Settable in this stub, unlike Unity, where it is read-only and reflects the device's
		/// network.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isLoadingLevel { get { return sPendingLevel != null; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate = -1;

		/// <summary>
		/// Only records the name in this stub; Unity goes on to load the level.
		/// </summary>
		public static void LoadLevel(string name) { sPendingLevel = name; }
		/// <summary>
		/// OpenURL and Quit only print here; Unity opens the URL and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Rt.Print("OpenURL: " + url); }
		public static void Quit() { Rt.Print("Quit"); sQuit = true; }
	}

	public static class Time
	{
		public const float Step = 1f / 30f;
		internal static float sLevelStart;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Starts at 1/30 here rather than Unity's default of 0.02.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = Step;
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - sLevelStart; } }
		public static int frameCount { get; internal set; }
	}

	public class Debug
	{
		public static void Log(object message) { Rt.Print(Convert.ToString(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Rt.Print("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Rt.Print("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Rt.Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim()); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> sPrefs = new Dictionary<string, object>();
		static string FilePath { get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			sPrefs = new Dictionary<string, object>();
			string f = FilePath;
			if (f == null || !File.Exists(f)) return;
			foreach (var p in JObject.Parse(File.ReadAllText(f)).Properties())
				sPrefs[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
		}
		public static void Save()
		{
			string f = FilePath;
			if (f == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(f, JsonConvert.SerializeObject(sPrefs, Formatting.Indented));
		}
		/// <summary>
		/// Every set writes the file at once in this stub, whereas Unity writes to disk on Save or
		/// on quit.
		/// </summary>
		static void Set(string key, object value) { sPrefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return sPrefs.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return sPrefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (sPrefs.Remove(key)) Save(); }
		public static void DeleteAll() { sPrefs.Clear(); Save(); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		// The prefab of Resources/NAME.json; art with no view is a blank placeholder of the asked type.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object o;
			if (sLoaded.TryGetValue(key, out o) && o) return o;
			o = ViewLoader.LoadAsset(Path.Combine(Application.dataPath ?? "", "Resources", path), path, type);
			if (o != null) sLoaded[key] = o;
			return o;
		}
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var all = new List<Object>();
			foreach (GameObject go in Rt.sObjects) { all.Add(go); all.AddRange(go.mComponents); }
			all.AddRange(sLoaded.Values);
			all.AddRange(AssetBundle.sOpen);
			all.AddRange(AssetBundle.sOpen.SelectMany(b => b.mAssets.Values));
			Object[] found = all.Where(x => x && type.IsInstanceOfType(x)).Distinct().ToArray();
			Array arr = Array.CreateInstance(type, found.Length);
			Array.Copy(found, arr, found.Length);
			return (Object[])arr;
		}
	}

	// A bundle is a folder at the bundle's path under the data folder; each asset is a view file NAME.json in it.
	public class AssetBundle : Object
	{
		internal static readonly List<AssetBundle> sOpen = new List<AssetBundle>();
		internal readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();
		string mFolder;

		public static AssetBundle LoadFromFile(string path)
		{
			string folder = Path.IsPathRooted(path) ? path : Path.Combine(Application.dataPath ?? "", path);
			if (!Directory.Exists(folder)) return null;
			var b = new AssetBundle { mFolder = folder, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
			sOpen.Add(b);
			return b;
		}
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			Object o;
			if (mAssets.TryGetValue(name + "|" + type.Name, out o)) return o;
			o = ViewLoader.LoadAsset(Path.Combine(mFolder, name), name, type);
			mAssets[name + "|" + type.Name] = o;
			return o;
		}
		public bool Contains(string name) { return File.Exists(Path.Combine(mFolder, name + ".json")); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			sOpen.Remove(this);
			if (unloadAllLoadedObjects) foreach (Object o in mAssets.Values) if (o != null) o.mDestroyed = true;
			mAssets.Clear();
			mDestroyed = true;
		}
	}
}
