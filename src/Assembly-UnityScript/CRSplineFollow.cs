using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class CRSplineFollow : MonoBehaviour
{
    public CRSpline spline;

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

    private float at;

    public float diff;

    private Vector3[] lastForward;

    public CRSplineFollow()
    {
        this.speed = 3f;
        this.positiveDirection = true;
    }

    public virtual void Awake()
    {
        if ((UnityEngine.Object)this.spline)
        {
            this.Setup();
        }
    }

    public virtual void Setup()
    {
        this.positions = new float[1 + ((global::System.Array)(object)this.pull).Length];
        this.forward = new Vector3[1 + ((global::System.Array)(object)this.pull).Length];
        this.correction = new Vector3[1 + ((global::System.Array)(object)this.pull).Length];
        this.velocity = new Vector3[1 + ((global::System.Array)(object)this.pull).Length];
        this.yAngleChange = new float[1 + ((global::System.Array)(object)this.pull).Length];
        this.lastForward = new Vector3[1 + ((global::System.Array)(object)this.pull).Length];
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
        return (!this.interpolate) ? this.position : this.at;
    }

    public virtual void Recalculate()
    {
        this.PositionOnSpline(true);
    }

    public virtual void PositionOnSpline(bool force)
    {
        if (this.at != this.position || force)
        {
            this.diff = this.at;
            this.at = Mathf.Lerp(this.at, this.position, global::UnityEngine.Time.deltaTime * this.speed);
            this.diff = this.at - this.diff;
            float position = this.GetPosition();
            this.UpdateWorldPosition(position, ((Component)this).transform, 0);
            int num = -1;
            float num2 = position;
            Transform[] array = this.pull;
            for (int i = 0; i < ((global::System.Array)(object)array).Length; i++)
            {
                Transform on = array[i];
                num++;
                if (this.offsets == null || ((global::System.Array)(object)this.offsets).Length <= num)
                {
                    break;
                }
                float num3 = this.offsets[num] * (float)(this.positiveDirection ? 1 : (-1));
                num2 = (num2 -= num3);
                this.UpdateWorldPosition(num2, on, num + 1);
            }
            if (Mathf.Approximately(this.at, this.position))
            {
                this.at = this.position;
                this.diff = 0f;
            }
        }
    }

    public virtual void UpdateWorldPosition(float t, Transform on, int index)
    {
        if (index >= ((global::System.Array)(object)this.correction).Length)
        {
            return;
        }
        this.positions[index] = t;
        this.forward[index] = this.spline.Direction(t);
        on.position = this.spline.Interpolate(t);
        Quaternion to = this.spline.LookAt(t);
        Quaternion quaternion = global::UnityEngine.Quaternion.Euler(this.correction[index]);
        on.rotation = to * quaternion;
        this.yAngleChange[index] = HelperMath.yAngleRotation(on.forward, this.lastForward[index]);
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
        Gizmos.DrawCube(((Component)this).transform.position, global::UnityEngine.Vector3.one * 0.3f);
        if (this.pull != null && this.offsets != null && ((global::System.Array)(object)this.offsets).Length == ((global::System.Array)(object)this.pull).Length)
        {
            Transform[] array2 = this.pull;
            int num = 0;
            while (num < ((global::System.Array)(object)array2).Length)
            {
                Transform transform = array2[num];
                Gizmos.DrawCube(transform.position, global::UnityEngine.Vector3.one * 0.3f);
                num++;
            }
        }
    }

    public virtual void Main()
    {
    }
}
