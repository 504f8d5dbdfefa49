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
		// A fixed seed makes random destinations repeat from run to run.
		UnityEngine.Random.seed = 1;
		Savegame save = Savegame.GetSavegame();
		save.currentProfile = 0;
		// Every test begins with three empty profiles and profile 0 current.
		save.profiles = new[] { new PlayerProfile(), new PlayerProfile(), new PlayerProfile() };
		InGameMenu.alpha = 0;
	}

	static Scene()
	{
		// Runs once, before any test, so reloads start from empty prefs.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Read on every use, so it always follows currentProfile.
	/// </summary>
	public static PlayerProfile Profile => Savegame.GetProfile();

	/// <summary>A TextNotify in the scene, as the game has one.</summary>
	public static TextNotify Notify() => Add<TextNotify>("Notify");

	/// <summary>The message TextNotify shows now.</summary>
	public static string Shown()
	{
		// One frame is run first so that the GUI holds this frame's drawing; the last item drawn
		// is the message.
		Engine.Frame(0.02f);
		return GUI.drawn.Count > 0 ? GUI.drawn[GUI.drawn.Count - 1] : null;
	}

	/// <summary>Whether TextNotify was given that label to show.</summary>
	public static bool Said(string file, int index) => Debug.logs.Contains("Notification: " + Label(file, index));

	/// <summary>The label of a data file, as TextNotify reads it.</summary>
	public static string Label(string file, int index) =>
		((DataEvent)Helper.LoadXML(new DataEvent(), file + "_en")).labels[index];

	/// <summary>An object built inactive, set up by the caller, then woken.</summary>
	public static GameObject Make(string name, Action<GameObject> setup = null, Transform parent = null, Vector3 at = default)
	{
		var go = new GameObject(name);
		// Kept inactive so the setup fills in fields before the object wakes, as the editor does.
		go.active = false;
		if (parent) go.transform.parent = parent;
		// Set after parenting, so `at` is a world position.
		go.transform.position = at;
		setup?.Invoke(go);
		go.active = true;
		return go;
	}

	public static T Add<T>(string name, Action<T> setup = null, Transform parent = null, Vector3 at = default) where T : Component
	{
		T result = null;
		// The component only exists inside the setup, so it is caught in a local.
		Make(name, go => { result = go.AddComponent<T>(); setup?.Invoke(result); }, parent, at);
		return result;
	}

	public static void Run(float seconds, float dt = 0.02f) => Engine.Run(seconds, dt);

	/// <summary>A track of waypoints tagged CRSpline under one CRSpline.</summary>
	public static CRSpline Track(params Vector3[] points) => Add<CRSpline>("Track", s =>
	{
		// All waypoints are created first, then placed by their names, "P0", "P1" and so on.
		for (int i = 0; i < points.Length; i++)
			new GameObject("P" + i) { tag = "CRSpline" }.transform.parent = s.transform;
		for (int i = 0; i < points.Length; i++) s.transform.Find("P" + i).position = points[i];
		s.sets = new[] { new WaypointSet { tags = new[] { new TagSet() } } };
	});

	/// <summary>A straight track along z, a waypoint every step metres.</summary>
	public static CRSpline Line(int points = 5, float step = 10)
	{
		var p = new Vector3[points];
		// With the defaults, the waypoints sit at z 0, 10, 20, 30 and 40.
		for (int i = 0; i < points; i++) p[i] = new Vector3(0, 0, i * step);
		return Track(p);
	}

	public static void Near(float expected, float actual, float tolerance = 0.01f) =>
		Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected} but was {actual}");

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected} but was {actual.x}, {actual.y}, {actual.z}");

	public static Animation Anim(GameObject on, string clip = "clip", float length = 1)
	{
		var a = on.AddComponent<Animation>();
		a.AddClip(new AnimationClip(clip, length), clip);
		return a;
	}

	public static AudioSource Audio(string name) => Add<AudioSource>(name, a => a.clip = new AudioClip(name, 1));

	public static PingPong Switch(string name, bool play = false) =>
		Add<PingPong>(name, p => { p.play = play; p.onObjects = new[] { Anim(p.gameObject) }; });

	public static TargetSampler Lever(string name, params float[] targets) =>
		Add<TargetSampler>(name, t => { t.onObjects = new[] { Anim(t.gameObject) }; t.targets = targets; });

	/// <summary>The tram as the game links it: AddSpeed on a CRSplineFollow with its cab's parts.</summary>
	public static AddSpeed Tram(CRSpline spline, Transform[] pull = null, float[] offsets = null) => Add<AddSpeed>("Tram", s =>
	{
		var f = s.GetComponent<CRSplineFollow>();
		f.spline = spline;
		f.pull = pull ?? new Transform[0];
		f.offsets = offsets;
		s.speedUpAudio = Audio("Speed up");
		s.driveAudio = Audio("Drive");
		s.brakeAudio = Audio("Brake");
		s.motorIdle = Audio("Motor");
		s.warning = Audio("Warning");
		s.speedUpCurve = s.driveCurve = AnimationCurve.Linear(0, 0, 1, 1);
		s.powerSwitch = Switch("Power", true);
		s.reverseSwitch = Switch("Reverse");
		s.doorsAreOpen = Switch("Doors");
		s.lastDoor = Switch("Last door");
		s.gasSwitch = Lever("Gas", 0, 1);
		// The gas lever takes values between its targets, whereas the hard brake has the four
		// steps 0, 0.33, 0.66 and 1.
		s.gasSwitch.floatMode = true;
		s.hardBrake = Lever("Hard brake", 0, 0.33f, 0.66f, 1);
		s.kmhDial = Lever("Dial", 0);
		s.doorLock = Add<ClickGeoLock>("Door lock");
		// Locked, so the driver's input does not move the tram's avatar.
		s.avatar = Add<ShooterAvatar>("Driver", a => a.lockMovement = true);
		s.people = new Transform[0];
	});

	/// <summary>The driver's seat of a tram, with its blend, cameras and places.</summary>
	public static ChangeToDriverSeat Seat(AddSpeed tram) => Add<ChangeToDriverSeat>("Seat", c =>
	{
		c.addSpeed = tram;
		c.avatar = tram.avatar;
		c.spline = tram.GetComponent<CRSplineFollow>();
		c.blendScreen = Add<BlendScreen>("Blend", b => b.enabled = false);
		c.driverSeat = Make("Driver seat", null, null, new Vector3(0, 1, 5)).transform;
		c.insideTrain = Make("Inside", null, null, new Vector3(0, 1, -5)).transform;
		c.follow = Add<Follow>("Follow", f => f.followThis = c.avatar.transform);
		c.orbit = Add<Orbit>("Orbit", o =>
		{
			o.input = Add<InputMouse>("Mouse");
			o.planet = tram.transform;
			o.satellite = Make("Orbit camera").transform;
			o.enabled = false;
		});
		c.stdCam = new[] { Add<Camera>("Cab camera") };
		c.externalCam = Add<Camera>("External camera", e => e.enabled = false);
	});

	/// <summary>A walker as the game makes one: NavPlayer with its Animation (looping clips) and Navigation.</summary>
	public static NavPlayer Person(string name, Transform parent = null, Vector3 at = default, string tag = "Untagged") => Add<NavPlayer>(name, p =>
	{
		p.tag = tag;
		p.gameObject.AddComponent<BoxCollider>();
		// Nothing plays until it is asked to, so a new person's playing name is "".
		p.animation.playAutomatically = false;
		foreach (string clip in new[] { "wait", "board", "leave", "fight", "idle", "walk", "run", "wave", "sit" })
			p.animation.AddClip(new AnimationClip(clip, 2) { wrapMode = WrapMode.Loop }, clip);
	}, parent, at);

	/// <summary>A trigger box that the tram can drive into.</summary>
	public static T Trigger<T>(string name, Vector3 at, System.Action<T> setup = null) where T : Component => Add<T>(name, c =>
	{
		// Reuses a collider that the component already brought along, instead of adding a second
		// one.
		BoxCollider box = c.GetComponent<BoxCollider>() ?? c.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		setup?.Invoke(c);
	}, null, at);

	public static void DriveTo(AddSpeed tram, float position) => tram.GetComponent<CRSplineFollow>().SetPosition(position);

	public static Transform Point(string name, Vector3 at, Transform parent = null) => Make(name, null, parent, at).transform;

	/// <summary>A curve: straight, a quarter turn to the right, straight again.</summary>
	public static CRSpline Curve() => Track(new Vector3(0, 0, 0), new Vector3(0, 0, 20), new Vector3(0, 0, 40),
		new Vector3(10, 0, 55), new Vector3(25, 0, 60), new Vector3(45, 0, 60));

	/// <summary>The main camera at the origin, looking along z.</summary>
	public static Camera MainCamera() => Add<Camera>("Main Camera", c => c.tag = "MainCamera");

	/// <summary>A visible box: a renderer with a collider, scaled to size.</summary>
	public static Renderer Box(string name, Vector3 at, float size = 2) => Add<Renderer>(name, r =>
	{
		r.gameObject.AddComponent<BoxCollider>();
		r.transform.localScale = Vector3.one * size;
	}, null, at);

	/// <summary>A mouse click at a screen point: press, a frame, release, a frame.</summary>
	public static void Click(float x = 640, float y = 400)
	{
		Input.MoveMouse(x, y);
		Input.PressMouse(0);
		// One frame with the button down and one after it is released, so a click is seen in both
		// states.
		Engine.Frame(0.02f);
		Input.ReleaseMouse(0);
		Engine.Frame(0.02f);
	}

	/// <summary>A key pressed and released, a frame each.</summary>
	public static void Key(KeyCode key)
	{
		Input.Press(key);
		// The key is down for one frame and up in the next, as with a real press.
		Engine.Frame(0.02f);
		Input.Release(key);
		Engine.Frame(0.02f);
	}
}

/// <summary>Records the messages the game sends it.</summary>
public class Probe : MonoBehaviour
{
	public readonly System.Collections.Generic.List<string> got = new System.Collections.Generic.List<string>();
	/// <summary>
	/// A destroyed object converts to false, and then an empty name is recorded.
	/// </summary>
	void Click(UnityEngine.Object on) => got.Add("Click " + (on ? on.name : ""));
	void ClickWasLocked() => got.Add("ClickWasLocked");
	void Pull(float v) => got.Add("Pull " + v);
	void On() => got.Add("On");
	void OnBecameVisible() => got.Add("Visible");
	void OnBecameInvisible() => got.Add("Invisible");
	void Off() => got.Add("Off");
	void Work() => got.Add("Work");
	void Cycle() => got.Add("Cycle");
	void TrainIsInStation() => got.Add("TrainIsInStation");
	void TrainLeftStation() => got.Add("TrainLeftStation");
}
