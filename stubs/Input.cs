// Stand-in for the Unity engine: Input (mouse, touches, keys as the driver sets them each frame), the on-screen keyboard, Screen and Cursor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool sDown, sHeld, sUp;
		internal static Vector3 sMouse;
		internal static Touch[] sTouches = new Touch[0];
		internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>(), sKeys = new HashSet<KeyCode>(), sKeysUp = new HashSet<KeyCode>();
		internal static void Reset() { sDown = sHeld = sUp = false; sTouches = new Touch[0]; sKeysDown.Clear(); sKeys.Clear(); sKeysUp.Clear(); }

		public static Vector3 mousePosition { get { return sMouse; } }
		/// <summary>
		/// Only button 0 ever reads as pressed in this stub; Unity also tracks buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }
		/// <summary>
		/// A name that is not a key gives KeyCode.None, and so false, in this stub; Unity throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		internal static KeyCode Key(string name)
		{
			KeyCode k;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
		/// <summary>
		/// Every axis reads 0 in this stub, where Unity returns the axis's current value.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static void ResetInputAxes() { Reset(); }
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard sOpen;
		public static bool hideInput;
		public string text;
		public bool done, wasCanceled;
		public bool active { get { return sOpen == this; } set { if (!value && sOpen == this) sOpen = null; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true,
			bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			return sOpen = new TouchScreenKeyboard { text = text ?? "" };
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}
}
