// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider, Physics (triggers, raycasts), LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal override void CopyState(Component from, Func<object, object> remap)
		{
			enabled = ((Collider)from).enabled;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Only position and lossy scale shape this box, so a rotated collider keeps an
		/// axis-aligned box of its unrotated size; in Unity the bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 ws = Vector3.Scale(s, size);
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(ws.x), Math.Abs(ws.y), Math.Abs(ws.z)));
			}
		}
		internal override void CopyState(Component from, Func<object, object> remap)
		{
			base.CopyState(from, remap);
			center = ((BoxCollider)from).center;
			size = ((BoxCollider)from).size;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (names[i] != null && names[i] == layerName) return i;
			return -1;
		}
		public static void SetLayerName(int layer, string name) { names[layer] = name; }
		internal static void ClearNames() { Array.Clear(names, 0, names.Length); }
	}

	public static class Physics
	{
		static readonly int[] ignored = new int[32];   // bit b of ignored[a]: layers a and b do not collide
		static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
			else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignored[layer1] & (1 << layer2)) != 0; }

		/// <summary>
		/// With no mask given, every layer is tested in this stub, while Unity's default mask,
		/// Physics.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Vector3 d = direction.normalized;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (Hits(c.bounds, origin, d, distance)) return true;
			}
			return false;
		}

		// slab method; a ray starting inside the box hits it
		static bool Hits(Bounds b, Vector3 o, Vector3 d, float distance)
		{
			// Unity's raycasts, unlike this one, do not report a collider that the ray starts
			// inside.
			float tmin = 0f, tmax = distance;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
			Vector3 mn = b.min, mx = b.max;
			float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-12f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			return true;
		}

		static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Collider col && !col.destroyed && col.enabled) list.Add(col);
			}
			return list;
		}

		static bool Valid(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		// one frame of trigger messages: Enter on the first frame of an overlap, Stay on the following ones, Exit when it ends
		internal static void Step()
		{
			// Any two enabled, overlapping colliders get trigger messages in this stub, with no
			// isTrigger flag or Rigidbody checked, whereas Unity sends OnTrigger messages only
			// when one collider of the pair is a trigger and one of them has a Rigidbody.
			List<Collider> cols = Live();
			var boxes = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) boxes[i] = cols[i].bounds;
			var order = new int[cols.Count];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (p, q) => boxes[p].min.x.CompareTo(boxes[q].min.x));
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < order.Length; i++)
			{
				Bounds bi = boxes[order[i]];
				Collider ci = cols[order[i]];
				for (int j = i + 1; j < order.Length && boxes[order[j]].min.x <= bi.max.x; j++)
				{
					Collider cj = cols[order[j]];
					if (ci.gameObject == cj.gameObject || GetIgnoreLayerCollision(ci.gameObject.layer, cj.gameObject.layer)) continue;
					if (!bi.Intersects(boxes[order[j]])) continue;
					now.Add(ci.id < cj.id ? (ci, cj) : (cj, ci));
				}
			}
			Comparison<(Collider, Collider)> byId = (p, q) => p.Item1.id != q.Item1.id ? p.Item1.id.CompareTo(q.Item1.id) : p.Item2.id.CompareTo(q.Item2.id);
			now.Sort(byId);
			var seen = new HashSet<(Collider, Collider)>(now);
			var ended = new List<(Collider, Collider)>();
			foreach (var pair in touching.Keys) if (!seen.Contains(pair)) ended.Add(pair);
			ended.Sort(byId);
			foreach (var pair in ended)
			{
				touching.Remove(pair);
				Deliver(pair.Item1, pair.Item2, 2);
				Deliver(pair.Item2, pair.Item1, 2);
			}
			foreach (var pair in now)
			{
				if (!Valid(pair.Item1) || !Valid(pair.Item2)) continue;
				int kind = touching.ContainsKey(pair) ? 1 : 0;
				touching[pair] = true;
				Deliver(pair.Item1, pair.Item2, kind);
				Deliver(pair.Item2, pair.Item1, kind);
			}
		}

		static void Deliver(Collider self, Collider other, int kind)
		{
			GameObject g = self.gameObject;
			if (self.destroyed || g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				Messages.TypeInfo info = Messages.Of(mb);
				System.Reflection.MethodInfo[] ms = kind == 0 ? info.enter : kind == 1 ? info.stay : info.exit;
				if (ms != null) Messages.Call(mb, ms[0], other);
				if (g.destroyed || !g.activeInHierarchy) return;
			}
		}

		internal static void Reset()
		{
			Array.Clear(ignored, 0, ignored.Length);
			touching.Clear();
		}
	}
}
