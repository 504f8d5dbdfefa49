/*
 * Keeps one randomly chosen direct child and destroys its siblings. On later enables, it
 * reactivates the chosen child one frame later. GetAllChildren is also used by other helpers to
 * list the direct children of a transform.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
public class RandomStructure : MonoBehaviour
{
	public 	GameObject[] subGameObjects;
	public 	GameObject chosenRnd;
	
	public virtual void Awake ()
	{
		// When a choice is already set, no child is picked and none are destroyed.
		if (chosenRnd)
			return;
		
		subGameObjects = GetAllChildren (transform);
		
		if (subGameObjects == null || subGameObjects.Length <= 0)
		{
			Debug.LogError (gameObject.name + " -> RandomStructure Awake(): not enough sub-Transforms found.");
			Destroy (this);
			return;
		}
		
		// The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
		// Length-1.
		chosenRnd = subGameObjects[UnityEngine.Random.Range(0,subGameObjects.Length)];
		
		foreach (GameObject go in subGameObjects)
		{
			if (go && go != chosenRnd)
				Destroy (go);
		}
	}
	
	public virtual void OnEnable ()
	{
		if (chosenRnd)
			StartCoroutine (EnableOldState());
	}
	
	private IEnumerator EnableOldState ()
	{
		// Waiting one frame lets deactivations made in the same frame happen before the chosen
		// child is switched back on.
		yield return null;
		chosenRnd.SetActiveRecursively(true);
	}
	
	public virtual void DisableAllChildren ()
	{
		foreach (GameObject go in subGameObjects)
		{
			// Destroyed siblings still sit in the array but test false, so they are skipped.
			if (go)
				go.SetActiveRecursively(false);
		}
	}
	
	public static GameObject[] GetAllChildren (Transform of)
	{
		Transform[] found = of.GetComponentsInChildren<Transform>();
		
		Array l = new Array();
		foreach (Transform t in found)
		{
			// Only transforms whose parent is this one are kept, so deeper descendants and this
			// object are left out.
			if (t.parent == of.transform && t != of.transform)
				l.Add (t.gameObject);
		}
		
		return l.ToBuiltin(typeof(GameObject)) as GameObject[];
	}
}
