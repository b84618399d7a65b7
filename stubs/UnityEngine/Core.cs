// Stand-in for the Unity engine (not Unity itself): objects, components, transforms and behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static Object Instantiate (Object original) => Engine.Copy (original, null, Quaternion.identity);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Engine.Copy (original, position, rotation);
		/// <summary>
		/// Only a GameObject can be destroyed here: a component fails the cast with
		/// InvalidCastException, while Unity's Destroy removes just that component.
		/// </summary>
		public static void Destroy (Object obj) => Engine.toDestroy.Add ((GameObject)obj);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; }
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true, prefab, behindCamera;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			Attach (transform = new Transform ());
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);
		public Collider collider => GetComponent<Collider> ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();

		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.Awake (this);
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> () where T : Component
		{
			if (!activeInHierarchy) return null;
			return GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			Attach (component);
			Engine.Awake (this);
			return component;
		}

		internal void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
		}

		public void SendMessage (string methodName) => Engine.Send (this, methodName);

		public static GameObject Find (string name) => Engine.Scene.FirstOrDefault (o => o.name == name);
		public static GameObject FindWithTag (string tag) => Engine.Scene.FirstOrDefault (o => o.tag == tag);
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag (tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T> ();
	}

	/// <summary>Position follows the parent's position; rotation and scale are the object's own.</summary>
	public class Transform : Component
	{
		internal Vector3 localPosition;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public Vector3 position {
			// No parent rotation or scale is applied here, unlike Unity, where the local offset
			// turns and scales with the parent.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
		public Vector3 TransformDirection (float x, float y, float z) => rotation * new Vector3 (x, y, z);
		public Vector3 TransformPoint (float x, float y, float z) => position + rotation * new Vector3 (x, y, z);

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.AngleAxis ((float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), Vector3.up)
				* Quaternion.AngleAxis ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), Vector3.right);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));
		public void CancelInvoke (string methodName) => Engine.invokes.RemoveAll (i => i.behaviour == this && i.method == methodName);
		public static void print (object message) => Console.WriteLine (message);
	}
}
