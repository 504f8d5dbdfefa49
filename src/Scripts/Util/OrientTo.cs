/*
 * Turns the on transform to face the to transform, or away from it when invert is set. Start snaps
 * straight to the result, and later frames ease toward it when interpolate is true.
 */
using UnityEngine;

[System.Serializable]
public class OrientTo : MonoBehaviour
{
	public Transform on;
	public Transform to;
	public bool invert = false;

	public bool interpolate = true;
	public float speed = 4;

	//---------------------------------------

	public void Start()
	{
		Orient(true);
	}

	public void Update()
	{
		Orient(false);
	}

	public void Orient(bool force)
	{
		Vector3 dir = to.position - on.position;

		// Below a squared distance of 0.001, about 0.03 units, the facing falls back to the
		// opposite of to's forward.
		if(dir.sqrMagnitude <= 0.001f) // if we stand on the same spot direction is neglectible
			dir = -to.forward;

		var  wish = Quaternion.LookRotation(!invert ? dir : (-dir));
		if(on.rotation != wish)
			on.rotation = (interpolate && !force) ? HelperMath.Slerp(on.rotation, wish, Time.deltaTime * speed) : wish;
	}
}
