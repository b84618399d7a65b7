/*
 * Turbo pickup coin: when touched by the player's collider it sets the plane's turbo end time and
 * bursts particles, then returns to the turbo coin pool disabled.
 */
using UnityEngine;

public class AddTurbo : MonoBehaviour {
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
			// Sets an absolute end time that Aereo.muoviEvira compares with Time.time each frame,
			// so turbo lasts 4 to 9 whole seconds.
			collision.gameObject.transform.parent.parent.GetComponent<Aereo> ().durataTurbo = Time.time + Random.Range (4, 10);
			hud.bonusTurbo ();
			partsys.startSpeed=100;
			partsys.Emit(300);
			Invoke ("preparaRiuso", 1);
			// Stops a second trigger from re-granting turbo before preparaRiuso runs.
			aggiunti = true;
			
		}
	}
	
	void preparaRiuso(){
		aggiunti = false;
		partsys.startSpeed = 5;
		creatoreOst.poolGettoniTurbo.ritornaInPool (gameObject);
		gameObject.SetActive (false);
	}
}
