// Stand-in for the Unity engine (UnityEngine): Physics, RaycastHit, Collider, BoxCollider, SphereCollider, MeshCollider, Rigidbody. Plain replacement so the game's scripts build and run without Unity.
// Plain physics: rays and sphere casts test the world-space axis-aligned bounds of enabled colliders on
// active objects; a non-kinematic Rigidbody moves by its velocity under gravity (no collision response);
// OnTriggerEnter is sent once when a collider's bounds start to overlap a trigger's bounds.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		// World-space axis-aligned bounds. A plain Collider is a unit cube around its transform.
		internal virtual void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(transform, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), out min, out max);
		}

		// The Rigidbody this collider moves with: on its own object or the nearest parent.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		// Bounds of a local box (center, size) after the transform: the extremes of its eight corners.
		internal static void BoxBounds(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
					center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
					center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
				Vector3 w = t.TransformPoint(corner);
				min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
				max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
			}
		}
	}

	// Not named by the scripts; the host builds scenes with it (ground, walls).
	public class BoxCollider : Collider
	{
		public Vector3 center = new Vector3(0f, 0f, 0f);
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(transform, center, size, out min, out max);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = new Vector3(0f, 0f, 0f);
		public float radius = 0.5f;

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			min = new Vector3(c.x - r, c.y - r, c.z - r);
			max = new Vector3(c.x + r, c.y + r, c.z + r);
		}
	}

	public sealed class MeshCollider : Collider
	{
		// Host-side, not Unity API: the local bounds of the mesh (no meshes are loaded here).
		public Vector3 center = new Vector3(0f, 0f, 0f);
		// Host-side, not Unity API: see center. Defaults to a unit cube.
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			BoxBounds(transform, center, size, out min, out max);
		}
	}

	public class Rigidbody : Component
	{

		public Vector3 velocity { get; set; }

		// Radians per second, world space.
		public Vector3 angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}
	}

	public struct RaycastHit
	{
		Collider m_Collider;

		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			this.point = point;
			this.normal = normal;
			this.distance = distance;
			m_Collider = collider;
		}
	}

	public class Physics
	{
		internal const float Gravity = -9.81f;
		// Every layer but 2 (Ignore Raycast).
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// Enabled colliders on active objects, with their current world bounds.
		struct Entry
		{
			public Collider collider;
			public Vector3 min, max;
		}

		static List<Entry> LiveColliders()
		{
			List<Entry> list = new List<Entry>();
			foreach (GameObject go in GameObject.All)
			{
				if (!go || !go.activeInHierarchy)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (!c || !c.enabled)
						continue;
					Entry e = new Entry();
					e.collider = c;
					c.GetWorldBounds(out e.min, out e.max);
					list.Add(e);
				}
			}
			return list;
		}

		// A ray (radius 0) or a swept sphere against each box grown by the radius. The nearest hit
		// within maxDistance wins; as in Unity, a collider that already contains the start is not hit.
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			if (len == 0f)
				return false;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x / len, direction.y / len, direction.z / len };
			bool found = false;
			float best = maxDistance;
			foreach (Entry e in LiveColliders())
			{
				if ((layerMask & (1 << e.collider.gameObject.layer)) == 0)
					continue;
				float[] mn = { e.min.x - radius, e.min.y - radius, e.min.z - radius };
				float[] mx = { e.max.x + radius, e.max.y + radius, e.max.z + radius };
				float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (d[i] == 0f)
					{
						if (o[i] < mn[i] || o[i] > mx[i])
							miss = true;
						continue;
					}
					float t1 = (mn[i] - o[i]) / d[i];
					float t2 = (mx[i] - o[i]) / d[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tEnter) { tEnter = t1; axis = i; }
					if (t2 < tExit) tExit = t2;
					if (tEnter > tExit)
						miss = true;
				}
				// Starts inside (tEnter < 0), lies behind, or is beyond the nearest so far.
				if (miss || axis < 0 || tEnter < 0f || tEnter > best)
					continue;
				float[] n = { 0f, 0f, 0f };
				n[axis] = d[axis] > 0f ? -1f : 1f;
				Vector3 normal = new Vector3(n[0], n[1], n[2]);
				// The contact point lies on the collider's face, one radius beyond the sphere's centre.
				Vector3 point = new Vector3(
					o[0] + d[0] * tEnter - n[0] * radius,
					o[1] + d[1] * tEnter - n[1] * radius,
					o[2] + d[2] * tEnter - n[2] * radius);
				hitInfo = new RaycastHit(point, normal, tEnter, e.collider);
				best = tEnter;
				found = true;
			}
			return found;
		}

		// Collider pairs whose bounds overlapped at the last step.
		static HashSet<Pair> s_Overlaps = new HashSet<Pair>();

		// Called by the frame loop once per frame, before Update.
		internal static void Step(float dt)
		{
			foreach (GameObject go in GameObject.All)
			{
				if (!go || !go.activeInHierarchy)
					continue;
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
				{
					if (!rb || rb.isKinematic)
						continue;
					Vector3 v = rb.velocity;
					if (rb.useGravity)
						v = new Vector3(v.x, v.y + Gravity * dt, v.z);
					rb.velocity = v;
					rb.position = rb.position + v * dt;
					Vector3 w = rb.angularVelocity;
					float speed = Mathf.Sqrt(w.x * w.x + w.y * w.y + w.z * w.z);
					if (speed > 0f)
						rb.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, new Vector3(w.x / speed, w.y / speed, w.z / speed)) * rb.rotation;
				}
			}

			List<Entry> live = LiveColliders();
			Rigidbody[] bodies = new Rigidbody[live.Count];
			for (int i = 0; i < live.Count; i++)
				bodies[i] = live[i].collider.attachedRigidbody;

			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Entry a = live[i], b = live[j];
					if (!a.collider.isTrigger && !b.collider.isTrigger)
						continue;
					// One of the two needs a Rigidbody; colliders of the same body do not meet.
					if (bodies[i] == null && bodies[j] == null)
						continue;
					if (bodies[i] != null && (object)bodies[i] == (object)bodies[j])
						continue;
					if (a.min.x >= b.max.x || b.min.x >= a.max.x ||
						a.min.y >= b.max.y || b.min.y >= a.max.y ||
						a.min.z >= b.max.z || b.min.z >= a.max.z)
						continue;
					Pair p = new Pair(a.collider, b.collider);
					now.Add(p);
					if (!s_Overlaps.Contains(p))
						entered.Add(p);
				}
			}
			s_Overlaps = now;

			// Each object hears about the other collider.
			foreach (Pair p in entered)
			{
				if (p.a && p.b)
					MonoBehaviour.SendMessageInternal(p.a.gameObject, "OnTriggerEnter", p.b);
				if (p.a && p.b)
					MonoBehaviour.SendMessageInternal(p.b.gameObject, "OnTriggerEnter", p.a);
			}
		}

		// Host-side: forget the overlaps (new scene).
		internal static void Reset()
		{
			s_Overlaps = new HashSet<Pair>();
		}

		// An unordered pair of colliders, compared by reference.
		struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider a, b;

			public Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair other)
			{
				return ((object)a == (object)other.a && (object)b == (object)other.b)
					|| ((object)a == (object)other.b && (object)b == (object)other.a);
			}

			public override bool Equals(object obj)
			{
				return obj is Pair && Equals((Pair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}
	}
}
