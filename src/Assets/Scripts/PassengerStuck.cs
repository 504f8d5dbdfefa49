/*
 * While the linked AddSpeed reports atSpeed 0 or less, a NavPlayer in the trigger whose tag is
 * neither fightTag nor thiefTag triggers a reset. As soon as any door PingPong is not playing,
 * every door is set playing and a warning message is queued with the warning audio.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PassengerStuck : MonoBehaviour {
	
	public string fightTag = "Follower";
	public string thiefTag = "Follower_Dieb";
	public PingPong[] doorPingPong;
	public AudioSource warning;
	public AddSpeed addSpeed;
	
	public void OnTriggerStay ( Collider other ) {		
		if(addSpeed.atSpeed > 0)
			return;

		// check for 'real' persons only
		NavPlayer nav = other.GetComponent<NavPlayer>();
		if(!nav || nav.tag == fightTag || nav.tag == thiefTag)
			return;
		
		// The loop only looks for one idle door; if all are already playing, nothing is queued,
		// which avoids repeating the warning every physics step.
		foreach(PingPong d in doorPingPong) {
			if(d.play)
				continue;
			
			// occurs event
			ResetDoors();
			break;
		}
	}
	
	public void ResetDoors () {							
		foreach(PingPong d in doorPingPong) {
			d.play = true;
		}
		
		// inform textnotify
		TextNotify.Queue ( "01_PassagiereEingeklemmt", 0, warning, -2 );
	}
}
