/*
 * Turns off every Animation and Renderer component under this object's direct children each time
 * it is enabled. Awake runs before the first OnEnable, so the child list is filled by then.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HideStructure : MonoBehaviour
{
	public	GameObject[] subGameObjects;
	
	public virtual void Awake ()
	{
		subGameObjects = RandomStructure.GetAllChildren (transform);
	}
	
	public virtual void OnEnable ()
	{
		// Nothing in this file switches these components back on.
		foreach (GameObject go in subGameObjects)
		{
			if (!go)
				continue;
			
			var anims = go.GetComponentsInChildren<Animation>();
			foreach (Animation a in anims)
			{
				if (a)
					a.enabled = false;
			}
			
			var rends = go.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rends)
			{
				if (r)
					r.enabled = false;
			}
		}
	}
}
