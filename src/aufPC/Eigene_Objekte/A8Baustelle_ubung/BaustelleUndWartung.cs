/*
 * IntoArea and OutOfArea messages set isInside, and any frame inside at or above speedLimit sets
 * the violation flag. On leaving, a notice is queued if the limit was broken and the signal plays.
 * The flag clears once the train is outside.
 */
using UnityEngine;
using System.Collections;

public class BaustelleUndWartung : MonoBehaviour {

	public AddSpeed addSpeed;
	public float speedLimit = 0.40f;
	public bool violatedSpeedLimit;
	public AudioSource signal;
	public string XML = "04_Wartung";
	
	public bool isInside;
	public bool lastInside;
	
	void IntoArea () {
		isInside = true;
	}
	
	void OutOfArea () {
		isInside = false;
	}
	
	void Start () {
		lastInside = isInside;
	}
	
	void Update () {
		if (isInside && addSpeed.atSpeed >= speedLimit)
			violatedSpeedLimit = true;
			
		if (lastInside != isInside) {
			if (lastInside) {
				if (violatedSpeedLimit)
					TextNotify.Queue(XML, 0, null, -2);
				if (signal)
					signal.PlayOneShot(signal.clip);
			}
			lastInside = isInside;
		}
		
		if (! isInside)
			violatedSpeedLimit = false;
	}
}
