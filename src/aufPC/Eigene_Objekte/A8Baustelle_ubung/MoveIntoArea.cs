/*
 * Each physics step a train stays inside, this sends IntoArea if its direction matches inReverse,
 * otherwise OutOfArea.
 */
using UnityEngine;

public class MoveIntoArea : MonoBehaviour {

	public Transform notify;
	public bool inReverse;
	
	void OnTriggerStay ( Collider other ) {
		AddSpeed add = other.GetComponent<AddSpeed>();
		if (! add)
			return;
		
		if (inReverse == add.reverse)
			notify.SendMessage("IntoArea");
		else
			notify.SendMessage("OutOfArea");
	}
}
