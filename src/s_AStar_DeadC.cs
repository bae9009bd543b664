/*
 * Plays the assigned death clip once when created, at a random pitch between 0.85 and 1.15.
 */
using UnityEngine;

public class s_AStar_DeadC : MonoBehaviour {
	public AudioClip contDeath;
	AudioSource audioSource;
	
	void Awake () {
		audioSource = GetComponent<AudioSource>();
		audioSource.clip = contDeath;
		audioSource.pitch = Random.Range(0.85f, 1.15f);
		audioSource.Play();
	}
}
