using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Static helpers over UnityScript Array and built-in arrays. In every method, the Unity bool test
/// on an element drops null and destroyed objects.
/// </summary>
[Serializable]
public class HelperArray : MonoBehaviour
{
	/// <summary>
	/// A null target gives null. An empty or null addition returns the same target instance, not a
	/// copy.
	/// </summary>
	public static Transform[] Concat (Transform[] to, Transform[] additional)
	{
		if (to == null)
			return null;
		
		if (additional == null || additional.Length <= 0)
			return to;
		
		var toList = new Array(additional);
		
		return Concat (to, toList);
	}
	
	public static Transform[] Concat (Transform[] to, Array additional)
	{
		if (to == null)
			return null;
		
		if (additional == null || additional.length <= 0)
			return to;
		
		Array l = new Array(to);
		// Entries that are not a Transform are skipped silently. The result is always a new array.
		foreach (object o in additional)
		{
			Transform add = o as Transform;
			if (add)
				l.Add (add);
		}
		
		return (l.ToBuiltin(typeof(Transform)) as Transform[]);
	}
	
	public static GameObject[] Concat (GameObject[] to, GameObject[] additional)
	{
		if (to == null)
			return null;
		
		if (additional == null || additional.Length <= 0)
			return to;
		
		var toList = new Array(additional);
		
		return Concat (to, toList);
	}
	
	public static GameObject[] Concat (GameObject[] to, Array additional)
	{
		if (to == null)
			return null;
		
		if (additional == null || additional.length <= 0)
			return to;
		
		Array l = new Array(to);
		foreach (object o in additional)
		{
			GameObject add = o as GameObject;
			if (add)
				l.Add (add);
		}
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
	
	/// <summary>
	/// Appends in place to the given Array. Nothing is returned, so a null target is simply
	/// ignored.
	/// </summary>
	public static void Concat (Array to, GameObject[] additional)
	{
		if (to == null || additional == null || additional.Length <= 0)
			return;

		foreach (GameObject add in additional)
		{
			if (add)
				to.Add (add);
		}
	}
	
	public static void Concat (Array to, Transform[] additional)
	{
		if (to == null || additional == null || additional.Length <= 0)
			return;

		foreach (Transform add in additional)
		{
			if (add)
				to.Add (add);
		}
	}
	
	/// <summary>
	/// Appends from last to first, so {A,B,C} is added as C,B,A.
	/// </summary>
	public static void ConcatReverse (Array to, GameObject[] additional)
	{
		if (to == null || additional == null || additional.Length <= 0)
			return;
		
		for (int i=additional.Length-1;i>-1;i--)
		{
			if (additional[i])
				to.Add (additional[i]);
		}
	}
	
	public static void ConcatReverse (Array to, Transform[] additional)
	{
		if (to == null || additional == null || additional.Length <= 0)
			return;
		
		for (int i=additional.Length-1;i>-1;i--)
		{
			if (additional[i])
				to.Add(additional[i]);
		}
	}
	
	/// <summary>
	/// Non-GameObject entries are skipped. The output keeps input order and may be shorter than the
	/// input.
	/// </summary>
	public static Transform[] GameObjectToTransform (Array from)
	{
		if (from == null)
			return null;
		
		Array l = new Array();
		foreach (object o in from)
		{
			GameObject go = o as GameObject;
			if (go)
				l.Add (go.transform);
		}
		
		return (l.ToBuiltin(typeof(Transform)) as Transform[]);
	}
	
	public static GameObject[] TransformToGameObject (Array from)
	{
		if (from == null)
			return null;
		
		Array l = new Array();
		foreach (object o in from)
		{
			Transform t = o as Transform;
			if (t)
				l.Add (t.gameObject);
		}
		
		return (l.ToBuiltin(typeof(GameObject)) as GameObject[]);
	}
}
