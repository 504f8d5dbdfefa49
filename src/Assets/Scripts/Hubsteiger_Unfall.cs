/*
 * When an AddSpeed enters without reverse, and profile events are on and there is no defect, the
 * event starts with probability chance; otherwise state is reset. ShowGeraete shows geraete and
 * starts anim. Update then marks an accident once a and b come within limit, locking input and
 * setting hint times 60 s and 120 s ahead. Click either stops anim before an accident and resets
 * after 60 s, or schedules help after 15 s. ShowHelp shows rettungstrupps for 30 s and then
 * resets. lock_Reset and lock_ShowHelp keep each coroutine from overlapping itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Hubsteiger_Unfall : MonoBehaviour {
	
	public float chance = 0.05f;
	
	public BlendScreen blend;
	public AddSpeed addSpeed;
	public CRSplineFollow follow;
	
	public PingPong anim;
	public ShowTree geraete;
	public ShowTree rettungstrupps;
	public AudioSource accidentSound;

	public float limit = 11.09931f;
	public float distanceToHubsteiger;
	public Transform a;
	public Transform b;
	
	public bool accidentInProgress = false;
	[System.NonSerialized]
	public static bool possibleEvent = false;
	

	private bool lock_Reset = false;
	private bool lock_ShowHelp = false;
	
	// in case you want to active the event manually
	public bool debug = false;
	
	// events for show next help
	public float timestamp1 = -1f;
	public float timestamp2 = -1f;
	public bool error1Shown = false;
	
	public void Start () {		
		StartCoroutine(Reset(-1));
	}
	
	public void OnTriggerEnter ( Collider other ) {
		AddSpeed addSpeed = other.GetComponent<AddSpeed>();
		
		if(!addSpeed || addSpeed.reverse) {
			return;
		}
		
		PlayerProfile profile = Savegame.GetProfile();
		
		if(!profile.useEvents || BahnAbschleppen.isDefect)
			return;
		
		
		// Random.value lies in 0..1, so chance 0.05 starts the event on about one entry in twenty.
		if(Random.value <= chance)
			ShowGeraete();
		else
			StartCoroutine(Reset(-1));
	}
				
	public void Click () {
		if(!geraete.show)
			return;
		
		
		if(!accidentInProgress) {
			// set the help text
			TextNotify.Queue ( "06_Hubsteiger", 0, null, 12 );
			// instantly turn the movement off if trigger clicked
			anim.play = false;
	   
			// now wait until the hubsteiger got idle (lehrlauf)
			StartCoroutine(Reset(60));
		}
		else {
			// show help automatically in x seconds if not solved
			TextNotify.Queue ( "06_Hubsteiger", 2, null, 12 );
			StartCoroutine(ShowHelp(15));
		}
	}
	
	public void ShowGeraete () {		
		possibleEvent = true;
		geraete.show = true;
		anim.play = true;
	}
	
	public IEnumerator Reset ( float initialWait ) {
		// While one Reset is waiting, further calls return at once, so the 60 s wait from Click is
		// never restarted or stacked.
		if(lock_Reset)
			yield break;		
			
		lock_Reset = true;
		
		if(initialWait > 0)
			yield return new WaitForSeconds(initialWait);
		
		possibleEvent = false;
		geraete.show = false;
		rettungstrupps.show = false;
		anim.play = false;
		
		accidentInProgress = false;
		addSpeed.lockInput = false;
		
		timestamp1 = -1;
		timestamp2 = -1;
		error1Shown = false;
		
		// Clearing lock_ShowHelp here lets help run again in the next event.
		lock_ShowHelp = false;
		lock_Reset = false;
	}
	
	public IEnumerator ShowHelp ( float initialWait ) {
		// Update calls this every frame once timestamp2 has passed; the lock and the
		// rettungstrupps.show check turn those repeated calls into immediate exits.
		if(rettungstrupps.show || lock_ShowHelp)
			yield break;
		
		lock_ShowHelp = true;
		
		if(initialWait > 0)
			yield return new WaitForSeconds(initialWait);
		
		blend.SendMessage("Work");
		yield return new WaitForSeconds(1.0f);
		
		error1Shown = true;
		rettungstrupps.show = true;
		anim.play = false;
		
		// inform textnotify
		TextNotify.Queue ("06_Hubsteiger", 4, null, 12 );
		yield return new WaitForSeconds(30.0f);
		
		blend.SendMessage("Work");
		yield return new WaitForSeconds(1.0f);
		
		StartCoroutine(Reset(-1));
		
		// inform textnotify
		TextNotify.Queue ("06_Hubsteiger", 5, null, 12 );
		
		lock_ShowHelp = false;		
	}
	
	public void Update () {
		if(debug) {			
			ShowGeraete();
			debug = false;
		}
		
		
		if(geraete.show && anim.play) {
			distanceToHubsteiger = Vector3.Distance(a.position, b.position);

			// The accidentInProgress check makes this fire once per event; for example, a distance
			// of 10 is within limit 11.09931 and triggers it.
			if(distanceToHubsteiger <= limit && !accidentInProgress) {
				accidentInProgress = true;
				addSpeed.lockInput = true;
				
				// play the accident sound
				accidentSound.PlayOneShot(accidentSound.clip);
				
				// inform textnotify
				TextNotify.Queue ( "06_Hubsteiger", 1, null, -6 );
								
				// Example: an accident at Time.time 100 queues hint 3 at 160 and starts help at
				// 220, unless Reset has cleared the timestamps first.
				timestamp1 = Time.time + 60;
				timestamp2 = Time.time + 120;
			}
		}
		
		// allow help event
		if(accidentInProgress) {
			if(timestamp1 > 0 && Time.time >= timestamp1 && !error1Shown) {
				// inform textnotify
				TextNotify.Queue ( "06_Hubsteiger", 3, null, -6 );
				
				error1Shown = true;
			}
			
			// try to help
			if(timestamp2 > 0 && Time.time >= timestamp2)
				StartCoroutine(ShowHelp(-1));
		}
	}
}
