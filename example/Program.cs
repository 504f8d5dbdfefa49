// The start: does the host's part of the Unity player. It builds a scene from the game's own classes
// as the level links it (objects built inactive, fields set, then woken): a track (CRSpline over tagged
// waypoint children) and the tram on it (AddSpeed on CRSplineFollow) with its cab's switches, levers,
// doors, seated driver and sounds. Then it only feeds Input: holds W for six seconds, then S (the gas
// lever back) until the tram stands, running frames and printing each second what the game computed:
// where the tram stands, its speed (atSpeed) and the profile's totalKM.
using System;
using UnityEngine;

static class Program
{
	static GameObject Make(string name, Action<GameObject> setup)
	{
		var go = new GameObject(name);
		go.active = false;
		setup(go);
		go.active = true;
		return go;
	}

	static T Add<T>(string name, Action<T> setup = null) where T : Component
	{
		T result = null;
		Make(name, go => { result = go.AddComponent<T>(); setup?.Invoke(result); });
		return result;
	}

	static Animation[] Animated(GameObject go)
	{
		var animation = go.AddComponent<Animation>();
		animation.AddClip(new AnimationClip("move", 1), "move");
		return new[] { animation };
	}

	static PingPong Switch(string name, bool on) => Add<PingPong>(name, p => { p.play = on; p.onObjects = Animated(p.gameObject); });

	static TargetSampler Lever(string name, bool floatMode, params float[] targets) =>
		Add<TargetSampler>(name, t => { t.onObjects = Animated(t.gameObject); t.targets = targets; t.floatMode = floatMode; });

	static AudioSource Sound(string name) => Add<AudioSource>(name, a => a.clip = new AudioClip(name, 1));

	static void Main()
	{
		Engine.NewScene();

		CRSpline spline = Add<CRSpline>("Track", s =>
		{
			for (int i = 0; i < 6; i++)
			{
				var point = new GameObject("P" + i) { tag = "CRSpline" };
				point.transform.parent = s.transform;
				point.transform.position = new Vector3(i * 20, 0, i * i * 2);
			}
			s.sets = new[] { new WaypointSet { tags = new[] { new TagSet() } } };
		});

		AddSpeed tram = Add<AddSpeed>("Tram", s =>
		{
			CRSplineFollow follow = s.GetComponent<CRSplineFollow>();
			follow.spline = spline;
			follow.pull = new Transform[0];
			s.maxSpeed = 0.002f;
			s.speedUpAudio = Sound("Speed up");
			s.driveAudio = Sound("Drive");
			s.brakeAudio = Sound("Brake");
			s.motorIdle = Sound("Motor idle");
			s.warning = Sound("Warning");
			s.speedUpCurve = s.driveCurve = AnimationCurve.Linear(0, 0, 1, 1);
			s.powerSwitch = Switch("Power", true);
			s.reverseSwitch = Switch("Reverse", false);
			s.doorsAreOpen = Switch("Doors", false);
			s.lastDoor = Switch("Last door", false);
			s.gasSwitch = Lever("Gas", true, 0, 1);
			s.hardBrake = Lever("Hard brake", false, 0, 0.33f, 0.66f, 1);
			s.kmhDial = Lever("Speed dial", false, 0);
			s.doorLock = Add<ClickGeoLock>("Door lock");
			s.avatar = Add<ShooterAvatar>("Driver", a => a.lockMovement = true);
			s.people = new Transform[0];
		});

		CRSplineFollow follow = tram.GetComponent<CRSplineFollow>();
		PlayerProfile profile = Savegame.GetProfile();
		for (int second = 0; second <= 18; second++)
		{
			for (int frame = 0; second > 0 && frame < 30; frame++)
				Engine.Frame(1f / 30);
			Console.WriteLine($"{Time.time:F0} s: tram at {follow.GetPosition():F4} of the track, {tram.transform.position}, speed {tram.atSpeed:F3}, {profile.totalKM:F3} km driven");
			if (second == 0)
			{
				Console.WriteLine("W held");
				Input.Press(KeyCode.W);
			}
			if (second == 6)
			{
				Console.WriteLine("W released, S held");
				Input.Release(KeyCode.W);
				Input.Press(KeyCode.S);
			}
		}
	}
}
