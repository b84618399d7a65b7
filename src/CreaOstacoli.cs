/*
 * Obstacle spawner that stays 1000 units ahead of the plane. After a speed-dependent pause, it
 * spawns on a shrinking interval, following the current scene from 0 to 6. Plain blocks and coins
 * come from pools, while drones, launchers, hammers and boulders are instantiated. When a scene
 * expires it picks another at random, sets the per-scene interval and enables or disables the
 * plane's firing. It shares flags with CreaAltroMasso and the hammer direction through
 * DataStaticSession.
 */
using UnityEngine;

public class CreaOstacoli : MonoBehaviour {
	public Transform posAereo;
	public GameObject ostacolo;
	public GameObject ostacoloLanciaMissile;
	public GameObject drone;
	public GameObject martello;
	public GameObject massopasso;
	public GameObject coinMissile;
	public GameObject coinTurbo;

	private Aereo aereo;
	private HUD hudInfo;

	private float posCreaOstacoloMin;
	private float posCreaOstacoloMax;
	/// <summary>
	/// Half the spawner's x scale; every spawn x falls between transform.x minus and plus this
	/// value.
	/// </summary>
	private float mezzaLarghezzaCreaOstacolo;
	private float timeElapsed;
	public PoolObject poolOstBlocchi;
	public PoolObject poolGettoniMissile;
	public PoolObject poolGettoniTurbo;

	//Cavo infinito
	private float durataScena;
	public int scena;
	float timeStacco;


	float posTunnel;
	float posTunnelMax;
	float posTunnelMin;
	float variazione;
	float variazioneAtt;
	float timeSuff = 0.2f;
	float timeSuffScenario = 0.1f;
	int n_scena=4;

	void Awake(){
		aereo = GameObject.FindGameObjectWithTag ("Player").GetComponent<Aereo> ();
		hudInfo = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<HUD> ();
		mezzaLarghezzaCreaOstacolo = transform.localScale.x/2;

		poolOstBlocchi=gameObject.AddComponent<PoolObject> ();
		poolOstBlocchi.inizializza (ostacolo, 250, 50);

		poolGettoniMissile = gameObject.AddComponent<PoolObject> ();
		poolGettoniMissile.inizializza (coinMissile, 10, 5);

		poolGettoniTurbo = gameObject.AddComponent<PoolObject> ();
		poolGettoniTurbo.inizializza (coinTurbo, 5, 2);
	}

	void Start () {
		durataScena = Time.time + 15;
	}

