/*
 * Splits this object's direct children into groups of amountInGroup. Each group is moved under its
 * own new DynamicBounds child that shares this script's target. The last group holds the
 * remainder: with 45 children and a size of 20, the groups are 20, 20 and 5.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DynamicBoundsPair : MonoBehaviour
{
	public 	Transform target;
	public 	int amountInGroup;
	
	public DynamicBoundsPair ()
	{
		amountInGroup = 20;
	}
	
	public virtual void Awake ()
	{
		// When the component is disabled, the children are left ungrouped.
		if (!enabled)
			return;
		
		amountInGroup = Mathf.Abs (amountInGroup);
		// The children are collected before any DynamicBounds holders are created, so the new
		// holders are not grouped themselves.
		var children = RandomStructure.GetAllChildren (transform);
		
		if (children == null || !target || amountInGroup <= 0)
		{
			Debug.LogWarning (gameObject.name + " -> GroupListToPairs Awake(): Not enough children to group OR no target.");
			Destroy (this);
			return;
		}
		
		Array itemList = new Array();
		for (int i=0;i<children.Length;i++)
		{
			itemList.Add (children[i]);
			
			if ((i+1)%amountInGroup == 0)
			{
				RegroupElements (itemList);
				itemList = new Array();
			}
		}
		// Flushes the remainder; when the count divides evenly, this list is empty and
		// RegroupElements returns without creating a holder.
		RegroupElements (itemList);
	}
	
	public virtual void RegroupElements (Array list)
	{
		if (list == null || list.length <= 0)
			return;
		
		// A new holder is made for each call.
		var db = DynamicBounds.CreateBounds (transform);
		
		foreach (GameObject go in list)
		{
			go.transform.parent = db.transform;
		}
		
		db.target = target;
		db.CalculateBounds();
	}
}
