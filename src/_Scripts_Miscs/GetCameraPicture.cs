/*
 * Logs every camera found, opens device number useDevice at the requested resolution as a
 * WebCamTexture, sets it as the main texture of the renderer's material and starts it. Any
 * failure, such as an index beyond the devices found, is caught and logged.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class GetCameraPicture : MonoBehaviour {
		public int useDevice;
		/// <summary>
		/// x is the width, y the height and z the requested frame rate.
		/// </summary>
		public Vector3 resolution = new Vector3(1280, 720, 30);

		public virtual void Start () {
			try
			{
				WebCamDevice[] devices = WebCamTexture.devices;
				foreach (WebCamDevice device in devices)
				{
					MonoBehaviour.print("Found camera: " + device.name);
				}
				WebCamTexture webCamTexture = new WebCamTexture(devices[useDevice].name, System.Convert.ToInt32(resolution.x), System.Convert.ToInt32(resolution.y), System.Convert.ToInt32(resolution.z));
				this.renderer.material.mainTexture = webCamTexture;
				webCamTexture.Play();
			}
			catch (System.Exception err)
			{
				Debug.LogError(gameObject.name + " -> GetCameraPicture ERROR: " + err);
			}
		}
}
