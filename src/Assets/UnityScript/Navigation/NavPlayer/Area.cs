/*
 * Treats the object's transform as a unit box or sphere: Contains tests a point against the shape
 * named by asType rather than the type field, and GetRandomPosition picks a random point in the
 * flat middle slice of the shape named by type.
 */
using UnityEngine;

public enum AreaType { Box, Sphere }

[System.Serializable]
public class Area : MonoBehaviour
{
	public AreaType type = AreaType.Box;

	public bool Contains (Vector3 point, AreaType asType)
	{
		if (asType == AreaType.Sphere)
			return Vector3.Distance(point, transform.position) <= transform.lossyScale.x * 0.5f;
		Vector3 local = transform.InverseTransformPoint(point);
		return Mathf.Abs(local.x) <= 0.5f && Mathf.Abs(local.y) <= 0.5f && Mathf.Abs(local.z) <= 0.5f;
	}

	public Vector3 GetRandomPosition ()
	{
		Vector2 rnd = Random.insideUnitCircle * 0.5f;
		if (type == AreaType.Sphere)
			return transform.position + new Vector3(rnd.x, 0, rnd.y) * transform.lossyScale.x;
		return transform.TransformPoint(new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f));
	}
}
