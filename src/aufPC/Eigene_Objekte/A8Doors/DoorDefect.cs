/*
 * Randomly jams one door. Every testEverySeconds, with events on and the train stopped, a door
 * that closed within the last three seconds may fail with the given chance. Its play flag is then
 * forced until Click repairs it or autoRepairAfterSeconds pass. closedSince marks when allDoors
 * stopped playing, and defectUntil is -1 while no defect is active.
 */
using UnityEngine;
using System.Collections;

public class DoorDefect : MonoBehaviour {

	public PingPong allDoors;
	public float testEverySeconds = 60.0f;
	public float autoRepairAfterSeconds = 80.0f;
	public float chance = 0.05f;
	public PingPong pingPongOfDoor;
	public AddSpeed addSpeed;
	public AudioSource closeDoorSound;
	
	public bool debug;
	
	public float closedSince = -1;
	public bool shownMsg;
	public float defectUntil = -1;
	
	void Start () {
		InvokeRepeating("CreateMalfunction",10+Random.value,testEverySeconds);
	}
	
	void Update () {
		if (debug) {
			debug = false;
			DisableDoor();
		}
		
		if (allDoors.play) {
			closedSince = -1;
		} else {
			// Time.time != 0 keeps the first frame from setting closedSince at startup.
			if (closedSince < 0 && ! allDoors.play && Time.time != 0)
				closedSince = Time.time;
		}
		
		if (defectUntil >= 0 && Time.time >= defectUntil) {
			print("Door is ok again!");
			TextNotify.Queue("09_TuerDefekt", 2, null, -2);
			Click(true);
		}
	}
	
	void CreateMalfunction () {
		PlayerProfile profile = Savegame.GetProfile();
		if (! profile.useEvents  ||  addSpeed.atSpeed > 0)
			return;
		
		if (defectUntil >= 0 && ! shownMsg) {
			TextNotify.Queue("09_TuerDefekt", 0, null, 0);
			shownMsg = true;
		} else if (defectUntil < 0 && Random.value <= chance  &&  Mathf.Abs(Time.time - closedSince) <= 3.00f) {
			DisableDoor();
		}
		// Once the forced door reaches at 1, its PingPong is disabled so it holds there until
		// Click re-enables it.
		if (defectUntil > 0 && pingPongOfDoor.at >= 1.00f)
			pingPongOfDoor.enabled = false;
	}
	
	void DisableDoor () {
		if (defectUntil >= 0)
			return;
		defectUntil = Time.time + autoRepairAfterSeconds;
		TextNotify.Queue("09_TuerDefekt", 0, null, 0);
		pingPongOfDoor.play = true;
	}
	
	void Click () {
		Click(false);
	}
	
	void Click ( bool force ) {
		if (defectUntil < 0)
			return;
		defectUntil = -1;
		shownMsg = false;
		pingPongOfDoor.enabled = true;
		pingPongOfDoor.play = allDoors.play;
		if (! pingPongOfDoor.play)
			closeDoorSound.PlayOneShot(closeDoorSound.clip);
		if (! force)
			TextNotify.Queue("09_TuerDefekt", 1, null, 2);
	}
}
