/*
 * Drives a NavMeshAgent through a queue of Target waypoints, each a NavMesh-snapped position with
 * an optional horizontal heading to turn to on arrival. The Destination overloads and
 * RandomDestination build Targets with ConstructTarget, which samples the NavMesh via
 * LookupDestination. They hand the Targets to StartTraveling, which stores the queue and aims the
 * agent at its first entry. Update watches for arrival, turns toward the heading once stopped,
 * then shifts the queue and either starts the next Target or disables the agent. StuckGuard picks
 * a random nearby destination when progress stalls, and the static infinity vector marks every
 * unset position or heading.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
/// <summary>
/// One queued waypoint; fields left at infinity mean unset, and lookRotation only matters when
/// heading is set.
/// </summary>
[Serializable]
public class Target
{
    public Vector3 position;

    public Vector3 heading;

    public Quaternion lookRotation;

    public Target()
    {
        this.position = Navigation.infinity;
        this.heading = Navigation.infinity;
        this.lookRotation = Quaternion.identity;
    }
}
[Serializable]
[RequireComponent(typeof(NavMeshAgent))]
public class Navigation : MonoBehaviour
{
    /// <summary>
    /// Sentinel for unset vectors; its sqrMagnitude is positive infinity, which is how every check
    /// in this file tests for it.
    /// </summary>
    [NonSerialized]
    public static Vector3 infinity;

    /// <summary>
    /// Distance to the agent's destination below which the agent counts as arrived.
    /// </summary>
    public float destinationBias;

    /// <summary>
    /// Search radius for snapping a requested point onto the NavMesh.
    /// </summary>
    public float maxLookupDelta;

    public bool isTraveling;

    /// <summary>
    /// One-shot switch: setting it triggers a single RandomDestination in the next Update, after
    /// which it clears itself.
    /// </summary>
    public bool debug;

    /// <summary>
    /// Radius of the circle used by RandomDestination and by the stuck guard.
    /// </summary>
    public float rndRadius;

    public bool useStuckGuard;

    /// <summary>
    /// Seconds of stalled progress before StuckGuard reroutes.
    /// </summary>
    public float stuckAfterSeconds;

    public string homebase;

    public Vector3 birthPlace;

    /// <summary>
    /// Array copy of the active queue, replaced by StartTraveling and set to null when the queue
    /// empties.
    /// </summary>
    public Target[] destinations;

    private NavMeshAgent agent;

    /// <summary>
    /// Remaining distance from the previous StuckGuard call, used to measure progress between
    /// calls.
    /// </summary>
    private float lastDistance;

    /// <summary>
    /// Time at which a stall counts as stuck; -1 means no timer is running.
    /// </summary>
    private float stuckTimestamp;

    /// <summary>
    /// Active queue of Targets; index 0 is the one currently being travelled to.
    /// </summary>
    private Array destinationList;

    public Navigation()
    {
        this.destinationBias = 0.05f;
        this.maxLookupDelta = 5f;
        this.rndRadius = 3f;
        this.useStuckGuard = true;
        this.stuckAfterSeconds = 10f;
        this.homebase = string.Empty;
        this.birthPlace = Navigation.infinity;
        this.stuckTimestamp = -1f;
        this.destinationList = new Array();
    }

    static Navigation()
    {
        Navigation.infinity = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    public virtual void Awake()
    {
        this.agent = this.GetComponent<NavMeshAgent>();
        // Starts with the agent off until a destination is given.
        this.OnDisable();
    }

    public virtual void OnDisable()
    {
        this.agent.enabled = (this.isTraveling = false);
    }

    public virtual void Update()
    {
        if (this.debug)
        {
            this.RandomDestination();
            this.debug = false;
        }
        // Traveling means an enabled agent with a path in some state and distance left. Rotation
        // is handed to the agent only then, so the component can turn the object itself once it
        // has stopped.
        this.isTraveling = this.agent.enabled && (this.agent.hasPath || this.agent.pathPending || this.agent.isPathStale) && this.agent.remainingDistance > 0f;
        this.agent.updateRotation = this.isTraveling;
        if (this.destinationList.length <= 0)
        {
            return;
        }
        Target target = this.destinationList[0] as Target;
        // While stopped, turns toward the current Target's heading at a rate of 3 * deltaTime per
        // frame.
        if (!this.agent.updateRotation && target.heading.sqrMagnitude != float.PositiveInfinity && this.transform.rotation != target.lookRotation)
        {
            this.transform.rotation = HelperMath.Slerp(this.transform.rotation, target.lookRotation, Time.deltaTime * 3f);
        }
        if (this.agent.enabled)
        {
            // On arrival, the queue advances only once the rotation also matches a set heading.
            if (!(Vector3.Distance(this.transform.position, this.agent.destination) > this.destinationBias))
            {
                if (target.heading.sqrMagnitude != float.PositiveInfinity && this.transform.rotation != target.lookRotation)
                {
                    return;
                }
                this.destinationList.Shift();
                if (this.destinationList.length <= 0)
                {
                    this.destinations = null;
                    this.agent.enabled = false;
                }
                else
                {
                    this.StartTraveling(this.destinationList);
                }
            }
            else if (this.useStuckGuard)
            {
                this.StuckGuard();
            }
        }
    }

    /// <summary>
    /// Measures progress as the change in remaining distance since the last call. Moving 0.1 or
    /// more resets the timer, a change of 0.001 or less starts it, and a change in between keeps
    /// any running timer. An infinite change never resets the timer, and when the timer expires it
    /// restarts.
    /// </summary>
    private void StuckGuard()
    {
        float moved = Mathf.Abs(this.lastDistance - this.agent.remainingDistance);
        this.lastDistance = this.agent.remainingDistance;
        if (!this.isTraveling || (!(moved < 0.1f) && moved != float.PositiveInfinity))
        {
            this.stuckTimestamp = -1f;
            return;
        }
        if (this.stuckTimestamp == -1f && !(moved > 0.001f))
        {
            this.stuckTimestamp = Time.time + this.stuckAfterSeconds;
        }
        if (!(this.stuckTimestamp < 0f) && !(Time.time < this.stuckTimestamp))
        {
            Debug.LogWarning(this.gameObject.name + " -> Navigation appears stuck! Moving at random.");
            this.stuckTimestamp = Time.time + this.stuckAfterSeconds;
            // This replaces the whole queue, because Destination passes a fresh single-Target list
            // to StartTraveling.
            this.RandomDestination(this.rndRadius, this.maxLookupDelta);
        }
    }

    public virtual Vector3 LookupDestination(Vector3 worldPos, float maxLookupDelta)
    {
        // Returns the sentinel if Awake has not cached the agent yet.
        if (!this.agent)
        {
            return Navigation.infinity;
        }
        NavMeshHit hit = default(NavMeshHit);
        NavMesh.SamplePosition(worldPos, out hit, Mathf.Abs(maxLookupDelta), this.agent.walkableMask);
        // An infinite hit position is treated as a failed sample; the value is returned either way
        // and callers test it.
        if (hit.position.sqrMagnitude == float.PositiveInfinity)
        {
            Debug.LogWarning(this.gameObject.name + " -> Navigation: LookupDestination() is invalid!");
        }
        return hit.position;
    }

    public virtual Vector3 Destination(Vector3 worldPos)
    {
        return this.Destination(worldPos, Navigation.infinity, this.maxLookupDelta);
    }

    public virtual Vector3 Destination(Vector3 worldPos, Vector3 headingWorldPos)
    {
        return this.Destination(worldPos, headingWorldPos, this.maxLookupDelta);
    }

    public virtual Vector3 Destination(Transform worldPos)
    {
        // The heading point one unit ahead along forward makes the agent end up facing the
        // Transform's forward direction, flattened to horizontal.
        return this.Destination(worldPos.position, worldPos.position + worldPos.forward, this.maxLookupDelta);
    }

    public virtual Vector3 Destination(Array list)
    {
        if (list != null && list.length > 0)
        {
            Array targets = new Array();
            // Only Targets with a set position are kept; if none remain, StartTraveling returns
            // infinity.
            foreach (object current in list)
            {
                Target target = current as Target;
                if (target != null && target.position.sqrMagnitude != float.PositiveInfinity)
                {
                    targets.Add(target);
                }
            }
            return this.StartTraveling(targets);
        }
        return Navigation.infinity;
    }

    private Vector3 Destination(Vector3 worldPos, Vector3 headingWorldPos, float delta)
    {
        Target target = ConstructTarget(worldPos, headingWorldPos, delta);
        // An invalid or unsnappable target returns infinity without touching the current queue.
        return (target == null || !(target.position.sqrMagnitude != float.PositiveInfinity)) ? Navigation.infinity : this.StartTraveling(new Array(target));
    }

    public virtual void AbortTraveling()
    {
        if (!this.agent.enabled || this.destinationList.length <= 0)
        {
            return;
        }
        // Teleports to the final queued Target instead of walking there, applies its heading if
        // set, stops the agent and clears the queue; does nothing when idle.
        Target target = this.destinationList[this.destinationList.length - 1] as Target;
        if (!(target.position.sqrMagnitude == float.PositiveInfinity))
        {
            this.transform.position = (this.agent.destination = target.position);
            this.agent.Stop();
            this.agent.ResetPath();
            this.agent.enabled = false;
            if (target.heading.sqrMagnitude != float.PositiveInfinity)
            {
                this.transform.rotation = target.lookRotation;
            }
            this.destinationList = new Array();
        }
    }

    private Vector3 StartTraveling(Array list)
    {
        if (list == null || list.length <= 0)
        {
            return Navigation.infinity;
        }
        Target target = list[0] as Target;
        if (target == null || target.position.sqrMagnitude == float.PositiveInfinity)
        {
            return Navigation.infinity;
        }
        // The passed Array itself becomes the queue, so later changes to it by the caller affect
        // travel.
        this.destinationList = list;
        this.destinations = list.ToBuiltin(typeof(Target)) as Target[];
        this.agent.enabled = true;
        this.agent.destination = target.position;
        return target.position;
    }

    public virtual Target ConstructTarget(Transform d)
    {
        return this.ConstructTarget(d, true);
    }

    public virtual Target ConstructTarget(Transform d, bool withHeading)
    {
        // A null Transform gives null; withHeading false leaves the heading unset.
        return (!d) ? null : this.ConstructTarget(d.position, (!withHeading) ? Navigation.infinity : (d.position + d.forward), this.maxLookupDelta);
    }

    public virtual Target ConstructTarget(Vector3 worldPos)
    {
        return this.ConstructTarget(worldPos, Navigation.infinity, this.maxLookupDelta);
    }

    public virtual Target ConstructTarget(Vector3 worldPos, Vector3 headingWorldPos)
    {
        return this.ConstructTarget(worldPos, headingWorldPos, this.maxLookupDelta);
    }

    public virtual Target ConstructTarget(Vector3 worldPos, Vector3 headingWorldPos, float delta)
    {
        if (worldPos.sqrMagnitude != float.PositiveInfinity)
        {
            Vector3 position = this.LookupDestination(worldPos, delta);
            if (position.sqrMagnitude != float.PositiveInfinity)
            {
                Target target = new Target();
                target.position = position;
                if (headingWorldPos.sqrMagnitude != float.PositiveInfinity)
                {
                    // The heading points from the snapped position toward the heading point with y
                    // zeroed, so lookRotation only yaws. Example: position (0,0,0) and heading
                    // point (3,5,4) give heading (0.6,0,0.8).
                    target.heading = headingWorldPos - position;
                    target.heading.y = 0f;
                    target.heading.Normalize();
                    target.lookRotation = Quaternion.LookRotation(target.heading);
                }
                return target;
            }
        }
        return null;
    }

    public virtual Vector3 RandomDestination()
    {
        return this.RandomDestination(this.rndRadius, this.maxLookupDelta);
    }

    public virtual Vector3 RandomDestination(float radius, float delta)
    {
        Vector2 offset = UnityEngine.Random.insideUnitCircle * radius;
        // Picks a point in a horizontal circle around the current position; Vector3.zero as the
        // heading point makes the Target face the world origin on the horizontal plane.
        return this.Destination(this.transform.position + new Vector3(offset.x, 0, offset.y), Vector3.zero, delta);
    }

    public virtual void OnDrawGizmosSelected()
    {
        // Draws only while a queue is active.
        if (!this.enabled || !this.agent || !this.agent.enabled || !(this.agent.destination.sqrMagnitude != float.PositiveInfinity) || this.destinationList.length <= 0)
        {
            return;
        }
        Target target = this.destinationList[0] as Target;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(target.position, 0.3f);
        if (!(target.heading.sqrMagnitude == float.PositiveInfinity))
        {
            Gizmos.color = Color.red;
            // heading is normalized, so the red line is one unit long.
            Gizmos.DrawLine(target.position, target.position + target.heading);
        }
    }

    public virtual void Main()
    {
    }
}
