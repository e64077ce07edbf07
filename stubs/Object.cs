// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(params Type[] types) { } }

	public class Object
	{
		static int sNextId;
		int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";
		public virtual string name { get { return mName; } set { mName = value; } }
		internal Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.mId = ++sNextId; o.name = name + "(Clone)"; return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && mDestroyed; }
		public override int GetHashCode() { return mId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Rt.sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Rt.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}
		public static Object Instantiate(Object original) { return Rt.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Rt.Clone(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true, mLive, mKeep;
		Transform mTransform;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws a UnityException when a tag
		/// not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			Rt.Register(this);
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool template)
		{
			this.name = name;
			mTransform = new Transform();
			Attach(mTransform);
		}
		internal void Attach(Component c) { c.mGameObject = this; mComponents.Add(c); }

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && !mDestroyed && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			Rt.ActivityChanged(this, was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (mLive && activeInHierarchy) Rt.Activate(this, c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { Type t = Rt.FindType(className); return t == null ? null : AddComponent(t); }

		public Component GetComponent(Type type) { foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c; return null; }
		public T GetComponent<T>() { foreach (Component c in mComponents) if (c is T t && !c.mDestroyed) return t; return default(T); }
		public Component GetComponent(string type) { foreach (Component c in mComponents) if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.mDestroyed) return c; return null; }
		public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Rt.Walk(this, go => { foreach (Component c in go.mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) list.Add(c); }, includeInactive);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Rt.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Rt.Send(this, methodName, value, true, options); }
		/// <summary>
		/// The options argument is ignored and a missing receiver is never reported, here and in
		/// SendMessageUpwards; in Unity the default RequireReceiver logs an error when no component
		/// handles the message.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Rt.Walk(this, go => Rt.Send(go, methodName, value, value != null, SendMessageOptions.DontRequireReceiver), false);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transform; t != null; t = t.parent) Rt.Send(t.gameObject, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/")) { foreach (GameObject go in Rt.sObjects) if (go.activeInHierarchy && Rt.PathOf(go).EndsWith(name.TrimStart('/'))) return go; return null; }
			return Rt.sObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken, mStarted, mEnabledCalled;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public override string name { get { return mGameObject?.name; } set { mGameObject.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return mGameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.SendMessageUpwards(methodName, value, options); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Engine components that act on their own (animation, audio, tweens) hook in here.
		internal virtual void EngineEnable() { }
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject != null && mGameObject.mLive && mGameObject.activeInHierarchy) Rt.Activate(mGameObject, this);
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public void Invoke(string methodName, float time) { Rt.sInvokes.Add(new Rt.Invocation { mOwner = this, mName = methodName, mAt = Time.time + time, mRate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Rt.sInvokes.Add(new Rt.Invocation { mOwner = this, mName = methodName, mAt = Time.time + time, mRate = repeatRate }); }
		public void CancelInvoke() { Rt.sInvokes.RemoveAll(i => i.mOwner == (object)this); }
		public void CancelInvoke(string methodName) { Rt.sInvokes.RemoveAll(i => i.mOwner == (object)this && i.mName == methodName); }
		public bool IsInvoking(string methodName) { return Rt.sInvokes.Any(i => i.mOwner == (object)this && i.mName == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Rt.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator e = Rt.CallMethod(this, methodName, value, value != null, out _) as IEnumerator;
			return e == null ? null : Rt.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Rt.sCoroutines.ForEach(c => { if (c.mOwner == (object)this && c.mMethod == methodName) c.mDone = true; }); }
		public void StopCoroutine(IEnumerator routine) { Rt.sCoroutines.ForEach(c => { if (c.mOwner == (object)this && c.mRoot == routine) c.mDone = true; }); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
		public void StopAllCoroutines() { Rt.sCoroutines.ForEach(c => { if (c.mOwner == (object)this) c.mDone = true; }); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoot;
		internal string mMethod;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone, mEndOfFrame;
		internal float mResumeAt;
		internal int mSteppedFrame;
		internal object mWaitFor;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only 0 or 1 in this stub; Unity reports fractional progress while the
		/// operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
	public class TrackedReference { }
}
