using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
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
    [NonSerialized]
    public static Vector3 infinity;

    public float destinationBias;

    public float maxLookupDelta;

    public bool isTraveling;

    public bool debug;

    public float rndRadius;

    public bool useStuckGuard;

    public float stuckAfterSeconds;

    public string homebase;

    public Vector3 birthPlace;

    public Target[] destinations;

    private NavMeshAgent agent;

    private float lastDistance;

    private float stuckTimestamp;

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
        this.agent = ((Component)this).GetComponent<NavMeshAgent>();
        this.OnDisable();
    }

    public virtual void OnDisable()
    {
        ((Behaviour)this.agent).enabled = (this.isTraveling = false);
    }

    public virtual void Update()
    {
        Navigation navigation = this;
        if (this.debug)
        {
            this.RandomDestination();
            this.debug = false;
        }
        navigation.isTraveling = ((Behaviour)this.agent).enabled && (this.agent.hasPath || this.agent.pathPending || this.agent.isPathStale) && this.agent.remainingDistance > 0f;
        this.agent.updateRotation = this.isTraveling;
        if (this.destinationList.length <= 0)
        {
            return;
        }
        Target target = this.destinationList[0] as Target;
        if (!this.agent.updateRotation && target.heading.sqrMagnitude != float.PositiveInfinity && ((Component)this).transform.rotation != target.lookRotation)
        {
            ((Component)this).transform.rotation = HelperMath.Slerp(((Component)this).transform.rotation, target.lookRotation, global::UnityEngine.Time.deltaTime * 3f);
        }
        if (((Behaviour)this.agent).enabled)
        {
            if (!(Vector3.Distance(((Component)this).transform.position, this.agent.destination) > this.destinationBias))
            {
                if (target.heading.sqrMagnitude != float.PositiveInfinity && ((Component)this).transform.rotation != target.lookRotation)
                {
                    return;
                }
                this.destinationList.Shift();
                if (this.destinationList.length <= 0)
                {
                    this.destinations = null;
                    ((Behaviour)this.agent).enabled = false;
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

    private void StuckGuard()
    {
        float num = Mathf.Abs(this.lastDistance - this.agent.remainingDistance);
        this.lastDistance = this.agent.remainingDistance;
        if (!this.isTraveling || (!(num < 0.1f) && num != float.PositiveInfinity))
        {
            this.stuckTimestamp = -1f;
            return;
        }
        if (this.stuckTimestamp == -1f && !(num > 0.001f))
        {
            this.stuckTimestamp = global::UnityEngine.Time.time + this.stuckAfterSeconds;
        }
        if (!(this.stuckTimestamp < 0f) && !(global::UnityEngine.Time.time < this.stuckTimestamp))
        {
            Debug.LogWarning((object)RuntimeServices.op_Addition(((GameObject)this.gameObject).name, " -> Navigation appears stuck! Moving at random."));
            this.stuckTimestamp = global::UnityEngine.Time.time + this.stuckAfterSeconds;
            this.RandomDestination(this.rndRadius, this.maxLookupDelta);
        }
    }

    public virtual Vector3 LookupDestination(Vector3 worldPos, float maxLookupDelta)
    {
        if (!this.agent)
        {
            return Navigation.infinity;
        }
        NavMeshHit val = default(NavMeshHit);
        bool flag = NavMesh.SamplePosition(worldPos, out val, Mathf.Abs(maxLookupDelta), this.agent.walkableMask);
        if (val.position.sqrMagnitude == float.PositiveInfinity)
        {
            Debug.LogWarning((object)RuntimeServices.op_Addition(((GameObject)this.gameObject).name, " -> Navigation: LookupDestination() is invalid!"));
        }
        return val.position;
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
        return this.Destination(worldPos.position, worldPos.position + worldPos.forward, this.maxLookupDelta);
    }

    public virtual Vector3 Destination(Array list)
    {
        Navigation navigation = this;
        if (list != null && list.length > 0)
        {
            Array array = new Array();
            global::System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(list);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                Target target = current as Target;
                global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator, current);
                if (target != null && target.position.sqrMagnitude != float.PositiveInfinity)
                {
                    array.Add(target);
                }
            }
            return navigation.StartTraveling(array);
        }
        return Navigation.infinity;
    }

    private Vector3 Destination(Vector3 worldPos, Vector3 headingWorldPos, float delta)
    {
        Navigation navigation = this;
        Target target = ConstructTarget(worldPos, headingWorldPos, delta);
        return (target == null || !(target.position.sqrMagnitude != float.PositiveInfinity)) ? Navigation.infinity : navigation.StartTraveling(new Array(target));
    }

    public virtual void AbortTraveling()
    {
        if (!((Behaviour)this.agent).enabled || this.destinationList.length <= 0)
        {
            return;
        }
        Target target = this.destinationList[this.destinationList.length - 1] as Target;
        if (!(target.position.sqrMagnitude == float.PositiveInfinity))
        {
            ((Component)this).transform.position = (this.agent.destination = target.position);
            this.agent.Stop();
            this.agent.ResetPath();
            ((Behaviour)this.agent).enabled = false;
            if (target.heading.sqrMagnitude != float.PositiveInfinity)
            {
                ((Component)this).transform.rotation = target.lookRotation;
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
        this.destinationList = list;
        this.destinations = list.ToBuiltin(typeof(Target)) as Target[];
        ((Behaviour)this.agent).enabled = true;
        this.agent.destination = target.position;
        return target.position;
    }

    public virtual Target ConstructTarget(Transform d)
    {
        return this.ConstructTarget(d, true);
    }

    public virtual Target ConstructTarget(Transform d, bool withHeading)
    {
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
            Vector3 vector = this.LookupDestination(worldPos, delta);
            if (vector.sqrMagnitude != float.PositiveInfinity)
            {
                Target target = new Target();
                target.position = vector;
                if (headingWorldPos.sqrMagnitude != float.PositiveInfinity)
                {
                    target.heading = headingWorldPos - vector;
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
        Navigation navigation = this;
        Vector2 val = UnityEngine.Random.insideUnitCircle * radius;
        return navigation.Destination(((Component)this).transform.position + new Vector3(val.x, (float)0, val.y), Vector3.zero, delta);
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (!((Behaviour)this).enabled || !this.agent || !((Behaviour)this.agent).enabled || !(this.agent.destination.sqrMagnitude != float.PositiveInfinity) || this.destinationList.length <= 0)
        {
            return;
        }
        Target target = this.destinationList[0] as Target;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(target.position, 0.3f);
        if (!(target.heading.sqrMagnitude == float.PositiveInfinity))
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(target.position, target.position + target.heading);
        }
    }

    public virtual void Main()
    {
    }
}
