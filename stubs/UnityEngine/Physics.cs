// Stand-in for the Unity engine's colliders and ray casts, written for this project: world bounds
// from box, sphere and capsule colliders; triggers come from Host's overlap step.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public abstract class Collider : Component
	{
		static int _nextId;
		[System.NonSerialized] internal readonly int _id = ++_nextId;
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		protected abstract Vector3 localSize { get; }

		/// <summary>World-space box around the collider, rotated corners included.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 half = localSize * 0.5f;
				Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					b.Encapsulate(t.TransformPoint(corner));
				}
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 localSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		protected override Vector3 localSize { get { return Vector3.one * radius * 2; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		protected override Vector3 localSize
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2;
				float h = Mathf.Max(height, radius * 2);
				if (direction == 0) s.x = h; else if (direction == 1) s.y = h; else s.z = h;
				return s;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return RaycastAll(ray.origin, ray.direction, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Host.LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				// Tests only the collider's world axis-aligned bounds, so spheres, capsules and
				// rotated boxes get hits where Unity, which tests each real shape, would miss. A
				// ray that starts inside a box hits at distance 0, while Unity reports no hit for
				// a collider that contains the ray's origin.
				if (intersect(c.bounds, origin, dir, out d) && d <= distance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d });
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(origin, direction, distance, layerMask))
				if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit h;
			return Raycast(origin, direction, out h, distance, layerMask);
		}

		// Slab test of a ray against an axis-aligned box; a ray starting inside hits at 0.
		static bool intersect(Bounds b, Vector3 o, Vector3 d, out float dist)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi) { dist = 0; return false; }
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) { dist = 0; return false; }
			}
			dist = tmin;
			return true;
		}
	}
}
