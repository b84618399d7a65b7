// Stand-in for the Unity engine (not Unity itself): the built-in components and assets the game uses.
// Renderers and particles draw nothing; the speaker prints the name of the clip it plays.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public enum RigidbodyConstraints { FreezePositionY = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		internal Vector3 force;

		public Vector3 position {
			get => transform.position;
			set => transform.position = value;
		}

		public void AddForce (Vector3 force) => this.force += force;

		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
			float falloff = 1 - (position - explosionPosition).magnitude / explosionRadius;
			if (falloff > 0) AddForce (away.normalized * explosionForce * falloff);
		}
	}

	/// <summary>A box: the object's position and localScale.</summary>
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// The box is axis-aligned and ignores rotation, unlike a Unity BoxCollider, which turns
		/// with its transform.
		/// </summary>
		internal Vector3 min => transform.position - transform.localScale / 2;
		internal Vector3 max => transform.position + transform.localScale / 2;

		public new Rigidbody rigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5;
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		/// <summary>
		/// Emit has an empty body here, unlike Unity, where it emits count particles at once.
		/// </summary>
		public void Emit (int count) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public void SetPosition (int index, Vector3 position) { }
		public void SetColors (Color start, Color end) { }
	}

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play () => Console.WriteLine ("[audio] " + clip.name);
	}

	public class Material : Object
	{
		public Color color = new Color (1, 1, 1, 1);
	}
}
