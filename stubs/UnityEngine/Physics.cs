// Stand-in for the Unity engine's physics: box, sphere and character-controller colliders as
// world-space boxes and spheres, raycasts, trigger events and CharacterController.Move.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		internal bool Live { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal abstract Vector3 Centre { get; }
		/// <summary>Half extents of the world box; for a sphere, its radius on each axis.</summary>
		internal abstract Vector3 Extents { get; }
		internal virtual bool IsSphere { get { return false; } }
		internal Vector3 Min { get { return Centre - Extents; } }
		internal Vector3 Max { get { return Centre + Extents; } }

		internal bool Contains(Vector3 p)
		{
			if (IsSphere)
				return (p - Centre).magnitude <= Extents.x;
			Vector3 min = Min, max = Max;
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		/// <summary>
		/// Min and Max are Centre plus or minus these extents, so the box stays axis-aligned
		/// whatever the rotation. Unity's BoxCollider turns with its transform.
		/// </summary>
		internal override Vector3 Extents { get { return Abs(Vector3.Scale(transform.lossyScale, size)) / 2f; } }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override bool IsSphere { get { return true; } }
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		internal override Vector3 Extents
		{
			get { Vector3 s = Abs(transform.lossyScale); return Vector3.one * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); }
		}
	}

	[System.Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public sealed class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f, radius = 0.5f, stepOffset = 0.3f, slopeLimit = 45f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		internal override Vector3 Extents
		{
			get { return Abs(Vector3.Scale(transform.lossyScale, new Vector3(radius * 2, height, radius * 2))) / 2f; }
		}

		/// <summary>Moves by motion; stands on the top of a solid collider it sinks into from no more than stepOffset above.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// Unlike Unity's capsule sweep, this stub never blocks sideways or upward motion. It
			// only lifts the controller onto a ground top, so collisionFlags is either None or
			// Below.
			float bottomBefore = Min.y;
			transform.position += motion;
			Vector3 centre = Centre;
			float bottom = Min.y;
			Collider ground = null;
			foreach (Collider c in Physics.colliders.ToArray())
			{
				if (c == this || c.isTrigger || !c.Live || c.transform.IsChildOf(transform))
					continue;
				Vector3 min = c.Min, max = c.Max;
				if (centre.x < min.x || centre.x > max.x || centre.z < min.z || centre.z > max.z)
					continue;
				// As an example, with stepOffset 0.3 and a box top at 1, a controller whose bottom
				// was at 1.25 before moving and drops to 0.9 is lifted back to 1.
				if (bottom < max.y && bottomBefore >= max.y - stepOffset - 1e-4f && (ground == null || max.y > ground.Max.y))
					ground = c;
			}
			collisionFlags = CollisionFlags.None;
			if (ground != null)
			{
				float top = ground.Max.y;
				transform.position += Vector3.up * (top - bottom);
				collisionFlags = CollisionFlags.Below;
				ControllerColliderHit hit = new ControllerColliderHit
				{
					controller = this, collider = ground, normal = Vector3.up,
					point = new Vector3(centre.x, top, centre.z), moveDirection = motion.normalized, moveLength = motion.magnitude
				};
				PlayerLoop.Send(gameObject, "OnControllerColliderHit", hit);
			}
			isGrounded = ground != null;
			velocity = (motion + Vector3.up * (ground == null ? 0 : ground.Max.y - bottom)) / Mathf.Max(Time.deltaTime, 1e-6f);
			return collisionFlags;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>
		/// These fields are only stored. This stub runs no rigidbody simulation, so gravity never
		/// moves the object, unlike Unity.
		/// </summary>
		public bool useGravity = true, freezeRotation;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance);
		}

		/// <summary>The nearest live collider along the ray, triggers included, skipping those that hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in colliders)
			{
				if (!c.Live || c.Contains(origin))
					continue;
				float? t = c.IsSphere ? HitSphere(origin, dir, c.Centre, c.Extents.x) : HitBox(origin, dir, c.Min, c.Max);
				if (t.HasValue && t.Value <= best)
				{
					best = t.Value;
					found = true;
					Vector3 point = origin + dir * t.Value;
					hitInfo = new RaycastHit { collider = c, point = point, distance = t.Value, normal = Normal(c, point) };
				}
			}
			return found;
		}

		static Vector3 Normal(Collider c, Vector3 point)
		{
			if (c.IsSphere)
				return (point - c.Centre).normalized;
			Vector3 d = point - c.Centre, e = c.Extents;
			Vector3 r = new Vector3(e.x == 0 ? 0 : d.x / e.x, e.y == 0 ? 0 : d.y / e.y, e.z == 0 ? 0 : d.z / e.z);
			Vector3 a = Collider.Abs(r);
			if (a.x >= a.y && a.x >= a.z)
				return new Vector3(Mathf.Sign(r.x), 0, 0);
			return a.y >= a.z ? new Vector3(0, Mathf.Sign(r.y), 0) : new Vector3(0, 0, Mathf.Sign(r.z));
		}

		static float? HitSphere(Vector3 o, Vector3 d, Vector3 centre, float radius)
		{
			Vector3 m = o - centre;
			float b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - radius * radius, disc = b * b - c;
			if (disc < 0)
				return null;
			float t = -b - Mathf.Sqrt(disc);
			return t >= 0 ? t : (float?)null;
		}

		static float? HitBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float tMin = 0, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float oi = At(o, i), di = At(d, i), lo = At(min, i), hi = At(max, i);
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi)
						return null;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return null;
			}
			return tMin;
		}

		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere)
				return (a.Centre - b.Centre).magnitude <= a.Extents.x + b.Extents.x;
			if (a.IsSphere || b.IsSphere)
			{
				Collider s = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
				Vector3 c = s.Centre, min = box.Min, max = box.Max;
				Vector3 nearest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				return (nearest - c).magnitude <= s.Extents.x;
			}
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Sends OnTriggerEnter/Stay/Exit for pairs of overlapping live colliders of which one is a trigger.</summary>
		internal static void Simulate()
		{
			colliders.RemoveAll(c => c.destroyed);
			Collider[] live = colliders.Where(c => c.Live).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					// No Rigidbody is needed for a trigger pair in this stub. Unity sends trigger
					// messages only when at least one of the two objects has a Rigidbody or a
					// CharacterController.
					if ((a.isTrigger || b.isTrigger) && !a.transform.IsChildOf(b.transform) && !b.transform.IsChildOf(a.transform) && Overlap(a, b))
						now.Add((a, b));
				}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
				Notify(pair, "OnTriggerExit");
			foreach (var pair in now)
				Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			touching = now;
		}

		static void Notify((Collider a, Collider b) pair, string message)
		{
			if (!pair.a.destroyed)
				PlayerLoop.Send(pair.a.gameObject, message, pair.b, true);
			if (!pair.b.destroyed)
				PlayerLoop.Send(pair.b.gameObject, message, pair.a, true);
		}

		internal static void Reset() { colliders.Clear(); touching.Clear(); }
	}
}