	void Update () {
				// Follows the plane each frame, so spawns appear 1000 units ahead, centred on it.
				transform.position = new Vector3 (posAereo.position.x, posAereo.position.y, posAereo.position.z + 1000); //crea centralmente
		posCreaOstacoloMin= transform.position.x - mezzaLarghezzaCreaOstacolo;
				posCreaOstacoloMax = transform.position.x + mezzaLarghezzaCreaOstacolo;
		///PER DEBUG! INIZIO
		if (Input.GetKeyDown (KeyCode.C) && scena != 6) {
			// Debug keys zero durataScena, so the check at the end of Update picks a new random
			// scene this frame.
			durataScena = 0;
			n_scena++;
				}
		if (Input.GetKeyDown (KeyCode.V) && scena != 0) {
				durataScena = 0;
				n_scena--;
		}
		///fine
		if (Time.time > timeStacco) {
						timeElapsed += Time.deltaTime;
						// The interval shrinks by 0.0001 per frame until it is no longer above
						// 0.01, e.g. from 0.2 that takes about 1900 frames. Scene cases reset it
						// to timeSuffScenario.
						if (timeSuff > 0.01f) {
							timeSuff -= 0.0001f;
								}
						
						if (timeElapsed > timeSuff) {
								
			switch (scena){
				case 0:
					usaOstacoli (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax));
							break;
				case 2:
					usaOstacoli (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax));
					// Exactly one value out of 400, so a drone has a 1 in 400 chance per spawn.
					if (Random.Range (0, 400) == 389) {
							creaDrone ();
							
							// The interval resets only when the HUD's third alert counter is
							// positive.
							if (hudInfo.msgAlert [2] > 0) {
								timeSuff = timeSuffScenario;
							}
								}
							break;
				case 1:
					usaOstacoli (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax));
					// Values 397 to 399 pass, a 3 in 400 chance.
					if(Random.Range (0, 400) > 396){
							creaLanciaMissili();
							timeSuff = timeSuffScenario;
						}
							break;
				case 3:
					usaOstacoli (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax));
					// Values 496 to 499 pass, a 4 in 500 chance.
					if (Random.Range (0, 500) > 495) {
						creaDrone ();
						timeSuff = timeSuffScenario;
					}
					if(Random.Range (0, 400) > 396){
						creaLanciaMissili();
					}
							break;
				case 4:
					// Tunnel walls: one block at each edge computed by creaTunnel, both shifted by
					// the current sway.
					usaOstacoli(posTunnelMax + variazioneAtt);
				 	usaOstacoli(posTunnelMin + variazioneAtt);
					break;
				case 5:
					Instantiate (martello, new Vector3 (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax), martello.transform.position.y, transform.position.z + 1000), martello.transform.rotation);
					timeSuff = timeSuffScenario;

						break;
				case 6:
					// A pair is placed only when the flag is set, and it is cleared right after.
					// CreaAltroMasso sets it again when the player passes through a boulder's
					// trigger.
					if(DataStaticSession.puoiCreareAltroMasso){
							int varianzaPos= Random.Range(-75,75);
						    int distanza=Random.Range (14, 25); 
							Debug.Log("varianzaPos -> "+varianzaPos);
							// The two boulders sit symmetrically about the plane, with a shared
							// offset of -75 to 74. E.g. with distanza 20, their centres are 2*(20
							// + half width + 300) apart.
							Instantiate(massopasso, new Vector3(posAereo.position.x+distanza+massopasso.transform.localScale.x/2 + varianzaPos+ 300, massopasso.transform.position.y, transform.position.z) , massopasso.transform.rotation);
							Instantiate(massopasso, new Vector3(posAereo.position.x-distanza-massopasso.transform.localScale.x/2 + varianzaPos - 300, massopasso.transform.position.y, transform.position.z) , massopasso.transform.rotation);
						timeSuff = timeSuffScenario;
						DataStaticSession.puoiCreareAltroMasso = false;
					}
						break;
					}
				// Coins spawn at height 12: a missile coin with a 1 in 200 chance, a turbo coin
				// with a 1 in 400 chance.
				if (Random.Range (0, 200) == 50) {
					poolGettoniMissile.usaObj(new Vector3 (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax), 12, transform.position.z));
						}
				if (Random.Range (0, 400) == 300) {
						poolGettoniTurbo.usaObj(new Vector3 (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax), 12, transform.position.z));
				}
			timeElapsed = 0.0f;
			
				
				}
	
						// Tunnel geometry advances every frame once spawning has resumed, not only
						// on spawn ticks.
						if (scena == 4) {
								creaTunnel ();
						}
				}
		
		if (Time.time >= durataScena) { //ricarica scena random
						// Integer range gives scenes 0 to 6 lasting 20 to 34 s. Scene 6 is then
						// fixed at 15 s.
						scena = Random.Range (0, 7);
						durataScena = Random.Range (20, 35) + Time.time;
						posTunnel=0;
						timeSuffScenario=0.1f;
						if (scena == 6) {
								durataScena = 15 +Time.time;
								DataStaticSession.puoiCreareAltroMasso=true;
								timeSuffScenario=0.02f;
						}
						if (scena == 5) {
								timeSuffScenario=0.12f;
								DataStaticSession.direzioneMartello=Random.Range(0,2);
								if(DataStaticSession.direzioneMartello==0){
										// Maps the 0 or 1 roll to -1 or 1.
										DataStaticSession.direzioneMartello=-1;
								}
						   }
						if (scena == 4) {
								aereo.abilitaSparo=false; //quando è tunnel non sparo
						}
						else {
								aereo.abilitaSparo=true;
								}
						Debug.LogWarning ("caricata scena "+scena);
						// The pause grows with speed: at 250 it is 0.8*250/200 = 1 s.
						timeStacco = Time.time + 0.8f*aereo.velocitaApplicata / 200; //sottraggo quanto tempo a seconda vel aereo. Questo mi da il delay della coda di ostacoli
				}
	}


	public void usaOstacoli(float posizioneX){
						poolOstBlocchi.usaObj(new Vector3 (posizioneX, 215, transform.position.z));
	}

	private void creaDrone(){
		float posX=0;
		Quaternion rot=drone.transform.rotation;
		// Drones stay 300 units inside each edge. Those left of centre are turned 180 degrees
		// about the up axis.
		posX=Random.Range (posCreaOstacoloMin+300, posCreaOstacoloMax-300);
		if(posX < transform.position.x){
				rot=drone.transform.rotation * Quaternion.AngleAxis(-180, Vector3.up);
				}
		Instantiate (drone, new Vector3 (posX, 50, transform.position.z), rot);
	}

	void creaLanciaMissili(){
			Instantiate (ostacoloLanciaMissile, new Vector3 (Random.Range (posCreaOstacoloMin, posCreaOstacoloMax), 15, transform.position.z),ostacoloLanciaMissile.transform.rotation);
		}

	void creaTunnel(){
					// Walls close in from both edges by 100 units per second until posTunnel
					// reaches 920. After that, the walls sway towards a random target from -200 to
					// 199, and a new target is picked once the sway is within 0.05 of it.
					posTunnelMax = posCreaOstacoloMax - posTunnel;
					posTunnelMin = posCreaOstacoloMin + posTunnel;

					if(posTunnel<920){
						posTunnel+=100 *Time.deltaTime;
						timeSuff=0.05f;
						}else{
							timeSuff=0.08f;
							if(variazione==0 || (variazioneAtt>variazione-0.05f && variazioneAtt<variazione+0.05f)){
							variazione = Random.Range(-200,200);
							}else{
							variazioneAtt=Mathf.Lerp(variazioneAtt, variazione, Time.deltaTime); //il lineare simula molto bene movimeonto marittimo
							}
						}
		}
	}
