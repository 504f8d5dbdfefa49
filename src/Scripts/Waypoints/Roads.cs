/*
 * Serializable data holders for waypoint paths: a set of transforms, tag entries with a search tag
 * and reverse flag, and whether the ends join.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TagSet
{
	public string searchTag = "CRSpline";
	public bool reverse = false;
}

[System.Serializable]
public class WaypointSet
{
	public Transform[] waypoints;
	public TagSet[] tags;
	public bool connectedEnds = false;
}
