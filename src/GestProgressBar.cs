using UnityEngine;

/// <summary>
/// Empty component with no behaviour yet.
/// </summary>
public class GestProgressBar : MonoBehaviour {

	public GestProgressBar () {
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
