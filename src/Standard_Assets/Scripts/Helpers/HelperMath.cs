/*
 * Interpolation helpers that snap to the target once the result is within a small tolerance, plus
 * time-based interpolation and component-wise vector products.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HelperMath : MonoBehaviour
{
	/// <summary>
	/// Tolerance for the Lerp overloads: Lerp(0.99999, 1, 0.5) gives 0.999995, which differs from 1
	/// by less than 0.00001, so 1 is returned.
	/// </summary>
	[NonSerialized]
public 	static float minDeltaLerp = 0.00001f;
	
	/// <summary>
	/// Compared with Quaternion.Angle, so this tolerance is in degrees.
	/// </summary>
	[NonSerialized]
public 	static float minDeltaSlerp = 0.00001f;
	
	public static float Lerp (float from, float to, float t)
	{
		float r = Mathf.Lerp (from,to,t);
		return ( (Mathf.Abs (r-to) > minDeltaLerp) ? r : to );
	}
	
	public static Vector2 Lerp (Vector2 from, Vector2 to, float t)
	{
		Vector2 r = Vector2.Lerp (from,to,t);
		return ( (Vector2.Distance (r,to) > minDeltaLerp) ? r : to );
	}
	
	public static Vector3 Lerp (Vector3 from, Vector3 to, float t)
	{
		Vector3 r = Vector3.Lerp (from,to,t);
		return ( (Vector3.Distance (r,to) > minDeltaLerp) ? r : to );
	}
	
	public static Quaternion Slerp (Quaternion from, Quaternion to, float t)
	{
		Quaternion r = Quaternion.Slerp (from,to,t);
		return ( (Quaternion.Angle (r,to) > minDeltaSlerp) ? r : to );
	}
	
	public static Color Lerp (Color from, Color to, float t)
	{
		Color r = Color.Lerp (from,to,t);
		// The colours are compared as four-component vectors, so alpha counts toward the distance.
		return ( (Vector4.Distance (r,to) > minDeltaLerp) ? r : to );
	}
	
	public static float LerpInTime01 (float startAt, float duration)
	{
		return Mathf.Clamp01 (LerpInTime (0,1,startAt,duration));
	}
	
	public static float LerpInTime10 (float startAt, float duration)
	{
		return Mathf.Clamp01 (LerpInTime (1,0,startAt,duration));
	}
	
	public static float LerpInTime (float a, float b, float startAt, float duration)
	{
		// Once the end time has passed, b is returned exactly.
		if (Time.time >= startAt+duration)
			return b;
		
		// A duration of zero or less is raised to a small positive value so the division below
		// stays finite.
		if (duration <= 0)
			duration = 0.001f;
		
		// With a=0, b=1, startAt=10, duration=2 and Time.time of 11, this gives 0.5; times before
		// startAt clamp to a.
		return Mathf.Lerp (a,b,Mathf.Clamp01 ((Time.time-startAt)/duration));
	}
	
	public static Vector2 Vector2Multiply (Vector2 a, Vector2 b)
	{
		return (new Vector2 (a.x*b.x, a.y*b.y));
	}
	
	public static Vector3 Vector3Multiply (Vector3 a, Vector3 b)
	{
		return (new Vector3 (a.x*b.x, a.y*b.y, a.z*b.z));
	}
	
	public static float yAngleRotation (Vector3 a, Vector3 b)
	{
		// The result is in radians; Mathf.Asin returns NaN when the y component lies outside the
		// range -1 to 1.
		return Mathf.Asin (Vector3.Cross (a,b).y);
	}
}
