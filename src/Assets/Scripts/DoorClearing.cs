/*
 * Unlocks the attached ClickGeoLock only while at least two trigger contacts are counted in the
 * current physics step and the linked AddSpeed reports atSpeed at or below 0.05. FixedUpdate
 * zeroes the count and relocks, and the OnTriggerStay calls of that step rebuild the state.
 */
using UnityEngine;


[System.Serializable]
[RequireComponent(typeof(Rigidbody), typeof(BoxCollider), typeof(ClickGeoLock))]
public class DoorClearing : MonoBehaviour {
	
	public AddSpeed addSpeed;
	
	// used by DoorControl
	public bool doorsAreClear = false;
	
	private ClickGeoLock clickGeoLock;
	
	public float inside = 0;
	
	public void Awake () {
		rigidbody.isKinematic = collider.isTrigger = true;
				
		clickGeoLock = GetComponent<ClickGeoLock>();
		doorsAreClear = false;
		clickGeoLock.isLocked = true;
	}
	
	public void OnTriggerStay ( Collider other ) {
		inside += 1;
		
		doorsAreClear = inside >= 2 && addSpeed.atSpeed <= 0.05f;
		clickGeoLock.isLocked = !doorsAreClear;
	}
	
	public void FixedUpdate () {
		inside = 0;
		clickGeoLock.isLocked = true;
	}
}
