/*
 * When the player's collider leaves this trigger, the spawner may create the next boulder pair,
 * and the trigger switches off.
 */
using UnityEngine;

public class CreaAltroMasso : MonoBehaviour {
	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == "PlayerCollider") {
			DataStaticSession.puoiCreareAltroMasso = true;
			gameObject.collider.enabled = false;
			Debug.Log("vai a true!");
		}
	}
}
