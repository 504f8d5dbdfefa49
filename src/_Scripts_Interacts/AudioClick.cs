using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AudioClick : MonoBehaviour {
	public AudioSource[] src;
	
	public AudioClickType playOn = AudioClickType.Click;

	public virtual void Awake () {
		if (((src == null || src.Length <= 0) ? true : false))
		{
			Debug.LogError(RuntimeServices.op_Addition(((gameObject) as UnityEngine.Object).name, " -> AudioClick: no audio sources!"));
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
			foreach (AudioSource ua in this.src)
			{
				if (ua != null && ua.clip != null)
				{
					ua.PlayOneShot(ua.clip);
				}
			}
		}
	}
}

public enum AudioClickType { Click, ClickWasLocked, Both }
