/*
 * Drives one profile slot on the start screen. Clicking the slot makes its profile the current one
 * and starts name editing. Each frame, Update reads the profile from Savegame, tints and lifts the
 * slot if it is current, and types released letter keys into the name. It then fills the info text
 * and reloads the labels for the profile's language; the info text uses the labels loaded on the
 * previous frame.
 */
using UnityEngine;

/// <summary>
/// Holds the labels read from XML by Helper.LoadXML: indexes 0 to 5 and 7 build the info text, and
/// index 8 is the default name.
/// </summary>
[System.Serializable]
public class DataControlProfile {

	public string[]		labels;
}

[System.Serializable]
public class ControlProfile : MonoBehaviour {

	/// <summary>
	/// Which profile to edit
	/// </summary>
	public int profileID = 0;
	
	/// <summary>
	/// Shows the profile name
	/// </summary>
	public TextMesh nameOfPlayer;
	
	/// <summary>
	/// Shows profile details
	/// </summary>
	public TextMesh info;
	
	/// <summary>
	/// Name tint while editing; at other times the color captured in Start is restored.
	/// </summary>
	public Color editColor = Color.white;
	
	// Data
	public DataControlProfile data;

	// Internal vars
	Color	startColor;
	/// <summary>
	/// Update resets to this position every frame before lifting, so the lift does not build up:
	/// with y = 0.5 the current slot sits at 1.5 on every frame, not at 4.5 on the next one.
	/// </summary>
	Vector3 startPos;
	/// <summary>
	/// Set by a click, and cleared by Return, keypad Enter or Space, or when another profile
	/// becomes current.
	/// </summary>
	bool	editName = false;

	PlayerProfile profile;

	//
	// Use this for initialization
	// 
	public virtual void Start() {

		if (!nameOfPlayer || !info) {
			Debug.LogError(gameObject.name + " -> ControlProfile ERROR: not enough TextMeshs!");
			Destroy(this);
			return;
		}
		
		// Get the coloring
		startColor = nameOfPlayer.renderer.material.color;
		startPos = transform.localPosition;
	}
	
	//
	// Fires when the collider is clicked on
	//
	public virtual void OnMouseUp() {

		if (InGameMenu.IsShowingInGameMenu() || SetResolution.IsShowingResolutionWarning())
			return;
		
		// Select as the playing dude
		Savegame save = Savegame.GetSavegame();
		// Becoming current is what lets Update lift this slot and accept typing into it.
		save.currentProfile = profileID;
		
		// Enable the naming
		editName = true;
	}
	
