/*
 * A train entering selects this clip on the player and writes the upper-cased text to each
 * display.
 */
using UnityEngine;

public class SwitchToAnsage : MonoBehaviour {

	public AudioClip which;
	public AnsagePlayer player;
	public TextMesh[] anzeigen;
	public string text;

	void OnTriggerEnter ( Collider other ) {
		AddSpeed add = other.GetComponent<AddSpeed>();
		if (! add)
			return;
		player.current = which;
		foreach (TextMesh anzeige in anzeigen)
			anzeige.text = text.ToUpper();
	}
}
