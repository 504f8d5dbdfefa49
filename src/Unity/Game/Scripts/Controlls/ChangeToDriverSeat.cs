using UnityEngine;

/// <summary>
/// Moves the player between the driver's seat and the train interior behind a screen fade, and
/// decides which camera is active.
/// </summary>
[System.Serializable]
public class ChangeToDriverSeat : MonoBehaviour {

	/// <summary>
	/// Used to fade to black and back again.
	/// </summary>
	public BlendScreen blendScreen;
	
	/// <summary>
	/// Attached to the player.
	/// </summary>
	public ShooterAvatar avatar;

	/// <summary>
	/// The spline of the train.
	/// </summary>
	public CRSplineFollow spline;
	
	/// <summary>
	/// Cameras to switch off
	/// </summary>
	public Follow follow;
	public Orbit orbit;
	public Camera[] stdCam;
	public Camera externalCam;

	/// <summary>
	/// The position the player should be in if he/she is in the driver's seat.
	/// </summary>
	public Transform driverSeat;

	/// <summary>
	/// The position the player should be in if he/she is inside the train.
	/// </summary>
	public Transform insideTrain;
	
	/// <summary>
	/// Sets effecting the DOF
	/// </summary>
	public DepthOfFieldScatter depthOfField;
	
	/// <summary>
	/// Indicator wheter to be in the driver's seat or not.
	/// </summary>
	public bool	seated = false;
	
	/// <summary>
	/// The change in spline region.
	/// </summary>
	public Vector2[] changeInSplineRegion;
	public AddSpeed addSpeed;

	/// <summary>
	/// Forces the cockpit view?
	/// </summary>
	public bool	forceCockpit;
	
	// Internal vars
	bool lastSeated;
	
	//
	// Determines if the player is in the drivers seat
	//
	public virtual bool IsInDriverSeat() {

		// Counts as driving only while the orbit camera is off, whatever seated says.
		return seated && !orbit.enabled;
	}
	
	//
	// Use this for initialization
	// 
	public virtual void Start() {
		
		if (!blendScreen || !avatar || !driverSeat || !insideTrain) {
			Debug.LogError(gameObject.name + " -> ChangeToDriverSeat ERROR: not enough elements linked.");
			Destroy(this);
			return;
		}
		
		// Instantly change the position
		ChangePosition(seated ? driverSeat : insideTrain);
		// Matching lastSeated here keeps the first Update from fading and moving the player again.
		lastSeated = seated;
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {
		
		// Reset if driver collider was triggered
		forceCockpit = false;
		
		// Checkenable
		if (changeInSplineRegion != null && spline) {
			for (int i = 0, max = changeInSplineRegion.Length; i < max; i++) {
				
				// Get the indicator if we are in the range where we should not have the change enabled
				float time = spline.position % 1f;
				// C# % keeps the sign, so -0.25 % 1 gives -0.25; adding 1 maps it to 0.75, keeping
				// time in [0,1).
				if (time < 0)
					time += 1;
				// Bounds are inclusive, and a region with x > y never matches.
				if (time >= changeInSplineRegion[i].x && time <= changeInSplineRegion[i].y) {
					
					// Move to first person
					orbit.enabled = false;
					follow.enabled = true;
					// Fades only on entry into the region, not on every frame spent inside it.
					if (!seated) {
						seated = true;
						blendScreen.SendMessage("Work");
					}
					// Blocks the E and C keys below for this frame; it is cleared again at the top
					// of each Update.
					forceCockpit = true;
					break;
				}
			}
		}
		
		// Change position
		if (Input.GetKeyUp(KeyCode.E)	 &&
		    !orbit.enabled				 &&
		    !forceCockpit) {
			
			// The player cannot leave the seat while atSpeed is 0.05 or more.
			if (seated && addSpeed.atSpeed >= 0.05f)
				return;
			seated = !seated;
			// Reset the speed
			if (!seated)
				addSpeed.hardBrake.current = 3;
			// The position itself changes further down, once the fade has reached half way.
			blendScreen.SendMessage("Work");
			avatar.lockLookdir = seated;
			Screen.showCursor = false;
		}
		
		// Toggle between the two camera modes
		// orbit -> follow -> orbit...
		if (Input.GetKeyUp(KeyCode.C) && !forceCockpit) {
			if (follow.enabled) {
				follow.enabled = false;
				orbit.enabled = true;
			}
			else if (orbit.enabled) {
				orbit.enabled = false;
				follow.enabled = true;
			}
			Screen.showCursor = false;
		}
		// Enable the camera for normal use if mode is follow
		if (follow.enabled)
			for (int i = 0, max = stdCam.Length; i < max; i++)
				stdCam[i].enabled = true;
		else if (orbit.enabled) {
			for (int i = 0, max = stdCam.Length; i < max; i++)
				stdCam[i].enabled = false;
		}
		externalCam.enabled = orbit.enabled;

		// Moves only when the screen is at least half faded, so the jump stays hidden. lastSeated
		// tracks the position actually applied.
		if (blendScreen.at >= 0.5f && lastSeated != seated) {
			if (seated)
				ChangePosition(driverSeat);
			else
				ChangePosition(insideTrain);
			lastSeated = seated;
		}
	}
	
	//
	// Change the position of the player
	//
	public virtual void ChangePosition(Transform to) {
		
		// Instantly change the position
		avatar.transform.position	= to.position;
		avatar.transform.rotation	= to.rotation;
		// Notify the motor
		avatar.lockMovement = (to == driverSeat);
		// Runs after the rotation is set so the look direction starts from the new seat.
		avatar.UpdateLookRotation();
	}
}
