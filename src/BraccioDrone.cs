using UnityEngine;

/// <summary>
/// Empty component; adds no behaviour.
/// </summary>
public class BraccioDrone : MonoBehaviour {
	// Use this for initialization
	void Start () {
		}
	
	// Update is called once per frame
	void Update () {
	
	}
}
