using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class PlayIfChildren : MonoBehaviour {
		public Transform[] watchThese;
		public int minChildren = 1;
		public string searchTag = "Follower";
		public float fadeInSeconds = 3f;

		private float at;

		public virtual void Awake () {
			if (((watchThese == null || watchThese.Length <= 0) ? true : false))
			{
				Debug.LogError(RuntimeServices.op_Addition(((gameObject) as UnityEngine.Object).name, "->PlayIfChildren Awake: no transform to watch given."));
				UnityEngine.Object.Destroy(this);
			}
			else
			{
				this.at = 0;
				if (this.minChildren < 1)
				{
					this.minChildren = 1;
				}
				searchTag = searchTag.ToLower();
			}
		}
	
		public virtual void Update () {
			bool flag = false;
			int num = 0;
			foreach (Transform ua in watchThese)
			{
				Transform[] children = ((ua) as Component).GetComponentsInChildren<Transform>();
				foreach (Transform tr in children)
				{
					if (tr != ua && (tr.parent==ua) && ((tr) as Component).tag.Length > 0 && ((tr) as Component).tag.ToLower() == searchTag)
					{
						num++;
						if (num >= minChildren)
						{
							flag = true;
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
			((this) as Component).audio.volume = to;
			((this) as Component).audio.mute = !(((this) as Component).audio.volume > 0);
		}
}
