/*
 * Moves the train along its spline from cab controls. Keys and hand input set gasSwitch, hardBrake
 * and reverse, and Update turns these into a smoothed atSpeed. That speed shifts the
 * CRSplineFollow position, drives the dial and sounds, raises speeding warnings and adds profile
 * statistics. Other scripts steer it through lockInput, reverse and hardBrake.current.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CRSplineFollow), typeof(Rigidbody), typeof(Collider))]
public class AddSpeed : MonoBehaviour {
	public AudioSource speedUpAudio;
	public AudioSource driveAudio;
	public AudioSource brakeAudio;
	public AudioSource motorIdle;
	public AnimationCurve speedUpCurve;
	public AnimationCurve driveCurve;
	public float motorIdleSpeed = 0.30f;
	public PingPong powerSwitch;
	public PingPong reverseSwitch;
	public TargetSampler gasSwitch;
	public TargetSampler hardBrake;
	public TargetSampler kmhDial;
	public ClickGeoLock doorLock;
	public PingPong doorsAreOpen;
	public PingPong lastDoor;
	public ShooterAvatar avatar;
	public Transform[] people;
	public float speedingWarningAfterSeconds = 5.0f;
	public AudioSource warning;
	public float changeInSeconds = 6.00f;
	public float maxSpeed = 0.1f;
	public bool reverse;
	public StopSettings[] stopListing;
	
	public CRSplineFollow follow;
	public float atSpeed;
	public float isSpeeding = -1;
	public int atStop;
	public bool lockInput;
	public float oldTargetSpeed;
	public float from;
	public float driveAudioVol;
	public float speedSamples;
	public float samples;
	public float nextSampleAt;
	
	/// <summary>
	/// A kinematic trigger lets zone trigger callbacks fire without physics pushing the train.
	/// </summary>
	void Awake () {
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
	}
	
	void Start () {
		follow = GetComponent<CRSplineFollow>();
		motorIdle.volume = powerSwitch.play ? 1 : 0;
		UnityScript.Lang.Array stops = new UnityScript.Lang.Array();
		foreach (StopSettings s in FindObjectsOfType(typeof(StopSettings)) as StopSettings[])
			if (s.name == "Left")
				stops.Add(s);
		stopListing = stops.ToBuiltin(typeof(StopSettings)) as StopSettings[];
	
		PlayerProfile profile = Savegame.GetProfile();
		follow.SetPosition( profile.lastSplinePos );
	}
	
	
	
	void Click () {
		// Reverse toggles only while movement is locked and the train is at rest; otherwise
		// ClickWasLocked goes to this object's components.
		if (avatar.lockMovement && atSpeed == 0)
			reverse = ! reverse;
		else
			SendMessage("ClickWasLocked");
	}
	
	void Hand_Gas ( float v ) {
		// Nothing is clamped here; Update clamps gas to 0..1 only while movement is locked or
		// orbiting.
		gasSwitch.at = gasSwitch.at + Time.deltaTime * v * 0.35f;
	}
	
	void Hand_Reverse ( float v ) {
		if (lockInput)
			return;
		if (v < 0) {
			reverse = false;
		} else if (v > 0) {
			reverse = true ;
		}
	}
	
	void Hand_Bremse ( float v ) {
		if (lockInput)
			return;
		// The cast truncates toward zero, e.g. notch 2 minus v 0.6 gives 1.4 and then 1, while v
		// -0.6 gives 2.6 and then 2, leaving it unchanged.
		hardBrake.current = (int) (hardBrake.current - v);
		hardBrake.current = Mathf.Clamp(hardBrake.current, 0, 3);
	}
	
	public void BoardPassenger () {
		PlayerProfile profile = Savegame.GetProfile();
		profile.totalPassengers = profile.totalPassengers + 1;
	}
	
	void Update () {
		float rate, targetSpeed;
		if (avatar.lockMovement  ||  Orbit.IsOrbiting()) {
			rate = 0.50f;
			if (gasSwitch.at < 0.50f)
				rate *= 2;
			if (Input.GetKey(KeyCode.W))
				gasSwitch.at += Time.deltaTime * rate;
			else if (Input.GetKey(KeyCode.S))
				gasSwitch.at -= Time.deltaTime * rate;
			gasSwitch.at = Mathf.Clamp01(gasSwitch.at);
		}
// brake and accelerate
		bool inDriveMode = (avatar != null)  &&  ! doorsAreOpen.play  &&  lastDoor.enabled  &&  ! lockInput  &&  gasSwitch.at > 0.50f;
		bool notInDriveMode = ! inDriveMode  &&  avatar != null  &&  avatar.lockMovement  &&  ! (gasSwitch.at > 0.50f);
		
		if (hardBrake.current != 0  ||  ! powerSwitch.play) {
			inDriveMode = false;
			gasSwitch.at = Mathf.Lerp( gasSwitch.at, 0 , Time.deltaTime*3 ); // normale bremse
		}
		
		if (Input.GetKeyUp(KeyCode.R)  &&  ! lockInput  &&  atSpeed <= 0.005f)
			Click();
		
		// Each frame closes deltaTime/changeInSeconds of the gap to the target speed. This is five
		// times faster outside drive mode with movement locked, and three times more while
		// braking.
		rate = Time.deltaTime / changeInSeconds;
		if (notInDriveMode)
			rate *= 5;
		if (hardBrake.current != 0)
			rate *= 3;
		// Gas from 0.5 to 1 maps onto speed 0 to 1, e.g. gas 0.75 gives 0.5.
		targetSpeed = (gasSwitch.at >= 0.50f  &&  inDriveMode)  ?  2 * (gasSwitch.at - 0.5f)  :  0;
		atSpeed = Mathf.Lerp(atSpeed, targetSpeed, rate);
		// Small remainders snap to exactly zero, so the at-rest checks in Click and in door events
		// can pass.
		if (atSpeed <= 0.0005f)
			atSpeed = 0;
		
// speedings warning		
		if (atSpeed >= 0.95f) {
			// Holding 0.95 or more for speedingWarningAfterSeconds queues a warning and, if it is
			// accepted, sets notch 3; the reset to -1 repeats this each interval.
			if (isSpeeding == -1)
				isSpeeding = Time.time + speedingWarningAfterSeconds;
		} else {
			isSpeeding = -1;
		}
		if (isSpeeding >= 0  &&  Time.time >= isSpeeding ) {
			if (TextNotify.Queue("13_Geschwindigkeit", 0, warning, -2))
				hardBrake.current = 3;
			isSpeeding = -1;
		}
		
// set sounds
		reverseSwitch.play = reverse;
		doorLock.isLocked = ! (hardBrake.current == 3);
		kmhDial.SampleAnimations(atSpeed);
		if (inDriveMode)
			AdjustVolume(speedUpAudio, speedUpCurve.Evaluate(atSpeed));
		else 
			AdjustVolume(speedUpAudio, speedUpAudio.volume - Time.deltaTime);
		driveAudioVol += Time.deltaTime * 0.25f * ((atSpeed < 0.1f) ? -1 : 1);
		driveAudioVol = Mathf.Clamp01(driveAudioVol);
		AdjustVolume(driveAudio, driveAudioVol);
		motorIdle.volume += Time.deltaTime * motorIdleSpeed * ((! powerSwitch.play) ? -1 : 1);
		motorIdle.volume = Mathf.Clamp01(motorIdle.volume);
		motorIdle.mute = ! (motorIdle.volume > 0);
		brakeAudio.volume = atSpeed;
		// Brake sound is audible only while atSpeed exceeds the target, that is while slowing, at
		// a volume equal to speed.
		brakeAudio.mute = !(atSpeed > targetSpeed);
		
		// The spline step is atSpeed times maxSpeed, negated in reverse and zero while lockInput
		// is set.
		var add = atSpeed * maxSpeed * ((reverse) ? -1 : 1) * ( (lockInput) ? 0 : 1 );
		follow.position += add;
		PlayerProfile profile = Savegame.GetProfile();
		profile.totalTime += Time.deltaTime;
		profile.totalKM += Mathf.Abs(add) * 26;
		foreach (Transform human in people) {
			if (human.childCount > 3) {
				profile.totalPassengerKM += Mathf.Abs(add) * 26;
				break;
			}
		}
		// Once a second, speeds of at least 0.1 are scaled by 60 into a running mean, e.g. samples
		// 0.5 and 1.0 give averageSpeed 45.
		if (Time.time >= nextSampleAt) {
			nextSampleAt = Time.time + 1;
			if (atSpeed >= 0.1f) {
				samples += atSpeed * 60;
				speedSamples += 1;
				profile.averageSpeed = samples / speedSamples;
			}
		}
	}
	
	public void AdjustVolume ( AudioSource of, float to ) {
		of.volume = to;
		of.volume = Mathf.Clamp01(of.volume);
		of.mute = (! (of.volume > 0));
		of.enabled = (of.volume > 0);
	}
}
