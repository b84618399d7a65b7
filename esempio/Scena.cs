/*
 * Builds level 1 in code: templates made with Engine.Prefab stay out of the scene until copied,
 * and the plane is assembled from its children. The obstacle spawner is then handed the plane and
 * every template, followed by the ground and a click receiver. Avvia registers Costruisci before
 * loading, since LoadLevel looks the builder up by index. While the level is built, Awake is held
 * back until every object exists, so each script's fields are already set when it wakes.
 */
using UnityEngine;

/// <summary>
/// The scene's part: builds level 1 from the game's own scripts and blank boxes.
/// </summary>
public static class Scena {

	/// <summary>Registers level 1 and loads it.</summary>
	public static void Avvia () {
		Engine.RegisterLevel (1, Costruisci);
		Application.LoadLevel (1);
	}

	/// <summary>
	/// pos is a world position, and the box collider takes its extent from localScale, so scala is
	/// the box's full size: (1, 1, 3) is three long in z.
	/// </summary>
	static GameObject Scatola (GameObject obj, Vector3 pos, Vector3 scala, bool trigger = false, Transform padre = null) {
		obj.transform.parent = padre;
		obj.transform.position = pos;
		obj.transform.localScale = scala;
		obj.AddComponent<BoxCollider> ().isTrigger = trigger;
		return obj;
	}

	static GameObject Figlio (string nome, Transform padre, string tag = "Untagged") {
		GameObject obj = new GameObject (nome) { tag = tag };
		obj.transform.parent = padre;
		obj.transform.position = padre.position;
		return obj;
	}

