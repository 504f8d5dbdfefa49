/*
 * Builds Catmull-Rom spline paths from child objects and answers position, tangent and facing
 * queries along them. Awake collects each waypoint set from tagged direct children. It pads both
 * ends of each set by repeating the first and last waypoint, then picks the first set with at
 * least four points as current. Interpolate and Velocity map a parameter t in [0,1] to a segment
 * and a local parameter, then evaluate the curve or its derivative; Direction and LookAt build on
 * Interpolate by finite difference. ClosestPoint runs a coarse-to-fine sampled search over t, and
 * Update keeps current inside the bounds of sets.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class CRSpline : MonoBehaviour
{
    /// <summary>
    /// Turns the blue sample spheres in OnDrawGizmosSelected on or off; the start and end markers
    /// are drawn either way.
    /// </summary>
    public bool drawSpline;

    /// <summary>
    /// Base size for gizmos: the start cube and end sphere use twice this, and the spline samples
    /// use 0.3 times it.
    /// </summary>
    public float gizmoSize;

    /// <summary>
    /// Index into sets used by the single-argument overloads; stays -1 until Awake finds a usable
    /// set, and Update clamps it into range afterwards.
    /// </summary>
    public int current;

    /// <summary>
    /// Awake overwrites each set's waypoints array with the padded Transform list.
    /// </summary>
    public WaypointSet[] sets;

    /// <summary>
    /// Objects removed from every tag's results before they become waypoints.
    /// </summary>
    public GameObject[] ignore;

    /// <summary>
    /// Step in t that Direction uses to sample a second point for its finite difference.
    /// </summary>
    private float diff;

    public CRSpline()
    {
        this.drawSpline = true;
        this.gizmoSize = 0.5f;
        this.current = -1;
        this.diff = 0.0001f;
    }

    public virtual void Awake()
    {
        // Without sets there is nothing to build, so the component removes itself.
        if (this.sets == null)
        {
            Debug.LogError(this.gameObject.name + "-> CRSpline Awake(): No waypoint set given!");
            UnityEngine.Object.Destroy(this);
            return;
        }
        // Only direct children are candidates; waypoint order follows the tag order in the set and
        // the order the helper returns.
        GameObject[] directChildren = HelperGameObject.GetDirectChildren(this.gameObject, true);
        for (int i = 0; i < this.sets.Length; i++)
        {
            Array waypoints = new Array();
            TagSet[] tags = this.sets[i].tags;
            for (int j = 0; j < tags.Length; j++)
            {
                GameObject[] tagged = HelperGameObject.GetTagged(directChildren, tags[j].searchTag, true);
                tagged = HelperGameObject.RemoveFromList(tagged, this.ignore);
                // A reverse tag appends its matches in reversed order, so one tag's objects can
                // run the other way along the path.
                if (tags[j].reverse)
                {
                    HelperArray.ConcatReverse(waypoints, tagged);
                }
                else
                {
                    HelperArray.Concat(waypoints, tagged);
                }
            }
            // Repeating the first and last waypoint gives each end segment a control point on both
            // sides, so the curve starts and ends exactly on the real end waypoints. Example:
            // A,B,C becomes A,A,B,C,C.
            if (waypoints.length > 0)
            {
                waypoints.Unshift(waypoints[0], new object[0]);
                waypoints.Add(waypoints[waypoints.length - 1]);
            }
            this.sets[i].waypoints = HelperArray.GameObjectToTransform(waypoints);
        }
        // Four padded points means at least two real waypoints, the minimum for one curve segment;
        // the first set that qualifies wins.
        for (int i = 0; i < this.sets.Length; i++)
        {
            if (this.sets[i].waypoints != null && this.sets[i].waypoints.Length >= 4)
            {
                this.current = i;
                return;
            }
        }
        // No set qualified, so the component destroys itself.
        Debug.LogError(this.gameObject.name + "-> CRSpline Awake(): Could not construct at least one waypoint set!");
        UnityEngine.Object.Destroy(this);
    }

    public virtual void OnDrawGizmosSelected()
    {
        // Drawing happens only in play mode because the waypoints are built in Awake.
        if (!UnityEngine.Application.isPlaying || this.sets == null || this.sets[this.current] == null || this.sets[this.current].waypoints == null || this.sets[this.current].waypoints.Length <= 0)
        {
            return;
        }
        WaypointSet obj = this.sets[this.current];
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(obj.waypoints[0].position, global::UnityEngine.Vector3.one * this.gizmoSize * 2);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(obj.waypoints[obj.waypoints.Length - 1].position, this.gizmoSize * 2);
        if (this.drawSpline)
        {
            // The sample count grows with the waypoint count: 5 padded waypoints give 10 steps, so
            // 11 spheres from t=0 to t=1.
            int steps = this.sets[this.current].waypoints.Length * 2;
            float step = 1f / steps;
            Gizmos.color = Color.blue;
            for (int i = 0; i <= steps; i++)
            {
                Gizmos.DrawWireSphere(this.Interpolate(step * i), 0.3f * this.gizmoSize);
            }
        }
    }

    public virtual Vector3 Interpolate(float t)
    {
        return this.Interpolate(t, this.current);
    }

    public virtual Vector3 Interpolate(float t, int inSet)
    {
        // An unusable set yields Vector3.zero instead of an exception.
        if (inSet < 0 || this.sets == null || inSet >= this.sets.Length || this.sets[inSet] == null || this.sets[inSet].waypoints == null || this.sets[inSet].waypoints.Length <= 0)
        {
            return global::UnityEngine.Vector3.zero;
        }
        WaypointSet waypointSet = this.sets[inSet];
        // With connectedEnds, t wraps into [0,1] instead of being clamped: 1.25 becomes 0.25, and
        // -0.25 becomes 1 - 0.25 = 0.75. Values already in range, including exactly 1, are
        // unchanged.
        if (waypointSet.connectedEnds)
        {
            if (t >= 0f)
            {
                if (t > 1f)
                {
                    t %= 1f;
                }
            }
            else
            {
                t = 1f - Math.Abs(t % 1f);
            }
        }
        else
        {
            t = Mathf.Clamp01(t);
        }
        // num is the segment count (padded length minus 3), num2 is the segment index and num3 is
        // the local parameter within it. Example with 5 padded points: num = 2, and t = 0.75 gives
        // t*num = 1.5, so segment 1 at local 0.5. t = 1 gives floor 2, capped to 1 by num - 1, so
        // local 1, the end of the last segment.
        float num = waypointSet.waypoints.Length - 3f;
        float num2 = global::System.Math.Abs(global::System.Math.Min((float)global::System.Math.Floor(t * num), num - 1f));
        float num3 = t * num - num2;
        Vector3 vector = waypointSet.waypoints[(int)num2].position;
        Vector3 vector2 = waypointSet.waypoints[(int)(num2 + 1f)].position;
        Vector3 vector3 = waypointSet.waypoints[(int)(num2 + 2f)].position;
        Vector3 vector4 = waypointSet.waypoints[(int)(num2 + 3f)].position;
        // Uniform Catmull-Rom cubic on four consecutive points; it equals vector2 at local 0 and
        // vector3 at local 1, so each segment spans its middle two points.
        Vector3 result = 0.5f * ((-vector + 3f * vector2 - 3f * vector3 + vector4) * (num3 * num3 * num3) + (2f * vector - 5f * vector2 + 4f * vector3 - vector4) * (num3 * num3) + (-vector + vector3) * num3 + 2f * vector2);
        return result;
    }

    public virtual Vector3 Velocity(float t)
    {
        return this.Velocity(t, this.current);
    }

    /// <summary>
    /// Uses the same guard, t handling and segment lookup as Interpolate.
    /// </summary>
    public virtual Vector3 Velocity(float t, int inSet)
    {
        if (inSet < 0 || this.sets == null || inSet >= this.sets.Length || this.sets[inSet] == null || this.sets[inSet].waypoints == null || this.sets[inSet].waypoints.Length <= 0)
        {
            return global::UnityEngine.Vector3.zero;
        }
        WaypointSet waypointSet = this.sets[inSet];
        if (waypointSet.connectedEnds)
        {
            if (t >= 0f)
            {
                if (t > 1f)
                {
                    t %= 1f;
                }
            }
            else
            {
                t = 1f - Math.Abs(t % 1f);
            }
        }
        else
        {
            t = Mathf.Clamp01(t);
        }
        float num = waypointSet.waypoints.Length - 3f;
        float num2 = global::System.Math.Abs(global::System.Math.Min((float)global::System.Math.Floor(t * num), num - 1f));
        float num3 = t * num - num2;
        Vector3 vector = waypointSet.waypoints[(int)num2].position;
        Vector3 vector2 = waypointSet.waypoints[(int)(num2 + 1f)].position;
        Vector3 vector3 = waypointSet.waypoints[(int)(num2 + 2f)].position;
        Vector3 vector4 = waypointSet.waypoints[(int)(num2 + 3f)].position;
        // Derivative of the Interpolate polynomial with respect to the local segment parameter
        // num3, so it is not multiplied by the segment count.
        Vector3 result = 1.5f * (-vector + 3f * vector2 - 3f * vector3 + vector4) * (num3 * num3) + (2f * vector - 5f * vector2 + 4f * vector3 - vector4) * num3 + 0.5f * vector3 - 0.5f * vector;
        return result;
    }

    public virtual Vector3 Direction(float t)
    {
        return this.Direction(t, this.current);
    }

    public virtual Vector3 Direction(float t, int inSet)
    {
        // Unlike Interpolate, this indexes sets directly, so inSet must be a valid index of a
        // built set.
        WaypointSet waypointSet = this.sets[inSet];
        if (waypointSet.connectedEnds)
        {
            if (t >= 0f)
            {
                if (t > 1f)
                {
                    t %= 1f;
                }
            }
            else
            {
                t = 1f - Math.Abs(t % 1f);
            }
        }
        else
        {
            t = Mathf.Clamp01(t);
        }
        // Near the end, t + diff would leave [0,1], so the second sample is taken behind t and the
        // difference is flipped, keeping the result pointing toward increasing t.
        float next = t + this.diff;
        bool backwards = false;
        if (next > 1f)
        {
            next = t - this.diff;
            backwards = true;
        }
        Vector3 here = this.Interpolate(t, inSet);
        Vector3 there = this.Interpolate(next, inSet);
        Vector3 direction = there - here;
        if (backwards)
        {
            direction *= -1f;
        }
        // The normalized chord between two points diff apart in t approximates the unit tangent.
        direction.Normalize();
        return direction;
    }

    public virtual Quaternion LookAt(float t)
    {
        return this.LookAt(t, this.current);
    }

    public virtual Quaternion LookAt(float t, int inSet)
    {
        // Faces along the spline in the direction of increasing t.
        return Quaternion.LookRotation(this.Direction(t, inSet));
    }

    public virtual float ClosestPoint(Transform target)
    {
        return this.ClosestPoint(target, this.current);
    }

    public virtual float ClosestPoint(Transform target, int inSet)
    {
        // -1 signals a missing target or an invalid set index.
        if (!target || inSet < 0 || inSet >= this.sets.Length)
        {
            return -1f;
        }
        float? closest = null;
        // Two passes search the halves [0,0.5] and [1,0.5] separately; the second scans backwards
        // because from exceeds to.
        for (int i = 0; i < 2; i++)
        {
            float from = i;
            float to = 0.5f;
            float range = Mathf.Abs(to - from);
            float found = float.PositiveInfinity;
            // Each round keeps the best sample and narrows the window tenfold around it, clamped
            // to [0,1]. Range 0.5 becomes 0.05, 0.005, 0.0005, then 0.00005 ends the loop, so each
            // pass runs four searches.
            while (true)
            {
                found = this.SearchRange(from, to, target.position, inSet);
                range *= 0.1f;
                from = Mathf.Abs(Mathf.Clamp01(found - range));
                to = Mathf.Abs(Mathf.Clamp01(found + range));
                if (!(range > 0.0001f))
                {
                    break;
                }
            }
            // The second pass replaces the first only if it is strictly closer; a tie keeps the
            // result from the first half.
            if (closest.HasValue)
            {
                float closestDistance = Vector3.Distance(this.Interpolate(closest.Value, inSet), target.position);
                float foundDistance = Vector3.Distance(this.Interpolate(found, inSet), target.position);
                if (closestDistance <= foundDistance)
                {
                    continue;
                }
            }
            closest = found;
        }
        MonoBehaviour.print("Found closest point on spline: " + closest);
        return closest.Value;
    }

    /// <summary>
    /// Samples steps+1 evenly spaced values from from to to (101 points) and returns the t with the
    /// smallest distance. A negative step when from &gt; to scans backwards, and the strict
    /// comparison keeps the earliest minimum.
    /// </summary>
    private float SearchRange(float from, float to, Vector3 target, int inSet)
    {
        int steps = 100;
        float range = to - from;
        float step = range / steps;
        float nearest = float.PositiveInfinity;
        float result = float.PositiveInfinity;
        for (int i = 0; i <= steps; i++)
        {
            float at = from + i * step;
            float distance = Vector3.Distance(this.Interpolate(at, inSet), target);
            if (distance < nearest)
            {
                nearest = distance;
                result = at;
            }
        }
        return result;
    }

    public virtual void Update()
    {
        // Keeps an externally assigned current within the bounds of sets.
        this.current = Mathf.Clamp(this.current, 0, this.sets.Length - 1);
    }

    public virtual void Main()
    {
    }
}
