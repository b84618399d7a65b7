/*
 * Runs an enemy drone as a four-state machine: Update handles raycasts, audio and firing for the
 * current state, and FixedUpdate moves the rigidbody. It starts in CERCO flying straight ahead,
 * and a sphere cast hitting a PlayerCollider switches it to INSEGUO. Below the target's height
 * plus 10 it enters SPARO, aiming two arm lasers and firing on a timed cycle. A collision moves it
 * to COLPITO, and HUD alert counters 1 and 2 track which phase it reached.
 */
using UnityEngine;
using AssemblyCSharp;

public class Drone : MonoBehaviour {
	public LineRenderer[] lineBraccia = new LineRenderer[2];
	public Transform[] braccia = new Transform[2];
	private LineRenderer line;
	public GameObject proiettile;
	public ParticleSystem esplosione;

	public AudioClip audioInseguo;
	public AudioClip audioSparo;
	public AudioClip audioColpito;
	private AudioSource audioSource;

	private HUD hud;
	
	private Transform obiettivo;
	private Transform controllerDrone;
	private Transform ptAereoDaMirare;

	private enum Stato {CERCO, INSEGUO, SPARO, COLPITO};
	private Stato currStato;
	private Spara spara;
	private Vector3[] posSpari = new Vector3[4];

	/// <summary>
	/// True until the first tracking frame, so velocity is cleared and the chase sound started only
	/// once.
	/// </summary>
	private bool resetRigidBodyForce = true;

	private Vector3 posBraccioDx;
	private Vector3 posBraccioSx;
	
	/// <summary>
	/// Seconds into the current firing cycle; shots start at 1 s and the cycle restarts after 2 s.
	/// </summary>
	private float timeMira;
	/// <summary>
	/// Records that the HUD count moved from index 1 to 2, so distruggiDrone decrements the right
	/// counter.
	/// </summary>
	private bool passatoASpara = false;
	private bool spintaFinaleData = false;

	void Start(){
		audioSource = gameObject.GetComponent<AudioSource>();

		line = gameObject.GetComponent<LineRenderer>();
		obiettivo = GameObject.FindWithTag ("Player").transform;
		spara = gameObject.AddComponent<Spara>();
		spara.inizializza(proiettile, 4);
		
		currStato = Stato.CERCO;
		controllerDrone = gameObject.GetComponentInChildren<Transform>();

		// Lifetime limit for a drone that never finds the player.
		Invoke("distruggiDrone", 10f);

		hud = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<HUD>();
		hud.msgAlert[1] ++;
	}

	void Update(){
		switch(currStato){
			case Stato.CERCO:
				CercaObiettivo();
			break;
			case Stato.INSEGUO:
				// Repeats every tracking frame, so the 10-second timeout from Start cannot fire
				// once the player is found.
				CancelInvoke("distruggiDrone");
				inseguiObiettivo();
			break;
			case Stato.SPARO:
				inseguiObiettivo();
				puntaLaserPlayer();
				sparoEffettivo();
			break;
			case Stato.COLPITO:
				colpito();
			break;
		}
	}

	void FixedUpdate(){
		switch(currStato){
			case Stato.CERCO:
				fixedMove_CercaObiettivo();
			break;
			case Stato.INSEGUO:
				fixedMove_inseguiObiettivo();
			break;
			case Stato.SPARO:
				fixedMove_inseguiObiettivo();
			break;
		}
	}

	void fixedMove_CercaObiettivo(){
		//muovo
		rigidbody.velocity = transform.TransformDirection(new Vector3(0,0,150f));
	}

	/// <summary>
	/// With a 0.02 s fixed step the lerp factor is 0.1, so a 100-unit x gap shrinks to 90 in one
	/// step; z is pinned 60 units ahead.
	/// </summary>
	void fixedMove_inseguiObiettivo(){
		//mi muovo
		rigidbody.position = new Vector3(Mathf.Lerp(rigidbody.position.x, ptAereoDaMirare.position.x, 5f * Time.deltaTime),
		                                 Mathf.Lerp(rigidbody.position.y, ptAereoDaMirare.position.y, 5f * Time.deltaTime),
		                                 ptAereoDaMirare.position.z + 60f);		                               
	}

	void CercaObiettivo(){
		//ricerco il player
		Ray playerCollider = new Ray(transform.position, -transform.up);
		line.SetPosition (0, playerCollider.origin);

		RaycastHit hitLine;
		if(Physics.Raycast(playerCollider, out hitLine, 55f)){
			line.SetPosition (1, hitLine.point);	
		}else{
			line.SetPosition (1, playerCollider.GetPoint (55f));	
		}
		
		RaycastHit hit;
		// Any hit without the PlayerCollider tag is ignored and the search continues.
		if(Physics.SphereCast(transform.position, 70f, transform.forward, out hit, 10f)){
			if(hit.collider.gameObject.tag == "PlayerCollider"){
				
				ptAereoDaMirare = hit.collider.gameObject.transform;
				
				currStato = Stato.INSEGUO;
				print ("AEREO SFERA BECCATO!");
				
				//disabilito la linea verde
				line.enabled = false;
			}
		}
	}

