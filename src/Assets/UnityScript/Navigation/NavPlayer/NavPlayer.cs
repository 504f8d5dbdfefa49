/*
 * Moves an object between areas, single-point locations and multi-point routes through its
 * Navigation component, follows chosen transforms, and plays and tracks clips on its own
 * Animation. Each Goto, Play or Execute call clears following, asks navigation for a destination,
 * and stores the returned point in lastTarget for the gizmo and the title in lastAction. Update
 * runs the throttled FollowTarget and UpdateAnimationStatus; the latter refreshes currentlyPlaying
 * and playingForSeconds, which PlayAfterLoopTime relies on. AddAreasAndLocations, run in Awake
 * when buildAtStart is set, extends the areas and maps arrays from scene children.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(Animation), typeof(Navigation))]
public class NavPlayer : MonoBehaviour
{
	public NavPlayerArea[] areas;
	public NavPlayerMap[] maps;
	public Transform[] follows;
	public GameObject[] addAreasFrom;
	public GameObject[] addLocationsFrom;
	public bool buildAtStart;
	public float followUpdateAfterSeconds = 1f;
	public float followDistance = 3f;
	public float animationStatusUpdateAfterSeconds = 0.5f;
	public string lastAction = string.Empty;
	private Vector3 lastTarget = Navigation.infinity;
	public Navigation navigation;
	public Transform following;
	private float nextFollowUpdateAt;
	private Vector3 lastTargetLocation;
	private AnimationState currentlyPlaying;
	public float loopTimeInSeconds = 180f;
	public float playingSince = -1f;
	public float playingForSeconds;
	private float nextAnimationStatusUpdateAt;

	public virtual void Awake()
	{
		navigation = GetComponent<Navigation>();
		// Setting -1 makes UpdateAnimationStatus run on the first frame.
		nextAnimationStatusUpdateAt = -1f;
		// An automatically played clip starts the loop timer here, because PlayAnimation never ran
		// for it.
		if (animation.playAutomatically && (animation.clip))
		{
			playingSince = Time.time;
			playingForSeconds = 0f;
		}
		if (buildAtStart)
		{
			AddAreasAndLocations();
		}
	}

	public virtual void OnEnable()
	{
		// Replays the last tracked clip by name so it resumes after the object is re-enabled.
		if (currentlyPlaying)
		{
			animation.Play(currentlyPlaying.name, PlayMode.StopAll);
		}
	}

	public virtual void PlayRandomMap()
	{
		// Random.Range with ints excludes the upper bound; an empty maps array yields index 0,
		// which PlayMap then rejects.
		PlayMap(UnityEngine.Random.Range(0, maps.Length));
	}

	public virtual void PlayMap(int index)
	{
		if ((index < 0 || maps == null) || index >= maps.Length)
		{
			Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer PlayMap: invalid index.");
		}
		else
		{
			ExecuteMap(maps[index], "PlayMap: " + index);
		}
	}

	public virtual void ExecuteMap(NavPlayerMap which, string title)
	{
		if (which == null || !(which.IsValid()))
		{
			Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer ExecuteMap(): " + title + " -> Invalid Map!");
		}
		else
		{
			print(gameObject.name + " -> NavPlayer ExecuteMap(): " + title);
			// Clearing following stops FollowTarget from overwriting this destination.
			following = null;
			lastTarget = navigation.Destination(which.GetTarget(navigation));
			lastAction = title;
		}
	}

	public virtual void GotoRandomArea()
	{
		GotoArea(UnityEngine.Random.Range(0, areas.Length));
	}

	public virtual void GotoArea(int index)
	{
		if ((index < 0 || areas == null || index >= areas.Length || areas[index] == null) || !(areas[index].area))
		{
			Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer GotoArea: invalid index.");
		}
		else
		{
			ExecuteArea(areas[index], "GotoArea: " + index);
		}
	}

	public virtual void ExecuteArea(NavPlayerArea which, string title)
	{
		if (which == null)
		{
			Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer ExecuteArea(): " + title + " -> Invalid Area!");
		}
		else
		{
			following = null;
			lastTarget = navigation.Destination(which.GetTarget(navigation));
			lastAction = title;
		}
	}

	public virtual void AddAreasAndLocations()
	{
		AddAreas();
		AddLocations();
	}

	public virtual void AddAreas()
	{
		Array areaList = ((areas == null) ? new Array() : new Array(areas));
		if (addAreasFrom != null)
		{
			for (int index = 0; index < addAreasFrom.Length; index++)
			{
				if (addAreasFrom[index])
				{
					// Each Area found under a source object becomes a Dynamic entry whose heading
					// is its child named Heading, if there is one.
					Area[] found = addAreasFrom[index].GetComponentsInChildren<Area>();
					if (found != null)
					{
						for (int index2 = 0; index2 < found.Length; index2++)
						{
							NavPlayerArea navPlayerArea = new NavPlayerArea();
							navPlayerArea.area = found[index2];
							navPlayerArea.type = NavPlayerAreaType.Dynamic;
							navPlayerArea.heading = found[index2].transform.Find("Heading");
							// Duplicates are checked only against the areas present before this
							// call, not against entries added in this loop.
							if (!navPlayerArea.IsInList(areas))
							{
								areaList.Add(navPlayerArea);
							}
						}
					}
				}
			}
		}
		areas = areaList.ToBuiltin(typeof(NavPlayerArea)) as NavPlayerArea[];
	}

	public virtual void AddLocations()
	{
		Array mapList = ((maps == null) ? new Array() : new Array(maps));
		GameObject[] directChildren = HelperGameObject.GetDirectChildren(addLocationsFrom, true);
		if (directChildren != null)
		{
			for (int index = 0; index < directChildren.Length; index++)
			{
				// Each direct child becomes a one-waypoint map, which IsLocation treats as a
				// location.
				NavPlayerMap other = new NavPlayerMap(directChildren[index].transform);
				if (!other.IsInList(maps))
				{
					mapList.Add(other);
				}
			}
		}
		maps = mapList.ToBuiltin(typeof(NavPlayerMap)) as NavPlayerMap[];
	}

	public virtual NavPlayerArea GetDynamicArea()
	{
		Array dynamicAreas = new Array();
		for (int index = 0; index < areas.Length; index++)
		{
			if ((areas[index] != null) && areas[index].IsDynamic())
			{
				dynamicAreas.Add(areas[index]);
			}
		}
		// Picks uniformly among valid Dynamic areas and returns null when there are none.
		return ((!(dynamicAreas != null) || !(dynamicAreas.length > 0)) ? null : (dynamicAreas[UnityEngine.Random.Range(0, dynamicAreas.length)] as NavPlayerArea));
	}

	public virtual void GotoDynamicArea()
	{
		NavPlayerArea dynamicArea = GetDynamicArea();
		if (dynamicArea == null)
		{
			Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer GotoDynamicArea(): none given!");
		}
		else
		{
			following = null;
			lastTarget = navigation.Destination(dynamicArea.GetTarget(navigation));
			lastAction = "GotoDynamicArea: " + dynamicArea.area.name + "\'";
		}
	}

	/// <summary>
	/// onlyLocations true keeps one-waypoint maps and false keeps routes with two or more
	/// waypoints, so invalid maps appear in neither list.
	/// </summary>
	private Array GetMaps(bool onlyLocations)
	{
		Array found = new Array();
		for (int index = 0; index < maps.Length; index++)
		{
			if (maps[index] != null)
			{
				if ((onlyLocations && maps[index].IsLocation()) || (!onlyLocations && maps[index].IsRoute()))
				{
					found.Add(maps[index]);
				}
			}
		}
		return found;
	}

	public virtual NavPlayerMap GetClosestLocation()
	{
		return NavPlayerMap.FindClosest(navigation, GetMaps(true));
	}

	public virtual void GotoClosestLocation()
	{
		ExecuteMap(GetClosestLocation(), "GotoClosestLocation");
	}

	public virtual NavPlayerMap GetClosestRoute()
	{
		return NavPlayerMap.FindClosest(navigation, GetMaps(false));
	}

	public virtual void GotoClosestRoute()
	{
		ExecuteMap(GetClosestRoute(), "GotoClosestRoute");
	}

	public virtual NavPlayerArea GetClosestArea()
	{
		return NavPlayerArea.FindClosest(navigation, areas);
	}

	public virtual void GotoClosestArea()
	{
		ExecuteArea(NavPlayerArea.FindClosest(navigation, areas), "GotoClosestArea");
	}

	public virtual void ReturnToBirthPlace()
	{
		// following is not cleared here, so a later FollowTarget update may replace this
		// destination if the followed transform moves.
		navigation.Destination(navigation.birthPlace);
	}

	public virtual void Die()
	{
		Debug.LogWarning(gameObject.name + " -> [" + Time.time + "] NavPlayer Die()");
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Follow(int index)
	{
		if ((index < 0 || follows == null || index >= follows.Length) || !(follows[index]))
		{
			Debug.LogWarning(gameObject.name + " -> NavPlayer Follow: invalid index.");
		}
		else
		{
			following = follows[index];
			lastAction = "Follow: " + index;
			// Resetting both values makes the next Update compute a destination at once, even if
			// the target has not moved.
			lastTargetLocation = Navigation.infinity;
			nextFollowUpdateAt = -1f;
			enabled = true;
		}
	}

	private void FollowTarget()
	{
		if (!(following))
		{
			return;
		}
		if (!(Time.time >= nextFollowUpdateAt))
		{
			return;
		}
		nextFollowUpdateAt = Time.time + followUpdateAfterSeconds;
		// A new destination is requested only when the target has moved since the last request.
		if (following.position != lastTargetLocation)
		{
			Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
			// Aims followDistance behind the target along its forward direction, jittered by up to
			// one unit on X and Z; for example, a target at (0,0,10) facing +Z with distance 3
			// gives (0,0,7) plus the offset.
			Vector3 vector = following.position - following.forward * followDistance;
			vector.x = vector.x + insideUnitCircle.x;
			vector.z = vector.z + insideUnitCircle.y;
			lastTarget = navigation.Destination(vector, following.position);
			lastTargetLocation = following.position;
		}
	}

	public virtual bool IsAnimationPlaying()
	{
		return currentlyPlaying != null;
	}

	public virtual string GetPlayingAnimationName()
	{
		return ((!currentlyPlaying) ? string.Empty : currentlyPlaying.name);
	}

	public virtual float GetPlayingAnimationProgress()
	{
		// The modulo keeps looping clips in 0..1: a time of 5 s on a 2 s clip gives 1/2 = 0.5.
		return ((!currentlyPlaying) ? 0f : ((currentlyPlaying.time % currentlyPlaying.length) / currentlyPlaying.length));
	}

	public virtual float GetPlayingAnimationLength()
	{
		return ((!currentlyPlaying) ? 0f : currentlyPlaying.length);
	}

	public virtual AnimationState GetPlayingAnimation()
	{
		return currentlyPlaying;
	}

	/// <summary>
	/// With which null the first state matches, or with onlyPlaying the first enabled one, so this
	/// returns null whenever nothing plays.
	/// </summary>
	private AnimationState SearchAnimation(AnimationClip which, bool onlyPlaying)
	{
		if (onlyPlaying && !animation.isPlaying)
		{
			return null;
		}
		System.Collections.IEnumerator iterator = animation.GetEnumerator();
		while (iterator.MoveNext())
		{
			AnimationState animationState = (iterator.Current as AnimationState);
			if (!animationState || (onlyPlaying && !animationState.enabled))
			{
				continue;
			}
			if (which != null && which.name != animationState.name)
			{
				continue;
			}
			return animationState;
		}
		return null;
	}

	public virtual void SetLoopTime(float to)
	{
		loopTimeInSeconds = to;
	}

	public virtual void PlayAfterLoopTime(AnimationClip which)
	{
		// playingForSeconds refreshes only every animationStatusUpdateAfterSeconds; with
		// playingSince 10 and the default 180 s loop, the clip starts once a status update at 190
		// s or later has run.
		if (!(playingForSeconds < loopTimeInSeconds))
		{
			PlayAnimation(which);
		}
	}

	public virtual void PlayAnimation(AnimationClip which)
	{
		if (!(which))
		{
			Debug.LogWarning(gameObject.name + " -> NavPlayer PlayAnimation: invalid animation clip.");
			return;
		}
		// Skips the request when the clip is already tracked or its state is already enabled, so
		// repeated calls do not restart it.
		if (currentlyPlaying && currentlyPlaying.name == which.name)
		{
			return;
		}
		AnimationState animationState = SearchAnimation(which, false);
		if (!(animationState))
		{
			Debug.LogWarning(gameObject.name + " -> NavPlayer PlayAnimation: this clip is NOT part of the animation list.");
			return;
		}
		if (animationState.enabled)
		{
			return;
		}
		// StopAll leaves only this clip running, so SearchAnimation's first enabled result is this
		// clip.
		animation.Play(which.name, PlayMode.StopAll);
		playingSince = Time.time;
		playingForSeconds = 0f;
		lastAction = "PlayAnimation: " + which.name;
		currentlyPlaying = animationState;
	}

	public virtual void Update()
	{
		FollowTarget();
		UpdateAnimationStatus();
	}

	public virtual void UpdateAnimationStatus()
	{
		if (!(Time.time >= nextAnimationStatusUpdateAt))
		{
			return;
		}
		nextAnimationStatusUpdateAt = Time.time + animationStatusUpdateAfterSeconds;
		// This becomes null when nothing plays, so IsAnimationPlaying turns false within one
		// interval.
		currentlyPlaying = SearchAnimation(null, true);
		// If no clip has been started, playingSince is -1, so this becomes Time.time + 1.
		playingForSeconds = Time.time - playingSince;
	}

	public virtual void OnDrawGizmosSelected()
	{
		// Skips drawing while lastTarget has an infinite squared length.
		if (lastTarget.sqrMagnitude == float.PositiveInfinity)
		{
			return;
		}
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(lastTarget, 0.8f);
	}
}
