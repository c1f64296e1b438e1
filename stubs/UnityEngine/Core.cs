// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;
		internal readonly int id = ++lastId;
		static int lastId;

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? ReferenceEquals(this, o) : (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		Transform trans;
		bool active = true;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws for a tag not defined in its tag
		/// manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			PlayerLoop.Register(this);
		}
		internal void SetActiveRaw(bool value) { active = value; }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentRaw)
					if (!t.gameObject.active || t.gameObject.destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			active = value;
			Lifecycle.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour mb) PlayerLoop.Register(mb);
			if (activeInHierarchy) Lifecycle.Sync(this, false);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in trans.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
				foreach (Component c in components)
					if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in trans.children) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (!destroyed && activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					if (Messages.Send(c, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}


		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.trans;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentRaw;
					ok = t != null && t.gameObject.name == parts[i];
				}
				if (ok && rooted && t.parentRaw != null) ok = false;
				if (ok) return g;
			}
			return null;
		}


		/// <summary>
		/// A tag that no object uses gives an empty array here; Unity throws when the tag is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.objects)
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject g) { owner = g; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }

		// copies the engine-side state of a built-in component (Instantiate); remap maps references
		internal virtual void CopyState(Component from, Func<object, object> remap) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool enableCalled;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value || destroyed) return;
				isEnabled = value;
				if (gameObject.activeInHierarchy) Lifecycle.Sync(gameObject, false);
			}
		}
		internal void SetEnabledSilently(bool value) { isEnabled = value; }
		internal override void CopyState(Component from, Func<object, object> remap) { isEnabled = ((Behaviour)from).isEnabled; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal Action updateCall;
		internal bool updateLooked;

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Console.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position
		{
			// World position is the parent's position plus its lossy scale times the local
			// position, with no rotation; Unity also applies each parent's rotation, so rotated
			// hierarchies give other results.
			get { return parentRaw == null ? localPosition : parentRaw.position + Vector3.Scale(parentRaw.lossyScale, localPosition); }
			set { localPosition = parentRaw == null ? value : Divide(value - parentRaw.position, parentRaw.lossyScale); }
		}
		public Vector3 lossyScale { get { return parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); } }
		public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Transform parent
		{
			get { return parentRaw; }
			set
			{
				if (value == parentRaw) return;
				if (!ReferenceEquals(value, null) && value.IsChildOf(this)) return;
				Vector3 world = position;
				SetParentRaw(value);
				position = world;
				Lifecycle.Sync(gameObject);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			if (parentRaw != null) parentRaw.children.Remove(this);
			parentRaw = ReferenceEquals(p, null) || p.destroyed ? null : p;
			if (parentRaw != null) parentRaw.children.Add(this);
		}
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentRaw) if (t == p) return true;
			return false;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// Euler angles are simply added here rather than composed as rotations as in Unity, which
		/// matches only for turns about a single axis.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { localEulerAngles += eulerAngles; }
		/// <summary>
		/// The move is in world space here; Unity's Translate(Vector3) moves along the object's own
		/// axes by default.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
	}

	// Awake / OnEnable / OnDisable bookkeeping, run whenever a hierarchy's state may have changed
	static class Lifecycle
	{
		public static void Sync(GameObject g) { Sync(g, true); }
		public static void Sync(GameObject g, bool recurse)
		{
			if (g.destroyed) return;
			bool on = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed) continue;
				if (on && !g.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.awoken && on)
				{
					mb.awoken = true;
					Messages.Call(mb, Messages.Of(mb).awake);
					if (c.destroyed || !g.activeInHierarchy) continue;
				}
				if (c is Behaviour b)
				{
					bool want = on && b.enabled;
					if (want && !b.enableCalled)
					{
						b.enableCalled = true;
						if (b is MonoBehaviour m) Messages.Call(m, Messages.Of(m).onEnable);
					}
					else if (!want && b.enableCalled)
					{
						b.enableCalled = false;
						if (b is MonoBehaviour m) Messages.Call(m, Messages.Of(m).onDisable);
					}
				}
				if (!on && c is MonoBehaviour stop) PlayerLoop.StopCoroutines(stop);
			}
			if (!recurse) return;
			foreach (Transform child in g.transform.children.ToArray())
				if (!child.destroyed) Sync(child.gameObject, true);
		}
	}

	// reflection on script types, cached per type
	static class Messages
	{
		public sealed class TypeInfo
		{
			public MethodInfo awake, onEnable, start, update, onDisable, onDestroy;
			public MethodInfo[] enter, stay, exit;
			public readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
		}
		static readonly Dictionary<Type, TypeInfo> cache = new Dictionary<Type, TypeInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static TypeInfo Of(Component c)
		{
			Type type = c.GetType();
			if (cache.TryGetValue(type, out TypeInfo info)) return info;
			info = new TypeInfo();
			cache[type] = info;
			info.awake = NoArg(info, type, "Awake");
			info.onEnable = NoArg(info, type, "OnEnable");
			info.start = NoArg(info, type, "Start");
			info.update = NoArg(info, type, "Update");
			info.onDisable = NoArg(info, type, "OnDisable");
			info.onDestroy = NoArg(info, type, "OnDestroy");
			info.enter = Trigger(info, type, "OnTriggerEnter");
			info.stay = Trigger(info, type, "OnTriggerStay");
			info.exit = Trigger(info, type, "OnTriggerExit");
			return info;
		}

		// most derived methods first
		public static MethodInfo[] Find(TypeInfo info, Type type, string name)
		{
			if (info.byName.TryGetValue(name, out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMember(name, MemberTypes.Method, All))
					if (!m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			found = list.ToArray();
			info.byName[name] = found;
			return found;
		}
		static MethodInfo NoArg(TypeInfo info, Type type, string name)
		{
			foreach (MethodInfo m in Find(info, type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		static MethodInfo OneArg(MethodInfo[] ms, Type argType)
		{
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(argType)) return m;
			}
			return null;
		}
		static MethodInfo[] Trigger(TypeInfo info, Type type, string name)
		{
			MethodInfo[] ms = Find(info, type, name);
			MethodInfo m = OneArg(ms, typeof(Collider)) ?? NoArg(info, type, name);
			return m == null ? null : new[] { m };
		}

		public static object Call(MonoBehaviour target, MethodInfo m, params object[] args)
		{
			if (m == null) return null;
			// An exception from the called method goes straight to the caller here, while Unity
			// catches one thrown in Awake, OnEnable or OnDisable, logs it and carries on.
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		// SendMessage to one component; true when it had a receiver
		public static bool Send(Component c, string name, object value)
		{
			MethodInfo[] ms = Find(Of(c), c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo noArg = null, oneArg = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (noArg == null) noArg = m; }
				else if (oneArg == null && (value == null || p[0].ParameterType.IsInstanceOfType(value))) oneArg = m;
			}
			MethodInfo chosen = value != null ? (oneArg ?? noArg) : (noArg ?? oneArg);
			if (chosen == null)
			{
				Console.WriteLine("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not match");
				return true;
			}
			object[] args = null;
			if (chosen.GetParameters().Length == 1)
			{
				Type pt = chosen.GetParameters()[0].ParameterType;
				args = new[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			chosen.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		public static MethodInfo FindNoArg(Component c, string name) { return NoArg(Of(c), c.GetType(), name); }
	}
}
