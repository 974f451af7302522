// A plain stand-in for the Unity engine: rigid bodies, sphere and box colliders, queries, contacts and joints.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class ConfigurableJoint : Component
	{
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1, maxAngularVelocity = 7;
		internal HashSet<Collider> touching = new HashSet<Collider>();

		public Vector3 position { get => transform.position; set => transform.position = value; }

		/// <summary>
		/// Velocity changes at the moment of the call here, while Unity applies added forces and
		/// torques to velocity during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * torque, mode);

		/// <summary>Plain: a force acts over one physics step; a kinematic body takes none.</summary>
		Vector3 Change(Vector3 v, ForceMode mode)
		{
			if (isKinematic)
				return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return v * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}
	}

	public abstract class Collider : Component
	{
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal abstract Vector3 Center { get; }
		internal virtual float Radius => 0;
		/// <summary>The point of the shape closest to p (p itself when inside).</summary>
		internal abstract Vector3 Closest(Vector3 p);
		/// <summary>Where a sphere of radius r moving from p along the unit d first meets the shape, within len.</summary>
		internal abstract bool Sweep(Vector3 p, Vector3 d, float len, float r, out float t, out Vector3 normal);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Center => transform.position + transform.rotation * center;
		internal override float Radius => radius;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - Center;
			return d.sqrMagnitude <= radius * radius ? p : Center + d.normalized * radius;
		}

		internal override bool Sweep(Vector3 p, Vector3 d, float len, float r, out float t, out Vector3 normal)
		{
			Vector3 m = p - Center;
			float b = Vector3.Dot(m, d), c = m.sqrMagnitude - (radius + r) * (radius + r);
			t = 0;
			normal = m.normalized;
			if (c <= 0)
				return true;
			float disc = b * b - c;
			if (b > 0 || disc < 0)
				return false;
			t = -b - Mathf.Sqrt(disc);
			normal = (p + d * t - Center).normalized;
			return t <= len;
		}
	}

	/// <summary>Plain: axis-aligned.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center => transform.position + center;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = Center, h = size / 2;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal override bool Sweep(Vector3 p, Vector3 d, float len, float r, out float t, out Vector3 normal)
		{
			float[] o = { p.x, p.y, p.z }, dir = { d.x, d.y, d.z }, c = { Center.x, Center.y, Center.z }, h = { size.x / 2 + r, size.y / 2 + r, size.z / 2 + r };
			Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
			float tmin = float.MinValue, tmax = float.MaxValue;
			normal = Vector3.up;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - h[i], hi = c[i] + h[i];
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < lo || o[i] > hi)
						return false;
					continue;
				}
				float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
				if (Mathf.Min(t1, t2) > tmin)
				{
					tmin = Mathf.Min(t1, t2);
					normal = axes[i] * (dir[i] > 0 ? -1 : 1);
				}
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			t = Mathf.Max(tmin, 0);
			return tmin <= tmax && tmax >= 0 && t <= len;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static Collider[] Colliders() => Host.components.OfType<Collider>().Where(Host.Live).ToArray();

		static int Fill<T>(IEnumerable<T> found, T[] results)
		{
			int n = 0;
			foreach (T hit in found.Take(results.Length))
				results[n++] = hit;
			return n;
		}

		/// <summary>
		/// A ray that starts inside a collider hits it at distance 0 here, since both Sweep methods
		/// give t = 0 then, while Unity's raycasts do not detect colliders the ray starts inside.
		/// </summary>
		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity)
		{
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
				if (c.Sweep(origin, d, maxDistance, 0, out float t, out Vector3 n))
					hits.Add(new RaycastHit { collider = c, point = origin + d * t, normal = n, distance = t });
			return Fill(hits, results);
		}

		/// <summary>Plain: the capsule from point1 to point2, moved maxDistance (at most 100000) along direction.</summary>
		public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			Vector3 end = point2 + direction.normalized * Mathf.Min(maxDistance, 100000), seg = end - point1;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				// Each collider is tested only at the point of the swept segment nearest its
				// center, and distance is from point1 to that point; Unity sweeps the whole
				// capsule and reports the distance travelled to the first contact.
				Vector3 q = point1 + seg * Mathf.Clamp01(Vector3.Dot(c.Center - point1, seg) / seg.sqrMagnitude);
				Vector3 s = c.Closest(q);
				if ((s - q).sqrMagnitude <= radius * radius)
					hits.Add(new RaycastHit { collider = c, point = s, normal = (q - s).normalized, distance = Vector3.Distance(point1, q) });
			}
			return Fill(hits, results);
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results) =>
			Fill(Colliders().Where(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius), results);

		/// <summary>
		/// One fixed step: gravity, spin and movement of each non-kinematic body. A body stops where it
		/// meets a collider with no rigid body; each new contact goes to both objects once.
		/// </summary>
		internal static void Step(float dt)
		{
			Collider[] colliders = Colliders();
			foreach (Rigidbody b in Host.components.OfType<Rigidbody>().ToArray())
			{
				if (!Host.Live(b) || b.isKinematic)
					continue;
				if (b.useGravity)
					b.velocity += gravity * dt;
				float spin = b.angularVelocity.magnitude;
				if (spin > b.maxAngularVelocity)
					b.angularVelocity = b.angularVelocity * (b.maxAngularVelocity / spin);
				if (spin > 0)
					b.transform.rotation = Quaternion.AngleAxis(b.angularVelocity.magnitude * dt * Mathf.Rad2Deg, b.angularVelocity) * b.transform.rotation;

				Vector3 move = b.velocity * dt;
				float len = move.magnitude;
				Collider own = b.GetComponent<Collider>();
				if (own == null || len < 1e-6f)
				{
					b.position += move;
					continue;
				}
				Vector3 from = own.Center, d = move / len;
				var hits = new List<(float t, Collider c, Vector3 n)>();
				foreach (Collider c in colliders)
					if (c.gameObject != b.gameObject && c.Sweep(from, d, len, own.Radius, out float t, out Vector3 n))
						hits.Add((t, c, n));
				hits.Sort((x, y) => x.t.CompareTo(y.t));
				// A collider that has a rigid body never stops the moving body here, which passes
				// through it and only gets a contact, while Unity also resolves collisions between
				// two rigid bodies.
				int stop = hits.FindIndex(h => h.c.attachedRigidbody == null);
				if (stop >= 0)
				{
					hits.RemoveRange(stop + 1, hits.Count - stop - 1);
					b.position += d * hits[stop].t;
					b.velocity = Vector3.zero;
				}
				else
					b.position += move;

				var now = new HashSet<Collider>(hits.Select(h => h.c));
				foreach (var h in hits)
				{
					if (b.touching.Contains(h.c) || !b.gameObject.activeInHierarchy)
						continue;
					Vector3 point = from + d * h.t - h.n * own.Radius;
					Notify(b.gameObject, h.c.gameObject, point, h.n);
					Notify(h.c.gameObject, b.gameObject, point, -h.n);
				}
				b.touching = now;
			}
		}

		static void Notify(GameObject to, GameObject other, Vector3 point, Vector3 normal)
		{
			var collision = new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
			foreach (MonoBehaviour mb in to.components.OfType<MonoBehaviour>().ToArray())
				Host.Send(mb, "OnCollisionEnter", collision);
		}
	}
}
