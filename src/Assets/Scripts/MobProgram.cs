/*
 * Moves a passenger to a seat and later away again. AcquireSeat collects the direct children of
 * availableSeats and drops any listed in the static takenSeats, which is shared by all instances.
 * It then claims one at random and routes through the closest route to that seat, or into the
 * dynamic area when no seat is free. GetUp plays set 0, releases the seat from takenSeats and
 * routes through the closest route to the closest location. Each coroutine has its own lock, so a
 * call made while it is running returns at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(NavPlayer), typeof(NavCrossFade))]
public class MobProgram : MonoBehaviour {
		
	[System.NonSerialized]
	public static UnityScript.Lang.Array takenSeats = new UnityScript.Lang.Array();
	
	// Components
	private NavPlayer np;
	private NavCrossFade ncf;
	
	// from seats
	public GameObject[] availableSeats;
	public Transform mySeat;
	
	private bool lock_AcquireSeat = false;
	private bool lock_GetUp = false;
	
	public void Awake () {
		np = GetComponent<NavPlayer>();
		ncf = GetComponent<NavCrossFade>();
		
		lock_AcquireSeat = false;
		lock_GetUp = false;
	}
	
	public IEnumerator AcquireSeat () {
		if(lock_AcquireSeat)
			yield break;
		
		lock_AcquireSeat = true;
		
		mySeat = null;
		

		UnityScript.Lang.Array all = new UnityScript.Lang.Array();
		foreach(GameObject go in availableSeats){
			if(go){
			
			Transform[] allChildren = go.GetComponentsInChildren<Transform>();

			foreach(Transform child in allChildren){
				if(child.parent == go.transform){
				all.Add(child);
				}
			}
			}
		}
		// Only the first match of each taken seat is removed; the break right after RemoveAt keeps
		// i from indexing past the shrunken list.
		foreach(Transform unavailable in MobProgram.takenSeats){
		for (int i=0; i<all.length; i++){
		if(all[i] as Transform == unavailable){
		all.RemoveAt(i);
		break;
		}
		}
		}
		
		
		if(all.length > 0) {
			// Random.Range with int arguments excludes the upper bound, so the index lies in
			// 0..all.length-1.
			Transform rnd = all[Random.Range(0, all.length)] as Transform;
			// The seat is claimed before the random wait below, so other passengers running
			// AcquireSeat meanwhile already see it as taken.
			takenSeats.Add(rnd); // world wide
			mySeat = rnd;
		}	
		
		
		// get target routes
		UnityScript.Lang.Array route = new UnityScript.Lang.Array();
		NavPlayerMap gateway = np.GetClosestRoute();
		NavPlayerArea areaInTrain = np.GetDynamicArea();

		route = route.Concat(gateway.GetTarget(np.navigation));
				
		//	the seat is empty	   
		if(mySeat) {
			route.Add(np.navigation.ConstructTarget(mySeat));
		}
		// otherwise walk around in the area
		else {
			route = route.Concat(areaInTrain.GetTarget(np.navigation));
		}

		// The wait of 0 to 2 seconds spreads out when passengers start walking.
		yield return new WaitForSeconds(Random.value * 2);
		

		np.navigation.Destination(route);
		
		
		lock_AcquireSeat = false;
	}
	
	public IEnumerator GetUp () {
		if(lock_GetUp)
			yield break;
		
		lock_GetUp = true;
		
		if(mySeat) {
			yield return new WaitForSeconds(Random.value * 2);
			ncf.PlaySet(0);
			
			// get rid of mySeat
			for(int i=0;i<takenSeats.length;i++) {
				if(takenSeats[i] as Transform == mySeat)
					takenSeats.RemoveAt(i);
			}
		}
		
		// get target routes
		UnityScript.Lang.Array route = new UnityScript.Lang.Array();
		NavPlayerMap gateway = np.GetClosestRoute();
		NavPlayerMap deathLocation = np.GetClosestLocation();
		
		route = route.Concat(gateway.GetTarget(np.navigation));
		
		UnityScript.Lang.Array dest = deathLocation.GetTarget(np.navigation);
		
		route = route.Concat(dest);
		Target target = dest[0] as Target;
		yield return new WaitForSeconds(Random.value * 2);
		

		np.navigation.Destination(route);
		
		lock_GetUp = false;
	}
	
	/// <summary>
	/// Plays set 1 only for a passenger holding a seat; others are left unchanged.
	/// </summary>
	public void SitDownOrStand () {
		if(mySeat)
			ncf.PlaySet(1);
	}
}
