/*
 * Keeps one spawn limit within min and max. F2 raises it by one and F1 lowers it by one, and each
 * change is passed to every u component found under this object. The current value is drawn on
 * screen.
 */
using UnityEngine;

[System.Serializable]
public class ChangeSpawnAmount : MonoBehaviour {
	
	public u[] spawnNodes;
	
	public int min = 10;
	public int max = 50;
	
	public int at;
			
	public ChangeSpawnAmount () {
		at = min;
	}
	
	public void Awake () {
		spawnNodes = GetComponentsInChildren<u>();
	}
	
	public void Update () {
		if(Input.GetKeyUp(KeyCode.F2)) {
			at++;
			// Clamping after the step holds at inside min..max: with at = 50 and max = 50, F2
			// leaves it at 50 but still resends 50 to every node.
			at = Mathf.Clamp(at, min, max);
			
			foreach(u node in spawnNodes)
				node.ResetAmount(at);
		}
		else if(Input.GetKeyUp(KeyCode.F1)) {
			at--;
			at = Mathf.Clamp(at, min, max);
			
			foreach(u node in spawnNodes)
				node.ResetAmount(at);
		}
	}
	
	public void OnGUI () {
		GUI.Label(new Rect(10,10,100,50),"Spawn max People: " +at);
	}
}
