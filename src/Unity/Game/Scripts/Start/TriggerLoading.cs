using UnityEngine;

// The object must have a collider
[RequireComponent(typeof(Rigidbody)), RequireComponent(typeof(Collider)), System.Serializable]
public class TriggerLoading : MonoBehaviour {

	//
	// Use this for initialization
	// 
	public virtual void Start() {
		// Forced to a trigger. On entry the profiles are saved before the loading screen starts,
		// so changes are written before the scene changes.
		collider.isTrigger = true;
	}
		
	//
	// Fires when a collider enters
	//
	public virtual void OnTriggerEnter() {

		// Save the game
		Savegame.GetSavegame().SavePlayerProfiles();
		
		// Go to the loading screen scene
		LoadingScreen.Go();
	}
}
