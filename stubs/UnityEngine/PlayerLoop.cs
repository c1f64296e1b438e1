// Stand-in for the Unity engine (UnityEngine): the player loop (frames, Start/Update, invokes, coroutines, triggers, destroys) and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>
		/// Each simulated frame is a fixed thirtieth of a second, unlike Unity, where frame length
		/// follows the real frame rate.
		/// </summary>
		const float FrameTime = 1f / 30f;

		sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time;
			public float rate;
			public bool cancelled;
		}

		sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public readonly Coroutine handle = new Coroutine();
			public object wait;
			public int yieldFrame;
			public double resumeTime;
			public bool dead;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> endOfFrame = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Object> dying = new HashSet<Object>();
		static double time;

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 30));
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			Time.time = (float)time;
			// Real time advances by the same fixed step as game time, with timeScale left out,
			// instead of by the wall clock as in Unity.
			Time.realtimeSinceStartup += FrameTime;
			Input.NextFrame();
			Application.RunPendingLoad();

			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.destroyed || b.started || !b.enableCalled) continue;
				b.started = true;
				if (Messages.Call(b, Messages.Of(b).start) is IEnumerator e) b.StartCoroutine(e);
			}
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.destroyed || !b.started || !b.enableCalled) continue;
				if (!b.updateLooked)
				{
					b.updateLooked = true;
					MethodInfo m = Messages.Of(b).update;
					if (m != null && m.ReturnType == typeof(void)) b.updateCall = (Action)m.CreateDelegate(typeof(Action), b);
				}
				if (b.updateCall != null) b.updateCall();
			}

			RunInvokes();
			RunCoroutines();
			// Trigger messages go out after Update, invokes and coroutines in this stub; Unity
			// sends them in its physics step, which runs before Update in the same frame.
			Physics.Step();
			RunDestroys();

			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(v => v.cancelled || v.target.destroyed);
			routines.RemoveAll(r => r.dead);
		}

		// the app leaves the foreground (true) or comes back (false): every active script hears it
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.enableCalled) Messages.Send(b, "OnApplicationPause", paused);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
		{
			if (target.destroyed) return;
			invokes.Add(new Invocation { target = target, method = method, time = time + delay, rate = rate });
		}
		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (Invocation v in invokes)
				if (v.target == target && (method == null || v.method == method)) v.cancelled = true;
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (Invocation v in invokes)
				if (!v.cancelled && !v.target.destroyed && ReferenceEquals(v.target, target) && v.method == method) return true;
			return false;
		}

		static void RunInvokes()
		{
			var batch = invokes.ToArray();
			for (int guard = 0; guard < 100000; guard++)
			{
				Invocation next = null;
				foreach (Invocation v in batch)
					if (!v.cancelled && !v.target.destroyed && v.time <= time && (next == null || v.time < next.time)) next = v;
				if (next == null) return;
				if (next.rate < 0) next.cancelled = true;
				else next.time += Math.Max(next.rate, 1e-4);
				MethodInfo m = Messages.FindNoArg(next.target, next.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
				else Messages.Call(next.target, m);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (ReferenceEquals(r.owner, owner) && !r.dead) { r.dead = true; r.handle.finished = true; }
		}

		static void Step(Routine r)
		{
			try
			{
				while (!r.dead)
				{
					if (r.stack.Count == 0) { r.dead = true; r.handle.finished = true; return; }
					IEnumerator top = r.stack.Peek();
					if (!top.MoveNext()) { r.stack.Pop(); continue; }
					object current = top.Current;
					if (current is IEnumerator sub) { r.stack.Push(sub); continue; }
					r.wait = current;
					r.yieldFrame = Time.frameCount;
					if (current is WaitForSeconds w) r.resumeTime = time + w.seconds;
					return;
				}
			}
			catch
			{
				r.dead = true;
				r.handle.finished = true;
				// An exception from a coroutine propagates to whoever called StartCoroutine or
				// Frame in this stub; Unity logs it and stops only that coroutine.
				throw;
			}
		}

		static bool Ready(Routine r)
		{
			if (Time.frameCount <= r.yieldFrame) return false;
			switch (r.wait)
			{
				case WaitForSeconds _: return time >= r.resumeTime;
				case WWW www: www.Wait(TimeSpan.FromSeconds(FrameTime)); return www.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.finished;
				// Any other yielded value, null included, resumes on the next frame; in Unity,
				// WaitForEndOfFrame resumes at the end of the frame it was yielded in, and
				// WaitForFixedUpdate resumes after the next physics step.
				default: return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.dead) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.dead = true; r.handle.finished = true; continue; }
				if (Ready(r)) Step(r);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay <= 0) endOfFrame.Add(obj);
			else delayed.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void RunDestroys()
		{
			for (int i = 0; i < delayed.Count; i++)
				if (delayed[i].Value <= time) { endOfFrame.Add(delayed[i].Key); delayed.RemoveAt(i--); }
			for (int guard = 0; endOfFrame.Count > 0 && guard < 100; guard++)
			{
				Object[] now = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed || !dying.Add(obj)) return;
			try
			{
				if (obj is GameObject g) DestroyGameObject(g);
				else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				else if (obj is Component c) DestroyComponent(c);
				else obj.destroyed = true;
			}
			finally { dying.Remove(obj); }
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, into);
		}

		static void DestroyGameObject(GameObject g)
		{
			var tree = new List<GameObject>();
			Collect(g, tree);
			foreach (GameObject o in tree)
				foreach (Component c in o.components.ToArray())
					if (c is Behaviour b && b.enableCalled && !b.destroyed)
					{
						b.enableCalled = false;
						if (b is MonoBehaviour m) Messages.Call(m, Messages.Of(m).onDisable);
					}
			foreach (GameObject o in tree)
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour m && m.awoken && !m.destroyed) Messages.Call(m, Messages.Of(m).onDestroy);
			g.transform.SetParentRaw(null);
			foreach (GameObject o in tree)
			{
				o.destroyed = true;
				foreach (Component c in o.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour m) StopCoroutines(m);
				}
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.enableCalled)
			{
				b.enableCalled = false;
				if (b is MonoBehaviour m) Messages.Call(m, Messages.Of(m).onDisable);
			}
			if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, Messages.Of(mb).onDestroy);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
			if (c is MonoBehaviour stop) StopCoroutines(stop);
		}

		// every object of the scene, now (level load)
		internal static void DestroyAllNow()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			routines.Clear();
			endOfFrame.Clear();
			delayed.Clear();
			Application.pendingLevel = -1;
			Application.pendingOperation = null;
			time = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1f;
			Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			PlayerPrefs.Reset();
			Physics.Reset();
			LayerMask.ClearNames();
			Input.Reset();
			Screen.width = 1024;
			Screen.height = 600;
			Random.ResetSeed();
		}
	}

	// Instantiate: copies a hierarchy with its components and remaps the references inside it
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject root = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (ReferenceEquals(root, null) || root.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(root, null, map);
			Func<object, object> remap = v => Remap(v, map);
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, remap);
			Lifecycle.Sync(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			g.SetActiveRaw(src.activeSelf);
			g.tag = src.tag;
			g.layer = src.layer;
			Transform t = g.transform, st = src.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			if (parent != null) t.SetParentRaw(parent);
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(g);
				g.components.Add(copy);
				if (copy is MonoBehaviour mb) PlayerLoop.Register(mb);
				map[c] = copy;
			}
			foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Func<object, object> remap)
		{
			dst.CopyState(src, remap);
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = src.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(dst, remap(f.GetValue(src)));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) nl.Add(Remap(item, map));
				return nl;
			}
			// Other values are shared by reference with the original, so a serializable class or a
			// Dictionary in a public field is the same instance in both; Unity's Instantiate gives
			// a serializable class its own copy and does not copy Dictionary fields.
			return v;
		}
	}
}
