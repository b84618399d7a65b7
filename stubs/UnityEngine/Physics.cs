// Stand-in for the Unity engine (not Unity itself): box physics. Rigidbodies move by their velocity,
// contacts are tested with each box swept over the step, and rays and sphere casts hit the nearest
// box (triggers too) that they do not start inside.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// SphereCast here grows each box by the radius on every axis and then casts a ray, so near box
	/// edges and corners it can hit sooner than Unity's rounded sphere sweep.
	/// </summary>
	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders () => Engine.Scene.SelectMany (o => o.components.OfType<Collider> ()).Where (c => c.enabled).ToList ();

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) => Cast (origin, direction, 0, maxDistance, out _);
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) => Cast (ray.origin, ray.direction, 0, maxDistance, out hitInfo);
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Cast (origin, direction, radius, maxDistance, out hitInfo);

		public static Collider[] OverlapSphere (Vector3 position, float radius) => Colliders ().Where (c => {
			Vector3 min = c.min, max = c.max;
			Vector3 nearest = new Vector3 (Mathf.Clamp (position.x, min.x, max.x), Mathf.Clamp (position.y, min.y, max.y), Mathf.Clamp (position.z, min.z, max.z));
			return (nearest - position).magnitude <= radius;
		}).ToArray ();

		static bool Cast (Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized, grow = Vector3.one * radius;
			float best = maxDistance;
			foreach (Collider c in Colliders ())
				if (Sweep (origin, d, c.min - grow, c.max + grow, out float t, out _) && t >= 0 && t <= best) {
					best = t;
					hit = new RaycastHit { point = origin + d * t, collider = c };
				}
			return hit.collider != null;
		}

		/// <summary>Where the line o + d*t enters the box: t is negative when o is inside it.</summary>
		static bool Sweep (Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			t = 0;
			normal = Vector3.up;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-7f) {
					if (o [i] < min [i] || o [i] > max [i]) return false;
					continue;
				}
				float a = (min [i] - o [i]) / d [i], b = (max [i] - o [i]) / d [i];
				if (a > b) (a, b) = (b, a);
				if (a > near) {
					near = a;
					axis = i;
				}
				far = Math.Min (far, b);
			}
			if (near > far || far < 0) return false;
			t = near;
			if (near >= 0) {
				normal = Vector3.zero;
				normal [axis] = -Math.Sign (d [axis]);
			}
			return true;
		}

		internal static void Simulate ()
		{
			float dt = Time.deltaTime;
			var moved = new Dictionary<Rigidbody, Vector3> ();
			foreach (Rigidbody body in Engine.Scene.SelectMany (o => o.components.OfType<Rigidbody> ()).ToList ()) {
				if (body.useGravity) body.velocity += new Vector3 (0, -9.81f, 0) * dt;
				body.velocity += body.force * dt;
				body.force = Vector3.zero;
				// Only FreezePositionY is honoured in this stub; Unity applies the other
				// constraint flags as well.
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0;
				moved [body] = body.velocity * dt;
				body.position += moved [body];
			}
			List<Collider> colliders = Colliders ();
			var touching = new Dictionary<(Collider, Collider), ContactPoint> ();
			for (int i = 0; i < colliders.Count; i++) {
				Collider a = colliders [i];
				Rigidbody ra = a.rigidbody;
				if (ra == null) continue;
				for (int j = 0; j < colliders.Count; j++) {
					Collider b = colliders [j];
					Rigidbody rb = b.rigidbody;
					if (rb == ra || rb != null && j < i) continue;
					Vector3 step = moved.GetValueOrDefault (ra) - (rb == null ? Vector3.zero : moved.GetValueOrDefault (rb));
					Vector3 start = a.transform.position - step, half = a.transform.localScale / 2;
					// A contact here only sends messages: bodies are not stopped or pushed apart,
					// as Unity does for colliders that are not triggers.
					if (Sweep (start, step, b.min - half, b.max + half, out float t, out Vector3 normal) && t <= 1)
						touching [(a, b)] = new ContactPoint { point = start + step * Math.Max (t, 0), normal = normal };
				}
			}
			foreach (var pair in touching.Keys.Where (p => !contacts.Contains (p)).ToList ()) {
				Collider a = pair.Item1, b = pair.Item2;
				if (a.isTrigger || b.isTrigger) {
					Deliver (a, "OnTriggerEnter", b);
					Deliver (b, "OnTriggerEnter", a);
				} else {
					var contact = new [] { touching [pair] };
					Deliver (a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contact });
					Deliver (b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contact });
				}
			}
			// This stub sends only trigger exits, and only between enabled, active colliders;
			// Unity also sends OnCollisionExit and the Stay messages.
			foreach (var (a, b) in contacts.Where (p => !touching.ContainsKey (p)).ToList ())
				if ((a.isTrigger || b.isTrigger) && new [] { a, b }.All (c => c.enabled && c.gameObject.activeInHierarchy)) {
					Deliver (a, "OnTriggerExit", b);
					Deliver (b, "OnTriggerExit", a);
				}
			contacts = new HashSet<(Collider, Collider)> (touching.Keys);
		}

		/// <summary>To the collider's object, and to its rigidbody's object where that is a parent.</summary>
		static void Deliver (Collider collider, string message, object argument)
		{
			Engine.Send (collider.gameObject, message, argument);
			Rigidbody body = collider.rigidbody;
			if (body != null && body.gameObject != collider.gameObject) Engine.Send (body.gameObject, message, argument);
		}
	}
}
