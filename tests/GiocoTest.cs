using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>One short test a job, on the level that esempio builds, then the rules the jobs rest on.</summary>
public class GiocoTest {
	Aereo aereo;
	HUD hud;
	CreaOstacoli creatore;
	/// <summary>
	/// One writer per test instance, so output from both Avvia calls in a single test accumulates
	/// in it.
	/// </summary>
	StringWriter uscita = new StringWriter ();
	/// <summary>
	/// Game time after the first step in Avvia, which lets Creatore time the scene change from the
	/// start of play.
	/// </summary>
	float inizio;

	void Avvia (int missili = 0, int accellTasti = 0, bool ostacoli = false) {
		// A fixed seed makes random spawns and amounts repeat from run to run, which the ranged
		// asserts depend on.
		UnityEngine.Random.seed = 3;
		PlayerPrefs.SetInt ("missili", missili);
		PlayerPrefs.SetInt ("accellTasti", accellTasti);
		Input.SetAxis ("Horizontal", 0);
		Input.acceleration = Vector3.zero;
		Console.SetOut (uscita);
		Scena.Avvia ();
		aereo = GameObject.FindWithTag ("Player").GetComponent<Aereo> ();
		hud = GameObject.FindWithTag ("MainCamera").GetComponent<HUD> ();
		creatore = GameObject.FindWithTag ("CreaOstacoli").GetComponent<CreaOstacoli> ();
		// Most tests turn the spawner off, so only the objects a test places itself can touch the
		// plane.
		creatore.enabled = ostacoli;
		inizio = Time.time + Time.deltaTime;
		Engine.Step ();
	}

	static void Avanza (float secondi) {
		// Rounds to a whole number of steps: 0.5 s at 0.02 s a step is 25 steps, and 1.1 s is 55.
		for (int i = 0; i < Math.Round (secondi / Time.deltaTime); i++) {
			Engine.Step ();
		}
	}

	static void Premi (KeyCode tasto) {
		Input.PressKey (tasto);
		Engine.Step ();
	}

	/// <summary>Steps until the condition holds, 10 game seconds at most.</summary>
	static void Fino (Func<bool> condizione) {
		// 500 steps at 0.02 s a step are the 10 seconds; when the limit is reached it just stops,
		// and the asserts that follow report the failure.
		for (int i = 0; i < 500 && !condizione (); i++) {
			Engine.Step ();
		}
	}

	/// <summary>
	/// GUI.drawn in draw order, joined with "|", so a single string checks both which labels appear
	/// and their order.
	/// </summary>
	static string Etichette => string.Join ("|", GUI.drawn);
	static int Conta (string nome) => Engine.objects.Count (o => o.name == nome);
	float Z => aereo.getPosizione ().z;

	/// <summary>Presses C (or V where C does nothing) until the spawner is in that scenario.</summary>
	void Scenario (int scena) {
		// The cap of 100 presses keeps a spawner that never reaches the scenario from hanging the
		// test.
		for (int i = 0; i < 100 && creatore.scena != scena; i++) {
			Premi (creatore.scena == 6 ? KeyCode.V : KeyCode.C);
		}
	}

	[Fact]
	public void Volo () {
		Avvia ();
		Avanza (2);
		Assert.InRange (aereo.velocitaApplicata, 251.9f, 252.1f);
		Assert.Equal (aereo.velocitaApplicata, DataStaticSession.aereoVelocita);
		// About 2 s at roughly 252 units a second leaves Z near 504.
		Assert.InRange (Z, 500, 506);
		Input.SetAxis ("Horizontal", 1);
		Avanza (1);
		Assert.True (aereo.getPosizione ().x > 150);
		Assert.Equal (-0.33f, aereo.transform.rotation.z, 2);
		Assert.Equal (12, aereo.getPosizione ().y, 3);
		Input.SetAxis ("Horizontal", 0);
		Input.acceleration = new Vector3 (-0.5f, 0, 0);
		float x = aereo.getPosizione ().x;
		// Tilting the device to the left carries the plane at least 150 units back toward negative
		// x within one second.
		Avanza (1);
		Assert.True (aereo.getPosizione ().x < x - 150);
		// With accellTasti set to 1, tilting no longer moves the plane sideways, so x stays 0.
		Avvia (accellTasti: 1);
		Input.acceleration = new Vector3 (-0.5f, 0, 0);
		Avanza (1);
		Assert.Equal (0, aereo.getPosizione ().x);
		Input.BeginTouch ();
		Engine.Step ();
		Assert.Equal (10, aereo.getNumProiettili ());
	}

