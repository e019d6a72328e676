// Stand-in for Unity's physics: axis-aligned colliders, rigidbodies moved one axis at a time, raycasts,
// and the trigger and collision messages. Plain, as ../shared/STANDIN.md describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
	}

	public class PhysicMaterial : Object { }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Stored only: this physics has no friction or bounce.
		/// </summary>
		public PhysicMaterial material;

		protected abstract Vector3 Center { get; }
		protected abstract Vector3 Extents { get; }
		/// <summary>
		/// Every collider is an axis-aligned box here. Rotation does not turn the box, and spheres
		/// and capsules use their bounding box, unlike Unity's exact shapes.
		/// </summary>
		internal Vector3 min => Center - Extents;
		internal Vector3 max => Center + Extents;
		internal Rigidbody body => GetComponentInParent<Rigidbody>();
		internal bool live => this && enabled && gameObject.activeInHierarchy && !gameObject.isPrefab;

		protected Vector3 Scaled(Vector3 v)
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(v.x * s.x), Math.Abs(v.y * s.y), Math.Abs(v.z * s.z));
		}

		public Vector3 ClosestPointOnBounds(Vector3 p) =>
			new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.Cast(this, ray, maxDistance, out hit);

		internal bool Overlaps(Collider o)
		{
			const float e = 1e-4f;
			Vector3 a0 = min, a1 = max, b0 = o.min, b1 = o.max;
			return a0.x < b1.x - e && a1.x > b0.x + e && a0.y < b1.y - e && a1.y > b0.y + e && a0.z < b1.z - e && a1.z > b0.z + e;
		}

		/// <summary>Inside or on the surface: a ray starting there does not hit this collider.</summary>
		internal bool Inside(Vector3 p)
		{
			const float e = 1e-4f;
			return p.x > min.x - e && p.x < max.x + e && p.y > min.y - e && p.y < max.y + e && p.z > min.z - e && p.z < max.z + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 Center => transform.TransformPoint(center);
		protected override Vector3 Extents => Scaled(size / 2);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override Vector3 Center => transform.TransformPoint(center);
		protected override Vector3 Extents => Scaled(new Vector3(radius, radius, radius));
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		protected override Vector3 Center => transform.TransformPoint(center);
		/// <summary>
		/// The capsule always stands along the Y axis here; there is no direction setting as in
		/// Unity.
		/// </summary>
		protected override Vector3 Extents => Scaled(new Vector3(radius, Math.Max(height / 2, radius), radius));
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3? moveTo;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? f / mass * dt : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / mass : f;
		}

		/// <summary>Applied at the next physics step.</summary>
		public void MovePosition(Vector3 p) => moveTo = p;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.body ? collider.body.transform : collider.transform;
	}

	public class Collision
	{
		/// <summary>
		/// Carries only the other object, with no contact points or relative velocity as Unity
		/// gives.
		/// </summary>
		public GameObject gameObject;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		static string[] names;

		/// <summary>Reads the project's layer names from ProjectSettings/TagManager.asset.</summary>
		public static int NameToLayer(string name)
		{
			names ??= ReadLayers();
			return Array.IndexOf(names, name);
		}

		static string[] ReadLayers()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string f = Path.Combine(d.FullName, "ProjectSettings", "TagManager.asset");
					if (!File.Exists(f)) continue;
					// An unknown name gives -1, as in Unity; when no TagManager.asset is found,
					// every name gives -1.
					return File.ReadLines(f).SkipWhile(l => l.Trim() != "layers:").Skip(1)
						.TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
				}
			Debug.LogError("ProjectSettings/TagManager.asset not found");
			return new string[0];
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();
		static HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

		internal static void Clear()
		{
			triggerPairs.Clear();
			contacts.Clear();
		}

		static List<Collider> All() => World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		static List<Collider> Own(Rigidbody rb, List<Collider> all) => all.Where(c => c.body == rb).ToList();

		static HashSet<Collider> Solids(List<Collider> own, List<Collider> all) =>
			new HashSet<Collider>(all.Where(o => !o.isTrigger && !own.Contains(o) && own.Any(c => !c.isTrigger && c.Overlaps(o))));

		/// <summary>
		/// Moves a body by d along one axis; where that newly overlaps a solid collider, only as far as
		/// contact with the nearest (or not at all, if that would overlap another), and records the contact.
		/// </summary>
		static bool TryMove(Rigidbody rb, Vector3 d, List<Collider> all)
		{
			List<Collider> own = Own(rb, all);
			HashSet<Collider> before = Solids(own, all);
			Vector3 start = rb.transform.position;
			rb.transform.position += d;
			if (own.All(c => c.isTrigger)) return true;
			var hit = Solids(own, all).Where(o => !before.Contains(o)).ToList();
			if (hit.Count == 0) return true;
			int i = d.x != 0 ? 0 : d.y != 0 ? 1 : 2;
			float back = 0;
			foreach (Collider o in hit)
				foreach (Collider c in own.Where(c => !c.isTrigger && c.Overlaps(o)))
					back = Math.Max(back, d[i] > 0 ? c.max[i] - o.min[i] : o.max[i] - c.min[i]);
			rb.transform.position = start + d * Math.Max(0, 1 - back / Math.Abs(d[i]));
			if (Solids(own, all).Any(o => !before.Contains(o))) rb.transform.position = start;
			foreach (Collider o in hit) touching.Add((rb, o));
			return false;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> all = All();
			touching = new HashSet<(Rigidbody, Collider)>();
			foreach (Rigidbody rb in World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
			{
				if (rb.moveTo is Vector3 target)
				{
					rb.moveTo = null;
					Vector3 d = target - rb.transform.position;
					if (rb.isKinematic) Carry(rb, d, all);
					else for (int i = 0; i < 3; i++) TryMove(rb, Axis(d, i), all);
				}
				if (rb.isKinematic) continue;
				// Gravity is a fixed 9.81 downward here; there is no settable Physics.gravity, as
				// in Unity.
				if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
				for (int i = 0; i < 3; i++)
				{
					// Only position moves: bodies here have no rotation, angular velocity or drag,
					// so the rotation constraints do nothing.
					if (((int)rb.constraints & (2 << i)) != 0 || rb.velocity[i] == 0) continue;
					if (!TryMove(rb, Axis(rb.velocity * dt, i), all)) rb.velocity[i] = 0;
				}
			}
			// Only OnCollisionEnter is sent; there is no OnCollisionStay or OnCollisionExit as in
			// Unity.
			foreach (var (rb, o) in touching.Where(p => !contacts.Contains(p)).ToList())
			{
				World.Message(rb.gameObject, "OnCollisionEnter", new Collision { gameObject = o.gameObject });
				World.Message(o.gameObject, "OnCollisionEnter", new Collision { gameObject = rb.gameObject });
			}
			contacts = touching;
			Triggers(All());
		}

		static Vector3 Axis(Vector3 d, int i)
		{
			Vector3 a = Vector3.zero;
			a[i] = d[i];
			return a;
		}

		/// <summary>A kinematic body moves where it is told and carries the free bodies it newly overlaps.</summary>
		static void Carry(Rigidbody rb, Vector3 d, List<Collider> all)
		{
			List<Collider> own = Own(rb, all).Where(c => !c.isTrigger).ToList();
			var others = all.Where(o => !o.isTrigger && o.body && !o.body.isKinematic && o.body != rb && !o.body.transform.IsChildOf(rb.transform)).ToList();
			var before = others.Where(o => own.Any(c => c.Overlaps(o))).ToList();
			rb.transform.position += d;
			foreach (Rigidbody pushed in others.Where(o => !before.Contains(o) && own.Any(c => c.Overlaps(o))).Select(o => o.body).Distinct().ToList())
				pushed.transform.position += d;
		}

		static bool IsChildOf(this Transform t, Transform p) => t == p || (t.parent != null && t.parent.IsChildOf(p));

		static void Triggers(List<Collider> all)
		{
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Layers are ignored here, unlike Unity's layer collision matrix.
					if ((a.isTrigger || b.isTrigger) && (a.body || b.body) && a.body != b.body && a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var (a, b) in triggerPairs.Where(p => !now.Contains(p) && p.Item1.live && p.Item2.live).ToList())
				Send("OnTriggerExit", a, b);
			foreach (var (a, b) in now.ToList())
				Send(triggerPairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
			triggerPairs = now;
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (a.live && b.live) World.Message(a.gameObject, message, b);
			if (a.live && b.live) World.Message(b.gameObject, message, a);
		}

		/// <summary>The ray's entry into a collider's box, within maxDistance; none when it starts inside.</summary>
		internal static bool Cast(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			if (c.Inside(ray.origin)) return false;
			float tmin = 0, tmax = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < c.min[i] || o > c.max[i]) return false;
					continue;
				}
				float t1 = (c.min[i] - o) / d, t2 = (c.max[i] - o) / d;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			Vector3 n = Vector3.zero;
			if (axis >= 0) n[axis] = ray.direction[axis] > 0 ? -1 : 1;
			hit = new RaycastHit { point = ray.origin + ray.direction * tmin, distance = tmin, collider = c, normal = n };
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hit = default;
			bool found = false;
			var ray = new Ray(origin, direction);
			foreach (Collider c in All())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Cast(c, ray, maxDistance, out RaycastHit h) && (!found || h.distance < hit.distance))
				{
					hit = h;
					found = true;
				}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
	}
}
