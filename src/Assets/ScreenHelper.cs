/*
 * Layout helpers for immediate-mode GUI: mapping design resolutions to the real screen, anchoring
 * rects at one of nine positions with a pivot, converting relative 0–1 rects to pixels, drawing
 * tinted rects and status bars with a shared 1x1 white texture, and testing and resolving rect
 * overlap. GetPivot feeds GetScreenRect, GetRectPosition and marker line drawing.
 * GetRectWithScaleAroundPivot and its inverse move rects between GUI space and screen space
 * through the current GUI.matrix. Drawing methods multiply each color's alpha by the GUI.color
 * alpha in effect on entry, so callers' fades carry through.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class ScreenHelper : MonoBehaviour
{
	/// <summary>
	/// White, so GUI.color alone decides the drawn color.
	/// </summary>
	[NonSerialized]
	public static Texture2D pixel = GenerateColorTex(Color.white);
	
	public static Rect GetPosition(Positions at)
	{
		return GetPosition(at, DesignSizes.Viewport, Vector2.zero, Vector2.zero);
	}
	
	public static Rect GetPosition(Positions at, DesignSizes forScreen)
	{
		return GetPosition(at, forScreen, Vector2.zero, Vector2.zero);
	}
	
	public static Rect GetPosition(Positions at, DesignSizes forScreen, Vector2 size)
	{
		return GetPosition(at, forScreen, size, Vector2.zero);
	}
	
	/// <summary>
	/// Takes the anchor point on the chosen screen and shifts it back by size times pivot; e.g.
	/// BottomRight on HD720 with size (100,50) and pivot (1,1) gives Rect(1180,670,100,50).
	/// </summary>
	public static Rect GetPosition(Positions at, DesignSizes forScreen, Vector2 size, Vector2 pivot)
	{
		Vector2 screenSize = GetScreenSize(forScreen);
		
		Vector2 pos = new Vector2();
		
		if (at == Positions.TopLeft) pos = new Vector2(0, 0);	
		else if (at == Positions.TopCenter) pos = new Vector2(screenSize.x * 0.5f, 0);
		else if (at == Positions.TopRight) pos = new Vector2(screenSize.x, 0);
		else if (at == Positions.MiddleLeft) pos = new Vector2(0, screenSize.y * 0.5f);
		else if (at == Positions.MiddleCenter) pos = new Vector2(screenSize.x * 0.5f, screenSize.y * 0.5f);
		else if (at == Positions.MiddleRight) pos = new Vector2(screenSize.x, screenSize.y * 0.5f);
		else if (at == Positions.BottomLeft) pos = new Vector2(0, screenSize.y);
		else if (at == Positions.BottomCenter) pos = new Vector2(screenSize.x  * 0.5f, screenSize.y);
		else if (at == Positions.BottomRight) pos = new Vector2(screenSize.x, screenSize.y);
		
		return new Rect(pos.x - size.x*pivot.x, pos.y - size.y*pivot.y, size.x, size.y);
	}
	
	public static Vector2 GetScreenSize(DesignSizes forScreen)
	{
		Vector2 screen = new Vector2();
		if (forScreen == DesignSizes.Viewport) screen = new Vector2((float)Screen.width, (float)Screen.height);
		else if (forScreen == DesignSizes.MacBook_13) screen = new Vector2(1280, 800);
		else if (forScreen == DesignSizes.HD720) screen = new Vector2(1280, 720);
		else if (forScreen == DesignSizes.HD1080) screen = new Vector2(1920, 1080);
		else if (forScreen == DesignSizes.iPad_Portrait) screen = new Vector2(768, 1024);
		else if (forScreen == DesignSizes.iPad_Landscape) screen = new Vector2(1024, 768);
		else if (forScreen == DesignSizes.iPad3_Portrait) screen = new Vector2(1536, 2048);
		else if (forScreen == DesignSizes.iPad3_Landscape) screen = new Vector2(2048, 1536);
		return screen;
	}
	
	/// <summary>
	/// Gives the per-axis scale from design pixels to real pixels; e.g. a 1024x768 screen with
	/// iPad3_Landscape gives (0.5,0.5), and Viewport gives (1,1).
	/// </summary>
	public static Vector2 GetDesignSize(DesignSizes forScreen)
	{	
		Vector2 screen = GetScreenSize(forScreen);		
		return new Vector2((float)Screen.width / screen.x, (float)Screen.height / screen.y);
	}
	
	public static Vector2 GetDesignSizeInverse(DesignSizes forScreen)
	{
		Vector2 screen = GetScreenSize(forScreen);		
		return new Vector2(screen.x / (float)Screen.width, screen.y / (float)Screen.height);
	}
	
	public static Rect FactorRect(Rect r, Vector2 v)
	{
		return new Rect(r.x * v.x, r.y * v.y, r.width * v.x, r.height * v.y);
	}
	
	public static Texture2D GenerateColorTex(Color c)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, c);
		tex.Apply();
		
		return tex;
	}
	
	//relative is eg. percentage based rectangle (0-1 width/height) 
	//output is pixel perfect rectangle (eg. 640, 480)...
	//positionOnly=true means only x and y get affected
	public static Rect RelativeToReal(Rect relative)
	{
		return RelativeToReal(relative, false);
	}
	
	public static Rect RelativeToReal(Rect relative, bool positionOnly)
	{
		return RelativeToReal(relative, positionOnly, new Vector2(Screen.width, Screen.height));
	}
	
	//output is relative to design dimension
	public static Rect RelativeToReal(Rect relative, bool positionOnly, Vector2 screenDimensions)
	{
		relative.x *= Screen.width;
		relative.y *= Screen.height;
		
		if (positionOnly)
		{
			return relative;
		}
		else
		{
			relative.width *= screenDimensions.x;
			relative.height *= screenDimensions.y;
			return relative;
		}
	}
	
	public static Vector2 GetStyleDimensions(GUIStyle style, string text)
	{
		Vector2 dim = style.CalcSize(new GUIContent(text));
		// With a fixed width the text wraps, so the height is recomputed for that width.
		if (style.fixedWidth != 0) dim.y = style.CalcHeight(new GUIContent(text), style.fixedWidth);
		return dim;
	}
	
	public static void DrawStatusBar(Rect pos, float at)
	{
		DrawStatusBar(Color.white, new Color(0.1f, 0.1f, 0.1f, 1f), pos, at);
	}
	
	/// <summary>
	/// pos is a relative rect giving the bar's center and size; after conversion it is widened to
	/// at least 50 px and 3 px high and shifted so its center lands on that point. The outer color
	/// fills the whole bar, then the inner color fills the fraction at, clamped to 0–1, from the
	/// left. GUI.color is left at the inner tint.
	/// </summary>
	public static void DrawStatusBar(Color inner, Color outer, Rect pos, float at)
	{
		float backupAlpha = GUI.color.a;
		
		at = Mathf.Clamp01(at);
		pos = RelativeToReal(pos);
		pos.width = Mathf.Clamp(pos.width, 50, pos.width);
		pos.height = Mathf.Clamp(pos.height, 3, pos.height);
		
		pos.x -= pos.width / 2;
		pos.y -= pos.height / 2;
		
		GUI.color = outer;
		float alpha = GUI.color.a * backupAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(pos, ScreenHelper.pixel, ScaleMode.StretchToFill, true);
		
		
		pos.width = pos.width * at;
		
		GUI.color = inner;
		alpha = GUI.color.a * backupAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(pos, ScreenHelper.pixel, ScaleMode.StretchToFill, true);
	}
	
	public static void DrawBG(Color color)
	{
		DrawBG(color, new Rect(0,0,1,1), null, Vector2.zero, DesignSizes.MacBook_13); 
	}
	
	public static void DrawBG(Color color, Texture2D image, Vector2 imagePos)
	{
		DrawBG(color, new Rect(0,0,1,1), image, imagePos, DesignSizes.MacBook_13);
	}
	
	public static void DrawBG(Color color, Texture2D image, Vector2 imagePos, DesignSizes forScreen)
	{
		DrawBG(color, new Rect(0,0,1,1), image, imagePos, forScreen);
	}
	
	/// <summary>
	/// pos is relative and defaults to the whole screen; the image is scaled by the design ratio
	/// and centered on imagePos, which is also relative, so (0.5,0.5) centers it on screen.
	/// </summary>
	public static void DrawBG(Color color, Rect pos, Texture2D image, Vector2 imagePos, DesignSizes forScreen)
	{
		float backupAlpha = GUI.color.a;
		
		GUI.color = color;
		float alpha = GUI.color.a * backupAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		pos = RelativeToReal(pos);
		GUI.DrawTexture(pos, ScreenHelper.pixel, ScaleMode.StretchToFill, true);
		
		if (!image) return;
		
		Vector2 screenSize = GetDesignSize(forScreen);
		float w = image.width * screenSize.x;
		float h = image.height * screenSize.y;
		
		Rect imageRect = new Rect(imagePos.x, imagePos.y, w, h);
		// positionOnly keeps w and h in pixels, so only the center point is converted.
		imageRect = RelativeToReal(imageRect, true);
		imageRect.x -= w/2;
		imageRect.y -= h/2;
		
		GUI.color = Color.white;
		alpha = GUI.color.a * backupAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(imageRect, image, ScaleMode.StretchToFill, true);
	}
	
	/// <summary>
	/// Returns true when any corner of r1 lies in r2 or when the open intervals intersect;
	/// Rect.Contains includes the min edges, so r1 touching r2's left or top edge can count as
	/// overlap, while touching its right or bottom edge does not.
	/// </summary>
	public static bool RectOverlap(Rect r1, Rect r2)
	{
		Vector2 botLeft = new Vector2(r1.x, r1.y + r1.height);
		Vector2 botRight = new Vector2(r1.x + r1.width, r1.y + r1.height);
		Vector2 topRight = new Vector2(r1.x + r1.width, r1.y);
		Vector2 topLeft = new Vector2(r1.x, r1.y);
		
		bool ov = r2.Contains(botLeft);
		if (!ov) ov = r2.Contains(botRight);
		if (!ov) ov = r2.Contains(topRight);
		if (!ov) ov = r2.Contains(topLeft);
		if (!ov) ov = r1.x < r2.x + r2.width && r2.x < r1.x + r1.width && r1.y < r2.y + r2.height && r2.y < r1.y + r1.height;
		
		return ov;
	}
	
	/// <summary>
	/// For each axis, returns the shift that moves r1 clear of r2: positive to r2's far edge if r1
	/// starts at or after r2, else negative to just before r2's near edge. E.g. r1.y 100, h 30
	/// against r2.y 90, h 30 gives y 20, moving r1 to 120, just below r2.
	/// </summary>
	public static Vector2 RectIntersection(Rect r1, Rect r2)
	{
		float x = 0, y = 0;
		
		float r1x2 = r1.x + r1.width;
		float r1x = r1.x;
		
		if (!(r1.x >= r2.x))
		{
			x = -(r1x2 - r2.x);
		}
		else
		{
			x = r2.x + r2.width - r1x;
		}
		
		float r1y = r1.y;
		float r1y2 = r1.y + r1.height;
		
		if (!(r1.y >= r2.y))
		{
			y = -(r1y2 - r2.y);
		}
		else
		{
			y = r2.y + r2.height - r1y;
		}
		return new Vector2(x, y);
	}
	
	public static bool RectIsNull(Rect r)
	{
		bool ret = r.x == 0;
		if (ret) ret = r.y == 0;
		if (ret) ret = r.width == 0;
		if (ret) ret = r.height == 0;
		
		return ret;
	}
	
	/// <summary>
	/// Heading values are the fraction of the rect lying before the anchor; e.g. TopLeft (1,1) puts
	/// the rect's bottom-right corner on it, so the rect sits up and to the left, and Pivot inverts
	/// the values. BottomRight has no branch, so it keeps (0,0) as Heading and (1,1) as Pivot.
	/// </summary>
	public static Vector2 GetPivot(Positions placement, Pivot type)
	{
		Vector2 pivot = Vector2.zero;
		
		if (placement == Positions.TopLeft) pivot = new Vector2(1, 1);
		else if (placement == Positions.TopCenter) pivot = new Vector2(0.5f, 1);
		else if (placement == Positions.TopRight) pivot = new Vector2(0, 1);
		else if (placement == Positions.MiddleLeft) pivot = new Vector2(1, 0.5f);
		else if (placement == Positions.MiddleCenter) pivot = new Vector2(0.5f, 0.5f);
		else if (placement == Positions.MiddleRight) pivot = new Vector2(0, 0.5f);
		else if (placement == Positions.BottomLeft) pivot = new Vector2(1, 0);
		else if (placement == Positions.BottomCenter) pivot = new Vector2(0.5f, 0);
		
		if (type == Pivot.Pivot)
		{
			pivot.x = 1f - pivot.x;
			pivot.y = 1f - pivot.y;
		}
		
		return pivot;
	}
	
	public static Rect GetScreenRect(Vector2 at, Vector2 size, Positions placement)
	{
		return GetScreenRect(at, size, placement, Pivot.Pivot);
	}
	
	public static Rect GetScreenRect(Vector2 at, Vector2 size, Positions placement, Pivot type)
	{
		Vector2 pivot = GetPivot(placement, type);
		return new Rect(at.x - size.x * pivot.x, at.y - size.y * pivot.y, size.x, size.y);
	}
	
	public static Vector2 GetRectPosition(Rect r, Positions placement)
	{
		Vector2 pivot = GetPivot(placement, Pivot.Pivot);
		return new Vector2(r.x + r.width * pivot.x, r.y + r.height * pivot.y);
	}
	
	/// <summary>
	/// Maps both corners through the current GUI.matrix into screen space, so rects drawn under
	/// different scalings can be compared; GetRectWithoutScaleAroundPivot maps them back.
	/// </summary>
	public static Rect GetRectWithScaleAroundPivot(Rect r)
	{
		Vector2 topLeft = GUIUtility.GUIToScreenPoint(new Vector2(r.x, r.y));
		Vector2 botRight = GUIUtility.GUIToScreenPoint(new Vector2(r.x + r.width, r.y + r.height));
		return new Rect(topLeft.x, topLeft.y, botRight.x - topLeft.x, botRight.y - topLeft.y);
	}
	
	public static Rect GetRectWithoutScaleAroundPivot(Rect r)
	{
		Vector2 topLeft = GUIUtility.ScreenToGUIPoint(new Vector2(r.x, r.y));
		Vector2 botRight = GUIUtility.ScreenToGUIPoint(new Vector2(r.x + r.width, r.y + r.height));
		return new Rect(topLeft.x, topLeft.y, botRight.x - topLeft.x, botRight.y - topLeft.y);
	}
}

public enum DesignSizes { Viewport, MacBook_13, HD720, HD1080, iPad_Portrait, iPad_Landscape, iPad3_Portrait, iPad3_Landscape }

public enum Positions { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

public enum Pivot { Pivot, Heading }