	[Fact]
	public void Missili () {
		Avvia ();
		Assert.Equal (10, aereo.getNumProiettili ());
		Assert.Contains ("+10 missili", Etichette);
		// A press right after start fires nothing; after half a second a touch fires one missile,
		// taking 14 down to 13.
		Premi (KeyCode.Space);
		Assert.Equal (10, aereo.getNumProiettili ());
		Avanza (0.5f);
		Premi (KeyCode.Space);
		Premi (KeyCode.A);
		Assert.Equal (14, aereo.getNumProiettili ());
		Input.BeginTouch ();
		Engine.Step ();
		Assert.Equal (13, aereo.getNumProiettili ());
		GameObject missile = Engine.objects.First (o => o.name == "missile(Clone)");
		Assert.True (missile.rigidbody.velocity.z > 1000);
		// A stored count of 15 replaces the default, and no "+N missili" label is drawn.
		Avvia (missili: 15);
		Assert.Equal (15, aereo.getNumProiettili ());
		Assert.DoesNotContain ("missili", Etichette);
	}

	[Fact]
	public void SparoSenzaMissili () {
		Avvia ();
		Avanza (0.5f);
		// Eleven presses against ten missiles: the last press fires nothing, and exactly ten
		// missiles exist.
		for (int i = 0; i < 11; i++) {
			Premi (KeyCode.Space);
		}
		Assert.Equal (0, aereo.getNumProiettili ());
		Assert.Equal (10, Conta ("missile(Clone)"));
	}

	[Fact]
	public void GettoneMissili () {
		Avvia ();
		// Placed 100 units ahead at the flight height of 12, so the plane flies into it within a
		// second.
		GameObject gettone = creatore.poolGettoniMissile.usaObj (new Vector3 (0, 12, Z + 100));
		Avanza (1);
		int guadagnati = aereo.getNumProiettili () - 10;
		Assert.InRange (guadagnati, 1, 7);
		Assert.Contains ("+" + guadagnati + " missili", Etichette);
		Avanza (1);
		Assert.Equal (10 + guadagnati, aereo.getNumProiettili ());
		Assert.False (gettone.activeInHierarchy);
		// The collected token returned to its pool, so ten draws from that pool hand it out again.
		Assert.Contains (gettone, Enumerable.Range (0, 10).Select (i => creatore.poolGettoniMissile.usaObj (Vector3.zero)));
	}

	[Fact]
	public void GettoneTurbo () {
		Avvia ();
		GameObject gettone = creatore.poolGettoniTurbo.usaObj (new Vector3 (0, 12, Z + 100));
		Fino (() => aereo.durataTurbo > 0);
		Assert.True (gettone.activeSelf && gettone.GetComponent<ParticleSystem> ().startSpeed == 100); // the burst goes on
		Avanza (1.1f);
		Assert.False (gettone.activeSelf);
		Camera camera = hud.GetComponent<Camera> ();
		// durataTurbo is an end time, since it is compared with Time.time; the turbo has between
		// 2.5 and 8.5 s left.
		Assert.InRange (aereo.durataTurbo - Time.time, 2.5f, 8.5f);
		Assert.True (aereo.velocitaApplicata > 700 && camera.fieldOfView > 105);
		Assert.True (GameObject.FindWithTag ("particleTurbo").GetComponent<ParticleSystem> ().isPlaying);
		// Runs until 2 s past the end of the turbo, when speed and field of view should be back to
		// normal.
		Avanza (aereo.durataTurbo - Time.time + 2);
		Assert.InRange (aereo.velocitaApplicata, 250, 262);
		Assert.InRange (camera.fieldOfView, 80, 81);
	}

	[Fact]
	public void Sfioro () {
		Avvia ();
		// A block 25 units to the side is close enough to count as a near miss without a crash; at
		// 5 units the plane crashes instead.
		creatore.poolOstBlocchi.usaObj (new Vector3 (25, 215, Z + 100));
		Avanza (1);
		Assert.Contains ("Sfiorato! +100", Etichette);
		Assert.StartsWith ("Punti: " + (int)(Z + 100), Etichette);
		Avvia ();
		hud.transform.parent = null; // the HUD goes on drawing while the crashed plane is inactive
		creatore.poolOstBlocchi.usaObj (new Vector3 (5, 215, Z + 100));
		Avanza (1);
		Assert.True (aereo.colliso);
		Assert.DoesNotContain ("Sfiorato", Etichette);
	}

	[Fact]
	public void Sfioramento () {
		Avvia ();
		ParticleSystem scintille = GameObject.Find ("sfioroParticle").GetComponent<ParticleSystem> ();
		creatore.poolOstBlocchi.usaObj (new Vector3 (-20, 215, Z + 100));
		// Waits until the plane has moved at least 95 units forward, which brings it level with
		// the block at -20.
		Fino (() => Z >= 95);
		Assert.True (scintille.isPlaying);
		Assert.Equal (-8.5f, scintille.transform.position.x, 3);
		Avanza (0.5f);
		Assert.False (scintille.isPlaying);
	}

