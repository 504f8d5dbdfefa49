using UnityEngine;


[System.Serializable]
public class ShowIntroSplash : MonoBehaviour {

	#region Vars
	// UI stuff
	public Texture2D splash;		// The intro splash over the UI
	
	/// <summary>
	/// Use this to get audio back to normal
	/// </summary>
	public AudioListener masterAudio;

	/// <summary>
	/// The intensity of the alpha
	/// </summary>
	public float alpha = 1;
	
	// Visual indicators
	public bool show = true;
	#endregion

	//
	// Use this for initialization
	// 
	public virtual void Start() {

		// Starts muted. Volume returns as the splash fades (alpha 0.4 gives volume 0.6).
		AudioListener.volume = 0f;
		// Hides on its own after 20 s if no input arrives.
		Invoke("HideNow", 20);
	}

	//
	// Update is called once per frame
	//
	public virtual void Update() {
		
		// If clicked
		if (Input.GetKeyUp(KeyCode.Space)	 ||
		    Input.GetKeyUp(KeyCode.Escape)	 ||
		    Input.GetMouseButtonUp(0)		 ||
		    Input.GetMouseButtonUp(1)		 ||
		    Input.GetMouseButtonUp(2))
			// Invoke showing the title and menu
			HideNow();
		
		// Compute the alpha
		alpha += Time.deltaTime * 1.5f * (show ? 1f : -1f);
		// At 1.5 per second a full fade-out takes about 0.67 s.
		alpha = Mathf.Clamp01(alpha);
		if (!show)
			AudioListener.volume = 1 - alpha;
		
		// Disable the component if the alpha is too low
		if (!show && alpha <= 0)
			enabled = false;
	}

	/// <summary>
	/// Quits the intro now.
	/// </summary>
	public virtual void HideNow() {

		show = false;
	}

	//
	// Draws the UI textures
	//
	public virtual void OnGUI() {

		// Fade it out
		GUI.color = GUI.color.setA(alpha);
		// Stretches the splash over the whole screen, whatever its aspect ratio.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splash, ScaleMode.StretchToFill);
	}
}
