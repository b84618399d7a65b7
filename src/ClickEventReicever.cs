/*
 * Logs a message whenever its OnClick handler is called.
 */
using UnityEngine;

public class ClickEventReicever : MonoBehaviour {
	public void OnClick() {
		Debug.Log ("Hai cliccato!");
	}
}
