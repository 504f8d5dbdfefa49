/*
 * Finds the spline parameter p closest to this transform and sends it upward as NextToSpline. The
 * interpolated point is stored in nearest at Start, or when debug is set, and both positions are
 * drawn as gizmos.
 */
using UnityEngine;

[System.Serializable]
public class FindNearestSplinePoint : MonoBehaviour {

	public CRSpline spline;
	public Vector3 nearest;
	public float p;
	
	public bool debug = false;
	
	public void Start () {
		nearest = spline.Interpolate(CalculatePosition());
	}
	
	public float CalculatePosition () {
		p = spline.ClosestPoint(transform);
		
		SendMessageUpwards("NextToSpline", p);
		
		return p;
	}
	
	public void OnDrawGizmos () {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, 0.3f);
		
		// A zero vector is read as not computed yet, so only the red marker is drawn; a point
		// exactly at the world origin is treated the same way.
		if(nearest.sqrMagnitude <= 0)
			return;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(nearest, 0.3f);
	}
	
	public void Update () {
		if(debug) {
			nearest = spline.Interpolate(CalculatePosition());
			debug = false;
		}
	}
}
