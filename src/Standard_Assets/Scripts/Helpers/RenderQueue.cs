/*
 * Copies the material's render queue into the queue field in the editor. While playing, it shifts
 * the queue by moveTo and writes the result only when the material's queue differs from the last
 * value written.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour
{
	public int queue;
	public int moveTo;
	
	private int lastQueueNr;
	
	public RenderQueue ()
	{
		// A large starting value, so the first play-mode frame always writes: with a queue of 2000
		// and moveTo 10, frame one sets 2010, and the next frame sees 2010 and writes nothing.
		lastQueueNr = 100000000;
	}
	
	public virtual void Update ()
	{
		if (!Application.isPlaying)
		{
			queue = renderer.sharedMaterial.renderQueue;
			return;
		}
		
		// Outside edit mode, renderer.material is read, which gives this renderer its own material
		// instance.
		queue = renderer.material.renderQueue + moveTo;
		
		if (lastQueueNr != renderer.material.renderQueue)
		{
			renderer.material.renderQueue = queue;
			lastQueueNr = queue;
		}
	}
}
