/*
 * Fades the material colour of every listed renderer between a and b over playForSeconds. While
 * play is true, at runs from 0 toward 1, and otherwise back toward 0. Click toggles play; with
 * limitedTime, reaching 1 schedules play to flip back after toggleBackAfterSeconds.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class PingPongColor : MonoBehaviour
{
    public Renderer[] onObjects;

    public bool play;

    public float playForSeconds;

    public bool limitedTime;

    public float toggleBackAfterSeconds;

    public Color a;

    public Color b;

    public float at;

    public float toggleBackAt;

    /// <summary>
    /// -1 can never equal a clamped at, so the first SampleColor always applies.
    /// </summary>
    private float lastPosition;

    public PingPongColor()
    {
        this.playForSeconds = 1f;
        this.toggleBackAfterSeconds = 1f;
        this.toggleBackAt = -1f;
        this.a = Color.black;
        this.b = Color.white;
        this.lastPosition = -1f;
    }

    public virtual void Awake()
    {
        this.SampleColor(this.at = (!this.play) ? 0 : 1);
    }

    public virtual void Click()
    {
        this.play = !this.play;
    }

    public virtual void Update()
    {
        if (this.limitedTime && !(this.toggleBackAt < 0f) && !(Time.time < this.toggleBackAt))
        {
            this.play = !this.play;
            this.toggleBackAt = -1f;
        }
        // The 0.001 floor avoids dividing by zero. With playForSeconds = 2, at moves deltaTime/2
        // per frame, so a full fade takes 2 seconds.
        this.playForSeconds = Mathf.Clamp(this.playForSeconds, 0.001f, this.playForSeconds);
        this.at += Time.deltaTime / this.playForSeconds * (this.play ? 1 : (-1));
        this.at = Mathf.Clamp01(this.at);
        this.SampleColor(this.at);
    }

    private void SampleColor(float atValue)
    {
        // Materials change only when at changes, so toggleBackAt is set once per arrival at 1, not
        // on every frame spent there.
        if (this.lastPosition != atValue)
        {
            if (this.limitedTime && atValue == 1f)
            {
                this.toggleBackAt = Time.time + this.toggleBackAfterSeconds;
            }
            foreach (Renderer onObject in this.onObjects)
            {
                if (onObject && onObject.material)
                {
                    onObject.material.color = HelperMath.Lerp(this.a, this.b, atValue);
                }
            }
            this.lastPosition = atValue;
        }
    }

    public virtual void Main()
    {
    }
}
