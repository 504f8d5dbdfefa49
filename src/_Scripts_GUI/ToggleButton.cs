/*
 * Draws a button that shows the on or the off texture, flips toggle when it is clicked, and
 * returns whether this pass saw a click. Unless both textures are set, nothing is drawn and the
 * result is false.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class ToggleButton {
	public Texture2D on;
	public Texture2D off;
	
	public Vector4 p = new Vector4(0,0,30,30);
	public Vector2 pivot;
	
	public bool toggle;
	
	public virtual bool Draw () {
		return this.Draw(p, this.toggle);
	}
	
	/// <summary>
	/// isOn alone picks which image is shown; the parameterless Draw passes toggle as isOn.
	/// </summary>
	public virtual bool Draw (Vector2 at, bool isOn) {
		if (this.on != null && this.off != null)
		{
			p.x = at.x;
			p.y = at.y;
			Rect place = new Rect(p.x-p.z*pivot.x, p.y-p.w*pivot.y, p.z, p.w);
			Texture2D image = isOn ? on : off;
			bool isClicked = GUI.Button(place, image, GUISnips.style);
			if (isClicked)
			{
				toggle = !this.toggle;
			}
			return isClicked;
		}
		return false;
	}
}
