/*
 * Plays one of four assigned clips, picked at random, when the object wakes.
 */
using UnityEngine;

public class GestMusica : MonoBehaviour 
{
	AudioSource sorgMusica;
	public AudioClip[] audioClip = new AudioClip[4];


	void Awake()
	{
		sorgMusica = GetComponent<AudioSource>();
		int numClip = Random.Range(0, 4);
		sorgMusica.clip = audioClip[numClip];
		sorgMusica.Play();
		
		audioClip =null;
		
	}
}
