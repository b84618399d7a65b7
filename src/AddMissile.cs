/*
 * Pickup coin: when the player's collider touches it, it grants a random number of missiles,
 * bursts particles, and then returns to the missile coin pool disabled, either one second later or
 * as soon as it leaves view.
 */
using UnityEngine;

public class AddMissile : MonoBehaviour {
	ParticleSystem partsys;
	HUD hud;
	bool aggiunti;
	CreaOstacoli creatoreOst;
	void Awake () {
		partsys = gameObject.GetComponent<ParticleSystem>();
		hud = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<HUD> ();
		creatoreOst = GameObject.FindWithTag ("CreaOstacoli").GetComponent<CreaOstacoli> ();
	}

	void OnBecameInvisible(){
		preparaRiuso ();
	}

	void OnTriggerEnter(Collider collision){
		if (collision.gameObject.tag == "PlayerCollider" && aggiunti == false){
			// Integer Random.Range excludes the upper bound, so the bonus is 1 to 7 missiles. The
			// same count goes to the plane and to the HUD.
			int nMissili=Random.Range(1,8);
			collision.gameObject.transform.parent.parent.GetComponent<Aereo>().preparaMissili(nMissili);
			hud.bonusMissili(nMissili);
			partsys.startSpeed=100;
			partsys.Emit(300);
			Invoke ("preparaRiuso", 1);
			// Blocks repeat pickups until preparaRiuso clears it.
			aggiunti=true;
		}
	}

	void preparaRiuso(){
		aggiunti = false;
		partsys.startSpeed = 5;
		creatoreOst.poolGettoniMissile.ritornaInPool (gameObject);
		gameObject.SetActive (false);
	}
}
