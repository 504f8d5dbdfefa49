/*
 * Moves a satellite transform around a planet on a sphere whose angles and radius come from
 * orientation. InputMouse drags and zoom change orientation each frame, and so do keypad +/-.
 * GetInput updates and clamps orientation, then OrientOrbit eases the satellite toward that point
 * and aims it at the planet. Each instance adds itself to the static all array in Awake, so
 * IsOrbiting can tell whether any enabled orbit exists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Orbit : MonoBehaviour
{
	public InputMouse input;
	public Transform satellite;
	public Transform planet;
	public float speed = 4;
	public float factor = 1.0f;
	/* (xmin, xmax, ymin, ymax) to limit the orbit. set zero/zero to get a full sphere. */
	public Vector4 limits = new Vector4(-30, 30, 0, 0);
	/* distances between planet and satellite */
	public Vector2 distance = new Vector2(5, 15);
	public Vector3 orientation = new Vector3(0, 180, 5); // (x, y) angles around the planet, z distance to it
	
	[System.NonSerialized]
	public static Orbit[] all;

	public void Awake()
	{
		List<Orbit> orbits = all != null ? new List<Orbit>(all) : new List<Orbit>();
		orbits.Add(this);
		all = orbits.ToArray();
	}
	
	public static bool IsOrbiting()
	{
		if(all != null)
		foreach(Orbit o in all)
		if(o && o.enabled)
			return true;

		return false;
	}

	public void Start()
	{
		CalculateOrbit();
	}
	
	public void Update()
	{
		CalculateOrbit();
	}
	
	public void CalculateOrbit()
	{
		GetInput();
		OrientOrbit(orientation);
	}
	
	public void GetInput()
	{
		if(input.isDragging || input.isZooming)
		{
			// A horizontal drag changes yaw three times as fast as a vertical drag changes pitch.
			orientation.y += input.delta.x * factor * 3;
			orientation.x += input.delta.y * factor;
			// A positive zoom delta pulls the satellite closer.
			orientation.z -= input.delta.z;

			// The remainder keeps angles within (-360, 360) before clamping, e.g. 370 becomes 10.
			orientation.x %= 360.0f;
			orientation.y %= 360.0f;

			// Zero/zero limits leave the angle free; otherwise the magnitudes of both values are
			// used, e.g. (-30, 30) keeps pitch between -30 and 30.
			if(limits.x != 0 || limits.y != 0)
				orientation.x = Mathf.Clamp(orientation.x, -Mathf.Abs(limits.x), Mathf.Abs(limits.y));

			if(limits.z != 0 || limits.w != 0)
				orientation.y = Mathf.Clamp(orientation.y, -Mathf.Abs(limits.z), Mathf.Abs(limits.w));
		}
		
        if (Input.GetKey (KeyCode.KeypadPlus))
			orientation.z -= 2 * Time.deltaTime;
        else if (Input.GetKey (KeyCode.KeypadMinus))
			orientation.z += 2 * Time.deltaTime;
		
		// The radius always ends within distance, between 5 and 15 by default.
		orientation.z = Mathf.Clamp(orientation.z, Mathf.Abs(distance.x), Mathf.Abs(distance.y));
	}
	
	public void OrientOrbit(Vector3 to)
	{
		// Subtracting the negated forward offset places the satellite z units out along the
		// rotated forward axis from the planet.
		Vector3 position = planet.position - Quaternion.Euler(to.x, to.y, 0) * (Vector3.forward * -to.z);
		if(satellite.position != position)
			satellite.position = HelperMath.Lerp(satellite.position, position, Time.deltaTime * speed);
		
		// The rotation snaps to face the planet from wherever the eased position currently is.
		Quaternion look = Quaternion.LookRotation(planet.position - satellite.position);
		satellite.rotation = look;
	}
	
	public void OnDrawGizmos()
	{
		if(!planet)
			return;
			
		Gizmos.color =  Color.red;
		Gizmos.DrawWireSphere( planet.position , 0.5f);
	}
}
