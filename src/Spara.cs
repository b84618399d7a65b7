using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Fires copies of the projectile prefab while the count lasts.
	/// </summary>
	public class Spara : MonoBehaviour
	{
		public int numProiettili;
		private GameObject proiettile;

		public void inizializza (GameObject proiettile, int quanti)
		{
			this.proiettile = proiettile;
			numProiettili = quanti;
		}

		public void preparaProiettili (int quanti)
		{
			numProiettili += quanti;
		}

		/// <summary>
		/// With none left nothing happens; otherwise a copy at posizione is pushed along direzione.
		/// </summary>
		public void fire (float forza, Vector3 posizione, Vector3 direzione)
		{
			if (numProiettili <= 0) {
				return;
			}
			GameObject colpo = Instantiate (proiettile, posizione, proiettile.transform.rotation) as GameObject;
			colpo.rigidbody.AddForce (direzione * forza);
			numProiettili--;
		}
	}
}
