using UnityEngine;

[System.Serializable]
public class ToggleEvents : MonoBehaviour {

	public ToggleAnimation toggle;
	
	//
	// Use this for initialization
	// 
	public virtual void Start() {

		if (!toggle) {
			Debug.LogError(gameObject.name + " -> ToggleEvents ERROR: no ToggleAnimation linked.");
			Destroy(this);
			return;
		}

		// Get states
		PlayerProfile profile = Savegame.GetProfile();
		// Syncs once here so the animation is right before the first Update.
		toggle.play = profile.useEvents;
	}
	
	//
	// Fires when the collider is clicked on
	//
	public virtual void OnMouseUp() {

		// Clicks are ignored while the menu or the resolution warning is showing.
		if (InGameMenu.IsShowingInGameMenu() || SetResolution.IsShowingResolutionWarning())
			return;

		// Toggle the state for events
		PlayerProfile profile = Savegame.GetProfile();
		profile.useEvents = !profile.useEvents;
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {
	
		// Determine the states of the toggle
		PlayerProfile profile = Savegame.GetProfile();
		// Polled every frame, so changes made elsewhere also show.
		toggle.play = profile.useEvents;
	}
}
