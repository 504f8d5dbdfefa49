/*
 * Static helpers that gather GameObjects from hierarchies and return them as built-in arrays. The
 * array overloads call the single-object overloads and append each result through
 * HelperArray.Concat. Sorting by name applies within each object's result, so the combined array
 * keeps the order of the input.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class HelperGameObject : MonoBehaviour
{
	public static GameObject[] GetDirectChildren (GameObject[] from, bool sortByName)
	{
		if (from == null)
			return null;
		
		Array l = new Array();
		
		foreach (GameObject go in from)
		{
			HelperArray.Concat (l, GetDirectChildren(go, sortByName));
		}
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	public static GameObject[] GetDirectChildren (GameObject from, bool sortByName)
	{
		if (!from)
			return null;
		
		// The list holds the root and every descendant; only entries whose parent is the root are
		// kept, giving direct children.
		Transform[] all = from.GetComponentsInChildren<Transform>();
		Array l = new Array();
		Transform root = from.transform;
		
		foreach (Transform t in all)
		{
			if (t!=root && t.parent==root)
				l.Add (t.gameObject);
		}
		
		if (sortByName)
			l.Sort ((x, y) => CompareByName (x as GameObject, y as GameObject));
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	public static GameObject[] GetTagged (GameObject[] from, String tag, bool sortByName)
	{
		if (from == null || tag.Length <= 0)
			return null;
		
		Array l = new Array();
		
		foreach (GameObject go in from)
		{
			HelperArray.Concat (l,GetTagged(go, tag, sortByName));
		}
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	public static GameObject[] GetTagged (GameObject from, String tag, bool sortByName)
	{
		if (!from || tag.Length<=0)
			return null;
		
		// The root itself is part of this list, so it is returned when it carries the tag.
		Transform[] all = from.GetComponentsInChildren<Transform>();
		Array l = new Array();
		
		foreach (Transform t in all)
		{
			if (t.tag == tag)
				l.Add (t.gameObject);
		}
		
		if (sortByName)
			l.Sort ((x, y) => CompareByName (x as GameObject, y as GameObject));
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	/// <summary>
	/// Logs the object name, the component and the reason, then removes the component.
	/// </summary>
	public static void InitError (Component on, String reason)
	{
		Debug.LogError (on.gameObject.name + " -> " + on.ToString() + ": " + reason);
		Destroy (on);
	}
	
	public static GameObject[] RemoveFromList (GameObject[] list, GameObject[] toRemove)
	{
		// Passing the same array as both arguments gives null, not an empty array.
		if (list == null || list.Length <= 0 || list == toRemove)
			return null;
		
		// With nothing to remove, the input array itself is returned, not a copy.
		if (toRemove == null || toRemove.Length <= 0)
			return list;
		
		Array kept = new Array();
		
		foreach (GameObject go in list)
		{
			// Null or destroyed entries are dropped from the result.
			if (!go)
				continue;
			
			var found = false;
			foreach (GameObject search in toRemove)
			{
				if (!search || search != go)
					continue;
				
				found = true;
				break;
			}
			
			if (found)
				continue;
			
			kept.Add (go);
		}
		
		return (kept.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	public static int CompareByName (GameObject i1, GameObject i2)
	{
		// Ordinal order is not guaranteed, because string.CompareTo compares using the current
		// culture.
		return i1.name.CompareTo (i2.name);
	}
}