	static void Costruisci () {
		// PREFAB
		GameObject missile = Scatola (Engine.Prefab ("missile"), Vector3.zero, new Vector3 (1, 1, 3));
		missile.AddComponent<Rigidbody> ();
		GameObject pezziEsplosi = Engine.Prefab ("pezziEsplosi");
		pezziEsplosi.AddComponent<AereoDistrutto> ();
		for (int i = 0; i < 4; i++) {
			// Four pieces at the corners of a square: i = 0..3 gives x, z of (-2, -2), (2, -2),
			// (-2, 2), (2, 2).
			Scatola (new GameObject ("pezzo"), new Vector3 (i % 2 * 4 - 2, 0, i / 2 * 4 - 2), Vector3.one, false, pezziEsplosi.transform).AddComponent<Rigidbody> ();
		}
		GameObject ostacolo = Scatola (Engine.Prefab ("ostacolo"), new Vector3 (0, 215, 0), new Vector3 (20, 430, 20));
		// The trigger has the pillar's height but measures 50 by 40 against 20 by 20, so it can be
		// entered while the pillar is missed by up to 15 in x or 10 in z.
		Scatola (new GameObject ("sfioro") { tag = "Ostacolo" }, ostacolo.transform.position, new Vector3 (50, 430, 40), true, ostacolo.transform);
		GameObject massopasso = Scatola (Engine.Prefab ("massopasso"), new Vector3 (0, 50, 0), new Vector3 (200, 100, 100));
		// The trigger reaches (1400 - 200) / 2 = 600 beyond each side of the block.
		Scatola (new GameObject ("passaggio"), massopasso.transform.position, new Vector3 (1400, 100, 100), true, massopasso.transform).AddComponent<CreaAltroMasso> ();
		GameObject coinMissile = Scatola (Engine.Prefab ("coinMissile"), Vector3.zero, new Vector3 (10, 10, 10), true);
		coinMissile.AddComponent<ParticleSystem> ();
		coinMissile.AddComponent<AddMissile> ();
		GameObject coinTurbo = Scatola (Engine.Prefab ("coinTurbo"), Vector3.zero, new Vector3 (10, 10, 10), true);
		coinTurbo.AddComponent<ParticleSystem> ();
		coinTurbo.AddComponent<AddTurbo> ();
		GameObject drone = Scatola (Engine.Prefab ("drone"), Vector3.zero, new Vector3 (8, 3, 8));
		drone.transform.rotation = Quaternion.AngleAxis (-90, Vector3.up); // it crosses the field, toward the center from the right
		drone.AddComponent<Rigidbody> ().useGravity = false;
		drone.AddComponent<LineRenderer> ();
		drone.AddComponent<AudioSource> ();
		Drone d = drone.AddComponent<Drone> ();
		d.proiettile = missile;
		d.esplosione = Engine.Prefab ("esplosione").AddComponent<ParticleSystem> ();
		d.audioInseguo = new AudioClip ("inseguo");
		d.audioSparo = new AudioClip ("sparo");
		d.audioColpito = new AudioClip ("colpito");
		for (int i = 0; i < 2; i++) {
			GameObject braccio = Figlio (i == 0 ? "braccioDX" : "braccioSX", drone.transform);
			braccio.AddComponent<BraccioDrone> ();
			d.lineBraccia [i] = braccio.AddComponent<LineRenderer> ();
			d.braccia [i] = braccio.transform;
		}

		// AEREO
		GameObject aereo = new GameObject ("Aereo") { tag = "Player" };
		aereo.transform.position = new Vector3 (0, 12, 0);
		Rigidbody corpo = aereo.AddComponent<Rigidbody> ();
		corpo.useGravity = false;
		corpo.constraints = RigidbodyConstraints.FreezePositionY;
		Aereo a = aereo.AddComponent<Aereo> ();
		a.proiettile = missile;
		a.pezziEsplosi = pezziEsplosi;
		Transform modello = Figlio ("modello", aereo.transform).transform;
		// The plane's root has no collider; this 10 by 3 by 8 box on a grandchild is its body, and
		// Collider.rigidbody reaches the plane's Rigidbody by walking up the parents.
		Scatola (Figlio ("PlayerCollider", modello, "PlayerCollider"), modello.position, new Vector3 (10, 3, 8), false, modello);
		GameObject telecamera = Figlio ("telecamera", aereo.transform, "MainCamera");
		// Set after parenting, this world point gives an offset of (0, 6, -25) from the plane at
		// (0, 12, 0), which the camera keeps as the plane moves.
		telecamera.transform.position = new Vector3 (0, 18, -25);
		telecamera.AddComponent<Camera> ().fieldOfView = 80;
		telecamera.AddComponent<HUD> ();
		telecamera.AddComponent<AudioSource> ();
		GestMusica musica = telecamera.AddComponent<GestMusica> ();
		for (int i = 0; i < 4; i++) {
			musica.audioClip [i] = new AudioClip ("musica" + (i + 1));
		}
		RenderSettings.skybox = telecamera.AddComponent<GestSkybox> ().skybox = new Material ();
		Figlio ("turbo", aereo.transform, "particleTurbo").AddComponent<ParticleSystem> ();
		Figlio ("glowTurbo", aereo.transform, "glowTurboParticle").AddComponent<ParticleSystem> ();
		Figlio ("sfioroParticle", aereo.transform).AddComponent<ParticleSystem> ();
		Figlio ("codaDX", aereo.transform, "TrailCodaDX").AddComponent<TrailRenderer> ();
		Figlio ("codaSX", aereo.transform, "TrailCodaSX").AddComponent<TrailRenderer> ();

		// SCENA
		GameObject creatore = new GameObject ("CreaOstacoli") { tag = "CreaOstacoli" };
		creatore.transform.localScale = new Vector3 (2000, 1, 1);
		CreaOstacoli c = creatore.AddComponent<CreaOstacoli> ();
		c.posAereo = aereo.transform;
		c.ostacolo = ostacolo;
		// Like the pillar (215 - 430 / 2), this block (15 - 30 / 2) and the one below (100 - 200 /
		// 2) rest at y = 0, the ground's top (-5 + 10 / 2).
		c.ostacoloLanciaMissile = Scatola (Engine.Prefab ("ostacoloLanciaMissile"), new Vector3 (0, 15, 0), new Vector3 (20, 30, 20));
		c.drone = drone;
		c.martello = Scatola (Engine.Prefab ("martello"), new Vector3 (0, 100, 0), new Vector3 (40, 200, 40));
		c.massopasso = massopasso;
		c.coinMissile = coinMissile;
		c.coinTurbo = coinTurbo;
		Scatola (new GameObject ("terreno") { tag = "Terrain" }, new Vector3 (0, -5, 0), new Vector3 (100000, 10, 10000000));
		// Its name must match the one Program looks up for click events.
		new GameObject ("ClickEventReicever").AddComponent<ClickEventReicever> ();
	}
}
