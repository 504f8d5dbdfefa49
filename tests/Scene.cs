// The tests' host: builds scenes from the game's classes the way the editor links them
// (fields set before the object wakes) and runs frames of the engine stand-in.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	public static void New()
	{
		Debug.quiet = true;
		Engine.NewScene();
		UnityEngine.Random.seed = 1;
		Savegame save = Savegame.GetSavegame();
		save.currentProfile = 0;
		save.profiles[0] = new PlayerProfile();
	}

	static Scene()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public static PlayerProfile Profile => Savegame.GetProfile();

	/// <summary>A TextNotify in the scene, as the game has one.</summary>
	public static TextNotify Notify() => Add<TextNotify>("Notify");

	/// <summary>The message TextNotify shows now.</summary>
	public static string Shown()
	{
		Engine.Frame(0.02f);
		return GUI.drawn.Count > 0 ? GUI.drawn[GUI.drawn.Count - 1] : null;
	}

	/// <summary>The label of a data file, as TextNotify reads it.</summary>
	public static string Label(string file, int index) =>
		((DataEvent)Helper.LoadXML(new DataEvent(), file + "_en")).labels[index];

	/// <summary>An object built inactive, set up by the caller, then woken.</summary>
	public static GameObject Make(string name, Action<GameObject> setup = null, Transform parent = null, Vector3 at = default)
	{
		var go = new GameObject(name);
		go.active = false;
		if (parent) go.transform.parent = parent;
		go.transform.position = at;
		setup?.Invoke(go);
		go.active = true;
		return go;
	}

	public static T Add<T>(string name, Action<T> setup = null, Transform parent = null, Vector3 at = default) where T : Component
	{
		T result = null;
		Make(name, go => { result = go.AddComponent<T>(); setup?.Invoke(result); }, parent, at);
		return result;
	}

	public static void Run(float seconds, float dt = 0.02f) => Engine.Run(seconds, dt);

	/// <summary>A track of waypoints tagged CRSpline under one CRSpline.</summary>
	public static CRSpline Track(params Vector3[] points) => Add<CRSpline>("Track", s =>
	{
		for (int i = 0; i < points.Length; i++)
			new GameObject("P" + i) { tag = "CRSpline" }.transform.parent = s.transform;
		for (int i = 0; i < points.Length; i++) s.transform.Find("P" + i).position = points[i];
		s.sets = new[] { new WaypointSet { tags = new[] { new TagSet() } } };
	});

	/// <summary>A straight track along z, a waypoint every step metres.</summary>
	public static CRSpline Line(int points = 5, float step = 10)
	{
		var p = new Vector3[points];
		for (int i = 0; i < points; i++) p[i] = new Vector3(0, 0, i * step);
		return Track(p);
	}

	public static void Near(float expected, float actual, float tolerance = 0.01f) =>
		Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected} but was {actual}");

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected} but was {actual}");
}
