/*
 * On start, pushes each collider within radius that has a rigidbody outward with an upward-biased
 * explosion force.
 */
using UnityEngine;

public class AereoDistrutto : MonoBehaviour {

	public float radius = 100.0F;
	public float power = 500.0F;
	// Use this for initialization
	void Start () {
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		foreach (Collider hit in colliders) {
			if (hit && hit.rigidbody)
				hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 1.0F);
				}
		}
}
