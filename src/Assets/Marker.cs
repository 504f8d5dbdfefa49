/*
 * Draws a fading tooltip label beside a world-space target, joins it to the target with a line,
 * and keeps labels of different markers from overlapping. Update advances the fade and recomputes
 * the target's GUI point and the label rect. OnGUI then scales the GUI around that point, pushes
 * the rect clear of other markers through the static paintRect and paintStatus tables, eases the
 * drawn position toward it, and draws the line, the background and a clickable button.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Marker : MonoBehaviour
{
	public DesignSizes forScreen = DesignSizes.iPad3_Portrait;
	public int zDepth = -10000;
	public Transform target;
	/// <summary>
	/// Camera that renders the assigned target
	/// </summary>
	public Camera inCam;
	public string text = "ToolTip";
	public GUIStyle style;
	/// <summary>
	/// alignment relative to target - fixed, doesn't change during runtime
	/// </summary>
	public Positions placement = Positions.TopLeft;
	public Vector2 offset = new Vector2(-50, -50);
	public Vector2 lineOffset = new Vector2(-50, -50);
	public float repositionSpeed = 4f;
	public float fadeForSeconds = 0.8f;
	public bool hide;
	/// <summary>
	/// -1 means not clicked; otherwise it holds the Time.time of the last click and switches the
	/// tint to markColor until OnEnable resets it.
	/// </summary>
	public float markClicked = -1;
		
	//colors
	public Color markColor = Color.red;
	
	public Texture2D lineImage;
	public float lineWidth = 70;
	public Color bgColor = Color.grey;
	
	//gameobjects that will be notified by BroadcastMessage("Click", marker)
	public GameObject[] clickNotify;
	
	private float alpha;
	
	[NonSerialized]
	public static Hashtable paintStatus = new Hashtable();
	
	[NonSerialized]
	public static Hashtable paintRect = new Hashtable();
	
	//current marker properties
	private Vector2 designSize;
	private Vector2 screenPos;
	private Rect screenRect;
	private Vector2 p;
	
	public virtual void Awake()
	{
		if (!target)
		{
			Debug.LogError(gameObject.name + " -> Marker Awake(): no target assigned.");
			Destroy(this);
		}
		else
		{
			if (!paintRect.ContainsKey(this))
			{
				paintRect.Add(this, new Rect(0,0,0,0));
				paintStatus.Add(this, false);
			}
		}
	}
	
	public virtual void OnEnable()
	{
		markClicked = -1;
		hide = false;
	}
	
	public virtual void Update()
	{
		// The fade step per frame is deltaTime divided by fadeForSeconds, floored at 0.1 s; e.g.
		// 0.8 s with 0.016 s frames gives 0.02, so a full fade takes 50 frames. Once hidden and
		// fully faded, the component disables itself, which stops Update and OnGUI.
		alpha += Time.deltaTime / Mathf.Clamp(fadeForSeconds, 0.1f, fadeForSeconds) * ((hide == false) ? 1 : -1);
		alpha = Mathf.Clamp01(alpha);
		if (hide && alpha <= 0)
		{
			enabled = false;
		}
		
		designSize = ScreenHelper.GetDesignSize(forScreen);
		screenPos = GetScreenPos();
		screenRect = GetScreenRect(screenPos);
	}
	
	public virtual Vector2 GetScreenPos()
	{
		Vector3 pos = inCam.WorldToScreenPoint(target.position);
		pos.y = Screen.height - pos.y;
		return pos;
	}
	
	public virtual Rect GetScreenRect(Vector2 at)
	{
		Vector2 size = style.CalcSize(new GUIContent(text));
		return ScreenHelper.GetScreenRect(at + offset, size, placement, Pivot.Heading);
	}
	
	public virtual Rect FixOverlap(Rect screenRect)
	{
		Rect useScreenRect = ScreenHelper.GetRectWithScaleAroundPivot(screenRect);
		UnityScript.Lang.Array removeTheseMarkers = new UnityScript.Lang.Array();
		foreach (object loopVariable1 in paintRect.Keys)
		{
			Marker paintedMarker = loopVariable1 as Marker;
			if (!paintedMarker)
			{
				removeTheseMarkers.Add(paintedMarker);
				continue;
			}
			
			Rect paintedRect = (Rect)paintRect[paintedMarker];
			if (paintedMarker == this)
			{
				continue;
			}
			else if (!paintedMarker.enabled)
			{
				continue;
			}
			else if ((bool)paintStatus[paintedMarker] == false)
			{
				continue;
			}
			else if (!ScreenHelper.RectOverlap(useScreenRect, paintedRect))
			{
				continue;
			}
			
			// Moves this rect vertically clear of the painted one, down or up depending on which
			// top is higher; markers are visited in the Hashtable's enumeration order.
			Vector2 overlap = ScreenHelper.RectIntersection(useScreenRect, paintedRect);
			useScreenRect.y += overlap.y;
		}
			
		paintRect[this] = useScreenRect;
		paintStatus[this] = true;
		
		foreach (object loopVariable2 in removeTheseMarkers)
		{
			Marker removeMarker = loopVariable2 as Marker;
			paintRect.Remove(removeMarker);
			paintStatus.Remove(removeMarker);
		}
		
		return ScreenHelper.GetRectWithoutScaleAroundPivot(useScreenRect);
	}
	
	public virtual void DrawLine(Rect screenRect)
	{
		Vector2 pivot = ScreenHelper.GetPivot(placement, Pivot.Heading);
		
		Vector2 to = new Vector2(screenRect.x + screenRect.width * pivot.x, screenRect.y + screenRect.height * pivot.y);
		to += lineOffset;
		
		Vector2 dist = to - screenPos;
		
		if (dist.sqrMagnitude > 0)
		{
			// calculate angle to rotate
			float angle = Mathf.Rad2Deg * Mathf.Atan(dist.y / dist.x);
			if (dist.x < 0) angle += 180f;

			// matrix backup
			Matrix4x4 m = GUI.matrix;
			
			GUIUtility.RotateAroundPivot(angle, screenPos);
			Rect useScreenRect = new Rect(screenPos.x, screenPos.y - lineWidth/2, dist.magnitude, lineWidth);
			
			Texture2D image = lineImage;
			if (!image) image = ScreenHelper.pixel;
			
			GUI.DrawTexture(useScreenRect, image);

			// restore matrix				
			GUI.matrix = m;  
		}
	}
	
	public virtual void OnGUI()
	{
		if (!IsInViewport()) return;
		GUI.depth = zDepth;
		
		if (designSize.sqrMagnitude > 0)
		{
			// Scales GUI drawing by the actual/design size ratio around the target point; the zero
			// check skips drawing while designSize still has its initial zero value.
			GUIUtility.ScaleAroundPivot(designSize, screenPos);

			screenRect = FixOverlap(screenRect);
			
			// Eases the drawn position toward the resolved rect; with repositionSpeed 4 and 0.016
			// s frames it covers 6.4% of the gap per frame, starting from (0,0).
			p = Vector2.Lerp(p, new Vector2(screenRect.x, screenRect.y), Time.deltaTime * repositionSpeed);
			
			Rect finalRect = new Rect(p.x, p.y, screenRect.width, screenRect.height);

			GUI.color = ((markClicked == -1) ? bgColor : markColor);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
				
			DrawLine(finalRect);
	
			GUI.DrawTexture(finalRect, ScreenHelper.pixel, ScaleMode.StretchToFill);
		
			GUI.color = Color.white;
			
			// special fading of text
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			
			style.normal.textColor = new Color(style.normal.textColor.r, style.normal.textColor.g, style.normal.textColor.b, alpha);
			
			if (GUI.Button(finalRect, text, style))
			{
				foreach (GameObject obj in clickNotify)
				{
					if (obj)
						obj.BroadcastMessage("Click", this, SendMessageOptions.DontRequireReceiver);
				}
				
				markClicked = Time.time;
			}
		}
	}
	
	public virtual bool IsInViewport()
	{
		if (!target) return false;
		
		Vector3 inCamView = inCam.WorldToViewportPoint(target.position);
		if (inCamView.x < 0) return false;
		if (inCamView.x > 1) return false;
		if (inCamView.y < 0) return false;
		if (inCamView.y > 1) return false;
		if (inCamView.z < 0) return false;
		
		return true;
	}
}
