/*
 * Fades this object's AudioSource in while the watched transforms together have at least
 * minChildren direct children tagged searchTag, and fades it out otherwise. Tags are compared
 * without regard to case. The count adds up across all watched transforms. A full swing between 0
 * and 1 takes fadeInSeconds.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class PlayIfChildren : MonoBehaviour {
		public Transform[] watchThese;
		public int minChildren = 1;
		public string searchTag = "Follower";
		public float fadeInSeconds = 3f;

		private float at;

		public virtual void Awake () {
			if (watchThese == null || watchThese.Length <= 0)
			{
				Debug.LogError(gameObject.name + "->PlayIfChildren Awake: no transform to watch given.");
				UnityEngine.Object.Destroy(this);
			}
			else
			{
				this.at = 0;
				if (this.minChildren < 1)
				{
					this.minChildren = 1;
				}
				// Lowercased once here so that Update can compare against lowercased tags.
				searchTag = searchTag.ToLower();
			}
		}
	
		public virtual void Update () {
			bool flag = false;
			int found = 0;
			foreach (Transform watched in watchThese)
			{
				// GetComponentsInChildren returns the transform itself and all of its descendants;
				// the test below keeps only the direct children.
				Transform[] children = watched.GetComponentsInChildren<Transform>();
				foreach (Transform tr in children)
				{
					if (tr != watched && (tr.parent==watched) && tr.tag.Length > 0 && tr.tag.ToLower() == searchTag)
					{
						found++;
						if (found >= minChildren)
						{
							flag = true;
							// Counting stops as soon as the threshold is met.
							break;
						}
					}
				}
				if (flag)
				{
					break;
				}
			}
			
			at += Time.deltaTime / this.fadeInSeconds * ((!(flag)) ? -1 : 1);
			at = Mathf.Clamp01(at);
			this.SetVolume(this.at);
		}
	
		public virtual void SetVolume (float to) {
			this.audio.volume = to;
			// The source is muted when the volume reaches zero.
			this.audio.mute = !(this.audio.volume > 0);
		}
}
