/*
 * Scrubs a group of legacy animations from start to end over playForSeconds while fading looping
 * audio in. When play is switched off, it finishes the current cycle, fades the audio out and
 * disables itself. Click toggles play, Update advances the shared position at and samples every
 * animation at that fraction, and Awake and OnEnable reset the position and silence the audio.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Loop : MonoBehaviour
{
	public Animation[] onObjects;
	public bool play;
	public float playForSeconds = 1f;
	public AudioSource[] audioLoop;
	private float direction = 1f;
	public float at;
	private float lastPosition = -1f;

	public virtual void Awake()
	{
		Reset();
	}

	public virtual void OnEnable()
	{
		Reset();
	}

	public virtual void OnDisable()
	{
		AdjustVolume(0f, true);
	}

	public virtual void Reset()
	{
		at = 0f;
		direction = 1f;
		AdjustVolume(0f, true);
		if (play)
		{
			enabled = true;
		}
	}

	public virtual void Click()
	{
		play = !play;
		if (play)
		{
			enabled = true;
		}
	}

	public virtual void Update()
	{
		// Volume rises or falls by deltaTime each frame, so a fade from 0 to 1 takes about one
		// second whatever playForSeconds is.
		AdjustVolume(Time.deltaTime * ((!play) ? (-1) : 1), false);
		at += Time.deltaTime / playForSeconds;
		at = Mathf.Clamp01(at);
		SampleAnimation(at);
		// At 1 the position wraps to 0, and only that wrap lets the next check disable the
		// component when play is false, so stopping waits for the cycle to end.
		if (!(at < 1f))
		{
			at = 0f;
		}
		if (!play && !(at > 0f))
		{
			enabled = false;
		}
	}

	private void SampleAnimation(float atTime)
	{
		// lastPosition starts at -1, outside the clamped 0..1 range, so the first call samples.
		if (lastPosition == atTime)
		{
			return;
		}
		for (int index = 0; index < onObjects.Length; index++)
		{
			try
			{
				onObjects[index].playAutomatically = false;
				onObjects[index].Stop();
				AnimationState state = onObjects[index][onObjects[index].clip.name];
				onObjects[index].gameObject.SampleAnimation(onObjects[index].clip, state.length * atTime);
			}
			catch (System.Exception e)
			{
				Debug.LogError(gameObject.name + " -> Loop SampleAnimation(): " + e.Message);
			}
		}
		lastPosition = atTime;
	}

	private void AdjustVolume(float by, bool setDirectly)
	{
		if (audioLoop != null)
		{
			for (int index = 0; index < audioLoop.Length; index++)
			{
				if (audioLoop[index] && audioLoop[index].clip)
				{
					if (!audioLoop[index].isPlaying)
					{
						audioLoop[index].Play();
					}
					audioLoop[index].volume = ((!setDirectly) ? (audioLoop[index].volume + by) : by);
					audioLoop[index].volume = Mathf.Clamp01(audioLoop[index].volume);
					audioLoop[index].mute = !(audioLoop[index].volume > 0f);
				}
			}
		}
	}

	public Loop()
	{
		playForSeconds = 1f;
		direction = 1f;
		lastPosition = -1f;
	}
}
