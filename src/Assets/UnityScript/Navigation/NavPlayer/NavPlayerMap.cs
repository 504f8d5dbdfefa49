/*
 * Holds an ordered list of waypoint transforms: one waypoint makes a location, and two or more
 * make a route. GetTarget turns the waypoints into Navigation targets, reversing a route so travel
 * starts at its nearer end. Distance and FindClosest let NavPlayer choose the nearest valid map.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class NavPlayerMap
{
	public Transform[] waypoints;

	public NavPlayerMap()
	{
	}

	public NavPlayerMap(Transform t)
	{
		// A null transform leaves waypoints null, which IsValid rejects.
		if (t)
		{
			waypoints = new Transform[1];
			waypoints[0] = t;
		}
	}

	public virtual bool Compare(NavPlayerMap other)
	{
		if (other == null || other.waypoints.Length != waypoints.Length)
		{
			return false;
		}
		for (int i = 0; i < other.waypoints.Length; i++)
		{
			// Maps match only when they hold the same transforms in the same order.
			if (other.waypoints[i] != waypoints[i])
			{
				return false;
			}
		}
		return true;
	}

	public virtual bool IsInList(NavPlayerMap[] list)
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

	public virtual bool IsLocation()
	{
		bool result = IsValid();
		if (result)
		{
			result = (waypoints.Length == 1);
		}
		return result;
	}

	public virtual bool IsRoute()
	{
		bool result = IsValid();
		if (result)
		{
			result = (waypoints.Length > 1);
		}
		return result;
	}

	public virtual bool IsValid()
	{
		bool result = waypoints != null;
		if (result)
		{
			result = (waypoints.Length > 0);
		}
		if (result)
		{
			// Only the first and last entries are checked; these are the ones Distance and the
			// route reversal read directly.
			result = (waypoints[0] != null);
		}
		if (result)
		{
			result = (waypoints[waypoints.Length-1] != null);
		}
		return result;
	}

	public virtual Array GetTarget(Navigation n)
	{
		// Locations request targets with heading; routes request them without.
		return GetTarget(n, IsLocation());
	}

	private Array GetTarget(Navigation n, bool withHeading)
	{
		if (!(n) || !(IsValid()))
		{
			return null;
		}
		Array result = new Array();
		for (int index = 0; index < waypoints.Length; index++)
		{
			Target target = n.ConstructTarget(waypoints[index], withHeading);
			if (target != null)
			{
				result.Add(target);
			}
		}
		if (!withHeading)
		{
			float toFirst = Vector3.Distance(n.transform.position, waypoints[0].position);
			float toLast = Vector3.Distance(n.transform.position, waypoints[waypoints.Length-1].position);
			// For example, 10 units to the first waypoint and 4 to the last reverses the list, so
			// travel starts at the nearer last waypoint.
			if (!(toLast >= toFirst))
			{
				result.Reverse();
			}
		}
		return result;
	}

	public virtual float Distance(Navigation n)
	{
		if (!(IsValid()))
		{
			return float.PositiveInfinity;
		}
		float toFirst = Vector3.Distance(n.transform.position, waypoints[0].position);
		if (!IsLocation())
		{
			float toLast = Vector3.Distance(n.transform.position, waypoints[waypoints.Length-1].position);
			// Routes report the nearer of their two ends.
			return ((!(toFirst >= toLast)) ? toFirst : toLast);
		}
		return toFirst;
	}

	public static NavPlayerMap FindClosest(Navigation n, Array list)
	{
		if (!(n) || list == null || list.length <= 0)
		{
			return null;
		}
		NavPlayerMap result = null;
		float closest = float.PositiveInfinity;
		System.Collections.IEnumerator iterator = list.GetEnumerator();
		while (iterator.MoveNext())
		{
			NavPlayerMap navPlayerMap = (iterator.Current as NavPlayerMap);
			if (navPlayerMap != null)
			{
				float distance = navPlayerMap.Distance(n);
				// Strict less-than keeps the first of tied maps; entries that are not NavPlayerMap
				// are skipped.
				if (!(distance >= closest))
				{
					closest = distance;
					result = navPlayerMap;
				}
			}
		}
		return result;
	}
}
