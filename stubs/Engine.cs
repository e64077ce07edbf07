// Stand-in for the Unity engine: the runtime core (object registry, script life cycle, messages, coroutines, Invoke, deferred Destroy, Instantiate, level loading, the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	internal static class Rt
	{
		internal class Invocation { internal MonoBehaviour mOwner; internal string mName; internal float mAt, mRate; }

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> sInvokes = new List<Invocation>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly List<Action> sLater = new List<Action>();
		internal static Action sInput;   // the driver's message for this frame, delivered after Start as input is
		internal static readonly List<string> sLog = new List<string>();
		internal static StringBuilder sCapture;

		// Engine output: to standard output, to the command's capture and (unless it is the driver's own) to the log list.
		internal static void Print(string line, bool log = true)
		{
			Console.WriteLine(line);
			if (log) sLog.Add(line);
			sCapture?.AppendLine(line);
		}

		// ---- objects ----
		internal static void Register(GameObject go) { if (!go.mLive) { go.mLive = true; sObjects.Add(go); } }
		internal static void Walk(GameObject go, Action<GameObject> action, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			action(go);
			foreach (Transform c in go.transform.mChildren.ToArray()) Walk(c.gameObject, action, includeInactive);
		}
		internal static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		static Dictionary<string, Type> sTypes;
		internal static Type FindType(string name)
		{
			if (sTypes == null)
			{
				LoadScriptAssemblies();
				sTypes = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (Type t in types)
						if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
						{
							sTypes[t.FullName] = t;
							if (!sTypes.ContainsKey(t.Name) || t.Namespace == null) sTypes[t.Name] = t;
						}
				}
			}
			Type found;
			return sTypes.TryGetValue(name, out found) ? found : null;
		}
		// Scripts live in assemblies built against this one; load those that sit beside it.
		static void LoadScriptAssemblies()
		{
			string me = typeof(Rt).Assembly.GetName().Name;
			var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
			foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				if (loaded.Contains(Path.GetFileNameWithoutExtension(f))) continue;
				try
				{
					bool refs;
					using (var pe = new PEReader(File.OpenRead(f)))
					{
						if (!pe.HasMetadata) continue;
						MetadataReader md = pe.GetMetadataReader();
						refs = md.AssemblyReferences.Any(h => md.GetString(md.GetAssemblyReference(h).Name) == me);
					}
					if (refs) Assembly.LoadFrom(f);
				}
				catch (Exception) { }
			}
		}

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo[]> sMethods = new Dictionary<string, MethodInfo[]>();
		static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo[] all;
			string key = type.FullName + ":" + name;
			if (!sMethods.TryGetValue(key, out all))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				sMethods[key] = all = list.ToArray();
			}
			if (hasArg)
				foreach (MethodInfo m in all)
				{
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			return all.FirstOrDefault(m => m.GetParameters().Length == 0);
		}
		internal static object CallMethod(Component target, string name, object arg, bool hasArg, out bool found, bool startCoroutine = false)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg, hasArg);
			found = m != null;
			if (m == null) return null;
			object result = null;
			try { result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			if (startCoroutine && result is IEnumerator en && target is MonoBehaviour mb) StartCoroutine(mb, en, name);
			return result;
		}
		internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			bool found;
			CallMethod(c, name, arg, hasArg, out found, true);
			return found;
		}
		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.mComponents.ToArray())
					if (c is MonoBehaviour && !c.mDestroyed) found |= Call(c, name, arg, hasArg);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		internal static void SendToAll(string name, object arg, bool hasArg)
		{
			foreach (Component c in Live()) if (c is MonoBehaviour) Call(c, name, arg, hasArg);
		}

		// ---- life cycle ----
		internal static void Activate(GameObject go, Component only)
		{
			if (only != null) { Sync(only); return; }
			foreach (GameObject o in Tree(go)) foreach (Component c in o.mComponents.ToArray()) Sync(c);
		}
		internal static void ActivityChanged(GameObject go, bool was)
		{
			if (go.mLive && was != go.activeInHierarchy) Activate(go, null);
		}
		static List<GameObject> Tree(GameObject go)
		{
			var list = new List<GameObject>();
			Walk(go, list.Add, true);
			return list;
		}
		// Brings a component in line with its object's state: Awake once when first active, OnEnable/OnDisable as it turns on and off.
		static void Sync(Component c)
		{
			GameObject go = c.mGameObject;
			if (go == null || c.mDestroyed) return;
			bool live = go.mLive && go.activeInHierarchy;
			if (live && !c.mAwoken)
			{
				c.mAwoken = true;
				if (c is MonoBehaviour) Call(c, "Awake");
				live = go.mLive && go.activeInHierarchy && !c.mDestroyed;
			}
			bool on = live && (!(c is Behaviour b) || b.enabled);
			if (on && !c.mEnabledCalled)
			{
				c.mEnabledCalled = true;
				if (c is MonoBehaviour) Call(c, "OnEnable");
				try { c.EngineEnable(); } catch (Exception e) { Debug.LogException(e); }
			}
			else if (!on && c.mEnabledCalled)
			{
				c.mEnabledCalled = false;
				if (c is MonoBehaviour) Call(c, "OnDisable");
			}
			if (!live) foreach (Coroutine co in sCoroutines) if (co.mOwner == (object)c) co.mDone = true;
		}

		static IEnumerable<Component> Live()
		{
			foreach (GameObject go in sObjects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents.ToArray())
						if (!c.mDestroyed && c.mEnabledCalled && c.mGameObject.activeInHierarchy) yield return c;
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Tree(go);
				foreach (GameObject o in tree)
					foreach (Component c in o.mComponents.ToArray()) Unload(c);
				foreach (GameObject o in tree) { o.mDestroyed = true; o.mLive = false; sObjects.Remove(o); }
				go.transform.mParent?.mChildren.Remove(go.transform);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) { Unload(c); c.mGameObject?.mComponents.Remove(c); }
			else obj.mDestroyed = true;
		}
		static void Unload(Component c)
		{
			if (c.mDestroyed) return;
			if (c.mEnabledCalled) { c.mEnabledCalled = false; if (c is MonoBehaviour) Call(c, "OnDisable"); }
			if (c.mAwoken && c is MonoBehaviour) Call(c, "OnDestroy");
			c.mDestroyed = true;
		}

		// ---- Instantiate: a deep copy of the object tree; references inside the tree point at the copies ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map, null);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (GameObject o in Tree(copy)) Register(o);
			Activate(copy, null);
			return original is Component ? map[original] : copy;
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, mActiveSelf = src.mActiveSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.mComponents)
				if (!(c is Transform) && !c.mDestroyed)
				{
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(nc);
					map[c] = nc;
				}
			if (parent != null) { go.transform.mParent = parent; parent.mChildren.Add(go.transform); }
			foreach (Transform child in src.transform.mChildren) if (!child.mDestroyed) CloneTree(child.gameObject, map, go.transform);
			return go;
		}
		internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType(), typeof(Component))) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth));
				return n;
			}
			if (t.IsSerializable && depth < 8 && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in SerializedFields(t, null)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			// A reference to a class that is neither an engine object, an array, a List nor
			// serializable is shared with the original here. Unity instead leaves such a field at
			// the clone's own initial value.
			return v;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var co = new Coroutine { mOwner = owner, mRoot = routine, mMethod = method };
			if (routine == null) { co.mDone = true; return co; }
			co.mStack.Push(routine);
			Step(co);
			if (!co.mDone) sCoroutines.Add(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			co.mSteppedFrame = Time.frameCount; co.mEndOfFrame = false; co.mWaitFor = null; co.mResumeAt = 0f;
			while (!co.mDone)
			{
				if (co.mStack.Count == 0) { co.mDone = true; return; }
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.mDone = true; return; }
				if (!moved) { co.mStack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.mStack.Push(inner); continue; }
				if (y is Coroutine c) { if (c.mDone) continue; co.mWaitFor = c; return; }
				if (y is AsyncOperation op) { if (op.isDone) continue; co.mWaitFor = op; return; }
				// Any other yield, WaitForFixedUpdate among them, resumes as null does, after the
				// next frame's Update. Unity resumes WaitForFixedUpdate after the physics step.
				if (y is WaitForSeconds w) co.mResumeAt = Time.time + w.mSeconds;
				else if (y is WaitForEndOfFrame) co.mEndOfFrame = true;
				return;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone || co.mOwner == null) { co.mDone = true; continue; }
				if (co.mEndOfFrame != endOfFrame || (!endOfFrame && co.mSteppedFrame == Time.frameCount)) continue;
				if ((co.mWaitFor is Coroutine w && !w.mDone) || (co.mWaitFor is AsyncOperation op && !op.isDone) || co.mResumeAt > Time.time) continue;
				Step(co);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray())
			{
				if (!sInvokes.Contains(inv) || inv.mAt > Time.time) continue;
				if (inv.mOwner == null) { sInvokes.Remove(inv); continue; }
				if (inv.mRate < 0) sInvokes.Remove(inv);
				else inv.mAt = Math.Max(inv.mAt + inv.mRate, Time.time + 1e-4f);
				Call(inv.mOwner, inv.mName);
			}
		}

		// Stand-ins' answers (server, billing): run at the start of the next frame.
		internal static void Later(Action action) { sLater.Add(action); }
		static void RunLater()
		{
			Action[] due = sLater.ToArray();
			sLater.Clear();
			foreach (Action a in due) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
		}

		// ---- the frame ----
		internal static void Frame()
		{
			Time.frameCount++;
			// Each frame advances Time.time by the fixed Time.Step times timeScale, and
			// realtimeSinceStartup by the unscaled step. Unity measures the real time each frame
			// took.
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.Step;
			RunLater();
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (Component c in Live())
					if (c is MonoBehaviour && !c.mStarted) { c.mStarted = any = true; Call(c, "Start"); }
				if (!any) break;
			}
			if (sInput != null) { Action input = sInput; sInput = null; try { input(); } catch (Exception e) { Debug.LogException(e); } }
			// Each Rigidbody step and FixedUpdate run exactly once per frame with the frame's
			// deltaTime. Unity runs zero or more steps of fixedDeltaTime per frame.
			foreach (Component c in Live())
			{
				if (c is Rigidbody rb) rb.Step(Time.deltaTime);
				else if (c is MonoBehaviour && c.mStarted && c.mEnabledCalled) Call(c, "FixedUpdate");
			}
			foreach (Component c in Live()) if (c is MonoBehaviour && c.mStarted && c.mEnabledCalled) Call(c, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Component c in Live()) if (c.mEnabledCalled) c.EngineUpdate();
			foreach (Component c in Live()) if (c is MonoBehaviour && c.mStarted && c.mEnabledCalled) Call(c, "LateUpdate");
			GUI.sDrawn.Clear();
			// OnGUI is called once per frame here, while Unity calls it several times per frame,
			// once for each GUI event such as layout and repaint.
			foreach (Component c in Live()) if (c is MonoBehaviour && c.mEnabledCalled) Call(c, "OnGUI");
			RunCoroutines(true);
			var due = sDestroyQueue.Where(p => p.Value <= Time.time).ToList();
			sDestroyQueue.RemoveAll(due.Contains);
			foreach (var p in due) DestroyNow(p.Key);
			if (Application.sPendingLevel != null) LoadLevelNow();
		}

		internal static void LoadLevelNow()
		{
			string name = Application.sPendingLevel;
			Application.sPendingLevel = null;
			string file = ViewLoader.ScenePath(name);
			// A level is found through its scene file rather than through the build settings Unity
			// checks.
			if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' couldn't be loaded (no " + file + ")"); return; }
			foreach (GameObject go in sObjects.ToArray())
				if (go.transform.parent == null && !go.mKeep) DestroyNow(go);
			ViewLoader.LoadScene(name);
			Application.loadedLevelName = name;
			string[] scenes = Directory.GetFiles(Path.GetDirectoryName(file), "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(s => s, StringComparer.Ordinal).ToArray();
			// loadedLevel is the scene's place among the ordinal-sorted .json names in its folder:
			// with a, b and c, scene b gives 1. Unity gives the build-settings index instead.
			Application.loadedLevel = Array.IndexOf(scenes, name);
			Time.sLevelStart = Time.time;
			SendToAll("OnLevelWasLoaded", Application.loadedLevel, true);
		}

		internal static void Reset()
		{
			foreach (GameObject go in sObjects) { go.mDestroyed = true; go.mLive = false; foreach (Component c in go.mComponents) c.mDestroyed = true; }
			sObjects.Clear(); sDestroyQueue.Clear(); sInvokes.Clear(); sCoroutines.Clear(); sLog.Clear(); sLater.Clear(); sInput = null;
			WsWebService.Reset(); NtNotificationManager.Reset(); GUI.sDrawn.Clear(); GUI.sClicked = null;
			Resources.sLoaded.Clear(); AssetBundle.sOpen.Clear();
			Time.frameCount = 0; Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.sLevelStart = 0f;
			Time.timeScale = 1f; Time.fixedDeltaTime = Time.Step;
			Input.Reset(); TouchScreenKeyboard.sOpen = null;
			Application.sPendingLevel = null; Application.sQuit = false; Application.loadedLevelName = "";
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// Each reset reseeds the random generator with the fixed 12345, so runs repeat, while
			// Unity seeds it differently on each run.
			Random.sRandom = new System.Random(12345);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}
