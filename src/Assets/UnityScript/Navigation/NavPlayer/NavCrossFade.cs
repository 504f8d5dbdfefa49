/*
 * Crossfades idle, walk, run, random one-shot and transition animations on several Animation
 * components, taking clip names from the AnimationSet at index current. While the object is
 * visible, PlayCurrentSet runs every 0.1 s. PlaySet uses Navigation's travel state to pick walk or
 * run, and otherwise idles or rolls for a one-shot, fading the matching set audio up and the
 * others down. The oneshot field is shared state: it makes BlendAnimation use WrapMode.Once, and
 * it keeps idle from interrupting until IsPlaying reports the clip done.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Navigation))]
public class NavCrossFade : MonoBehaviour
{
	public AnimationSet[] sets;
	public int current;
	public bool isRunning;
	public Animation[] onObject;
	private Navigation navigation;
	private int lastSet;
	private string oneshot = string.Empty;

	public virtual void Awake()
	{
		navigation = GetComponent<Navigation>();
		if ((sets == null || sets.Length <= 0) || (onObject == null || onObject.Length <= 0))
		{
			Debug.LogError(gameObject.name + " -> NavCrossFade ERROR: no AnimationSets or Animations given!");
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			lastSet = current;
		}
	}

	public virtual void OnBecameVisible()
	{
		if (!IsInvoking("PlayCurrentSet"))
		{
			InvokeRepeating("PlayCurrentSet", 0f, 0.1f);
		}
	}

	public virtual void OnBecameInvisible()
	{
		CancelInvoke("PlayCurrentSet");
	}

	public virtual void PlayCurrentSet()
	{
		PlaySet(current);
	}

	private bool IsPlaying(string which)
	{
		if (which.Length <= 0)
		{
			return false;
		}
		for (int index = 0; index < onObject.Length; index++)
		{
			if (onObject[index] && onObject[index].gameObject.active && onObject[index].enabled && onObject[index][which] && onObject[index][which].enabled)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void PlayOneShot(string which)
	{
		oneshot = which;
		BlendAnimation(which);
	}

	public virtual void PlaySet(int which)
	{
		if ((which < 0 || sets == null) || which >= sets.Length)
		{
			Debug.LogWarning(gameObject.name + " -> NavCrossFade PlaySet: invalid index.");
		}
		else
		{
			string to = string.Empty;
			AnimationSet set = sets[current];
			// On a set change, the previous set's transition entry at the new index plays once if
			// it exists; with no transition, to stays empty and nothing is blended until the next
			// tick.
			if (lastSet != which)
			{
				set = sets[lastSet];
				if ((set.transition.Length > which) && set.transition[which].Length > 0)
				{
					oneshot = to = set.transition[which];
				}
				lastSet = current = which;
				set = sets[current];
			}
			else if (!navigation.isTraveling)
			{
				if (!IsPlaying(oneshot))
				{
					oneshot = string.Empty;
					// With the default chance of 0.05 and a tick every 0.1 s, a one-shot is picked
					// on about one idle tick in twenty, roughly every two seconds.
					if ((UnityEngine.Random.value <= set.chance) && set.oneshot.Length > 0)
					{
						to = set.oneshot[UnityEngine.Random.Range(0, set.oneshot.Length)];
						oneshot = to;
					}
					else
					{
						to = set.idle;
					}
				}
				BlendAudio("idle");
			}
			else
			{
				to = ((!isRunning) ? set.walk : set.run);
				BlendAudio(((!isRunning) ? "walk" : "run"));
			}
			BlendAnimation(to);
		}
	}

	private void BlendAnimation(string to)
	{
		if (to.Length > 0)
		{
			for (int index = 0; index < onObject.Length; index++)
			{
				if (onObject[index] && onObject[index].gameObject.active && onObject[index].enabled && onObject[index][to])
				{
					AnimationState state = onObject[index][to];
					state.wrapMode = ((oneshot.Length <= 0) ? WrapMode.Loop : WrapMode.Once);
					onObject[index].CrossFade(to);
				}
			}
		}
	}

	private void BlendAudio(string to)
	{
		AnimationSet set = sets[current];
		AdjustVolume(set.idleAudio, ((!(to == "idle")) ? (-1) : 1));
		AdjustVolume(set.walkAudio, ((!(to == "walk")) ? (-1) : 1));
		AdjustVolume(set.runAudio, ((!(to == "run")) ? (-1) : 1));
	}

	private void AdjustVolume(AudioSource of, float by)
	{
		if (!(of) || !(of.clip))
		{
			return;
		}
		// Each call shifts volume by one frame's deltaTime, so from the 0.1 s repeating invoke at
		// 60 fps a full fade takes about 60 calls, around six seconds.
		of.volume = of.volume + Time.deltaTime * by;
		of.volume = Mathf.Clamp01(of.volume);
		of.mute = !(of.volume > 0f);
	}

	public NavCrossFade()
	{
		oneshot = string.Empty;
	}
}
