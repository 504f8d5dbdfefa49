/*
 * Plays the selected clip unless the source is already playing.
 */
using UnityEngine;

public class AnsagePlayer : MonoBehaviour {
	public AudioClip current;
	public AudioSource on;
	
	
	void PlayAnsage () {
		if (! on.isPlaying)
			on.PlayOneShot(current);
	}
}
