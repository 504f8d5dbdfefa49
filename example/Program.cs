// The start: does the host's part of the Unity player. It builds a track (CRSpline over tagged
// waypoint children) and a tram on it (CRSplineFollow) from the game's own classes, moves the
// tram's position forward over eight seconds of frames and prints where it stands each second.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Engine.NewScene();

		var track = new GameObject("Track");
		track.active = false;
		for (int i = 0; i < 6; i++)
		{
			var point = new GameObject("P" + i) { tag = "CRSpline" };
			point.transform.parent = track.transform;
			point.transform.position = new Vector3(i * 20, 0, i * i * 2);
		}
		var spline = track.AddComponent<CRSpline>();
		spline.sets = new[] { new WaypointSet { tags = new[] { new TagSet() } } };
		track.active = true;

		var tram = new GameObject("Tram");
		tram.active = false;
		var follow = tram.AddComponent<CRSplineFollow>();
		follow.spline = spline;
		follow.pull = new Transform[0];
		tram.active = true;

		for (int second = 1; second <= 8; second++)
		{
			for (int frame = 0; frame < 30; frame++)
			{
				follow.position = Mathf.Min(1, follow.position + 0.004f);
				Engine.Frame(1f / 30);
			}
			Console.WriteLine($"{Time.time:F0} s: tram at {follow.GetPosition():F3} of the track, {tram.transform.position}, heading {tram.transform.eulerAngles.y:F0} deg");
		}
	}
}
