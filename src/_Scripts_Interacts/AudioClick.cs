/*
 * Plays every assigned AudioSource's clip as a one-shot when Click or ClickWasLocked is called,
 * depending on playOn. Awake logs an error and removes the component when no sources are set.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class AudioClick : MonoBehaviour {
	public AudioSource[] src;
	
	/// <summary>
	/// Both makes the component respond to either call.
	/// </summary>
	public AudioClickType playOn = AudioClickType.Click;

	public virtual void Awake () {
		if (src == null || src.Length <= 0)
		{
			Debug.LogError(gameObject.name + " -> AudioClick: no audio sources!");
			UnityEngine.Object.Destroy(this);
		}
	}
	
	public virtual void Click () {
		if (this.playOn == AudioClickType.Click || this.playOn == AudioClickType.Both)
		{
			this.Play();
		}
	}
	
	public virtual void ClickWasLocked () {
		if (this.playOn == AudioClickType.ClickWasLocked || this.playOn == AudioClickType.Both)
		{
			this.Play();
		}
	}
	
	public virtual void Play () {
		if (this.src != null)
		{
			foreach (AudioSource source in this.src)
			{
				// Sources that are null or have no clip are skipped.
				if (source != null && source.clip != null)
				{
					source.PlayOneShot(source.clip);
				}
			}
		}
	}
}

public enum AudioClickType { Click, ClickWasLocked, Both }
