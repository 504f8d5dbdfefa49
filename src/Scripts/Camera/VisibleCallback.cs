/*
 * Passes this renderer's visibility events on to each listed object by message name, so objects
 * without a renderer can react to them; receivers are optional.
 */
using UnityEngine;

[System.Serializable]
public class VisibleCallback : MonoBehaviour
{
	public GameObject[] notify;

	public void OnBecameVisible()
	{
		foreach (GameObject go in notify)
		if(go)
			go.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
	}

	public void OnBecameInvisible()
	{
		foreach (GameObject go in notify)
		if(go)
			go.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
	}
}
