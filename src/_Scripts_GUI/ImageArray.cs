/*
 * Loads a set of textures from Resources and draws them in a row or a column, as IMGUI buttons or
 * as plain textures, and reports which one was clicked. The images come from the path constructor
 * (every texture under one folder), from LoadYielding (one path per entry, advancing progress each
 * frame) or from direct assignment. Every Draw overload ends up in the three-argument version.
 * That version writes the position and size back into p, so later calls reuse them. It also resets
 * clicked before drawing, so IsClicked and GetClicked describe only the most recent draw pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;

[System.Serializable]
public class ImageArray {
	public Texture2D[] images;
	
	public Layout layout = Layout.Horizontal;
	/// <summary>
	/// x and y hold the anchor position, and z and w hold the width and height of each single
	/// image.
	/// </summary>
	public Vector4 p = new Vector4(0,0,128,128);
	/// <summary>
	/// A fraction of one image's size, subtracted from the anchor: (0,0) puts the first image's
	/// top-left corner at p, and (0.5,0.5) centres the first image on p.
	/// </summary>
	public Vector2 pivot;
	public float spacing = 10f;
	
	public bool clickable = true;
	/// <summary>
	/// -1 means the last draw pass saw no click.
	/// </summary>
	int clicked = -1;
	
	public float progress;

	public virtual System.Collections.IEnumerator LoadYielding (string[] list) {
		if (list == null || list.Length <= 0)
		{
			yield break;
		}
		this.progress = 0;
		images = new Texture2D[list.Length];
		for (int i = 0; i < list.Length; i++)
		{
			images[i] = UnityEngine.Resources.Load(list[i], typeof(Texture2D)) as Texture2D;
			// Each load adds 0.98/n, so with 4 paths progress climbs by 0.245 per frame to 0.98.
			// It reaches 1 only after the loop, which marks that loading is complete.
			progress += 1 / (list.Length * 1.0F) * .98F;
			yield return null;
		}
		progress = 1;
		yield break;
	}
	
	public virtual void FreeResources () {
		images = null;
		progress = 0;
		UnityEngine.Resources.UnloadUnusedAssets();
	}
	
	public virtual bool IsClicked () {
		return this.clicked >= 0;
	}

	public virtual int GetClicked () {
		return this.clicked;
	}
	
	public virtual string GetClickedName () {
		// Returns an empty string when nothing was clicked, when the index is out of range or when
		// that slot is null.
		return !(this.images == null || this.images.Length <= 0 || this.clicked < 0 || this.clicked >= this.images.Length || this.images[this.clicked] == null) ? this.images[this.clicked].name : string.Empty;
	}
	
	public virtual bool HasImages () {
		return this.images != null && this.images.Length > 0;
	}
	
	public virtual Vector2 Draw () {
		return this.Draw(new Vector4(p.x, p.y, 0, 0), this.images, GUISnips.style);
	}
	
	public virtual Vector2 Draw (Vector2 at) {
		return this.Draw(new Vector4(at.x, at.y, 0, 0), this.images, GUISnips.style);
	}
	
	public virtual Vector2 Draw (Vector4 at) {
		return this.Draw(at, this.images, GUISnips.style);
	}
	
	public virtual Vector2 Draw (Vector2 at, GUIStyle withStyle) {
		return this.Draw(new Vector4(at.x, at.y, 0, 0), this.images, withStyle);
	}
	
	public virtual Vector2 Draw (Vector4 at, GUIStyle withStyle) {
		return this.Draw(at, this.images, withStyle);
	}
	
	public virtual Vector2 Draw (Vector4 at, Texture2D[] imageList, GUIStyle withStyle) {
		this.clicked = -1;
		if (imageList == null || imageList.Length <= 0)
		{
			return Vector2.zero;
		}
		p.x = at.x;
		p.y = at.y;
		// A zero width or height keeps the previous size, which is why the Vector2 overloads pass
		// 0,0 for z and w.
		if (at.z != 0)
		{
			p.z = at.z;
		}
		if (at.w != 0)
		{
			p.w = at.w;
		}
		Vector2 dim = new Vector2(p.z, p.w);
		if (layout == Layout.Horizontal)
		{
			// Measures from the anchor to the far edge. With 3 images of width 128, spacing 10 and
			// pivot 0: 128 + 10 + 138*2 - 10 = 404, which equals 3*128 + 2*10.
			dim.x = p.z*(1-pivot.x) + spacing + (p.z+spacing)*(imageList.Length-1) - spacing;
			dim.y = (p.w * (1-pivot.y));
		}
		else
		{
			dim.y = p.w*(1-pivot.y) + spacing + (p.w+spacing)*(imageList.Length-1) - spacing;
			dim.x = (p.z * (1-pivot.x));
		}
		Rect r = new Rect((p.x-(p.z*pivot.x)), (p.y-(p.w*pivot.y)), p.z, p.w);
		
		for (int i = 0; i < imageList.Length; i++)
		{
			// A null slot draws nothing but still advances the rect, which leaves a gap.
			if (imageList[i] != null)
			{
				// When clickable is false, or when the button reports no click, the texture is
				// drawn stretched over the rect.
				if (this.clickable && GUI.Button(r, imageList[i], withStyle))
				{
					this.clicked = i;
				}
				else
				{
					GUI.DrawTexture(r, imageList[i], ScaleMode.StretchToFill);
				}
			}
			if (layout == Layout.Horizontal)
			{
				r.x += (p.z + spacing);
			}
			else
			{
				r.y += (p.w + spacing);
			}
		}
		return dim;
	}
	
	public ImageArray () {
	}

	public ImageArray (string resourcePath) {
		// An empty path leaves images null, so HasImages returns false.
		if (resourcePath.Length <= 0)
		{
			return;
		}
		UnityScript.Lang.Array textures = UnityEngine.Resources.LoadAll(resourcePath, typeof(Texture2D));
		this.images = textures.ToBuiltin(typeof(Texture2D)) as Texture2D[];
	}
	
	public static ImageArray[] LoadList (UnityScript.Lang.Array list) {
		return ImageArray.LoadList(list.ToBuiltin(typeof(string)) as string[]);
	}
	
	/// <summary>
	/// Returns null for a null or empty list; otherwise builds one ImageArray per folder path, in
	/// order.
	/// </summary>
	public static ImageArray[] LoadList (string[] list) {
		if (list == null || list.Length <= 0)
		{
			return null;
		}
		ImageArray[] arrays = new ImageArray[list.Length];
		int index = 0;
		foreach (string path in list)
		{
			arrays[index++] = new ImageArray(path);
		}
		return arrays;
	}
}

public enum Layout { Horizontal, Vertical }
