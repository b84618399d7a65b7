/*
 * Draws the score, missile count, speed and drone alerts in each OnGUI pass. The score is the
 * plane's z gain since Start plus the bonus points, and each bonus call sets a message that stays
 * up for two seconds.
 */
using UnityEngine;

/// <summary>
/// Score (distance flown plus bonuses), missiles, speed, the last bonus message and the drone alerts.
/// </summary>
public class HUD : MonoBehaviour {
	// 1 = drones searching, 2 = drones firing
	public int[] msgAlert = new int[3];
	public int puntiSfioro = 100;

	private Aereo aereo;
	private float zPartenza;
	private int puntiBonus;
	private string messaggio;
	private float fineMessaggio;

	void Start () {
		aereo = GameObject.FindGameObjectWithTag ("Player").GetComponent<Aereo> ();
		// Start throws if no active object is tagged Player.
		zPartenza = aereo.getPosizione ().z;
	}

	public void bonusMissili (int quanti) {
		mostra ("+" + quanti + " missili");
	}

	public void bonusTurbo () {
		mostra ("Turbo!");
	}

	public void bonusSfioro () {
		puntiBonus += puntiSfioro;
		mostra ("Sfiorato! +" + puntiSfioro);
	}

	public void bonusPoint (int punti) {
		puntiBonus += punti;
		mostra ("+" + punti + " punti");
	}

	void mostra (string testo) {
		messaggio = testo;
		fineMessaggio = Time.time + 2;
	}

	void OnGUI () {
		// The (int) cast truncates: z 512.7 from a start of 0 with 100 bonus points shows 612.
		GUI.Label (new Rect (10, 10, 200, 20), "Punti: " + (int)(aereo.getPosizione ().z - zPartenza + puntiBonus));
		GUI.Label (new Rect (10, 30, 200, 20), "Missili: " + aereo.getNumProiettili ());
		GUI.Label (new Rect (10, 50, 200, 20), "Velocita: " + (int)DataStaticSession.aereoVelocita);
		if (Time.time < fineMessaggio) {
			GUI.Label (new Rect (10, 70, 300, 20), messaggio);
		}
		if (msgAlert [1] > 0) {
			GUI.Label (new Rect (10, 90, 300, 20), "Drone in arrivo!");
		}
		if (msgAlert [2] > 0) {
			GUI.Label (new Rect (10, 110, 300, 20), "Drone che spara!");
		}
	}
}
