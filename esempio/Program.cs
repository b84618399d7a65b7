/*
 * Runs the game for the given seconds: name=value arguments go into PlayerPrefs, and the timed
 * event lines from standard input are sorted by time. Level 1 is then loaded and stepped at the
 * fixed deltaTime, with each due event applied before its step and the HUD labels printed at each
 * whole second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game: SECONDS [name=value ...]; standard input holds the player's events, one
/// "TIME EVENT" a line: a key (Space, A, T, Y, C, V, K), "Horizontal V", "tilt X", "touch", "click".
/// </summary>
static class Program {
	static void Main (string[] args) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		float secondi = float.Parse (args [0]);
		for (int i = 1; i < args.Length; i++) {
			string[] p = args [i].Split ('=');
			PlayerPrefs.SetInt (p [0], int.Parse (p [1]));
		}
		if (!Console.IsInputRedirected) {
			Console.Error.WriteLine ("Eventi, uno per riga \"TEMPO EVENTO\"; Ctrl-D per partire.");
		}
		var eventi = new List<string[]> ();
		string riga;
		while ((riga = Console.ReadLine ()) != null) {
			if (riga.Trim () != "") {
				eventi.Add (riga.Split (' ', StringSplitOptions.RemoveEmptyEntries));
			}
		}
		eventi.Sort ((a, b) => float.Parse (a [0]).CompareTo (float.Parse (b [0])));
		Scena.Avvia ();
		int prossimo = 0, secondo = 1;
		for (int passo = 0; passo * Time.deltaTime < secondi; passo++) {
			float t = passo * Time.deltaTime;
			// The 0.001 margin applies an event at 0.06 in the step where t is 0.06, even when
			// float rounding leaves t just below it.
			for (; prossimo < eventi.Count && float.Parse (eventi [prossimo] [0]) <= t + 0.001f; prossimo++) {
				Applica (eventi [prossimo]);
			}
			Engine.Step ();
			// The t=1 line prints after the step at t = 0.98, since 0.98 + 0.02 reaches 1 - 0.001.
			if (t + Time.deltaTime >= secondo - 0.001f) {
				Console.WriteLine ("t=" + secondo++ + "  " + string.Join (" | ", GUI.drawn));
			}
		}
	}

	static void Applica (string[] e) {
		switch (e [1]) {
		case "Horizontal":
			Input.SetAxis ("Horizontal", float.Parse (e [2]));
			break;
		case "tilt":
			Input.acceleration = new Vector3 (float.Parse (e [2]), 0, 0);
			break;
		case "touch":
			Input.BeginTouch ();
			break;
		case "click":
			GameObject.Find ("ClickEventReicever").SendMessage ("OnClick");
			break;
		default:
			Input.PressKey (Enum.Parse<KeyCode> (e [1]));
			break;
		}
	}
}
