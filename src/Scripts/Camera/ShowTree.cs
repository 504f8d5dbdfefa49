/*
 * Switches a set of renderers on or off from the show flag, also in the editor; Update compares
 * against lastShow so the renderers are touched only when the flag changes.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class ShowTree : MonoBehaviour
{
	public bool show = false;
	public bool getListAtStart;
	public Renderer[] list;

	private bool lastShow;

	//------------------------------------------------------

	public void Start()
	{
		if(getListAtStart)
			list = GetComponentsInChildren<Renderer>();
			
		UpdateVisibility();
	}

	public void Update()
	{
		if(lastShow != show)
			UpdateVisibility();
	}

	public void UpdateVisibility()
	{
		foreach(Renderer r in list)
			if(r)
				r.enabled = show;
		lastShow = show;
	}
}
