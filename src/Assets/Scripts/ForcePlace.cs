/*
 * Every half second, unless doors is playing, checks each Navigation below this object. Any that
 * is neither within seatDistance of a seat nor inside one of the areas is destroyed. Start gathers
 * the seats from the direct children of seatsFrom before the repeating check begins.
 */
using UnityEngine;

[System.Serializable]
public class ForcePlace : MonoBehaviour {
	
	public Area[] areas;
	public Transform seatsFrom;
	public Transform[] seats;
	public float seatDistance = 0.3f;

	public PingPong doors;
	
	// in case you want to active the event manually
	public bool debug = false;

	public void Start () {
		Transform[] all = seatsFrom.GetComponentsInChildren<Transform>();
		
		UnityScript.Lang.Array seatList = new UnityScript.Lang.Array();
		
		foreach(Transform t in all) {
			// Ignore Parent and enforce first level only
			if(t!=seatsFrom && t.parent==seatsFrom)
				seatList.Add(t);
		}
		
		// ToBuiltin turns the gathered list into a Transform[]; if seatsFrom has no children,
		// seats is empty and only the areas decide who is kept.
		seats = seatList.ToBuiltin(typeof(Transform)) as Transform[];
		
		InvokeRepeating("CorrectAllPassengers", 0, 0.5f);
	}
	
	public void CorrectAllPassengers () {
		// While doors.play is set, the check is skipped entirely, so nobody is removed during that
		// phase.
		if(doors.play)
			return;
		
		Navigation[] childs = GetComponentsInChildren<Navigation>();
		
		foreach(Navigation nav in childs) {
			// if seated
			bool seatedOnSeats = false;
			
			foreach(Transform t in seats) {
				// Example: a passenger 0.25 from a seat, with seatDistance 0.3, counts as seated
				// and skips the area test.
				if(Vector3.Distance(t.position, nav.transform.position) > seatDistance)
					continue;
				
				seatedOnSeats = true;
				break;
			}
			
			if(seatedOnSeats)
				continue;

			//////////////////////////////////////////

			// if standing inside
			bool insideBoundaries = false;
			
			foreach(Area a in areas) {
				if(!a.Contains(nav.transform.position, a.type))
					continue;
				
				insideBoundaries = true;
				break;
			}

			if(insideBoundaries)
				continue;
								
			//////////////////////////////////////////
			
			// no seat and not at stairs = somebody has walked away
			Debug.LogWarning(nav.gameObject.name +"-> Not found in train, altough parented. Killing it.");
			// Destroying the whole GameObject also removes it from the next
			// GetComponentsInChildren call, so it is not checked twice.
			Destroy(nav.gameObject);
		}
	}
	
	public void Update () {
		if(debug) {
			CorrectAllPassengers();
			debug = false;
		}
	}
}
