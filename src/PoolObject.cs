using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of a prefab to reuse, growing by incremento when none is free.
/// </summary>
public class PoolObject : MonoBehaviour {
	private GameObject prefab;
	private int incremento;
	private List<GameObject> liberi = new List<GameObject> ();

	public void inizializza (GameObject prefab, int quanti, int incremento) {
		this.prefab = prefab;
		this.incremento = incremento;
		aggiungi (quanti);
	}

	void aggiungi (int quanti) {
		for (int i = 0; i < quanti; i++) {
			GameObject obj = Instantiate (prefab) as GameObject;
			obj.SetActive (false);
			liberi.Add (obj);
		}
	}

	public GameObject usaObj (Vector3 posizione) {
		if (liberi.Count == 0) {
			aggiungi (incremento);
		}
		GameObject obj = liberi [0];
		liberi.RemoveAt (0);
		obj.transform.position = posizione;
		obj.SetActive (true);
		return obj;
	}

	/// <summary>
	/// A copy returned twice stays free once, so it is never handed out twice at the same time.
	/// </summary>
	public void ritornaInPool (GameObject obj) {
		if (!liberi.Contains (obj)) {
			liberi.Add (obj);
		}
	}
}
