/*
 * Moves a normalized time, at, between 0 and 1 each frame: forward while play is true and backward
 * otherwise. It poses every enabled Animation in onObjects at that fraction of its default clip's
 * length. Click reverses the direction. With limitedTime set, reaching 1 schedules an automatic
 * reversal after toggleBackAfterSeconds. audioOn plays when at lands on 0, and audioOff plays when
 * it lands on 1.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class PingPong : MonoBehaviour {
	public Animation[] onObjects;
	public bool play;
	public float playForSeconds = 1f;
	
	public bool limitedTime;
	public float toggleBackAfterSeconds = 1f;
	
	public AudioSource audioOn;
	public AudioSource audioOff;
	
	public float at;

	private float toggleBackAt;
	/// <summary>
	/// Starts at -1 so the first sample always runs. Samples at an unchanged position are skipped,
	/// so each end sound fires once per arrival.
	/// </summary>
	private float lastPosition = -1;

	public virtual void Awake () {
		// Poses the objects at the start or at the end, without sounds.
		at = play ? 1 : 0;
		this.toggleBackAt = -1;
		this.SampleAnimations(at, false);
	}
	
	public virtual void Click () {
		play = !play;
	}

	public virtual void Update () {
		// toggleBackAt is -1 when no reversal is pending.
		if (limitedTime && !(this.toggleBackAt < 0) && !(Time.time < this.toggleBackAt))
		{
			play = !play;
			this.toggleBackAt = -1;
		}
		// Sets a lower bound so the division below cannot be by zero.
		playForSeconds = Mathf.Clamp(playForSeconds, 0.001f, playForSeconds);
		// With a deltaTime of 0.02 and playForSeconds of 2, at moves by 0.01 per frame.
		at += Time.deltaTime / this.playForSeconds * (play ? 1 : -1);
		at = Mathf.Clamp01(at);
		this.SampleAnimations(at, true);
	}
	
	/// <summary>
	/// at is left unchanged, so the next Update samples at again.
	/// </summary>
	public virtual void SetToEnd (bool playSounds) {
		this.SampleAnimations(1, playSounds);
	}
	
	private void SampleAnimations (float atTime, bool playSounds) {
		if (this.lastPosition == atTime)
		{
			return;
		}
		if (playSounds && atTime == 0 && this.audioOn != null && this.audioOn.clip != null)
		{
			this.audioOn.PlayOneShot(this.audioOn.clip);
		}
		else if (playSounds && atTime == 1 && this.audioOff != null && this.audioOff.clip != null)
		{
			this.audioOff.PlayOneShot(this.audioOff.clip);
		}
		if (this.limitedTime && atTime == 1)
		{
			this.toggleBackAt = Time.time + this.toggleBackAfterSeconds;
		}
		foreach (Animation anim in this.onObjects)
		{
			// A failure on one object is logged and the loop goes on to the rest.
			try
			{
				if (!anim.enabled)
				{
					continue;
				}
				anim.playAutomatically = false;
				anim.Stop();
				AnimationState state = anim[anim.clip.name];
				// A clip 2 seconds long sampled at 0.25 is posed at 0.5 seconds.
				anim.gameObject.SampleAnimation(anim.clip, state.length * atTime);
			}
			catch (System.Exception e)
			{
				Debug.LogError(this.gameObject.name + " -> PingPong SampleAnimations(): " + e.Message);
			}
		}
		this.lastPosition = atTime;
	}
}
