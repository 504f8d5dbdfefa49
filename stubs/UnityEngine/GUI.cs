// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUIUtility, GUIStyle, GUIContent.
// Nothing is drawn; the texts drawn in the last frame are listed in GUI.drawn, text sizes are
// estimated from characters and lines, and a Button is clicked when the mouse button went up
// this frame inside its rect (through GUI.matrix; GUI space has y down).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
	}

	[System.Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public float fixedWidth;
		public int fontSize;
		float CharWidth => (fontSize > 0 ? fontSize : 13) * 0.55f;
		float LineHeight => (fontSize > 0 ? fontSize : 13) * 1.2f;
		public Vector2 CalcSize(GUIContent content)
		{
			if (content.image) return new Vector2(content.image.width, content.image.height);
			string[] lines = content.text.Split('\n');
			return new Vector2(lines.Max(l => l.Length) * CharWidth, lines.Length * LineHeight);
		}
		public float CalcHeight(GUIContent content, float width)
		{
			if (width <= 0) return CalcSize(content).y;
			return content.text.Split('\n').Sum(l => System.Math.Max(1, (int)System.Math.Ceiling(l.Length * CharWidth / width))) * LineHeight;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static readonly List<string> drawn = new List<string>();

		internal static void BeginFrame()
		{
			drawn.Clear();
			color = Color.white;
			matrix = Matrix4x4.identity;
		}

		public static void Label(Rect position, string text) => Label(position, text, null);
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add(text);
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, new GUIContent(image), style);
		static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			if (content.text.Length > 0) drawn.Add(content.text);
			// Only the release counts here: a button reports a click when the left button went up
			// inside its rect this frame, where Unity's GUI.Button also needs the press to have
			// begun on that same button.
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return position.Contains(GUIUtility.ScreenToGUIPoint(mouse));
		}
	}

	public static class GUIUtility
	{
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) => GUI.matrix.MultiplyPoint(guiPoint);
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => GUI.matrix.inverse.MultiplyPoint(screenPoint);
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) =>
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		public static void RotateAroundPivot(float angle, Vector2 pivot) =>
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
	}
}
