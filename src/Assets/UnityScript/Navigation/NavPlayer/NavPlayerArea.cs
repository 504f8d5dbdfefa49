/*
 * Wraps an Area with an optional heading transform and a Static or Dynamic tag, and gives
 * NavPlayer a navigation target, a distance and a duplicate check for it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class NavPlayerArea
{
	public Area area;
	public Transform heading;
	public NavPlayerAreaType type = NavPlayerAreaType.Static;

	public virtual bool Compare(NavPlayerArea other)
	{
		bool result = other != null;
		if (result)
		{
			// Equality is field by field: same Area, same heading and same type.
			result = (other.area == area);
		}
		if (result)
		{
			result = (other.heading == heading);
		}
		if (result)
		{
			result = (other.type == type);
		}
		return result;
	}

	public virtual bool IsInList(NavPlayerArea[] list)
	{
		if (list != null)
		{
			for (int index = 0; index < list.Length; index++)
			{
				if (Compare(list[index]))
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual bool IsValid()
	{
		return (area != null);
	}

	public virtual bool IsDynamic()
	{
		bool result = IsValid();
		if (result)
		{
			result = (type == NavPlayerAreaType.Dynamic);
		}
		return result;
	}

	public virtual Array GetTarget(Navigation n)
	{
		if (!(IsValid()))
		{
			return null;
		}
		// Without a heading transform, the target's second point is Navigation.infinity; each call
		// draws a new random position inside the area.
		return new Array(new object[]{n.ConstructTarget(area.GetRandomPosition(), ((!(heading)) ? Navigation.infinity : heading.position))});
	}

	public virtual float Distance(Navigation n)
	{
		if (!(IsValid()))
		{
			return float.PositiveInfinity;
		}
		// Measures to the area's transform position, not to its nearest edge.
		return Vector3.Distance(n.transform.position, area.transform.position);
	}

	public static NavPlayerArea FindClosest(Navigation n, NavPlayerArea[] list)
	{
		if (!(n) || list == null || list.Length <= 0)
		{
			return null;
		}
		NavPlayerArea result = null;
		float closest = float.PositiveInfinity;
		for (int index = 0; index < list.Length; index++)
		{
			if (list[index] != null)
			{
				float distance = list[index].Distance(n);
				// Strict less-than keeps the first of tied entries, and invalid areas, at infinite
				// distance, are never chosen.
				if (!(distance >= closest))
				{
					closest = distance;
					result = list[index];
				}
			}
		}
		return result;
	}
}

public enum NavPlayerAreaType { Static, Dynamic }
