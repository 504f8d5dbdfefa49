/*
 * Lights one renderer at a time with its matching colour, and Cycle steps from index 0 through 1
 * to 2 with waits. A train entering forwards gets a hard brake if the signal is not at index 2 and
 * the notice is queued; otherwise it earns a point.
 */
using UnityEngine;
using System.Collections;

public class ChangeAmpelLights : MonoBehaviour {
	public float holdForSeconds = 60;
	public float cycleInSeconds = 1.5f;
	public Renderer[] lights;
	public Color[] colors;
	public Color off;
	public AudioSource warning;
	bool lock_Cycle;
	int current;
	
	public bool debug;
	
	void Awake () {
		if (lights == null || lights.Length <= 0 || colors == null || colors.Length != lights.Length)
			HelperGameObject.InitError(this, "Not enough renderers.");
		else {
			lock_Cycle = false;
			enabled = false;
			Switch(0);
		}
	}
	
	void OnTriggerEnter ( Collider other ) {
		BrakeTrain(other);
	}
	
	public void BrakeTrain ( Collider other ) {
		AddSpeed add = other.GetComponent<AddSpeed>();
		if (add && ! add.reverse) {
			// Queue is called only while red; if it returns false, the else branch still awards
			// the point.
			if ( IsRed() && TextNotify.Queue("12_Ampel", 0, warning, -2))
				add.hardBrake.current = 3;
			else
				Savegame.AddPoints(1);
		}
	}
	
	IEnumerator Cycle () {
		if (lock_Cycle)
			yield break;
		lock_Cycle = true;
		Switch(0);
		yield return new WaitForSeconds(holdForSeconds);
		Switch(1);
		yield return new WaitForSeconds(cycleInSeconds);
		Switch(2);
		lock_Cycle = false;
	}
	
	public bool IsRed () {
		// Only index 2 reports not red, so indices 0 and 1 both count as red.
		return ! (current == 2);
	}
	
	public void Switch ( int to ) {
		foreach (Renderer ren in lights)
			if (ren && ren.material)
				ren.material.color = off;
		lights[to].material.color = colors[to];
		current = to;
	}
	
	void Update () {
		if (debug) {
			StartCoroutine("Cycle");
			debug = false;
		}
	}
}
