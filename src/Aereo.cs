/*
 * Player plane controller. Start creates a Spara component loaded with the saved missile count and
 * looks up the camera, HUD, particles and trails by tag. Each frame, Update steers, detects near
 * misses and handles fire input, while FixedUpdate turns speed and steering into rigidbody
 * velocity. The current speed is published to DataStaticSession. The first collision shows a
 * preloaded wreck, stops the obstacle spawner, hides the plane and reloads level 1 after three
 * seconds.
 */
using UnityEngine;
using AssemblyCSharp;

public class Aereo : MonoBehaviour {

	//VELOCITA' DEL'AEREO
	public float velocitaApplicata;
	/// <summary>
	/// Multiplied by vira to give the z component of the target bank quaternion in muoviEvira.
	/// </summary>
	private float angoloRot = -0.35f; //angolo di inclinazione movimento aereo
	private float velocitaBase=250F;
	public float vira; // movimento dell aereo orizzontale 
	public GameObject proiettile;//settare il prefab del proiettile nel inspector

	private Spara spara;

	private int posSparoDxSx=-1;

	public GameObject pezziEsplosi;

	public bool abilitaSparo;
	private float timeAbilitaSparo;
	private CreaOstacoli creatoreOstacoli;

	//TELECAMERA
	private Camera camera;

	//ACCELEROMETRO
	public bool usaTasti=false;
	
	//TURBO
	private ParticleSystem turboParticle;
	private ParticleSystem glowTurboParticle;
	private ParticleSystem sfioroScintilleParticle;
	public	bool turboOn=false;
	public float durataTurbo=0;

	//TRAIL
	private TrailRenderer trailCodaSx;
	private TrailRenderer trailCodaDx;

	
	//HUD
	private HUD hud;

	private bool ruotaMeta;
	private float rotazione360 = 360f;

	//INIZ
	void Awake(){ //prima dello Start
		// A saved value of 1 turns on key-only mode. Touches then no longer fire, and muoviEvira
		// stops reading the axis or tilt.
		if (PlayerPrefs.GetInt ("accellTasti") == 1) {
			usaTasti = true;
				}
		}

	// Use this for initialization
	void Start () {

		spara = gameObject.AddComponent<Spara> ();
		spara.inizializza (proiettile, PlayerPrefs.GetInt ("missili"));

		// funzSpara ignores shots until Time.time passes this value, so firing opens half a second
		// after start.
		timeAbilitaSparo += Time.time + 0.5f;
		abilitaSparo = true;
		creatoreOstacoli = GameObject.FindGameObjectWithTag ("CreaOstacoli").GetComponent<CreaOstacoli> ();

		//HUD
		camera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
		hud = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<HUD> ();
		turboParticle = GameObject.FindGameObjectWithTag ("particleTurbo").GetComponent<ParticleSystem> ();
		glowTurboParticle = GameObject.FindGameObjectWithTag ("glowTurboParticle").GetComponent<ParticleSystem> ();
		sfioroScintilleParticle = GameObject.Find ("sfioroParticle").GetComponent<ParticleSystem> ();
		//TRAIL
		trailCodaDx = GameObject.FindGameObjectWithTag ("TrailCodaDX").GetComponent<TrailRenderer> ();
		trailCodaSx = GameObject.FindGameObjectWithTag ("TrailCodaSX").GetComponent<TrailRenderer> ();
		// With the defaults precarica is true, so the wreck is instantiated now and kept hidden
		// until OnCollisionEnter places it.
		esplosioneGameOver ();
		almeno10Missili (); //aggiunge bonus

		Debug.Log ("login riuscito? -> "+DataStaticSession.loginRiuscito);
	}
	
	// Update is called once per frame
	void Update () {
		muoviEvira ();
		checkDistanza ();
		if (Input.GetKeyDown (KeyCode.Space)) {
			funzSpara();
				}
			for (int i = 0; i < Input.touchCount; ++i) {
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					if (!usaTasti) {
						funzSpara ();
					}
				}
			}

