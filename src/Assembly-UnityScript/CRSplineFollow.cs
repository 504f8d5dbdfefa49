/*
 * Moves its own transform, plus a chain of pull transforms trailing at fixed parameter offsets,
 * along a CRSpline. Each frame the internal at value eases toward the target parameter position.
 * PositionOnSpline places every object through UpdateWorldPosition and records its parameter,
 * direction, velocity and yaw change in arrays; index 0 is this transform and index i+1 is
 * pull[i]. Setup allocates those arrays and must run before any placement, and Awake calls it only
 * when a spline is assigned.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class CRSplineFollow : MonoBehaviour
{
    public CRSpline spline;

    /// <summary>
    /// Target spline parameter; at eases toward it unless SetPosition jumps both.
    /// </summary>
    public float position;

    public float speed;

    public bool interpolate;

    public bool alwaysUpdate;

    public Transform[] pull;

    public float[] offsets;

    public bool positiveDirection;

    public float[] positions;

    public Vector3[] forward;

    public Vector3[] correction;

    public Vector3[] velocity;

    public float[] yAngleChange;

    /// <summary>
    /// Current eased parameter; each eased frame moves it a fraction speed*deltaTime of the
    /// remaining gap.
    /// </summary>
    private float at;

    /// <summary>
    /// Change in at during the last eased PositionOnSpline, reset to 0 once at settles.
    /// </summary>
    public float diff;

    private Vector3[] lastForward;

    public CRSplineFollow()
    {
        this.speed = 3f;
        this.positiveDirection = true;
    }

    public virtual void Awake()
    {
        if (this.spline)
        {
            this.Setup();
        }
    }

    public virtual void Setup()
    {
        this.positions = new float[1 + this.pull.Length];
        this.forward = new Vector3[1 + this.pull.Length];
        this.correction = new Vector3[1 + this.pull.Length];
        this.velocity = new Vector3[1 + this.pull.Length];
        this.yAngleChange = new float[1 + this.pull.Length];
        this.lastForward = new Vector3[1 + this.pull.Length];
        this.at = this.position;
        this.PositionOnSpline(true);
    }

    public virtual void SetPosition(float to)
    {
        this.at = (this.position = to);
        this.Recalculate();
    }

    public virtual float GetPosition()
    {
        // With interpolate off, objects snap to position, although at still eases in the
        // background.
        return (!this.interpolate) ? this.position : this.at;
    }

    public virtual void Recalculate()
    {
        this.PositionOnSpline(true);
    }

    public virtual void PositionOnSpline(bool force)
    {
        // Skipped while settled unless forced; Update forces it every frame only when alwaysUpdate
        // is set.
        if (this.at != this.position || force)
        {
            this.diff = this.at;
            this.at = Mathf.Lerp(this.at, this.position, Time.deltaTime * this.speed);
            this.diff = this.at - this.diff;
            float position = this.GetPosition();
            this.UpdateWorldPosition(position, this.transform, 0);
            float pullAt = position;
            for (int i = 0; i < this.pull.Length; i++)
            {
                // Pulls beyond the end of the offsets array are left where they are.
                if (this.offsets == null || this.offsets.Length <= i)
                {
                    break;
                }
                // Offsets accumulate, so each pull is placed relative to the previous one.
                // Example: position 0.5 with offsets 0.1 and 0.2 puts the pulls at 0.4 and 0.2, or
                // at 0.6 and 0.8 when positiveDirection is false.
                float offset = this.offsets[i] * (this.positiveDirection ? 1 : (-1));
                pullAt -= offset;
                this.UpdateWorldPosition(pullAt, this.pull[i], i + 1);
            }
            // Snapping ends the easing, so later frames stop recomputing.
            if (Mathf.Approximately(this.at, this.position))
            {
                this.at = this.position;
                this.diff = 0f;
            }
        }
    }

    public virtual void UpdateWorldPosition(float t, Transform on, int index)
    {
        if (index >= this.correction.Length)
        {
            return;
        }
        this.positions[index] = t;
        this.forward[index] = this.spline.Direction(t);
        on.position = this.spline.Interpolate(t);
        Quaternion to = this.spline.LookAt(t);
        // correction[index] is a per-object Euler offset applied after the spline facing.
        Quaternion quaternion = Quaternion.Euler(this.correction[index]);
        on.rotation = to * quaternion;
        this.yAngleChange[index] = HelperMath.yAngleRotation(on.forward, this.lastForward[index]);
        // Yaw changes of 0.001 or less are zeroed.
        if (!(Mathf.Abs(this.yAngleChange[index]) > 0.001f))
        {
            this.yAngleChange[index] = 0f;
        }
        this.lastForward[index] = on.forward;
        this.velocity[index] = this.spline.Velocity(t);
    }

    public virtual void Update()
    {
        this.PositionOnSpline(this.alwaysUpdate);
    }

    public virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Color color = Gizmos.color;
        color.a = 0.3f;
        Gizmos.color = color;
        Gizmos.DrawCube(this.transform.position, Vector3.one * 0.3f);
        if (this.pull != null && this.offsets != null && this.offsets.Length == this.pull.Length)
        {
            for (int i = 0; i < this.pull.Length; i++)
            {
                Gizmos.DrawCube(this.pull[i].position, Vector3.one * 0.3f);
            }
        }
    }

    public virtual void Main()
    {
    }
}
