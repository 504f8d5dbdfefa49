/*
 * Shows the objects of one of five sets and deactivates the objects of all the others, or hides
 * every set. Each run is a coroutine that waits a frame, deactivates all five sets, then
 * reactivates the chosen one. It runs on Awake and on every enable, and on every editor frame in
 * edit mode.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
[ExecuteInEditMode]
public class ShowSet : MonoBehaviour
{
	public 	Set whichSet;
	public 	GameObject[] setA;
	public 	GameObject[] setB;
	public 	GameObject[] setC;
	public 	GameObject[] setD;
	public 	GameObject[] setE;
	
	public 	bool hideCompletely;
	
	public ShowSet ()
	{
		// Set.A is the starting choice, even though None is the enum's first value.
		whichSet = Set.A;
	}
	
	public virtual void Awake ()
	{
		StartCoroutine (ShowSets());
	}
	
	public virtual void OnEnable ()
	{
		StartCoroutine (ShowSets());
	}
	
	public virtual IEnumerator ShowSets ()
	{
		// wait a moment for all subEnable / subDisable calls to happen
		
		yield return null;
		
		// build a list of all sets, try to disable all game objects in there
		
		var allSets = new Array(new object[] { setA,setB,setC,setD,setE });
		
		// Every set is deactivated first, so an object listed in several sets ends up active only
		// if it belongs to the chosen set.
		foreach (object set in allSets)
		{
			var objs = set as GameObject[];
			
			if (objs == null)
				continue;
			
			foreach (GameObject go in objs)
			{
				if (go)
					go.SetActiveRecursively (false);
			}
		}
		
		// show desired stuff
		
		if (whichSet == Set.None)
			yield break;
		
		// hideCompletely leaves every set hidden, whatever whichSet is.
		if (hideCompletely)
			yield break;
		
		// setA is the default, so Set.A needs no branch of its own below.
		var setOn = setA;
		
		if (whichSet == Set.B) setOn = setB;
		else if (whichSet == Set.C) setOn = setC;
		else if (whichSet == Set.D) setOn = setD;
		else if (whichSet == Set.E) setOn = setE;
		
		if (setOn != null)
		{
			foreach (GameObject go in setOn)
			{
				if (go)
					go.SetActiveRecursively (true);
			}
		}
	}
	
	public virtual void Update ()
	{
		// In edit mode a new run starts every editor frame, so changes made in the inspector
		// appear right away.
		if (!Application.isPlaying)
			StartCoroutine (ShowSets());
	}
}

/// <summary>
/// Selects which set of objects ShowSet shows; None hides them all.
/// </summary>
public enum Set { None, A, B, C, D, E }
