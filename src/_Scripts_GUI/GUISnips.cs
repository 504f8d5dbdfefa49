/*
 * Shares one static GUIStyle that ImageArray and ToggleButton use when drawing buttons.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class GUISnips : MonoBehaviour {
	[System.NonSerialized]
	public static GUIStyle style = new GUIStyle();
}
