/*
 * Turns a short left-button click on any listed renderer's bounds into a message to the
 * notifyOnClick objects, gated by ClickGeoLock components. A press held for clickTimeout or longer
 * is discarded. Otherwise the first renderer whose bounds the mouse ray crosses goes to Hit, which
 * sends msgClick if enough locks are open and msgLocked if not.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ClickGeo : MonoBehaviour
{
	public float clickTimeout = 0.3f;
	public Renderer[] on;
	public ClickGeoLock[] lockTest;
	public int minOpenLocks = 1;
	public GameObject[] notifyOnClick;
	public float lockForSeconds = 0.15f;
	public bool broadcast = false;
	public string msgClick = "Click";
	public string msgLocked = "ClickWasLocked";

	/// <summary>
	/// -1 marks that no press is in progress.
	/// </summary>
	private float downTimestamp = -1;
	private float lockedUntil;

	//-------------------------------------------------------------

	public void Update()
	{
		if(Input.GetMouseButtonDown(0))
			downTimestamp = Time.time;

		if(Input.GetMouseButtonUp(0))
		{
			float timeDown = Time.time - downTimestamp;
			downTimestamp = -1;
			// Presses held clickTimeout seconds or longer end here without a click.
			if(timeDown >= clickTimeout)
				return;
		}

		if(Input.GetMouseButtonUp(0) && Screen.showCursor && Time.time > lockedUntil)
		{
			if(Camera.main)
			{
				Ray worldRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Bounds are axis-aligned boxes, not exact geometry; the first hit in array order
				// wins.
				foreach(Renderer r in on)
					if(r.bounds.IntersectRay(worldRay))
					{
						Hit(r.gameObject);
						break;
					}
			}
		}
	}

	public void Hit()
	{
		Hit(on[0].gameObject);
	}
	
	public void Hit(GameObject which)
	{
		bool okay = false;
		int countTests = 0;
		int countOpenLocks = 0;
		foreach(ClickGeoLock lockItem in lockTest)
		if(lockItem)
		{
			++countTests;
			if(!lockItem.isLocked && lockItem.gameObject.active)
			{
				print("Unlocked: " + lockItem.gameObject.name);
				++countOpenLocks;
				if(countOpenLocks >= minOpenLocks)
				{
					okay = true;
					break;
				}
			}
		}

		// With no lock components listed, every click passes; with locks, at least minOpenLocks
		// active unlocked ones are needed, e.g. minOpenLocks 2 with one open lock sends msgLocked.
		if(countTests > 0 && !okay )
			Notify(msgLocked, gameObject);
		else
		{
			Notify(msgClick, which);
			// Blocks further mouse clicks for lockForSeconds after a successful one.
			lockedUntil = Time.time + lockForSeconds;
		}
	}
	
	
	//---------------------------------------------
	
	private void Notify(string msg, GameObject clickedObj)
	{
		if(msg.Length > 0)
		foreach(GameObject go in notifyOnClick)
		if(go)
		{
			if(broadcast)
				go.BroadcastMessage(msg, clickedObj);
			else
				go.SendMessage(msg, clickedObj);
		}
	}

}
