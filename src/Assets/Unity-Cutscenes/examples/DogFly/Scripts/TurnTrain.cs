/*
 * Steers one CRSplineFollow point by sampling the spline direction slightly behind it, turning the
 * yaw gap to its forward vector times factor into a target, and easing the point's y correction
 * toward it; a gizmo marks the sample point.
 */
using UnityEngine;

[System.Serializable]
public class TurnTrain : MonoBehaviour
{
    public CRSplineFollow follow;
    public int index = 0;
    
    public float offset = 0.00023f;
    public float factor = 45f;
    public float speed = 4;

    void Update()
    {
        // Forcing the offset positive means the direction is always sampled behind the follower's
        // position.
        offset = Mathf.Abs(offset);
        Vector3 direction = follow.spline.Direction(follow.positions[index] - offset);
        float yR = HelperMath.yAngleRotation(follow.forward[index], direction) * factor;
        follow.correction[index].y = HelperMath.Lerp(follow.correction[index].y, yR, Time.deltaTime * speed);
    }

    void OnDrawGizmos()
    {
        // Drawing is skipped whenever the index is outside the positions array.
        if (!enabled || index < 0 || !follow || follow.positions == null || index >= follow.positions.Length)
            return;
        
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(follow.spline.Interpolate(follow.positions[index] - offset), 0.5f);
    }
}
