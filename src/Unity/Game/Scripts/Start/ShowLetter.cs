using UnityEngine;

[System.Serializable]
public class DataLetter {

	public string[]		labels;
}

[System.Serializable]
public class ShowLetter : MonoBehaviour {

	#region Vars
	public DataLetter data;

	/// <summary>
	/// Should we show the letter
	/// </summary>
	public bool show;

	/// <summary>
	/// The intensity of the alpha
	/// </summary>
	public float alpha;

	/// <summary>
	/// Letter contents
	/// </summary>
	public string text;

	/// <summary>
	/// The GUI style
	/// </summary>
	public GUIStyle style;

	/// <summary>
	/// Color of the background
	/// </summary>
	public Color bgColor = new Color(0, 0, 0, 0.7f);

	/// <summary>
	/// What resolution should the text adapt for?
	/// </summary>
	public DesignSizes forScreen = DesignSizes.HD1080;
	#endregion

	//
	// Use this for initialization
	// 
	public virtual void Start() {
		
		PlayerProfile profile = Savegame.GetProfile();
		data = Helper.LoadXML(new DataLetter(), "Letter_" + profile.language) as DataLetter;

		// OnEnable already ran before Start, possibly with no data loaded, so it is called again
		// here once data is loaded.
		enabled = profile.showLetter;
		if (enabled)
			OnEnable();
	}

	//
	// Called when the component becomes visible
	//
	public virtual void OnEnable() {

		if (data == null)
			return;
		PlayerProfile profile = Savegame.GetProfile();
		// Disables itself when no letter is pending.
		enabled = profile.showLetter;
		// Cleared right away so the letter shows only once per pending flag.
		profile.showLetter = false;
		
		// Choose which letter text to display
		text = data.labels[0] + " >" + profile.name + "<\n\n";
		if (profile.goodLetter)
			text += data.labels[1] + "\n\n>>>" + profile.rank.ToString() + "<<<\n\n" + data.labels[2];
		else
			text += data.labels[3] + "\n\n>>>" + profile.rank.ToString() + "<<<\n\n" + data.labels[4];

		// The motor vars
		alpha = 0;
		show = true;
		// Cancels any earlier hide so the 10 s always count from this enable.
		CancelInvoke();
		Invoke("HideNow", 10);
	}
	
	/// <summary>
	/// Hides the letter now.
	/// </summary>
	public virtual void HideNow() {

		show = false;
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {
		
		// If clicked
		if (Input.GetKeyUp(KeyCode.Escape) ||
		    Input.GetKeyUp(KeyCode.Space))
			// Hide
			HideNow();
		
		// Compute the alpha
		alpha += Time.deltaTime * 1.5f * (show ? 1f : -1f);
		alpha = Mathf.Clamp01(alpha);
		
		// Disable the component if the alpha is too low
		if (alpha <= 0 && !show)
			enabled = false;
	}

	//
	// Show the HUD
	//
	public virtual void OnGUI() {
		
		if (alpha <= 0)
			return;
		
		// Gui stuff for drawing
		GUI.color = GUI.color.setA(alpha);
		ScreenHelper.DrawBG(bgColor);
		// Determine the text scale
		Vector2 scale = ScreenHelper.GetDesignSize(forScreen);
		// Scales from the top-left so text laid out for the design size fits the screen.
		GUIUtility.ScaleAroundPivot(scale, Vector2.zero);

		// Alpha when drawing
		GUI.color = Color.white;
		GUI.color = GUI.color.setA(alpha);
		#region Letter
		// The rect is divided by the scale so it spans exactly the screen after scaling (scale 0.5
		// gives a rect twice the screen size).
		GUI.Label(new Rect(0, 0, Screen.width / scale.x, Screen.height / scale.y), text, style);
		#endregion
	}
}
