// Stand-in for Unity's input devices and screen (UnityEngine): Input, KeyCode, Touch, Screen and
// Resolution. The host feeds them: Press/Release keys and buttons, MoveMouse, SetAxis, Type and
// SetTouches; a key's Down and Up hold for the one frame after the change.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "", typedNow = "";
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition;
		public static string inputString => typedNow;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		/// <summary>
		/// An axis that was never set reads 0 here, and a set value comes back unchanged with no
		/// smoothing, where Unity throws for an axis that isn't defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;

		// the host's side
		public static void Press(KeyCode key) { if (held.Add(key)) pressed.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }
		public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);
		public static void ReleaseMouse(int button) => Release(KeyCode.Mouse0 + button);
		public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void Type(string text) => typed += text;
		public static void SetTouches(params Touch[] now) => touches = now;

		internal static void NextFrame()
		{
			down.Clear(); up.Clear();
			down.UnionWith(pressed); up.UnionWith(released);
			pressed.Clear(); released.Clear();
			typedNow = typed; typed = "";
		}

		internal static void Reset()
		{
			held.Clear(); pressed.Clear(); released.Clear(); down.Clear(); up.Clear(); axes.Clear();
			typed = typedNow = "";
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool showCursor = true;
		public static Resolution[] resolutions;
		public static Resolution currentResolution => new Resolution { width = width, height = height };

		/// <summary>
		/// The fullscreen flag is ignored and the new size applies at once, where Unity applies a
		/// resolution change only after the current frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1280, 800, false);
			showCursor = true;
			resolutions = new[] { (800, 600), (1024, 768), (1280, 720), (1280, 800), (1920, 1080) }
				.Select(r => new Resolution { width = r.Item1, height = r.Item2 }).ToArray();
		}

		static Screen() { Reset(); }
	}
}
