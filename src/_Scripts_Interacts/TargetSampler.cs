/*
 * Poses every Animation in onObjects at a normalized time. In floatMode that time is read straight
 * from at; otherwise it eases toward targets[current]. Click steps current through targets and
 * wraps around, and Set, SetFirst and SetLast jump to a clamped index. Update moves to toward the
 * selected target with HelperMath.Lerp and plays audioSwitch once when the index changes. Awake
 * reports missing animations or targets through HelperGameObject.InitError; otherwise it snaps to
 * the starting target.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class TargetSampler : MonoBehaviour {
	public Animation[] onObjects;
	/// <summary>
	/// Normalized clip fractions: 0.5 samples each clip halfway through.
	/// </summary>
	public float[] targets;
	public int current;
	public float changeSpeed = 1f;
	
	public AudioSource audioSwitch;
	
	public bool floatMode;
	public float at;

	/// <summary>
	/// to is the eased position, and lastTarget is the last index seen, used for the switch sound.
	/// </summary>
	float to;
	int lastTarget;

	private float lastPosition = -1;

	public virtual void Awake () {
		if (!(onObjects != null && onObjects.Length > 0))
		{
			HelperGameObject.InitError(this, "No Animations given.");
		}
		else if (!(targets != null && targets.Length > 0))
		{
			HelperGameObject.InitError(this, "No targets given.");
		}
		else
		{
			this.lastTarget = this.current;
			this.to = this.targets[this.current];
			this.SampleAnimations(this.to);
		}
	}
	
	public virtual void SetFirst () {
		this.Set(0);
	}
	
	public virtual void SetLast () {
		this.Set(targets.Length - 1);
	}
	
	public virtual void Set (int to) {
		if (targets.Length <= 0)
		{
			return;
		}
		// With 3 targets, 5 becomes 2 and -1 becomes 0.
		to = Mathf.Clamp(to, 0, targets.Length - 1);
		this.current = to;
	}
	
	public virtual void Click () {
		this.current++;
		if (this.current >= targets.Length)
		{
			this.current = 0;
		}
	}
	
	public virtual void Update () {
		if (floatMode)
		{
			at = Mathf.Clamp01(this.at);
			this.SampleAnimations(this.at);
		}
		else
		{
			// Update does nothing once to equals the target exactly.
			if (this.to == this.targets[this.current])
			{
				return;
			}
			if (this.lastTarget != this.current)
			{
				if (this.audioSwitch != null && this.audioSwitch.clip != null)
				{
					this.audioSwitch.PlayOneShot(this.audioSwitch.clip);
				}
				this.lastTarget = this.current;
			}
			// Passes deltaTime times changeSpeed as the step.
			this.to = HelperMath.Lerp(this.to, this.targets[this.current], Time.deltaTime * this.changeSpeed);
			this.SampleAnimations(this.to);
		}
	}
	
	public virtual void SampleAnimations (float atTime) {
		if (this.lastPosition == atTime)
		{
			return;
		}
		// Unlike PingPong, disabled Animations are sampled too.
		foreach (Animation anim in this.onObjects)
		{
			try
			{
				anim.playAutomatically = false;
				anim.Stop();
				AnimationState state = anim[anim.clip.name];
				anim.gameObject.SampleAnimation(anim.clip, state.length * atTime);
			}
			catch (System.Exception e)
			{
				Debug.LogError(this.gameObject.name + " -> TargetSampler SampleAnimations(): " + e.Message);
			}
		}
		this.lastPosition = atTime;
	}
}
