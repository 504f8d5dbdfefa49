using System;
using Boo.Lang;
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
        PingPongColor pingPongColor = this;
        pingPongColor.SampleColor(this.at = (float)((!this.play) ? 0 : 1));
    }

    public virtual void Click()
    {
        this.play = !this.play;
    }

    public virtual void Update()
    {
        PingPongColor pingPongColor = this;
        if (this.limitedTime && !(this.toggleBackAt < 0f) && !(global::UnityEngine.Time.time < this.toggleBackAt))
        {
            this.play = !this.play;
            this.toggleBackAt = -1f;
        }
        this.playForSeconds = Mathf.Clamp(this.playForSeconds, 0.001f, this.playForSeconds);
        this.at += global::UnityEngine.Time.deltaTime / this.playForSeconds * (float)(this.play ? 1 : (-1));
        this.at = Mathf.Clamp01(this.at);
        pingPongColor.SampleColor(this.at);
    }

    private void SampleColor(float atValue)
    {
        if (this.lastPosition != atValue)
        {
            if (this.limitedTime && atValue == 1f)
            {
                this.toggleBackAt = global::UnityEngine.Time.time + this.toggleBackAfterSeconds;
            }
            Renderer[] array = this.onObjects;
            foreach (Renderer val in array)
            {
                if ((bool)((UnityEngine.Object)val) && (bool)((UnityEngine.Object)val.material))
                {
                    val.material.color = HelperMath.Lerp(this.a, this.b, atValue);
                }
            }
            this.lastPosition = atValue;
        }
    }

    public virtual void Main()
    {
    }
}
