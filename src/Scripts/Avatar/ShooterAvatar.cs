/*
 * Drives a CharacterController rig from mouse, axis and arrow-key input. Each frame it adds yaw
 * and pitch into lookRotation, eases the transform toward that rotation, and moves along the input
 * direction relative to the view. An optional avatar transform follows the controller's position
 * and takes yaw only. baseAngles is the reference that both clamping and the lockLookdir
 * return-to-center measure from. Start captures it, and UpdateLookRotation re-centers it after the
 * transform is rotated from outside.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (CharacterController))]
public class ShooterAvatar : MonoBehaviour
{
	public float moveSpeed = 3;
	public float turnSpeed = 5;
	public float turnUpdate = 5;

	public Vector2 lookLimit = new Vector2(30, 45);

	public Transform avatar;

	public bool lockMovement;
	public bool lockLookdir;
	public bool lockInput;

	//-------------------------------
	
	private Vector2 baseAngles;
	private CharacterController controller;
	/// <summary>
	/// Look angles in degrees: x is pitch, y is yaw.
	/// </summary>
	private Vector2	lookRotation;
	
	//------------------------------
	
	public void Start()
	{
		controller = GetComponent<CharacterController>();
		// Start seeds only yaw, so pitch begins at zero even if the transform is tilted;
		// UpdateLookRotation reads both.
		lookRotation.y = transform.localRotation.eulerAngles.y;
		baseAngles = lookRotation;
		lockInput = false;
	}
	
	public void UpdateLookRotation()
	{
		baseAngles = lookRotation = new Vector2(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y);
	}

	//------------------------------

	public void Update()
	{
		// Blend fraction for this frame, e.g. turnUpdate 5 at 60 fps gives about 0.083.
		float fader = Time.deltaTime * turnUpdate;

		Vector3 moveDir = default(Vector3);
		Quaternion wish = default(Quaternion);

		if(!lockInput)
		{
			// With the cursor visible, yaw comes from the "Turn" axis and the mouse is left free
			// for pointing; with it hidden, mouse X drives yaw.
			lookRotation.y += (Screen.showCursor  ? Input.GetAxis("Turn") : Input.GetAxis("Mouse X")) * turnSpeed;

			if (Input.GetKey(KeyCode.LeftArrow))
				lookRotation.y -= 50 * Time.deltaTime;
			else if (Input.GetKey (KeyCode.RightArrow))
				lookRotation.y += 50 * Time.deltaTime;

			// While movement is locked, yaw may swing only lookLimit.y degrees to either side of
			// baseAngles.y, e.g. 45 around a base of 90 gives 45 to 135.
			if(lockMovement)
				lookRotation.y = Mathf.Clamp(lookRotation.y, baseAngles.y-Mathf.Abs(lookLimit.y), baseAngles.y+Mathf.Abs(lookLimit.y));

			if(!Screen.showCursor)
			{
				lookRotation.x += -Input.GetAxis("Mouse Y") * turnSpeed;

				lookRotation.x = Mathf.Clamp(lookRotation.x, baseAngles.x-Mathf.Abs(lookLimit.x), baseAngles.x+Mathf.Abs(lookLimit.x));
			}

			wish = !lockLookdir ? Quaternion.Euler(lookRotation.x, lookRotation.y, 0) : Quaternion.Euler(baseAngles.x, lookRotation.y, 0);
			if(transform.localRotation != wish)
				transform.localRotation = HelperMath.Slerp(transform.localRotation, wish, fader);

			if(!lockMovement)
			{
				moveDir = moveSpeed * (Vector3.forward * Input.GetAxis("Vertical") + Vector3.right * Input.GetAxis("Horizontal"));
				moveDir = transform.TransformDirection (moveDir);
			}
		}

		// When the look direction is locked, yaw drifts back toward baseAngles.y unless an arrow
		// key is held; this runs even while input is locked.
		if(lockLookdir && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey (KeyCode.RightArrow))
			lookRotation.y = HelperMath.Lerp(lookRotation.y, baseAngles.y, Time.deltaTime*3);

		// SimpleMove takes a speed per second and applies gravity itself, so moveDir is not scaled
		// by deltaTime.
		if(moveDir.sqrMagnitude > 0)
			controller.SimpleMove (moveDir);

		if(!avatar)
			return;

		avatar.position = controller.transform.position;
		// The avatar takes only yaw, so it stays upright while the view pitches.
		wish = Quaternion.Euler(0, lookRotation.y, 0);
		if(avatar.rotation != wish)
			avatar.rotation = HelperMath.Slerp(avatar.rotation, wish, fader);
	}
	
	
}
