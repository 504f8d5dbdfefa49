/*
 * Extension methods that return a copy of a Vector3 or Color with one component replaced.
 */
using UnityEngine;

public static class HelperExtensions
{
	public static Vector3 setY (this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Color setA (this Color c, float a)
	{
		c.a = a;
		return c;
	}
}
