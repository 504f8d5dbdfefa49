using UnityEngine;

// The object must have a collider
[RequireComponent(typeof(Rigidbody)), RequireComponent(typeof(Collider)), System.Serializable]
public class TriggerExit : MonoBehaviour {
	#region Vars
	/// <summary>
	/// The depth of the curtain
	/// </summary>
	public int zDepth = -15000;
	
	/// <summary>
	/// Which color to use for the background
	/// </summary>
	public Color bgColor = Color.black;
	
	/// <summary>
	/// How long the fadeout should take
	/// </summary>
	public float fadeTimeInSeconds = 0.8f;
	
	// Internal GUI fader
	private bool	quitNow;
	private float	factor;
	private float	alpha;
	#endregion
	
	//
	// Use this for initialization
	// 
	public virtual void Start() {
		// Fade speed per second: 0.8 s gives 1.25, so alpha reaches 1 after the set time.
		factor = 1f / Mathf.Clamp(fadeTimeInSeconds, 0.001f, fadeTimeInSeconds);
		// Forced to a trigger so entering colliders fire OnTriggerEnter instead of being blocked.
		collider.isTrigger = true;
	}
	
	/// <summary>
	/// Work this instance.
	/// </summary>
	public virtual void Work() {

		// Never cleared, so once started the fade only runs toward black and quitting.
		quitNow = true;
	}
	
	//
	// Fires when a collider enters
	//
	public virtual void OnTriggerEnter() {
		Work();
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {

		// Update the fader
		alpha += Time.deltaTime * factor * (quitNow ? 1 : -1);
		alpha = Mathf.Clamp01(alpha);
	}
	
	// Fade to black before exit
	public virtual void OnGUI() {
		
		// Determine alpha
		if (alpha <= 0)
			return;
		
		// Lower depth draws on top, so -15000 covers the in-game menu at -10000.
		GUI.depth = zDepth;
		
		// Alpha when drawing
		GUI.color = GUI.color.setA(alpha);
		// Quits only once fully black, after this frame's black has been drawn. Application.Quit
		// does nothing in the editor.
		ScreenHelper.DrawBG(bgColor);
		
		// Quit if it is faded out
		if (alpha >= 1f)
			Application.Quit();
	}
}
