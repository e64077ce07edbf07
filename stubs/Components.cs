// Stand-in for the Unity engine: camera (a simple projection, renders nothing), animation and audio that play for their clips' lengths, renderers, art placeholders, the old GUI and the immediate-mode GUI (what OnGUI draws; the host clicks its buttons).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum TextAlignment { Left, Center, Right }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Rt.sObjects)
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				// With no enabled camera tagged MainCamera, this stub returns the first active
				// enabled camera, unlike Unity, which returns null.
				return first;
			}
		}
		/// <summary>
		/// current is always main here, while Unity gives the camera that is rendering now, or null
		/// outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }
		/// <summary>
		/// Render does nothing in this stub, while Unity draws the camera's view.
		/// </summary>
		public void Render() { }

		// Orthographic: orthographicSize is half the view's height in world units; perspective: a pinhole with
		// fieldOfView, z is the distance along the camera's forward (+z) axis.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs(h) < 1e-6f) h = 1e-6f;
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - transform.position);
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState : TrackedReference
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip != null ? clip.length : 1f; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		readonly List<string> mQueue = new List<string>();

		// A clip that no view names plays for one second.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!mStates.TryGetValue(name, out s))
				{
					AnimationClip c = clips.FirstOrDefault(x => x != null && x.name == name) ?? (clip != null && clip.name == name ? clip : new AnimationClip { name = name });
					mStates[name] = s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
				}
				return s;
			}
		}
		public bool isPlaying { get { return mStates.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s; return mStates.TryGetValue(name, out s) && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			// Every playing state stops, whatever the PlayMode, and Play always returns true.
			// Unity's StopSameLayer stops only the same layer, and Unity's Play returns false when
			// there is no clip to play.
			foreach (AnimationState o in mStates.Values) o.enabled = false;
			AnimationState s = this[name];
			s.time = 0f; s.enabled = true;
			return true;
		}
		/// <summary>
		/// No fade happens here: fadeLength is ignored and the clip starts at once, unlike Unity,
		/// which blends over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(name);
			else mQueue.Add(name);
			return this[name];
		}
		public void Stop() { foreach (AnimationState s in mStates.Values) s.enabled = false; mQueue.Clear(); }

		internal override void EngineEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void EngineUpdate()
		{
			foreach (AnimationState s in mStates.Values)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) s.enabled = false;
			}
			if (mQueue.Count > 0 && !isPlaying) { string n = mQueue[0]; mQueue.RemoveAt(0); Play(n); }
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool mute, loop, playOnAwake = true;
		bool mPlaying;
		float mOneShotEnd = -1f;
		public bool isPlaying { get { return mPlaying || Time.time < mOneShotEnd; } }
		public void Play() { mPlaying = clip != null; time = 0f; }
		public void Stop() { mPlaying = false; mOneShotEnd = -1f; }
		public void Pause() { mPlaying = false; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) mOneShotEnd = Math.Max(mOneShotEnd, Time.time + c.length); }
		internal override void EngineEnable() { if (playOnAwake && clip != null && !mPlaying) Play(); }
		internal override void EngineUpdate()
		{
			if (!mPlaying) return;
			// Playback advances by deltaTime whatever the pitch, unlike Unity, where pitch changes
			// the playback rate.
			time += Time.deltaTime;
			if (time >= (clip != null ? clip.length : 1f)) { if (loop) time = 0f; else mPlaying = false; }
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}
	public class RenderTexture : Texture
	{
		bool mCreated;
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) { this.width = width; this.height = height; }
		public bool Create() { return mCreated = true; }
		public bool IsCreated() { return mCreated; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1f, 1f);
		readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; mProps[prop] = c; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; mProps[prop] = t; }
	}
	public class Font : Object
	{
		public Material material = new Material();
	}
	public class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		/// <summary>
		/// Both getters hand back the shared materials, unlike Unity, whose materials and material
		/// getters make copies for this renderer.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Material material { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; } }
	}
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class TrailRenderer : Renderer { public float time = 5f; }
	public class MeshFilter : Component { public Mesh sharedMesh, mesh; }
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Material material = new Material();
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		/// <summary>
		/// The rectangle is a fixed 10 pixels per character by 20 pixels high, unlike Unity, which
		/// measures the rendered text.
		/// </summary>
		public Rect GetScreenRect() { return new Rect(pixelOffset.x, pixelOffset.y, text.Length * 10f, 20f); }
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	// What OnGUI draws in a frame is listed by `screen` (buttons in brackets) until the next frame draws; a host
	// click on a drawn button's text presses it at the next OnGUI pass.
	public static class GUI
	{
		public static Color backgroundColor = Color.white, contentColor = Color.white, color = Color.white;
		public static bool enabled = true;
		internal static readonly List<string> sDrawn = new List<string>();
		internal static string sClicked;
		public static bool Button(Rect position, string text)
		{
			sDrawn.Add("[" + text + "]");
			if (text != sClicked) return false;
			sClicked = null;
			return true;
		}
		public static void Label(Rect position, string text) { sDrawn.Add(text); }
	}
}
