/*
 * Watches for one key, by KeyCode release or by typed character, and sends each notify object its
 * matching msg entry. When onlyInSeat is set, this happens only while changeToSeat reports the
 * driver seat. Start parses which into a KeyCode, so which must name a KeyCode member or
 * Enum.Parse throws.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Hotkey : MonoBehaviour
{
	public string which = "H";
	public bool useKeyCode = true;
	public GameObject[] notify;
	public string[] msg;
	public ChangeToDriverSeat changeToSeat; // assume we have this, if onlyInSeat is checked
	public bool onlyInSeat = true;

	public KeyCode k;

	//--------------------------------------

	public void Start()
	{
		k = (KeyCode)System.Enum.Parse(typeof(KeyCode), which);
	}

	public void Update()
	{
		bool go = false;
		if(useKeyCode)
		{
			go = Input.GetKeyUp(k);
		}
		else
		{
			// Typed mode compares only the first character typed this frame, ignoring case.
			if(Input.inputString.Length >= 1)
			{
				string pressedKey = (Input.inputString[0]) + string.Empty;
				pressedKey = pressedKey.ToLower();
				go = pressedKey == which.ToLower();
			}
		}

		if(go)
		{
			if(onlyInSeat && !changeToSeat.IsInDriverSeat())
				return;

			// notify[i] is paired with msg[i] by index.
			for(int i=0; i<notify.Length; ++i)
				if(notify[i])
					notify[i].SendMessage(msg[i]);
		}
	}

}
