using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class CRSpline : MonoBehaviour
{
    public bool drawSpline;

    public float gizmoSize;

    public int current;

    public WaypointSet[] sets;

    public GameObject[] ignore;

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
        if (this.sets == null)
        {
            Debug.LogError((object)RuntimeServices.op_Addition(((GameObject)this.gameObject).name, "-> CRSpline Awake(): No waypoint set given!"));
            UnityEngine.Object.Destroy((UnityEngine.Object)this);
            return;
        }
        GameObject[] directChildren = HelperGameObject.GetDirectChildren(this.gameObject, true);
        int num = -1;
        WaypointSet[] array = this.sets;
        for (int i = 0; i < ((global::System.Array)(object)array).Length; i++)
        {
            num++;
            Array array2 = new Array();
            TagSet[] tags = array[i].tags;
            for (int j = 0; j < ((global::System.Array)(object)tags).Length; j++)
            {
                GameObject[] tagged = HelperGameObject.GetTagged(directChildren, tags[j].searchTag, true);
                tagged = HelperGameObject.RemoveFromList(tagged, this.ignore);
                if (tags[j].reverse)
                {
                    HelperArray.ConcatReverse(array2, tagged);
                }
                else
                {
                    HelperArray.Concat(array2, tagged);
                }
            }
            array2.Unshift(array2[0], new object[0]);
            array2.Add(array2[array2.length - 1]);
            array[i].waypoints = HelperArray.GameObjectToTransform(array2);
        }
        num = -1;
        WaypointSet[] array3 = this.sets;
        int num2 = 0;
        while (num2 < ((global::System.Array)(object)array3).Length)
        {
            num++;
            if (array3[num2].waypoints != null && ((global::System.Array)(object)array3[num2].waypoints).Length >= 4)
            {
                this.current = num;
                return;
            }
            num2++;
        }
        Debug.LogError((object)RuntimeServices.op_Addition(((GameObject)this.gameObject).name, "-> CRSpline Awake(): Could not construct at least one waypoint set!"));
        UnityEngine.Object.Destroy((UnityEngine.Object)this);
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (!UnityEngine.Application.isPlaying || this.sets == null || this.sets[this.current] == null || this.sets[this.current].waypoints == null || ((global::System.Array)(object)this.sets[this.current].waypoints).Length <= 0)
        {
            return;
        }
        WaypointSet obj = this.sets[this.current];
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(obj.waypoints[0].position, global::UnityEngine.Vector3.one * this.gizmoSize * 2);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(obj.waypoints[((global::System.Array)(object)obj.waypoints).Length - 1].position, this.gizmoSize * 2);
        if (this.drawSpline)
        {
            int num = ((global::System.Array)(object)this.sets[this.current].waypoints).Length * 2;
            float num2 = 1f / (float)num;
            Gizmos.color = Color.blue;
            for (int i = 0; i <= num; i++)
            {
                Gizmos.DrawWireSphere(this.Interpolate(num2 * (float)i), 0.3f * this.gizmoSize);
            }
        }
    }

    public virtual Vector3 Interpolate(float t)
    {
        return this.Interpolate(t, this.current);
    }

    public virtual Vector3 Interpolate(float t, int inSet)
    {
        if (inSet < 0 || this.sets == null || inSet >= ((global::System.Array)(object)this.sets).Length || this.sets[inSet] == null || this.sets[inSet].waypoints == null || ((global::System.Array)(object)this.sets[inSet].waypoints).Length <= 0)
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
                t = 1f - global::System.Math.Abs(t % 1f);
            }
        }
        else
        {
            t = Mathf.Clamp01(t);
        }
        float num = (float)waypointSet.waypoints.Length - 3f;
        float num2 = global::System.Math.Abs(global::System.Math.Min((float)global::System.Math.Floor(t * num), num - 1f));
        float num3 = t * num - num2;
        Vector3 vector = waypointSet.waypoints[(int)num2].position;
        Vector3 vector2 = waypointSet.waypoints[(int)(num2 + 1f)].position;
        Vector3 vector3 = waypointSet.waypoints[(int)(num2 + 2f)].position;
        Vector3 vector4 = waypointSet.waypoints[(int)(num2 + 3f)].position;
        Vector3 result = 0.5f * ((-vector + 3f * vector2 - 3f * vector3 + vector4) * (num3 * num3 * num3) + (2f * vector - 5f * vector2 + 4f * vector3 - vector4) * (num3 * num3) + (-vector + vector3) * num3 + 2f * vector2);
        return result;
    }

    public virtual Vector3 Velocity(float t)
    {
        return this.Velocity(t, this.current);
    }

    public virtual Vector3 Velocity(float t, int inSet)
    {
        if (inSet < 0 || this.sets == null || inSet >= ((global::System.Array)(object)this.sets).Length || this.sets[inSet] == null || this.sets[inSet].waypoints == null || ((global::System.Array)(object)this.sets[inSet].waypoints).Length <= 0)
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
                t = 1f - global::System.Math.Abs(t % 1f);
            }
        }
        else
        {
            t = Mathf.Clamp01(t);
        }
        float num = (float)waypointSet.waypoints.Length - 3f;
        float num2 = global::System.Math.Abs(global::System.Math.Min((float)global::System.Math.Floor(t * num), num - 1f));
        float num3 = t * num - num2;
        Vector3 vector = waypointSet.waypoints[(int)num2].position;
        Vector3 vector2 = waypointSet.waypoints[(int)(num2 + 1f)].position;
        Vector3 vector3 = waypointSet.waypoints[(int)(num2 + 2f)].position;
        Vector3 vector4 = waypointSet.waypoints[(int)(num2 + 3f)].position;
        Vector3 result = 1.5f * (-vector + 3f * vector2 - 3f * vector3 + vector4) * (num3 * num3) + (2f * vector - 5f * vector2 + 4f * vector3 - vector4) * num3 + 0.5f * vector3 - 0.5f * vector;
        return result;
    }

    public virtual Vector3 Direction(float t)
    {
        return this.Direction(t, this.current);
    }

    public virtual Vector3 Direction(float t, int inSet)
    {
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
        float num = t + this.diff;
        bool flag = false;
        if (num > 1f)
        {
            num = t - this.diff;
            flag = true;
        }
        Vector3 vector = this.Interpolate(t, inSet);
        Vector3 vector2 = this.Interpolate(num, inSet);
        Vector3 vector3 = vector2 - vector;
        if (flag)
        {
            vector3 *= (float)(-1);
        }
        vector3.Normalize();
        return vector3;
    }

    public virtual Quaternion LookAt(float t)
    {
        return this.LookAt(t, this.current);
    }

    public virtual Quaternion LookAt(float t, int inSet)
    {
        return Quaternion.LookRotation(this.Direction(t, inSet));
    }

    public virtual float ClosestPoint(Transform target)
    {
        return this.ClosestPoint(target, this.current);
    }

    public virtual float ClosestPoint(Transform target, int inSet)
    {
        CRSpline cRSpline = this;
        if (!((UnityEngine.Object)target) || inSet < 0 || inSet >= ((global::System.Array)(object)this.sets).Length)
        {
            return -1f;
        }
        float? num = null;
        for (int i = 0; i < 2; i++)
        {
            float num2 = i;
            float num3 = 0.5f;
            float num4 = Mathf.Abs(num3 - num2);
            float num5 = float.PositiveInfinity;
            while (true)
            {
                num5 = cRSpline.SearchRange(num2, num3, target.position, inSet);
                num4 *= 0.1f;
                num2 = Mathf.Abs(Mathf.Clamp01(num5 - num4));
                num3 = Mathf.Abs(Mathf.Clamp01(num5 + num4));
                if (!(num4 > 0.0001f))
                {
                    break;
                }
            }
            if (num.HasValue)
            {
                float num6 = global::UnityEngine.Vector3.Distance(this.Interpolate(num.Value, inSet), target.position);
                float num7 = global::UnityEngine.Vector3.Distance(this.Interpolate(num5, inSet), target.position);
                if (num6 <= num7)
                {
                    continue;
                }
            }
            num = num5;
        }
        MonoBehaviour.print((object)RuntimeServices.op_Addition("Found closest point on spline: ", (object)num));
        return num.Value;
    }

    private float SearchRange(float from, float to, Vector3 target, int inSet)
    {
        int num = 100;
        float num2 = to - from;
        float num3 = num2 / (float)num;
        float num4 = float.PositiveInfinity;
        float result = float.PositiveInfinity;
        for (int i = 0; i <= num; i++)
        {
            float num5 = from + (float)i * num3;
            float num6 = global::UnityEngine.Vector3.Distance(this.Interpolate(num5, inSet), target);
            if (num6 < num4)
            {
                num4 = num6;
                result = num5;
            }
        }
        return result;
    }

    public virtual void Update()
    {
        this.current = Mathf.Clamp(this.current, 0, ((global::System.Array)(object)this.sets).Length - 1);
    }

    public virtual void Main()
    {
    }
}
