/*
 * Stages a breakdown. A forward train entering with events on may, by chance, have input locked,
 * reverse cleared and the hard brake set. Update then queues notices at staged times and starts
 * the pusher's ShowBahn. When the brake reaches zero it schedules UndoBrake, which enables the
 * pusher and resets. The static isDefect is shared by every instance, so a trigger won't start a
 * second breakdown during one.
 */
using UnityEngine;
using System.Collections;

public class BahnAbschleppen : MonoBehaviour {

	public float chance = 0.05f;
	[System.NonSerialized] static public bool isDefect;
	
	public AddSpeed addSpeed;
	public TargetSampler hardBrake;
	public PushTrain pusher;
	public float timestamp1 = -1;
	public float timestamp2 = -1;
	public float timestamp3 = -1;
	public float timestamp4 = -1;
	public float timestamp5 = -1;
	public bool shown1, shown2, shown3, shown4, shown5, undoBrake;
	public bool debug;
	
	void Start () {
		Reset();
	}
	
	void OnTriggerEnter ( Collider other ) {
		AddSpeed otherAdd = other.GetComponent<AddSpeed>();
		if (! otherAdd || otherAdd.reverse)
			return;
		PlayerProfile profile = Savegame.GetProfile();
		if (! profile.useEvents)
			return;
		if (Random.value <= chance && ! isDefect)
			TrainDefect();
	}
	
	public void Reset () {
		isDefect = false;
		timestamp1 = -1;
		timestamp2 = -1;
		timestamp3 = -1;
		timestamp4 = -1;
		timestamp5 = -1;
		shown1 = false;
		shown2 = false;
		shown3 = false;
		shown4 = false;
		shown5 = false;
		undoBrake = false;
	}
	
	public void TrainDefect () {
		Reset();
		isDefect = true;
		TextNotify.Queue("10_Abschleppen", 0, null, 0);
		// communication
		timestamp1 = Time.time + 60;
		timestamp2 = timestamp1 + 60;
		timestamp3 = timestamp2 + 30;
		timestamp4 = timestamp3 + 60;
		timestamp5 = timestamp4 + 60;
		// functionality
		addSpeed.lockInput = true;
		addSpeed.reverse = false;
		hardBrake.current = 3;
	}
	
	public void Click () {
		if (isDefect) {
			TextNotify.Queue("10_Abschleppen", 1, null, 2);
			// Clicking skips the first two stages and starts the pusher 20 s later, with the last
			// two stages following at 60 s gaps.
			shown1 = shown2 = true;
			timestamp3 = Time.time + 20;
			timestamp4 = timestamp3 + 60;
			timestamp5 = timestamp4 + 60;
		}
	}
	
	void UndoBrake () {
		pusher.enabled = true;
		Reset();
	}
	
	void Update () {
		if (debug) {
			TrainDefect();
			debug = false;
		}
		if (! isDefect)
			return;
		if (timestamp1 > 0 && Time.time >= timestamp1 && ! shown1) {
			TextNotify.Queue("10_Abschleppen", 2, null, 0);
			shown1 = true;
		}
		if (timestamp2 > 0 && Time.time >= timestamp2 && ! shown2) {
			TextNotify.Queue("10_Abschleppen", 3, null, -2);
			shown2 = true;
		}
		if (timestamp3 > 0 && Time.time >= timestamp3 && ! shown3) {
			pusher.StartCoroutine("ShowBahn");
			shown3 = true;
		}
		// Until the pusher starts, the brake is forced back to notch 3 every frame.
		hardBrake.current = (shown3 == false) ? 3 : hardBrake.current;
		if (timestamp4 > 0 && Time.time >= timestamp4 && ! shown4) {
			TextNotify.Queue("10_Abschleppen", 5, null, -2);
			shown4 = true;
		}
		if (timestamp5 > 0 && Time.time >= timestamp5 && ! shown5) {
			TextNotify.Queue("10_Abschleppen", 6, null, -2);
			hardBrake.current = 0;
			shown5 = true;
		}
		// The brake reaching zero by any means, not only at stage five, ends the sequence: the
		// remaining stages are marked shown and UndoBrake runs after 5 s.
		if (hardBrake.current == 0 && ! undoBrake) {
			shown4 = shown5 = true;
			Invoke("UndoBrake", 5);
			undoBrake = true;
		}
	}
}
