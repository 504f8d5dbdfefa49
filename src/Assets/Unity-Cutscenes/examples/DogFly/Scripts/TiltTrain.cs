/*
 * Tilts the train from the spline's yaw change scaled by speed, warns and forces a hard brake when
 * the tilt stays near its limit, and blends between a steady lean and a sine swing before writing
 * the result into the z correction of every CRSplineFollow point.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CRSplineFollow))]
public class TiltTrain : MonoBehaviour
{
    CRSplineFollow follow;
    public AddSpeed addSpeed;
    public AnimationCurve tilt;
    public AnimationCurve tiltToSwing;
    public AnimationCurve swingDeath;
    public float maxAngle = 15;
    
    public float blendSpeed = 1.5f;
    public float calmSpeed = 0.5f;
    public float inputFactor = 10;
    public float currentTilt = 0;
    public float swingWarningAfterSeconds = 2;
    /// <summary>
    /// Holds the Time.time when the swing warning is due; -1 means no timer is running.
    /// </summary>
    public float isSwinging = 0;
    public AudioSource warning;
    
    void Start()
    {
        follow = GetComponent<CRSplineFollow>();
    }

    void Update()
    {
        // Turning on the spline at speed adds tilt, and reversing flips its sign; the result stays
        // within [-1, 1].
        float change = follow.yAngleChange[0] * inputFactor * addSpeed.atSpeed;
        currentTilt += change * (addSpeed.reverse ? -1 : 1);
        currentTilt = Mathf.Clamp(currentTilt, -1, 1);
        
        // The timer starts once, the first frame |tilt| reaches 0.93, and is cleared as soon as
        // the tilt drops below that.
        if (Mathf.Abs(currentTilt) >= 0.93f)
        {
            if (isSwinging == -1)
                isSwinging = Time.time + swingWarningAfterSeconds;
        }
        else
            isSwinging = -1;
        
        if (addSpeed && isSwinging >= 0 && Time.time >= isSwinging)
        {
            // The hard brake is set only when Queue returns true; the timer is cleared either way,
            // so a new one starts on the next frame that is still past the threshold.
            if (TextNotify.Queue("02_Schwanken", 0, warning, -2))
                addSpeed.hardBrake.current = 3;
            isSwinging = -1;
        }
        
        // The tilt eases back toward 0 after the warning check, so the check sees the value before
        // this frame's decay.
        currentTilt = HelperMath.Lerp(currentTilt, 0, Time.deltaTime * calmSpeed);
        float absT = Mathf.Abs(currentTilt);
        // tiltToSwing weights the blend by |tilt|: at 1 the angle is the tilt curve × maxAngle,
        // and at 0 it is a sine swing scaled by swingDeath.
        float zR = Mathf.Lerp(Mathf.Sin(Time.time) * maxAngle * swingDeath.Evaluate(absT), tilt.Evaluate(currentTilt) * maxAngle, tiltToSwing.Evaluate(absT));
        bool doRecalc = false;
        Vector3[] corrections = follow.correction;
        for (int i = 0; i < corrections.Length; i++)
        {
            corrections[i].z = HelperMath.Lerp(corrections[i].z, zR, Time.deltaTime * blendSpeed);
            if (corrections[i].z != zR)
                doRecalc = true;
        }
        // The follower is recalculated only while at least one correction has not reached zR.
        if (doRecalc)
            follow.Recalculate();
    }
}