	/// <summary>
	/// Checks A to Z in order and returns the first letter released this frame, so at most one
	/// letter is typed per frame.
	/// </summary>
	public virtual string GetKey() {
		if (Input.GetKeyUp(KeyCode.A))
			return KeyCode.A.ToString();
		else if (Input.GetKeyUp(KeyCode.B))
			return KeyCode.B.ToString();
		else if (Input.GetKeyUp(KeyCode.C))
			return KeyCode.C.ToString();
		else if (Input.GetKeyUp(KeyCode.D))
			return KeyCode.D.ToString();
		else if (Input.GetKeyUp(KeyCode.E))
			return KeyCode.E.ToString();
		else if (Input.GetKeyUp(KeyCode.F))
			return KeyCode.F.ToString();
		else if (Input.GetKeyUp(KeyCode.G))
			return KeyCode.G.ToString();
		else if (Input.GetKeyUp(KeyCode.H))
			return KeyCode.H.ToString();
		else if (Input.GetKeyUp(KeyCode.I))
			return KeyCode.I.ToString();
		else if (Input.GetKeyUp(KeyCode.J))
			return KeyCode.J.ToString();
		else if (Input.GetKeyUp(KeyCode.K))
			return KeyCode.K.ToString();
		else if (Input.GetKeyUp(KeyCode.L))
			return KeyCode.L.ToString();
		else if (Input.GetKeyUp(KeyCode.M))
			return KeyCode.M.ToString();
		else if (Input.GetKeyUp(KeyCode.N))
			return KeyCode.N.ToString();
		else if (Input.GetKeyUp(KeyCode.O))
			return KeyCode.O.ToString();
		else if (Input.GetKeyUp(KeyCode.P))
			return KeyCode.P.ToString();
		else if (Input.GetKeyUp(KeyCode.Q))
			return KeyCode.Q.ToString();
		else if (Input.GetKeyUp(KeyCode.R))
			return KeyCode.R.ToString();
		else if (Input.GetKeyUp(KeyCode.S))
			return KeyCode.S.ToString();
		else if (Input.GetKeyUp(KeyCode.T))
			return KeyCode.T.ToString();
		else if (Input.GetKeyUp(KeyCode.U))
			return KeyCode.U.ToString();
		else if (Input.GetKeyUp(KeyCode.V))
			return KeyCode.V.ToString();
		else if (Input.GetKeyUp(KeyCode.W))
			return KeyCode.W.ToString();
		else if (Input.GetKeyUp(KeyCode.X))
			return KeyCode.X.ToString();
		else if (Input.GetKeyUp(KeyCode.Y))
			return KeyCode.Y.ToString();
		else if (Input.GetKeyUp(KeyCode.Z))
			return KeyCode.Z.ToString();
		// No letter released gives an empty string, so appending it leaves the name unchanged.
		return string.Empty;
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {

		// Get the profile
		profile = Savegame.GetProfile(profileID);
		// An empty slot skips all drawing and never loads its labels.
		if (profile == null)
			return;

		// Color for editing
		Color c = startColor;
		if (editName)
			c = editColor;
		nameOfPlayer.renderer.material.color = c;
		nameOfPlayer.text = profile.name;
		transform.localPosition = startPos;

		// If active, hover up
		if (profileID == Savegame.GetCurrentProfile())
			transform.localPosition = transform.localPosition.setY(transform.localPosition.y * 3);

		// Edit the name
		if (profileID == Savegame.GetCurrentProfile()) {
			// The length check runs before appending, so a name can reach 11 characters.
			if (editName) {
				// Add char
				if (profile.name.Length <= 10)
					profile.name += GetKey();
				// Remove char
				if (Input.GetKeyUp(KeyCode.Delete) || Input.GetKeyUp(KeyCode.Backspace))
					if (profile.name.Length >= 1)
						profile.name = profile.name.Substring(0, profile.name.Length - 1);
				
				// Quit naming
				if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Space))
					editName = false;
			} else {		// Only fixed the name if we are not editing this profile at the moment
				// Runs only while not editing, so the player can clear the name completely while
				// typing.
				if ((profile.name == string.Empty) && data != null)
					profile.name = data.labels[8];
			}
		} else
			editName = false;
		
		// Adjust info textmesh
		if (data != null && data.labels.Length > 0) {
			// Shows the profile's rank, then kilometres, time, average speed, passengers,
			// passenger kilometres and points, one per line.
			info.text 		= data.labels[7] + " " + profile.rank.ToString() + "\n\n" +
							  data.labels[0] + " " + profile.totalKM + "\n" +
							  data.labels[1] + " " + ConvertTime(profile.totalTime) + "\n" +
							  data.labels[2] + " " + profile.averageSpeed + "\n" +
							  data.labels[3] + " " + profile.totalPassengers + "\n" +
							  data.labels[4] + " " + profile.totalPassengerKM + "\n" +
							  data.labels[5] + " " + profile.points;
			
		}

		// Load the profile in the player's language
		data = Helper.LoadXML(new DataControlProfile(), "ControlProfile_" + profile.language) as DataControlProfile;
	}

	//
	// Converts seconds into D, H, M
	//
	public virtual string ConvertTime(float seconds) {
		
		// Example: 90061 seconds is 1 day, leaving 3661, which is 1 hour, leaving 61, which is 1
		// minute, so the result is "1D 1H 1M". Leftover seconds are dropped.
		float remaining	= seconds;
		
		// Days, Hours and minutes
		float	days	= Mathf.Floor(remaining / (60*60*24));
		remaining		-= days * (60 * 60 * 24);
		if (remaining < 0) remaining = 0;
		float	hours	= Mathf.Floor(remaining / (60*60));
		remaining		-= hours * (60 * 60);
		if (remaining < 0) remaining = 0;
		float	mins	= Mathf.Floor(remaining / 60);
		
		// "f0" prints each value with no decimals.
		return days.ToString("f0") + "D " + hours.ToString("f0") + "H " + mins.ToString("f0") + "M";
	}
}
