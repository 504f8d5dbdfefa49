/*
 * Draws a wire sphere at this object's position in the editor. In play mode, the component removes
 * itself at its first gizmo call.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class ShowGizmo : MonoBehaviour
{
	public Color color;
	public float size;
	
	public ShowGizmo ()
	{
		color = Color.red;
		size = 0.1F;
	}
	
	public virtual void OnDrawGizmos ()
	{
		if (Application.isPlaying)
		{
			Destroy (this);
			return;
		}
		
		Gizmos.color = color;
		Gizmos.DrawWireSphere (transform.position,size);
	}
}
