/*
 * Keeps this object a set distance behind and above a target, easing position and rotation toward
 * it each frame. onTarget reports when both have arrived. Start removes the component when no
 * target is set. It also breaks any parent/child link between the two, since a follower inside the
 * target's hierarchy, or the reverse, would move with what it tracks.
 */
using UnityEngine;

[System.Serializable]
public class Follow : MonoBehaviour
{
	public Transform followThis;
	public float behind = 6;
	public float above = 3;
	public Vector3 offset;
	public bool interpolate = true;
	public float speedLerp = 5;
	public float speedSlerp = 5;
	public bool onTarget;

	//---------------------------------------

	public void Start()
	{
		if(!followThis)
		{
			Debug.LogError(gameObject.name + " -> Follow ERROR: No follow object given!");
			Destroy(this);
			return;
		}

		if(IsGrouped(transform, followThis, true))
			Debug.LogWarning(gameObject.name + " -> Follow: Hierachy problem with '" + followThis.name + "'. Correcting.");
	}

	public static bool IsGrouped(Transform target, Transform suspect, bool correctIfFound)
	{
		// Checks both directions: the follower below the target, then the target below the
		// follower.
		bool found = IsGroupedBelow(target, suspect, correctIfFound);
		if(!found)
			found = IsGroupedBelow(suspect, target, correctIfFound);

		return found;
	}

	public static bool IsGroupedBelow(Transform target, Transform suspect, bool correctIfFound)
	{
		Transform lastparent = target.parent;
		while(lastparent)
		{
			if(lastparent == suspect)
			{
				if(correctIfFound)
					target.parent = suspect.parent;
				return true;
			}

			lastparent = lastparent.parent;
		}

		return false;
	}

	public void OnDisable()
	{
		onTarget = false;
	}

	public void Update()
	{
		Vector3 pos = followThis.position + offset;
		// Behind is measured against the target's facing, e.g. behind 6 and above 3 put the goal 6
		// units along -forward and 3 units up.
		Vector3 wish = pos + (followThis.forward*(-behind));
		wish.y += above;

		if(interpolate && transform.position != wish)
			transform.position = HelperMath.Lerp(transform.position, wish, Time.deltaTime*speedLerp);
		else
			transform.position = wish;

		Quaternion rotToFollow = default(Quaternion);
		// With both distances zero, the look direction would be zero, so the target's own rotation
		// is copied instead.
		if(above == 0 && behind == 0)
			rotToFollow = followThis.rotation;
		else
			rotToFollow = Quaternion.LookRotation(pos - wish);

		if(interpolate && transform.rotation != rotToFollow)
			transform.rotation = HelperMath.Slerp(transform.rotation, rotToFollow, Time.deltaTime*speedSlerp);
		else
			transform.rotation = rotToFollow;

		// Without interpolation the follower snaps into place and is always on target; with it,
		// exact equality is needed.
		onTarget = !interpolate ? true : transform.position == wish && transform.rotation == rotToFollow;
	}

}
