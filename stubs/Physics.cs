// Stand-in for the Unity engine: plain physics with axis-aligned boxes, rays, contacts, bodies and agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A box of the given size around the transform's position, axis-aligned.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box uses size as given and ignores the transform's rotation and scale, unlike
		/// Unity's BoxCollider, whose box turns and scales with its transform.
		/// </summary>
		internal Vector3 min => transform.position - size / 2;
		internal Vector3 max => transform.position + size / 2;
		internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// The motion is added straight to the position with no collision test, sliding or step
		/// handling, unlike Unity's CharacterController.Move. It also moves even when the
		/// controller is disabled.
		/// </summary>
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public Vector3 velocity;

		// A force acts over one fixed step.
		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.deltaTime / mass); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		/// <summary>
		/// The position argument is ignored, so no turning force comes from an off-centre push,
		/// unlike Unity, which also adds torque here.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		internal void Simulate(List<Collider> ground)
		{
			if (useGravity) velocity.y -= 9.81f * Time.deltaTime;
			velocity = velocity / (1 + drag * Time.deltaTime);
			Vector3 from = transform.position, to = from + velocity * Time.deltaTime;
			Collider c = GetComponent<Collider>();
			if (c != null && !c.destroyed && c.gameObject.activeInHierarchy && velocity.y <= 0)
			{
				// A falling body comes to rest on top of a collider that no body moves.
				float half = c.size.y / 2;
				foreach (Collider g in ground)
				{
					float top = g.max.y;
					bool over = Math.Abs(to.x - g.transform.position.x) < (c.size.x + g.size.x) / 2 && Math.Abs(to.z - g.transform.position.z) < (c.size.z + g.size.z) / 2;
					if (g != c && over && from.y - half >= top - 0.05f && to.y - half < top) { to.y = top + half; velocity.y = 0; }
				}
			}
			transform.position = to;
		}
	}

	/// <summary>Walks straight toward its destination at its own height, facing its way; once
	/// stopped, it stands until Resume, as a new destination does not restart it.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		bool going, stopped;

		public bool SetDestination(Vector3 target) { destination = target; going = true; return true; }
		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }
		public void Warp(Vector3 position) { transform.position = position; destination = position; }

		internal void Walk()
		{
			Vector3 p = transform.position, d = destination - p;
			d.y = 0;
			float dist = d.magnitude;
			if (!going || stopped || dist < 1e-4f) return;
			transform.position = p + d / dist * Math.Min(dist, speed * Time.deltaTime);
			transform.rotation = Quaternion.LookRotation(d);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		const int defaultLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, defaultLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, defaultLayers);

		/// <summary>The nearest box that the ray enters within maxDistance; a box holding the origin
		/// is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			// Trigger boxes are always skipped. By default, Unity's raycasts also hit triggers.
			foreach (Collider c in Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float near = 0, far = maxDistance;
				Vector3 lo = c.min, hi = c.max;
				bool inside = true;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
					inside &= o > a && o < b;
					if (Math.Abs(v) < 1e-9f) { if (o < a || o > b) far = -1; continue; }
					float t1 = (a - o) / v, t2 = (b - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far && near < hit.distance)
					hit = new RaycastHit { distance = near, point = origin + d * near, collider = c };
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live).ToList();

		/// <summary>Moves bodies and agents, then sends OnTriggerEnter or OnCollisionEnter to both
		/// objects of each pair of boxes that starts to touch.</summary>
		internal static void Simulate()
		{
			List<Collider> all = Colliders();
			List<Collider> ground = all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null).ToList();
			foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy).ToList())
			{
				g.GetComponent<Rigidbody>()?.Simulate(ground);
				NavMeshAgent agent = g.GetComponent<NavMeshAgent>();
				if (agent != null && agent.enabled) agent.Walk();
			}
			List<(Collider, Collider)> started = new List<(Collider, Collider)>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Touch(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) started.Add((a, b));
				}
			touching.Clear();
			touching.UnionWith(now);
			// Any two touching boxes on different objects raise these messages, even if neither
			// object has a Rigidbody. Unity needs a Rigidbody on at least one of the two. Only
			// enter messages are sent here, with no Stay or Exit.
			foreach ((Collider a, Collider b) in started)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Engine.Send(a.gameObject, "OnTriggerEnter", b);
					Engine.Send(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Vector3 point = (a.transform.position + b.transform.position) / 2;
					Engine.Send(a.gameObject, "OnCollisionEnter", Hit(b, point));
					Engine.Send(b.gameObject, "OnCollisionEnter", Hit(a, point));
				}
			}
		}

		static Collision Hit(Collider other, Vector3 point) =>
			new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, otherCollider = other } } };

		static bool Touch(Collider a, Collider b)
		{
			const float e = 0.01f;
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x <= b1.x + e && b0.x <= a1.x + e && a0.y <= b1.y + e && b0.y <= a1.y + e && a0.z <= b1.z + e && b0.z <= a1.z + e;
		}
	}
}
