/*
 * Moves an object between two Follow components. A click calls MoveToActive after
 * delayForSeconds.x, but only when the cursor is visible, no menu or warning shows and no instance
 * is positioned. MoveToActive enables activePosition, disables the collider, locks input, records
 * this instance in positionedBy and sends msgOn to each notify object. Hiding the cursor schedules
 * MoveToRest after delayForSeconds.y, which undoes this and sends msgOff. Each started instance
 * appends itself to the static all array, which IsOnCamera scans.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PositionOnCamera : MonoBehaviour {
	
	public ShooterAvatar input;

	public Follow restPosition;
	public Follow activePosition;
	
	public Vector2 delayForSeconds; // onEnter, onExit
	
	public GameObject[] notify;
	public string msgOn;
	public string msgOff;
	
	[System.NonSerialized]
	public static PositionOnCamera[] all;
	
	[System.NonSerialized]
	public static PositionOnCamera positionedBy;
	
	public void Start () {
		if(!restPosition || !activePosition) {
			Debug.LogError(gameObject.name +" -> PositionOnCamera ERROR: not enough Follows linked.");
			Destroy(this);
			return;
		}
		
		// some reorganization
		UnityScript.Lang.Array instances = PositionOnCamera.all == null ? new UnityScript.Lang.Array() : new UnityScript.Lang.Array(PositionOnCamera.all);
		instances.Add(this);
		PositionOnCamera.all = instances.ToBuiltin(typeof(PositionOnCamera)) as PositionOnCamera[];
	}
	
	public void OnMouseUp () {		
		if(!Screen.showCursor || activePosition.onTarget || positionedBy || InGameMenu.IsShowingInGameMenu() || SetResolution.IsShowingResolutionWarning())
			return;
		
		// IsInvoking stops repeated clicks during the delay from queuing more moves; Mathf.Abs
		// lets a negative delay act as a positive one.
		if(!IsInvoking("MoveToActive"))
			Invoke("MoveToActive", Mathf.Abs(delayForSeconds.x));
	}
	
	public void MoveToActive () {
		ChangePositioning(true);
	}
	
	public void MoveToRest () {
		ChangePositioning(false);
	}
	
	private void ChangePositioning ( bool positionInFrontOfCam ) {
		restPosition.enabled = !positionInFrontOfCam;
		activePosition.enabled = positionInFrontOfCam;
		
		// With the collider disabled, OnMouseUp cannot fire on this object until it is back at
		// rest.
		collider.enabled = !positionInFrontOfCam;
		
		if(input)
			input.lockInput = positionInFrontOfCam;
		
		if(!positionInFrontOfCam)
			PositionOnCamera.positionedBy = null;
		else
			PositionOnCamera.positionedBy = this;
		
		foreach(GameObject g in notify) {
			if(g)
				g.SendMessage(!positionInFrontOfCam ? msgOff : msgOn);
		}
	}
	
	public static bool IsOnCamera () {
		if(PositionOnCamera.all != null) {
			foreach(PositionOnCamera p in PositionOnCamera.all) {
				if(p && p.activePosition && p.activePosition.enabled)
					return true;
			}
		}
		
		return false;
	}
	
	public void Update () {
		// Runs every frame while the cursor is hidden, so MoveToRest is scheduled again after each
		// delay and keeps reapplying the rest state and sending msgOff.
		if(!Screen.showCursor && !IsInvoking("MoveToRest"))
			Invoke("MoveToRest", Mathf.Abs(delayForSeconds.y));
	}
}
