/*
 * Fades the material color of the listed renderers toward highlight while the mouse hovers over
 * this object's collider, and back to their starting colors after it leaves. Start records one
 * start color per renderer, matched by index, and removes the component if no renderers are
 * listed.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (Collider))]
public class MarkOnMouseOver : MonoBehaviour
{
	public Renderer[] _renderer;
	public Color highlight = Color.red;
	public float speedHighlight = 3;

	private Color[] startColor;
	
	public bool hover;

 	//--------------------------------------------------------
	
	public void Start ()
	{
		if(_renderer==null || _renderer.Length <= 0)
		{
			Debug.LogError(gameObject.name + " -> MarkOnMouseOver ERROR: no renderers attached.");
			Destroy (this);
			return;
		}

		startColor = new Color[_renderer.Length];

		int count = 0;
		foreach(Renderer r in _renderer)
			startColor[count++] = r.material.color;
	}
	
	public void OnMouseExit()
	{
		hover = false;
	}
	
	public void OnMouseOver()
	{
		// Hover only begins while the cursor is visible; leaving clears it either way.
		if(!Screen.showCursor)
			return;
 		
		hover = true;
	}
	
	public void Update()
	{
		float fader = Time.deltaTime * speedHighlight;

		int count = 0;
		foreach(Renderer r in _renderer)
		{
			Color wish = startColor[count++];

			if(hover)
				wish = highlight;
				
			if(r.material.color != wish)
				r.material.color = HelperMath.Lerp(r.material.color, wish, fader);
		}
	}
}
