// Stand-in for the Unity engine's player loop and device: runs frames and delivers the host's commands (input, collisions, network, app pause, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Engine
{
	public static class Driver
	{
		public static IReadOnlyList<string> LogLines { get { return Rt.sLog; } }
		public static bool QuitRequested { get { return Application.sQuit; } }

		// Resets every part of the engine and loads the first scene.
		public static void Start(string dataPath, string savePath, string firstScene)
		{
			Rt.Reset();
			sPressedAt = null;
			Application.dataPath = dataPath;
			Application.persistentDataPath = savePath;
			PlayerPrefs.Load();
			Application.LoadLevel(firstScene);
			Rt.LoadLevelNow();
		}

		// Where an object is pressed, its touch stays down (stationary) from frame to frame until it is released.
		static Vector2? sPressedAt;
		public static void Frame() { Rt.Frame(); Input.Reset(); if (sPressedAt != null) Pointer(sPressedAt.Value, TouchPhase.Stationary); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		// The active object whose path from its root ends with NAME (a name or A/B); NAME#N is the
		// N-th such object (1-based), for items that share a name.
		public static GameObject Find(string name)
		{
			int nth = 1, hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
			foreach (GameObject go in Rt.sObjects)
				if (go.activeInHierarchy && ("/" + Rt.PathOf(go)).EndsWith("/" + name) && --nth == 0) return go;
			return null;
		}

		public static string Screen()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in Rt.sObjects.ToArray()) if (go.transform.parent == null) Dump(go, 0, sb);
			if (GUI.sDrawn.Count > 0) sb.AppendLine("OnGUI");
			foreach (string l in GUI.sDrawn) if (l.Trim().Length > 0) sb.Append("  ").AppendLine(l);
			return sb.ToString();
		}
		static void Dump(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			UiLib.UILabel label = go.GetComponent<UiLib.UILabel>();
			sb.Append(' ', depth * 2).Append(go.name);
			if (label != null) sb.Append(" \"").Append(label.text).Append('"');
			sb.AppendLine();
			foreach (Transform c in go.transform.mChildren.ToArray()) Dump(c.gameObject, depth + 1, sb);
		}

		// Runs one host command; returns what it printed (also written to standard output).
		public static string Run(string commandLine)
		{
			var sb = new StringBuilder();
			StringBuilder outer = Rt.sCapture;
			Rt.sCapture = sb;
			try { Execute(commandLine.Trim()); }
			catch (Exception e) { Rt.Print("error: " + e.Message, false); }
			finally { Rt.sCapture = outer; outer?.Append(sb); }
			return sb.ToString();
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static void Execute(string line)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			string rest = line.Substring(w[0].Length).Trim();
			GameObject go;
			switch (w[0])
			{
				case "frames": Frames(int.Parse(w[1])); break;
				case "wait": Frames((int)Math.Round(Num(w[1]) * 30f)); break;
				case "click":
					if (Find(w[1]) == null && GUI.sDrawn.Contains("[" + w[1] + "]")) { GUI.sClicked = w[1]; Frame(); }
					else if ((go = Target(w[1])) != null) Send(go, "OnClick", null);
					break;
				case "press":
				case "release": if ((go = Target(w[1])) != null) Press(go, w[0] == "press"); break;
				case "hold":
					if ((go = Target(w[1])) == null) break;
					Press(go, true);
					Frames((int)Math.Round(Num(w[2]) * 30f));   // at least SECONDS pass between press and release
					Press(go, false);
					break;
				case "type":
					TouchScreenKeyboard kb = TouchScreenKeyboard.sOpen;
					if (kb == null) { Rt.Print("error: no keyboard is open", false); break; }
					kb.text = rest; kb.done = true; kb.active = false;
					Frame();
					break;
				case "key":
					KeyCode k = Input.Key(w[1]);
					if (k == KeyCode.None) { Rt.Print("error: unknown key '" + w[1] + "'", false); break; }
					Input.sKeysDown.Add(k); Input.sKeys.Add(k); Input.sKeysUp.Add(k);
					Frame();
					break;
				case "touch":
					Vector2 p = new Vector2(Num(w[1]), Num(w[2]));
					Pointer(p, TouchPhase.Began); Frame();
					Pointer(p, TouchPhase.Ended); Frame();
					break;
				case "drag": Drag(w[1], Num(w[2]), Num(w[3]), int.Parse(w[4])); break;
				case "hit": Hit(w[1], w[2], Num(w[3])); break;
				case "net": Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "push": NtNotificationManager.Receive(rest); Frame(); break;
				case "background": Rt.SendToAll("OnApplicationPause", true, true); Rt.SendToAll("OnApplicationFocus", false, true); Frame(); break;
				case "foreground": Rt.SendToAll("OnApplicationPause", false, true); Rt.SendToAll("OnApplicationFocus", true, true); Frame(); break;
				case "screen": foreach (string l in Screen().Split('\n')) if (l.Length > 0) Rt.Print(l.TrimEnd('\r'), false); break;
				case "quit": Rt.SendToAll("OnApplicationQuit", null, false); Application.sQuit = true; break;
				default: Rt.Print("error: unknown command '" + w[0] + "'", false); break;
			}
		}

		// Runs one frame in which GO gets the message after the frame's Start calls, as input reaches scripts in Unity.
		static void Send(GameObject go, string message, object arg)
		{
			Rt.sInput = () =>
			{
				if (!go) return;
				if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			};
			Frame();
		}

		static GameObject Target(string name)
		{
			GameObject go = Find(name);
			if (go == null) Rt.Print("error: no active object '" + name + "'", false);
			return go;
		}

		static void Pointer(Vector2 pos, TouchPhase phase)
		{
			Input.sMouse = new Vector3(pos.x, pos.y, 0f);
			Input.sDown = phase == TouchPhase.Began;
			Input.sUp = phase == TouchPhase.Ended;
			Input.sHeld = phase != TouchPhase.Ended;
			Input.sTouches = new[] { new Touch { position = pos, phase = phase } };
		}

		// Where no main camera shows the object (a screen of widgets), its place is mid-screen.
		static Vector2 Place(GameObject go)
		{
			Camera cam = Camera.main;
			Collider col = go.GetComponent<Collider>();
			return cam != null ? (Vector2)cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position) : new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
		}

		// A finger put down on GO (a touch that stays down) or lifted from it, with NGUI's OnPress.
		static void Press(GameObject go, bool down)
		{
			Vector2 p = sPressedAt ?? Place(go);
			sPressedAt = down ? p : (Vector2?)null;
			Pointer(p, down ? TouchPhase.Began : TouchPhase.Ended);
			Send(go, "OnPress", down);
		}

		static void Drag(string name, float dx, float dy, int frames)
		{
			GameObject go = Target(name);
			if (go == null) return;
			Vector2 start = Place(go);
			Vector2 step = new Vector2(dx, dy) / Math.Max(frames, 1), p = start;
			// As NGUI does, the object under the touch gets OnPress(true) and, at the release, OnPress(false).
			Pointer(start, TouchPhase.Began); Send(go, "OnPress", true);
			for (int i = 0; i < frames; i++) { p += step; Pointer(p, TouchPhase.Moved); Frame(); }
			Pointer(p, TouchPhase.Ended); Send(go, "OnPress", false);
		}

		// Both objects get OnCollisionEnter (OnTriggerEnter where either collider is a trigger) with the force along the line between them.
		static void Hit(string a, string b, float force)
		{
			GameObject ga = Target(a), gb = Target(b);
			if (ga == null || gb == null) return;
			Collider ca = ga.GetComponentInChildren<Collider>(), cb = gb.GetComponentInChildren<Collider>();
			Vector3 pa = ga.transform.position, pb = gb.transform.position, dir = (pb - pa).normalized;
			if (dir == Vector3.zero) dir = Vector3.right;
			Vector3 va = ga.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero, vb = gb.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero;
			Vector3 point = cb != null ? cb.bounds.ClosestPoint(pa) : (pa + pb) * 0.5f;
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			Deliver(ga, gb, cb, ca, point, -dir * force, va - vb, trigger);
			Deliver(gb, ga, ca, cb, point, dir * force, vb - va, trigger);
			Frame();
		}
		static void Deliver(GameObject self, GameObject other, Collider otherCol, Collider selfCol, Vector3 point, Vector3 force, Vector3 relVel, bool trigger)
		{
			if (!self) return;
			if (trigger) { if (otherCol != null) self.SendMessage("OnTriggerEnter", otherCol, SendMessageOptions.DontRequireReceiver); return; }
			var c = new Collision
			{
				collider = otherCol, mGameObject = other, relativeVelocity = relVel, impactForceSum = force,
				contacts = new[] { new ContactPoint { point = point } }
			};
			self.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
		}
	}
}
