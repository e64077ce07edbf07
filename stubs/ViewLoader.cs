// Stand-in for the Unity engine: reads the JSON view files that stand in for scenes and prefabs.
//
// { "objects": [ { "name": "Root", "active": true, "tag": "MainCamera", "layer": 0,
//     "position": [0,0,0], "rotation": [0,0,0], "scale": [1,1,1],
//     "components": [ { "type": "KAUiStartup", "enabled": true, "_FirstTimeUserStartLevel": "MPTitle" } ],
//     "children": [ { "name": "Child", ... } ] } ] }
//
// Every key but "name" is optional (defaults: active true, tag "Untagged", layer 0 (a number or a layer
// name), identity transform; position, rotation (euler) and scale are local). A component's "type" is a
// class name looked up in all loaded assemblies (short or full name, e.g. "UiLib.UILabel", "Camera",
// "BoxCollider", "GameSettings"); every other key sets the public (or [SerializeField]) field or settable
// property of that name, converted to its type: numbers, strings, bools, enums by name (or number),
// Vector2/3, Quaternion (euler), Color and Rect as arrays, arrays and lists of any of these, serializable
// classes as objects whose keys set their fields. References: "@A/B" in a field of type GameObject,
// Transform or any component names the object at that path in the same file (from a root object, names
// joined by '/'; for a component-typed field, its component of that type); "res:NAME" names the prefab
// in Resources/NAME.json; any string given to an art field (Texture, Texture2D, AudioClip, Material, Font,
// Mesh, ...) makes a blank placeholder asset of that name, and an object sets its fields (e.g. an
// AnimationClip's "name" and "length"). An unknown component type or field is logged as an error naming
// the file and key, and loading goes on. Prefab files (Resources/NAME.json, bundle assets) use the same
// format; their prefab is objects[0]. Scenes are Scenes/NAME.json under the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal class ViewLoader
	{
		readonly string mFile;
		readonly List<GameObject> mRoots = new List<GameObject>();
		readonly List<KeyValuePair<Component, JObject>> mPending = new List<KeyValuePair<Component, JObject>>();

		ViewLoader(string file) { mFile = file; }

		internal static string ScenePath(string name) { return Path.Combine(Application.dataPath ?? "", "Scenes", name + ".json"); }

		internal static void LoadScene(string name)
		{
			var v = new ViewLoader(ScenePath(name));
			v.Read();
			foreach (GameObject root in v.mRoots) Rt.Walk(root, Rt.Register, true);
			foreach (GameObject root in v.mRoots) Rt.Activate(root, null);
		}

		// The prefab of FILE.json (not placed in the scene); with no such file, a placeholder of an art type.
		internal static Object LoadAsset(string fileNoExt, string name, Type type)
		{
			if (File.Exists(fileNoExt + ".json") && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				var v = new ViewLoader(fileNoExt + ".json");
				v.Read();
				GameObject go = v.mRoots.FirstOrDefault();
				return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			return Placeholder(type == typeof(Object) ? typeof(Texture2D) : type, name);
		}

		internal static Object Placeholder(Type type, string name)
		{
			if (type.IsAbstract || type == typeof(Object)) type = typeof(Texture2D);
			string key = name + "|" + type.Name;
			Object o;
			if (!Resources.sLoaded.TryGetValue(key, out o) || !o)
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(name);
				Resources.sLoaded[key] = o;
			}
			return o;
		}

		void Error(string what) { Debug.LogError("View " + mFile + ": " + what); }

		void Read()
		{
			JObject doc = JObject.Parse(File.ReadAllText(mFile));
			foreach (JObject o in (doc["objects"] as JArray ?? new JArray()).OfType<JObject>()) mRoots.Add(Build(o, null));
			foreach (var p in mPending) SetMembers(p.Key, p.Value, "type");
		}

		GameObject Build(JObject o, Transform parent)
		{
			var go = new GameObject((string)o["name"] ?? "", true);
			Transform t = go.transform;
			if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
			foreach (var p in o.Properties())
			{
				switch (p.Name)
				{
					case "name": break;
					case "active": go.mActiveSelf = (bool)p.Value; break;
					case "tag": go.tag = (string)p.Value; break;
					case "layer": go.layer = p.Value.Type == JTokenType.String ? LayerMask.NameToLayer((string)p.Value) : (int)p.Value; break;
					case "position": t.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), p.Name); break;
					case "rotation": t.localRotation = (Quaternion)Convert(p.Value, typeof(Quaternion), p.Name); break;
					case "scale": t.localScale = (Vector3)Convert(p.Value, typeof(Vector3), p.Name); break;
					case "components":
						foreach (JObject c in p.Value.OfType<JObject>())
						{
							string typeName = (string)c["type"];
							Type type = typeName == null ? null : Rt.FindType(typeName);
							if (type == null) { Error("unknown component type '" + typeName + "' on " + go.name); continue; }
							Component comp = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
							if (comp.mGameObject == null) go.Attach(comp);
							mPending.Add(new KeyValuePair<Component, JObject>(comp, c));
						}
						break;
					case "children":
						foreach (JObject c in p.Value.OfType<JObject>()) Build(c, t);
						break;
					default: Error("unknown key '" + p.Name + "' on " + go.name); break;
				}
			}
			return go;
		}

		void SetMembers(object target, JObject values, string skip)
		{
			Type type = target.GetType();
			foreach (var p in values.Properties())
			{
				if (p.Name == skip) continue;
				FieldInfo f = Rt.SerializedFields(type, null).FirstOrDefault(x => x.Name == p.Name);
				PropertyInfo pr = f == null ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
				if (f == null && (pr == null || !pr.CanWrite)) { Error("unknown field '" + p.Name + "' of " + type.Name); continue; }
				try
				{
					object v = Convert(p.Value, f != null ? f.FieldType : pr.PropertyType, p.Name);
					if (f != null) f.SetValue(target, v); else pr.SetValue(target, v);
				}
				catch (Exception e) { Error("bad value for '" + p.Name + "' of " + type.Name + ": " + e.Message); }
			}
		}

		GameObject Resolve(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject root = mRoots.FirstOrDefault(r => r.name == parts[0]);
			Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			return t?.gameObject;
		}

		object Convert(JToken tok, Type t, string key)
		{
			if (tok == null || tok.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			float[] n = tok is JArray arr && (t.IsValueType && !t.IsPrimitive && !t.IsEnum) ? arr.Select(x => (float)x).ToArray() : null;
			if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
			if (t.IsEnum)
				return tok.Type == JTokenType.String ? Enum.Parse(t, (string)tok, true) : Enum.ToObject(t, (long)tok);
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = (tok is JArray ja ? ja.ToList() : new List<JToken> { tok }).Select(x => Convert(x, e, key)).ToList();
				if (t.IsArray) { Array a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
				var list = (IList)Activator.CreateInstance(t);
				foreach (object i in items) list.Add(i);
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (tok is JObject jo && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
				{
					var asset = (Object)Activator.CreateInstance(t.IsAbstract || t == typeof(Object) ? typeof(Texture2D) : t, true);
					SetMembers(asset, jo, null);
					return asset;
				}
				string s = (string)tok;
				bool scene = typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject);
				if (s.StartsWith("@") || (s.StartsWith("res:") && scene))
				{
					GameObject go = s.StartsWith("@") ? Resolve(s.Substring(1)) : Resources.Load(s.Substring(4), typeof(GameObject)) as GameObject;
					if (go == null) { Error("'" + key + "': nothing at " + s); return null; }
					if (t == typeof(GameObject) || t == typeof(Object)) return go;
					Component c = go.GetComponent(t);
					if (c == null) Error("'" + key + "': " + s + " has no " + t.Name);
					return c;
				}
				if (scene) { Error("'" + key + "': " + s + " is not a reference"); return null; }
				return s.StartsWith("res:") ? Resources.Load(s.Substring(4), t) : Placeholder(t, s);
			}
			if (tok is JObject obj)
			{
				object inst = Activator.CreateInstance(t, true);
				SetMembers(inst, obj, null);
				return inst;
			}
			return tok.ToObject(t);
		}
	}
}