	void Schianto () {
		Avvia (ostacoli: true);
		// A block straight ahead at x 0; the test steps until the plane's object is deactivated.
		creatore.poolOstBlocchi.usaObj (new Vector3 (0, 215, Z + 100));
		Fino (() => !aereo.gameObject.activeSelf);
	}

	[Fact]
	public void Incidente () {
		Schianto ();
		GameObject esplosione = GameObject.Find ("pezziEsplosi(Clone)");
		Assert.False (aereo.gameObject.activeInHierarchy);
		Assert.False (creatore.enabled);
		Assert.InRange (esplosione.transform.position.z, 80, 90);
		Assert.Equal (12, esplosione.transform.position.y, 3);
		// The plane is gone at 2.9 s and back by 3.1 s, so the respawn falls in between; the new
		// plane is a different instance.
		Avanza (2.9f);
		Assert.Null (GameObject.FindWithTag ("Player"));
		Avanza (0.2f);
		Assert.NotSame (aereo, GameObject.FindWithTag ("Player").GetComponent<Aereo> ());
	}

	[Fact]
	public void Esplosione () {
		Schianto ();
		Engine.Step ();
		Transform centro = GameObject.Find ("pezziEsplosi(Clone)").transform;
		foreach (Transform pezzo in centro.children) {
			Vector3 fuori = pezzo.position - centro.position;
			// Matching signs on x and z mean every piece flies away from the centre of the
			// explosion.
			Assert.True (pezzo.GetComponent<Rigidbody> ().velocity.x * fuori.x > 0);
			Assert.True (pezzo.GetComponent<Rigidbody> ().velocity.z * fuori.z > 0);
		}
	}

	[Fact]
	public void Creatore () {
		Avvia (ostacoli: true);
		for (int i = 0; i < 6; i++) {
			creatore.gameObject.SendMessage ("creaDrone");
		}
		// The product is negative when each drone faces back toward the spawner's x side.
		Assert.All (Engine.objects.Where (o => o.name == "drone(Clone)"), d => Assert.True ((d.transform.position.x - creatore.transform.position.x) * d.transform.forward.x < 0));
		// With the plane's collider off, obstacles pass through it, so play reaches the scene
		// change.
		GameObject.FindWithTag ("PlayerCollider").collider.enabled = false;
		Fino (() => Engine.Scene.Any (o => o.name == "ostacolo(Clone)"));
		Assert.InRange (Engine.Scene.First (o => o.name == "ostacolo(Clone)").transform.position.z - Z, 995, 1000);
		// Steps to 14.5 s after the start of play; the scene load message must come between 14.5
		// and 15.5 s.
		Avanza (14.5f - Time.time + inizio);
		Assert.DoesNotContain ("caricata scena", uscita.ToString ());
		Avanza (1);
		Assert.Contains ("caricata scena", uscita.ToString ());
		// Split gives one more piece for each occurrence, so a single press of C must print
		// exactly one more "caricata".
		int prima = uscita.ToString ().Split ("caricata").Length;
		Premi (KeyCode.C);
		Assert.Equal (prima + 1, uscita.ToString ().Split ("caricata").Length);
		Scenario (4);
		Assert.False (aereo.abilitaSparo);
		Scenario (1);
		Assert.True (aereo.abilitaSparo);
	}

	[Fact]
	public void PassaggioMassi () {
		Avvia (ostacoli: true);
		Scenario (6);
		Avanza (3);
		// Two boulders after 3 s with the flag false; within 4 more seconds the flag is reset, as
		// the printed line shows, and two more boulders appear.
		Assert.Equal (2, Conta ("massopasso(Clone)"));
		Assert.False (DataStaticSession.puoiCreareAltroMasso);
		Avanza (4);
		Assert.Contains ("vai a true!", uscita.ToString ());
		Assert.Equal (4, Conta ("massopasso(Clone)"));
	}

	GameObject Drone (float x, float angolo) {
		Avvia ();
		// Placed 300 ahead and 50 up; an angle of 180 turns the drone toward the plane, and 0
		// turns it away.
		return UnityEngine.Object.Instantiate (creatore.drone, new Vector3 (x, 50, Z + 300), Quaternion.AngleAxis (angolo, Vector3.up)) as GameObject;
	}

	/// <summary>A drone ahead, facing the plane, until it fires.</summary>
	GameObject DroneCheSpara () {
		GameObject drone = Drone (0, 180);
		Fino (() => hud.msgAlert [2] > 0);
		return drone;
	}

