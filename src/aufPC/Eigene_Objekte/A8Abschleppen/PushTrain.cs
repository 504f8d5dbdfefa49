/*
 * Stages a tow: ShowBahn fades the screen, shows the tree, locks train input and places the pusher
 * distance behind the target. Update then moves both by the same step until the target is clamped
 * at endPosition, and FinishedPushing fades again, unlocks input and disables this component.
 */
using UnityEngine;
using System.Collections;

public class PushTrain : MonoBehaviour {
	public float distance = 0.0009357f;
	public float increment = 0.0001f;
	public float endPosition = 0.51f;
	public CRSplineFollow push;
	public CRSplineFollow target;
	public AddSpeed addSpeed;
	public BlendScreen blend;
	public ShowTree tree;
	/// <summary>
	/// Update keeps starting FinishedPushing every frame at endPosition, so this flag stops
	/// overlapping runs during its one-second wait.
	/// </summary>
	bool lock_FinishedPushing;
	
	public IEnumerator ShowBahn () {
		lock_FinishedPushing = false;
		blend.SendMessage("Work");
		yield return new WaitForSeconds(1);
		tree.show = true;
		addSpeed.lockInput = true;
		push.SetPosition(target.position - distance);
		yield return new WaitForSeconds(2);
		TextNotify.Queue("10_Abschleppen", 4, null, 0);
	}
	
	IEnumerator FinishedPushing () {
		if (lock_FinishedPushing == true)
			yield break;
		lock_FinishedPushing = true;
		blend.SendMessage("Work");
		yield return new WaitForSeconds(1);
		tree.show = false;
		addSpeed.lockInput = false;
		enabled = false;
		TextNotify.Queue("10_Abschleppen", 8, null, 0);
		lock_FinishedPushing = false;
	}
	
	void OnEnable () {
		TextNotify.Queue("10_Abschleppen", 7, null, 0);
	}
	
	void Update () {
		float add = increment * Time.deltaTime;
		
		push.position = push.position + add;
		target.position = target.position + add;
		target.position = Mathf.Clamp(target.position, 0, endPosition);
		
		if (target.position == endPosition)
			StartCoroutine(FinishedPushing());
	}
}
