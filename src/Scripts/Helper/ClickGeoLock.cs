/*
 * Holds the locked flag that ClickGeo counts; Toggle flips it, e.g. when called by message.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ClickGeoLock : MonoBehaviour
{
	public bool isLocked = false;

	public void Toggle()
	{
		isLocked = !isLocked;
	}
}