		if (Input.GetKeyDown (KeyCode.A)) {
						spara.preparaProiettili(5);
				}
		//TURBO
		if (Input.GetKeyDown (KeyCode.T)) {
			turboOn=true;
		}
		if (Input.GetKeyDown (KeyCode.Y)) {
			turboOn=false;
				}
		// Shared through DataStaticSession so that other scripts can read the plane's speed.
		DataStaticSession.aereoVelocita = velocitaApplicata;
	}

	void muoviEvira(){
		if (turboOn == false) {
			// Without turbo the base speed rises by one unit per second of play.
			velocitaBase += Time.deltaTime;
			velocitaApplicata = velocitaBase;
			// Field of view eases back towards 80, and the turbo effects are stopped only while it
			// is still above 80.
			if (camera.fieldOfView > 80) {
				camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 80, Time.deltaTime * 3f);
								if (turboParticle.isPlaying) {
										glowTurboParticle.Stop ();
										trailCodaDx.enabled = false;
										trailCodaSx.enabled = false;
										turboParticle.Stop ();
						}
				}
		} else {
			// The turbo target is base plus 500, e.g. 250 eases towards 750.
			velocitaApplicata = Mathf.Lerp(velocitaApplicata, velocitaBase+500, Time.deltaTime*3);
			camera.fieldOfView=Mathf.Lerp(camera.fieldOfView,110,Time.deltaTime*3);
			if (turboParticle.isPlaying == false) {
				glowTurboParticle.Play ();
				trailCodaDx.enabled = true;
				trailCodaSx.enabled = true;
				turboParticle.Play ();
			}
				}
		if (usaTasti == false) {
			vira = Input.GetAxis ("Horizontal");
						if (vira == 0) {
								//gestisce movimento col giroscopio e accellerometro
								vira = Input.acceleration.x * 2;
								vira = Mathf.Clamp (vira, -1, 1);
						}
				}
		transform.rotation = Quaternion.Lerp(transform.rotation, new Quaternion (0, 0, angoloRot* vira, 1),Time.deltaTime*10);

		// turboOn is recomputed from durataTurbo at the end of every frame, overriding values set
		// earlier.
		if (Time.time < durataTurbo) {
						turboOn=true;
				} else {
						turboOn=false;
				}
	}

	void checkDistanza(){
		// Rays 13 units to each side. A hit on the right takes priority and places the sparks at
		// the right wing tip; otherwise the left is tested, and with no hit the sparks stop.
		if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.right), 13)) {

						if (!sfioroScintilleParticle.isPlaying) {
								sfioroScintilleParticle.transform.position = transform.TransformPoint (8.5f, 2f, -5f);
								sfioroScintilleParticle.Play ();
						}
		
				} else if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.left), 13)) {
						if (!sfioroScintilleParticle.isPlaying) {
								sfioroScintilleParticle.transform.position = transform.TransformPoint (-8.5f, 2f, -5f);
								sfioroScintilleParticle.Play ();
						}
				} else {
						if (sfioroScintilleParticle.isPlaying) {
								sfioroScintilleParticle.Stop ();
						}
				}
	}

	public  void funzSpara(){ //regola anche i colpi rapidi
		// Firing is refused whenever timeScale is not 1, and during the tunnel scene, where
		// CreaOstacoli clears abilitaSparo.
		if (abilitaSparo && Time.timeScale == 1f) {
						if (Time.time > timeAbilitaSparo) {
							// Only velocitaApplicata is cast, so the division is integer: speeds
							// 250 to 399 give 55000 and 400 gives 110000. The muzzle alternates
							// between x-1 and x+1, 20 units ahead.
							spara.fire((int)velocitaApplicata/200*55000, new Vector3(transform.position.x+posSparoDxSx, transform.position.y, transform.position.z+20), Vector3.forward);
							posSparoDxSx*=-1;
						}
				}
	}

	void FixedUpdate() {
		// Mathf.Lerp clamps t. At speed 250 with a 0.02 step, t is 5, clamped to 1, so the lateral
		// speed is the full velocitaApplicata times vira.
		rigidbody.velocity = transform.TransformDirection (Mathf.Lerp (0, velocitaApplicata * vira, Time.deltaTime*velocitaApplicata), 0, velocitaApplicata); 
			}

	void almeno10Missili(){
		if(spara.numProiettili<10){
				// The HUD is shown the shortfall before the missiles are added. E.g. with 3 saved
				// missiles it shows 7, and preparaProiettili then adds 7.
				hud.bonusMissili(10-spara.numProiettili);
				if(spara.numProiettili<10){ //reverifica
					spara.preparaProiettili(10-spara.numProiettili);
					}
				}
		}

	public bool colliso=false;
	public void OnCollisionEnter(Collision collision) {
		// Only the first collision places the wreck at the first contact point, aligned to the
		// contact normal.
		if(colliso==false){
			Vector3 point;
			Quaternion rot;
			if(collision.contacts==null){
				point=transform.position;
				rot=transform.rotation;
			}else{
					ContactPoint mioCtp = collision.contacts[0];
		 	  	    point = mioCtp.point;
		   		    rot = Quaternion.FromToRotation(Vector3.up, mioCtp.normal);
		   		    }
			esplosioneGameOver(point,rot,false);
			}
		colliso = true;
		// Stops new obstacles from spawning after the crash.
		creatoreOstacoli.enabled=false; //blocco la coda di ostacoli
		gameObject.SetActive(false);
		Invoke("ricaricaGioco", 3);
			}
	void OnTriggerEnter(Collider collider) { //appena sfioro una collisione
		if (collider.gameObject.tag == "Ostacolo") { 
			// The 0.2 s delay lets callBonusSfioro skip the bonus if a crash follows within that
			// time.
			Invoke("callBonusSfioro",0.2f);
				}
		}

	void callBonusSfioro(){
			if(!colliso){
				hud.bonusSfioro();
				}
		}

	void ricaricaGioco(){
		
		// Restores normal time before reloading, since funzSpara fires only at timeScale 1.
		Time.timeScale=1;
		Application.LoadLevel(1);
		
		}

	public Vector3 getPosizione(){
				return transform.position;
		}

	public void preparaMissili(int quanti){ //chiamo mio metodo spara anche in cont classe aereo con questo metdo
		spara.preparaProiettili (quanti); 
		}

	public int getNumProiettili(){
		return spara.numProiettili;
		}

	GameObject pezziEsploInsta;
	/// <summary>
	/// With precarica true it creates the hidden wreck; with false it moves the existing instance
	/// to pos and rot and shows it.
	/// </summary>
	void esplosioneGameOver(Vector3 pos = default(Vector3), Quaternion rot = default(Quaternion), bool precarica=true){
		if (precarica) {
				pezziEsploInsta = Instantiate (pezziEsplosi) as GameObject;
				pezziEsploInsta.SetActive(false);
		}else {
			pezziEsploInsta.transform.position = pos;
			pezziEsploInsta.transform.rotation = rot;
			pezziEsploInsta.SetActive (true);
				}
		
	}
}
