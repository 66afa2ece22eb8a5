// Stand-in for the Unity engine: colliders, rigidbodies, renderers and cameras as boxes. Each box is the
// unit cube scaled by the object's world scale and centred on its world position. Bodies move by their
// velocity, with no gravity and no bounce; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Step sends only OnTriggerEnter and OnCollisionEnter, unlike Unity, which also sends the Stay
	/// and Exit messages. A pair that stays overlapped gets nothing more until it parts and touches
	/// again.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Bounds bounds { get { return Physics.Box(transform); } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		internal bool live { get { return !destroyed && enabled && gameObject.live; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		/// <summary>
		/// The velocity changes at once by force / mass * Time.deltaTime; Unity applies a force at
		/// its next physics step over the fixed time step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		/// <summary>
		/// Only "_Color" is reported, whatever the shader, unlike Unity, which answers from the
		/// material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) { return propertyName == "_Color"; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Bounds bounds { get { return Physics.Box(transform); } }
		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			r.material = new Material { color = material.color, name = material.name };
			return r;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<long> contacts = new HashSet<long>();
		static readonly HashSet<long> ignored = new HashSet<long>();

		static long Key(Object a, Object b) { return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id; }

		internal static Bounds Box(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal static void Reset() { contacts.Clear(); ignored.Clear(); }

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(Key(collider1, collider2)); }

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}

		// Moves the bodies, then sends the enter messages of the pairs of boxes that began to overlap.
		internal static void Step()
		{
			List<Rigidbody> moving = Engine.bodies.Where(r => !r.destroyed && r.gameObject.live).ToList();
			if (moving.Count == 0) { contacts.Clear(); return; }
			foreach (Rigidbody r in moving)
				if (!r.isKinematic) r.transform.position += r.velocity * Time.deltaTime;
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			foreach (Rigidbody r in moving)
				foreach (Collider a in r.GetComponents<Collider>().Where(c => c.live))
				{
					Bounds box = a.bounds;
					foreach (Collider b in Engine.colliders)
					{
						if (a.gameObject == b.gameObject || !Overlap(box, b.bounds) || !b.live) continue;
						long key = Key(a, b);
						if (now.Contains(key) || ignored.Contains(key)) continue;
						now.Add(key);
						if (!contacts.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(a, b));
					}
				}
			contacts = now;
			foreach (KeyValuePair<Collider, Collider> p in entered) Enter(p.Key, p.Value);
		}

		static void Enter(Collider a, Collider b)
		{
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (a.isTrigger || b.isTrigger)
			{
				Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
				Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
			}
			else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
			{
				Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
				Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
			}
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// Every collider box that the ray enters within maxDistance; a box the ray starts in is not hit.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.colliders)
			{
				Bounds b = c.bounds;
				Vector3 bmin = b.min, bmax = b.max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = Axis(origin, i), dir = Axis(d, i), min = Axis(bmin, i), max = Axis(bmax, i);
					if (Math.Abs(dir) < 1E-9f)
					{
						if (o < min || o > max) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (min - o) / dir, t2 = (max - o) / dir;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near >= 0 && near <= maxDistance && c.live) hits.Add(new RaycastHit { collider = c, distance = near });
			}
			return hits.ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return Engine.cameras.FirstOrDefault(c => !c.destroyed && c.enabled && c.tag == "MainCamera" && c.gameObject.live); }
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far; each normal points into the view.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, u = t.rotation * Vector3.up, r = t.rotation * Vector3.right;
			float v = camera.fieldOfView * Mathf.Deg2Rad / 2, h = (float)Math.Atan(Math.Tan(v) * camera.aspect);
			return new[] {
				new Plane(r * Mathf.Cos(h) + f * Mathf.Sin(h), p), new Plane(-r * Mathf.Cos(h) + f * Mathf.Sin(h), p),
				new Plane(u * Mathf.Cos(v) + f * Mathf.Sin(v), p), new Plane(-u * Mathf.Cos(v) + f * Mathf.Sin(v), p),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane) };
		}

		// True when the box is inside or crosses every plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal, e = bounds.extents;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (plane.GetDistanceToPoint(bounds.center) + reach < 0) return false;
			}
			return true;
		}
	}
}
