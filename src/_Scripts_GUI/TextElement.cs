/*
 * Holds a string together with a style, a position and a pivot, and draws it as a GUI label. Draw
 * measures the possibly shortened text with ScreenHelper.GetStyleDimensions, shifts the rect by
 * pivot times that size, and returns the size. LoadList builds one element per string.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class TextElement {
	public string text;
	public GUIStyle style;
	/// <summary>
	/// A value of 0 or less turns shortening off. With 5, "Hello world" becomes "Hello ...".
	/// </summary>
	public int maxChars = -1;
	public Vector2 p;
	public Vector2 pivot;

	public TextElement () {
	}

	public TextElement (string withText) {
		text = withText;
	}

	public static TextElement[] LoadList (UnityScript.Lang.Array list) {
		return TextElement.LoadList(list.ToBuiltin(typeof(string)) as string[]);
	}

	public static TextElement[] LoadList (string[] list) {
		if (list == null || list.Length <= 0)
		{
			return null;
		}
		TextElement[] elements = new TextElement[list.Length];
		int index = 0;
		foreach (string entry in list)
		{
			elements[index++] = new TextElement(entry);
		}
		return elements;
	}

	public virtual string GetText () {
		return (this.maxChars > 0 && this.text.Length > this.maxChars) ? this.text.Substring(0, this.maxChars) + " ..." : this.text;
	}
	
	public virtual Vector2 Draw () {
		return this.Draw(p, this.style);
	}
	
	public virtual Vector2 Draw (Vector2 at, GUIStyle withStyle) {
		// Stores the position so that the parameterless Draw reuses it.
		p = at;	
		Vector2 dim = ScreenHelper.GetStyleDimensions(withStyle, GetText());
		// With pivot (0.5,0.5), a label measuring 100x20 drawn at (200,50) is placed at (150,40).
		Rect place = new Rect((p.x-(dim.x*pivot.x)), (p.y-(dim.y*pivot.y)), dim.x, dim.y);
		GUI.Label(place, GetText(), withStyle);
		return dim;
	}
}