	[Fact]
	public void DroneSpara () {
		GameObject drone = DroneCheSpara ();
		Assert.Equal (1, hud.msgAlert [2]);
		Assert.Equal (0, hud.msgAlert [1]);
		Assert.Contains ("Drone che spara!", Etichette);
		// set in FixedUpdate, before physics moves the plane on
		Assert.Equal (60, drone.transform.position.z - Z + aereo.rigidbody.velocity.z * Time.deltaTime, 1);
		GameObject.FindWithTag ("PlayerCollider").collider.enabled = false; // the shots pass
		Avanza (1.1f);
		Assert.Equal (4, Conta ("missile(Clone)"));
		Avanza (10);
		// A destroyed object compares as false, so this checks that the drone still exists after
		// 10 s of firing.
		Assert.True (drone);
	}

	[Fact]
	public void DroneColpito () {
		GameObject drone = DroneCheSpara ();
		Avanza (0.5f);
		Premi (KeyCode.Space);
		Avanza (0.3f);
		// Gravity switched on shows the missile hit; after 4 s the drone is destroyed, its alert
		// is cleared and 1000 points are awarded.
		Assert.True (drone.rigidbody.useGravity);
		Avanza (4);
		Assert.False (drone);
		Assert.Equal (0, hud.msgAlert [2]);
		Assert.Contains ("+1000 punti", Etichette);
	}

	[Fact]
	public void DroneNonTrova () {
		// At x 500 and facing away from the plane, the drone raises the incoming alert, never
		// finds the plane and disappears between 9.9 and 10.1 s without giving points.
		GameObject drone = Drone (500, 0);
		Engine.Step ();
		Assert.Equal (1, hud.msgAlert [1]);
		Avanza (9.9f);
		Assert.True (drone);
		Avanza (0.2f);
		Assert.False (drone);
		Assert.Equal (0, hud.msgAlert [1]);
		Assert.DoesNotContain ("punti", Etichette);
	}

	[Fact]
	public void Hud () {
		Avvia ();
		Avanza (2.5f);
		hud.bonusPoint (1000);
		hud.msgAlert [1] = 1;
		hud.msgAlert [2] = 1;
		Engine.Step ();
		Assert.Equal ("Punti: " + (int)(Z + 1000) + "|Missili: 10|Velocita: 252|+1000 punti|Drone in arrivo!|Drone che spara!", Etichette);
		hud.msgAlert [1] = 0;
		Avanza (2);
		// After 2 s the bonus and incoming-drone labels are gone, while the firing alert that is
		// still set stays.
		Assert.EndsWith ("Velocita: 254|Drone che spara!", Etichette);
	}

	[Fact]
	public void MusicaSkyboxClick () {
		Avvia ();
		Assert.Matches ("^\\[audio\\] musica[1-4]$", uscita.ToString ().Split ('\n') [0].Trim ());
		Assert.Null (hud.GetComponent<GestMusica> ().audioClip);
		RenderSettings.skybox.color = new Color (0.2f, 0.4f, 0.6f, 0.5f);
		Premi (KeyCode.K);
		Premi (KeyCode.K);
		Color colore = RenderSettings.skybox.color;
		Assert.Equal (new [] { 0.2f, 0.4f, 0.6f }, new [] { colore.r, colore.g, colore.b });
		// Two presses of K leave the colour unchanged and raise alpha from 0.5 to 0.52.
		Assert.Equal (0.52f, colore.a, 3);
		GameObject.Find ("ClickEventReicever").SendMessage ("OnClick");
		Assert.Contains ("Hai cliccato!", uscita.ToString ());
	}

	[Fact]
	public void PoolCresceSenzaDoppioni () {
		Avvia ();
		PoolObject pool = creatore.gameObject.AddComponent<PoolObject> ();
		pool.inizializza (creatore.coinTurbo, 2, 3);
		GameObject primo = pool.usaObj (Vector3.zero);
		pool.usaObj (Vector3.zero);
		pool.usaObj (Vector3.zero);
		// Five clones come from the scene. This pool starts with two and grows by three when a
		// third object is requested, which adds five more.
		Assert.Equal (5 + 5, Conta ("coinTurbo(Clone)"));
		pool.ritornaInPool (primo);
		pool.ritornaInPool (primo);
		Assert.Equal (4, Enumerable.Range (0, 4).Select (i => pool.usaObj (Vector3.zero)).Distinct ().Count ());
		// With primo returned only once, three objects are free; four requests grow the pool by
		// three more, which gives 8.
		Assert.Equal (5 + 8, Conta ("coinTurbo(Clone)"));
	}
}
