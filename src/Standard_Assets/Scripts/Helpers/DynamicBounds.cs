/*
 * Keeps an axis-aligned box around the visible renderers below this object and switches the object
 * on or off depending on how far a target is from that box. Start computes the box once, then
 * polls every half second after a start delay. The static Build overloads merge renderer bounds,
 * ignoring empty ones, and other scripts such as DynamicBoundsPair call them too.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DynamicBounds : MonoBehaviour
{
	/// <summary>
	/// Object whose position decides visibility; while unset, no range test happens and the object
	/// stays as it is.
	/// </summary>
	public 	Transform target;
	public 	bool updateAtRuntime;
	public 	float startDelayInSeconds;
	/// <summary>
	/// Scales the range radius: with extents of length 10 and factor 1.05, the target must be
	/// within 10.5 units.
	/// </summary>
	public 	float visibilityDistanceFactor;
	
	private Bounds bounds;
	/// <summary>
	/// Starts true because the object begins active, so the first poll only changes state when the
	/// target is out of range.
	/// </summary>
	private bool lastIsInRange;
	
	public DynamicBounds ()
	{
		startDelayInSeconds = 2F;
		visibilityDistanceFactor = 1.05F;
		lastIsInRange = true;
	}
	
	public static DynamicBounds CreateBounds (Transform below)
	{
		var go = new GameObject("DynamicBounds");
		go.transform.parent = below;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		return (go.AddComponent(typeof(DynamicBounds)) as DynamicBounds);
	}
	
	// Setup
	public virtual void Start ()
	{
		CalculateBounds();
		// The poll runs every 0.5 seconds, starting after startDelayInSeconds, and calls the
		// method by its name.
		InvokeRepeating ("UpdateDynamicBounds", startDelayInSeconds, 0.5F);
	}
	
	public virtual void UpdateDynamicBounds ()
	{
		if (bounds.size.sqrMagnitude > 0 && target)
		{
			var distance = Vector3.Distance (bounds.center,target.position);
			
			// With a camera on the target, its far clip distance is subtracted: at 108 units with
			// a far plane of 100, the test uses 8.
			if (target.camera)
			{
				distance -= target.camera.farClipPlane;
				
				if (distance < 0)
					distance = 0;
			}
			
			// Equal to the threshold still counts as in range; only a strictly greater distance
			// hides the object.
			var isInRange = !(distance > bounds.extents.magnitude*visibilityDistanceFactor);
			
			// The hierarchy is toggled only when the state changes, not on every poll.
			if (lastIsInRange != isInRange)
			{
				gameObject.SetActiveRecursively (isInRange);
				lastIsInRange = isInRange;
			}
		}
		
		// Bounds are recomputed only when updateAtRuntime is set and the object is in range.
		if (!updateAtRuntime || !lastIsInRange)
			return;
		
		CalculateBounds();
	}
	
	public virtual void CalculateBounds ()
	{
		// The list includes this transform and every descendant, so the same renderers can be seen
		// more than once; repeats leave the union unchanged.
		bounds = Build(GetComponentsInChildren<Transform>());
	}
	
	public static Bounds Build (Array list)
	{
		if (list == null)
		{
			return new Bounds();
		}
		
		return Build(list.ToBuiltin(typeof(Transform)) as Transform[]);
	}
	
	public static Bounds Build (Transform[] list)
	{
		var finalBounds = new Bounds();
		
		if (list == null)
			return finalBounds;
		
		foreach (Transform t in list)
		{
			var aBounds = Build (t);
			
			if (aBounds.size.sqrMagnitude <= 0)
				continue;
			
			// The first non-empty box replaces the default one instead of being added to it, so
			// the world origin is not pulled into the result.
			if (finalBounds.size.sqrMagnitude <= 0)
				finalBounds = aBounds;
			else
				finalBounds.Encapsulate (aBounds);
		}
		
		return finalBounds;
	}
	
	public static Bounds Build (Transform t)
	{
		var finalBounds = new Bounds();
		
		if (!t)
			return finalBounds;
		
		var renderers = t.GetComponentsInChildren<Renderer>();
		
		if (renderers == null || renderers.Length <= 0)
			return finalBounds;
		
		foreach (Renderer r in renderers)
		{
			// Destroyed renderers, renderers on inactive objects, disabled renderers and zero-size
			// boxes are skipped.
			if (!r || !r.gameObject.active || !r.enabled || r.bounds.size.sqrMagnitude <= 0)
				continue;
			
			if (finalBounds.size.sqrMagnitude <= 0)
				finalBounds = r.bounds;
			else
				finalBounds.Encapsulate (r.bounds);
		}
		
		return finalBounds;
	}
	
	public virtual void OnDrawGizmos ()
	{
		if (bounds.size.sqrMagnitude <= 0)
			return;
		
		Gizmos.color = Color.yellow;
		var drawColor = Gizmos.color;
		
		// The colour stays yellow, with alpha lowered to 0.3.
		drawColor.a = 0.3f;
		
		Gizmos.color = drawColor;
		Gizmos.DrawWireCube (bounds.center,bounds.size);
	}
}
