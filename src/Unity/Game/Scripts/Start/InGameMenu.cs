using UnityEngine;

[System.Serializable]
public class DataInGameMenu {

	public string[]		labels;
}

[System.Serializable]
public class InGameMenu : MonoBehaviour {

	//
	// Vars
	public DesignSizes forScreen = DesignSizes.MacBook_13;

	/// <summary>
	/// The depth of the curtain
	/// </summary>
	public int zDepth = -10000;

	public GUIStyle style;
	/// <summary>
	/// Which color to use for the background
	/// </summary>
	public Color bgColor = new Color(0, 0, 0, 0.8f);

	/// <summary>
	/// How long the fadeout should take
	/// </summary>
	public float fadeForSeconds = 0.8f;

	public Component[] callbacks;
	#region Privates
	DataInGameMenu data;
	
	bool	show;
	/// <summary>
	/// Static, so IsShowingInGameMenu reports true while any instance's fade is above 0, including
	/// during fade-out.
	/// </summary>
	[System.NonSerialized]
	static public float	alpha;
	float	factor;
	
	int totalOptions = 2;
	#endregion

	//
	// Use this for initialization
	//
	public virtual void Start() {

		Screen.showCursor = false;
	}
	
	//
	// Checkenable to determine if the menu is showing
	//
	static public bool IsShowingInGameMenu() {

		return alpha > 0;
	}
	
	//
	// Called when the component becomes visible
	//
	public virtual void OnEnable() {
		
		alpha = 0;
		show = false;
		// Fade speed per second: 0.8 s gives 1.25. The lower bound keeps the division from being
		// by zero.
		factor = 1f / Mathf.Clamp(fadeForSeconds, 0.001f, fadeForSeconds);
	}

	//
	// Update is called once per frame
	//
	public virtual void Update() {
		
		// Update the fader
		alpha += Time.deltaTime * factor * (show ? 1 : -1);
		alpha = Mathf.Clamp01(alpha);

		// Update the text
		PlayerProfile profile = Savegame.GetProfile();
		// Reloaded every frame so a language change applies at once.
		data = Helper.LoadXML(new DataInGameMenu(), "InGameMenu_" + profile.language) as DataInGameMenu;

		// Toggle showing
		if (Input.GetKeyUp(KeyCode.Space) ||
		    (Screen.showCursor && Input.GetKeyUp(KeyCode.Escape)))
			Screen.showCursor = !Screen.showCursor;
		
		// Toggle menu
		if (!Screen.showCursor && Input.GetKeyUp(KeyCode.Escape)) {
			
			// Dont show while the res warning is on display
			if (!show && SetResolution.IsShowingResolutionWarning())
				return;

			// Dont show while the player is in camera
			if (!show && PositionOnCamera.IsOnCamera())
				return;

			// The cursor toggle above runs first, so one Escape while the menu is open hides the
			// cursor and then reaches here to close the menu.
			show = !show;
			Screen.showCursor = show;
		}
	}
	
	/// <summary>
	/// Show the options
	/// </summary>
	public virtual void OnGUI() {
		
		// Determine alpha
		if (alpha <= 0 || data == null)
			return;

		GUI.depth = zDepth;
		
		// Gui stuff for drawing
		GUI.color = Color.white;
		GUI.color = GUI.color.setA(alpha);
		ScreenHelper.DrawBG(bgColor);
		
		// Get the total height of the buttons
		float totalHeight = 0;
		// Only the first totalOptions labels become buttons. Each height includes 50 px of
		// spacing.
		for (int i = 0; i < totalOptions; i++)
			totalHeight += style.CalcSize(new GUIContent(data.labels[i])).y + 50;
		
		// Determine the scale
		Vector2 scale = ScreenHelper.GetDesignSize(forScreen);
			
		// Draw options
		for (int i = 0; i < totalOptions; i++) {

			Vector2 size = style.CalcSize(new GUIContent(data.labels[i]));
			// Centred horizontally and stacked downward by the average button height.
			Rect button  = new Rect(Screen.width * 0.5f - size.x * scale.x * 0.5f , Screen.height * 0.5f  - size.y * scale.y * 0.5f + ((totalHeight / totalOptions * i) + 1) * scale.y, size.x, size.y);
			Matrix4x4 save = GUI.matrix;
			// Scales around the button's top-left corner. The matrix is restored after each button
			// so the scales do not stack.
			GUIUtility.ScaleAroundPivot(scale, new Vector2(button.x, button.y));
			
			// Alpha when drawing
			GUI.color = Color.white;
			Color c = style.normal.textColor;
			// GUI.color is reset to white, so the fade goes through the style's text colour. That
			// change stays on the shared style.
			style.normal.textColor = c.setA(alpha);
			
			// Show the button
			if (GUI.Button(button, data.labels[i], style) && callbacks != null && callbacks.Length > i && callbacks[i]) {
				// Button i fires callback i. A button without a matching callback does nothing.
				callbacks[i].SendMessage("Work");
				// Hide the menu
				show = false;
				break;
			}
			GUI.matrix = save;
		}
	}
}
