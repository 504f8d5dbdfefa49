/*
 * Parents each transform in srcNode under the transform at the same index in reparentUnder. Start
 * checks that both arrays are non-empty and equal in length; if not, it logs an error and removes
 * the component.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ReparentChildren : MonoBehaviour
{
	public 	Transform[] srcNode;
	public 	Transform[] reparentUnder;
	
	public virtual void Start ()
	{
		if (srcNode == null || srcNode.Length <= 0 || reparentUnder == null || reparentUnder.Length <= 0 || srcNode.Length != reparentUnder.Length)
		{
			Debug.LogError (gameObject.name + " -> Reparent: Not enough (or different numbers of) transforms!");
			Destroy (this);
			return;
		}
		
		Reparent();
	}
	
	public virtual void Reparent ()
	{
		var j = 0;
		for (int i=0;i<srcNode.Length;i++)
		{
			// j rises with i, so element i goes under element i.
			srcNode[i].parent = reparentUnder[j++];
		}
	}
}
