/*
 * Draws a full-screen coloured overlay whose alpha follows curve over playForSeconds after Work is
 * called; the default curve rises from 0 to 1 and back. While no blend is running, OnGUI disables
 * the component, and Work re-enables it and stamps the start time.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class BlendScreen : MonoBehaviour {
	public int zDepth = -10000;
	public AnimationCurve curve = new AnimationCurve(new Keyframe[] {new Keyframe(0,0), new Keyframe(0.5f,1), new Keyframe(1,0)});
		
	public Color blendColor = Color.white;
	public float playForSeconds = 1.5f;

	/// <summary>
	/// -1 means idle.
	/// </summary>
	private float timestamp = -1;

	public float at;

	public virtual void Start () {
		this.at = 0;
	}
	
	public virtual void Work () {
		this.enabled = true;
		this.timestamp = Time.time;
		this.at = 0;
	}
	
	public virtual void OnGUI () {
		if (this.timestamp < 0)
		{
		  this.enabled = false;
		  return;
		}
		// Uses HelperMath.LerpInTime01 with the start time and the duration; the blend ends once
		// the result reaches 1.
		this.at = HelperMath.LerpInTime01(this.timestamp, this.playForSeconds);
		GUI.depth = zDepth;
	  	float alpha = curve.Evaluate(at);
	  	// The alpha set on GUI.color applies to the later DrawBG call.
	  	Color col = GUI.color;
	  	col.a = alpha;
	  	GUI.color = col;
	  	ScreenHelper.DrawBG(this.blendColor);
	  	if (this.at >= 1)
	  	{
	    	this.timestamp = -1;
	  	}
	}
}