	void inseguiObiettivo(){
		//azzerare le vecctori di force sui 3 assi, la prima volta che qui
		if(resetRigidBodyForce){
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			resetRigidBodyForce = false;

			audioSource.clip = audioInseguo;
			audioSource.Play();
		}	

		//Ruoto
		controllerDrone.LookAt(ptAereoDaMirare);

		if(rigidbody.position.y < ptAereoDaMirare.position.y + 10f){
			currStato = Stato.SPARO;
			if(!passatoASpara){
				hud.msgAlert[1] --;
				hud.msgAlert[2] ++;
				passatoASpara = true;
			}

		}
	}

	void puntaLaserPlayer(){
		// Offsets are along world x; sparoEffettivo reuses these positions, so this must run first
		// each frame.
		posBraccioDx = new Vector3(transform.position.x + 3.5f, transform.position.y, transform.position.z);
		posBraccioSx = new Vector3(transform.position.x - 3.5f, transform.position.y, transform.position.z);

		/** ---------------- BRACCIO DX ---------------- **/
		Ray dxPlayerCollider = new Ray(posBraccioDx, -braccia[0].right);
		lineBraccia[0].SetPosition (0, dxPlayerCollider.origin);
		
		RaycastHit hitLine;
		if(Physics.Raycast(dxPlayerCollider, out hitLine, 150f)){
			lineBraccia[0].SetPosition (1, hitLine.point);	
		}else{
			lineBraccia[0].SetPosition (1, dxPlayerCollider.GetPoint (150f));	
		}

		/** ---------------- BRACCIO SX ---------------- **/
		Ray sxPlayerCollider = new Ray(posBraccioSx, -braccia[1].right);
		lineBraccia[1].SetPosition (0, sxPlayerCollider.origin);
		
		RaycastHit hitLine2;
		if(Physics.Raycast(sxPlayerCollider, out hitLine2, 150f)){
			lineBraccia[1].SetPosition (1, hitLine2.point);	
		}else{
			lineBraccia[1].SetPosition (1, sxPlayerCollider.GetPoint (150f));	
		}
	}

	void sparoEffettivo(){
		if(timeMira >= 1f){
			coloriLaserBraccia(Color.green, Color.green);


			posSpari[0] = new Vector3(posBraccioDx.x, transform.position.y + 1.2f, transform.position.z - 8f);
			posSpari[1] = new Vector3(posBraccioDx.x, transform.position.y - 1.2f, transform.position.z - 8f);
			posSpari[2] = new Vector3(posBraccioSx.x, transform.position.y + 1.2f, transform.position.z - 8f);
			posSpari[3] = new Vector3(posBraccioSx.x, transform.position.y - 1.2f, transform.position.z - 8f);

			if(spara.numProiettili > 0){
				for(int i = 0; i < posSpari.Length; i ++){
					spara.fire(45000, posSpari[i], transform.forward);	
				}

				audioSource.clip = audioSparo;
				audioSource.Play();
			}		
		}		

		// Between 1 and 2 s the firing block runs every frame while projectiles remain; after 2 s
		// the lasers turn red and an empty magazine gets 4.
		if(timeMira > 2f){
			coloriLaserBraccia(Color.red, Color.red);
			timeMira = 0f;
			if(spara.numProiettili <= 0) spara.preparaProiettili(4);
		}

		timeMira += Time.deltaTime;
	}

	void colpito(){
		//rendo dipendente dalla gravita' nel primo update dopo che e' stato colpito
		if(!spintaFinaleData){
			// Applied once along the player's forward direction, then gravity brings the drone
			// down.
			rigidbody.AddForce (obiettivo.forward * 25000);
			spintaFinaleData = true;

			rigidbody.useGravity = true;
		}
	}
	
	void OnCollisionEnter(Collision collision){
		// Each collision schedules another call, and a Terrain hit adds a 2-second one; the first
		// to run cancels the rest.
		Invoke("distruggiDrone", 4f);

		audioSource.loop = false;
		audioSource.clip = audioColpito;
		audioSource.Play();

		ContactPoint contact = collision.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Vector3 position = contact.point;
		Instantiate (esplosione, position, rotation);

		if(collision.gameObject.tag == "Terrain") {
			Invoke("distruggiDrone", 2f);
		}
		
		currStato = Stato.COLPITO;
	}

	void distruggiDrone(){
		CancelInvoke("distruggiDrone");
		// Index 2 is decremented with a 1000-point bonus if the drone reached SPARO, otherwise
		// index 1.
		if(passatoASpara){
			hud.msgAlert[2] --;			
			hud.bonusPoint(1000);
		}else{
			hud.msgAlert[1]--;
		}

		Destroy(gameObject);
	}

	void coloriLaserBraccia(Color start, Color end){
		for(int i = 0; i < 2; i++){
			lineBraccia[i].SetColors (start, end);	
		}
	}
}
