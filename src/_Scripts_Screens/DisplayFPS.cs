/*
 * Shows the average frame rate in the bottom-left corner, recomputed every updateInterval seconds.
 * Update adds up per-frame rates and counts frames, then writes the mean when the interval ends
 * and resets both.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class DisplayFPS : MonoBehaviour {
	public float updateInterval = 0.5f;

	private GUIStyle _style = new GUIStyle();
	private string fps = string.Empty;
	private float updateAt;
	private float accum;
	private float frames;

	public virtual void Start () {
		this.updateAt = Time.time + this.updateInterval;
		_style.normal.textColor = Color.white;
	}
	
	public virtual void OnGUI () {
		GUI.depth = -20000;
		GUI.Label(new Rect(10, (Screen.height-20), 120, 40), fps, _style);
	}
	
	public virtual void Update () {
		// timeScale/deltaTime gives the rate for this frame: a deltaTime of 0.02 at timeScale 1
		// adds 50.
		this.accum += Time.timeScale/Time.deltaTime;
		this.frames += 1;
		if (Time.time >= updateAt)
		{
			// An accum of 1500 over 30 frames gives "50.00".
			fps = (accum/frames).ToString("f2");
			this.updateAt = Time.time + this.updateInterval;
			this.accum = 0;
			this.frames = 0;
		}
	}
}
