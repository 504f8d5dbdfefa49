/*
 * Exercises the scripted incidents along the line: the crane accident, station and train fights,
 * the thief, breakdown and towing, traffic lights, construction site speeding and the door defect.
 * Most incidents are placed with Trigger at a z position and fired when DriveTo moves the tram
 * across them. Longer sequences advance with Run(seconds, step) and are checked through
 * Said(label, index), component flags and Profile.points. Static flags on CreateFightAndThief,
 * BahnAbschleppen and Hubsteiger_Unfall outlive a single test, so the tests that depend on them
 * reset them first.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class EventTests
{
	public EventTests() { New(); Notify(); }

	/// <summary>
	/// Gives a ShowTree with an empty renderer list, for places where only its show flag is read.
	/// </summary>
	static ShowTree Tree(string name) => Add<ShowTree>(name, t => t.list = new Renderer[0]);

	/// <summary>
	/// Builds the crane incident at z=20 with chance 1 and its blend screen disabled. Points a and
	/// b start 50 units apart.
	/// </summary>
	Hubsteiger_Unfall Crane(AddSpeed tram) => Trigger<Hubsteiger_Unfall>("Crane", new Vector3(0, 0, 20), h =>
	{
		h.chance = 1;
		h.blend = Add<BlendScreen>("Blend", b => b.enabled = false);
		h.addSpeed = tram;
		h.anim = Switch("Crane arm");
		h.geraete = Tree("Crane");
		h.rettungstrupps = Tree("Rescue");
		h.accidentSound = Audio("Crash");
		h.a = Point("Arm", Vector3.zero);
		h.b = Point("Tram roof", new Vector3(0, 0, 50));
	});

	[Fact]
	public void CraneAccidentRunsItsCourse()
	{
		AddSpeed tram = Tram(Line());
		Hubsteiger_Unfall crane = Crane(tram);
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.True(crane.geraete.show && crane.anim.play);
		crane.b.position = new Vector3(0, 0, 5);
		Run(0.1f);
		Assert.True(tram.lockInput && crane.accidentSound.isPlaying && Said("06_Hubsteiger", 1));
		Run(60, 0.1f);
		Assert.True(Said("06_Hubsteiger", 3));
		Run(62, 0.1f);
		Assert.True(crane.rettungstrupps.show && Said("06_Hubsteiger", 4));
		Run(32, 0.1f);
		Assert.False(tram.lockInput || crane.rettungstrupps.show || crane.geraete.show);
		Assert.True(Said("06_Hubsteiger", 5));
	}

	[Fact]
	public void ClickingTheCraneWarnsOrCallsHelp()
	{
		AddSpeed tram = Tram(Line());
		Hubsteiger_Unfall crane = Crane(tram);
		crane.SendMessage("Click");
		Assert.False(Said("06_Hubsteiger", 0));
		crane.ShowGeraete();
		crane.SendMessage("Click");
		Assert.True(Said("06_Hubsteiger", 0) && !crane.anim.play);
		Run(61, 0.1f);
		Assert.False(crane.geraete.show);

		crane.ShowGeraete();
		crane.b.position = Vector3.zero;
		Run(0.1f);
		crane.SendMessage("Click");
		Assert.True(Said("06_Hubsteiger", 2));
		Run(17, 0.1f);
		Assert.True(crane.rettungstrupps.show);
	}

	CreateFightAndThief FightPoint(AddSpeed tram, PingPong doors)
	{
		// The static list and the three static flags are reset here because they carry over from
		// earlier tests and from the first call within the same test.
		CreateFightAndThief.all = null;
		CreateFightAndThief.trainFightIsOn = BahnAbschleppen.isDefect = Hubsteiger_Unfall.possibleEvent = false;
		Transform platform = Make("Platform").transform;
		return Add<CreateFightAndThief>("Fight point", c =>
		{
			// The four u components start disabled, so each assertion can see which one the fight
			// point enabled.
			c.spawnHooligans = Add<u>("Hooligans", s => s.enabled = false);
			c.trainHooligans = Add<u>("Train hooligans", s => s.enabled = false);
			c.policeTroops = Add<u>("Police", s => s.enabled = false);
			c.spawnThief = Add<u>("Thief", s => s.enabled = false);
			c.checkActionGroup = Make("Brawl").transform;
			c.trainActionGroup = c.trainThiefGroup = Make("Train group").transform;
			c.trainDoors = doors;
			c.passengers = tram.transform;
			c.warning = Audio("Warning");
			c.success = Audio("Success");
		}, platform);
	}

	[Fact]
	public void FightAtTheStation()
	{
		CreateFightAndThief point = FightPoint(Tram(Line()), Switch("Doors"));
		point.debugFight = true;
		Run(0.1f);
		Assert.True(point.spawnHooligans.enabled);
		Make("Hooligan", null, point.checkActionGroup);
		Run(0.1f);
		point.SendMessage("TrainLeftStation");
		Assert.True(Said("07_Schlaegerei", 0));
		point.SendMessage("DisbandFight");
		Assert.True(Said("07_Schlaegerei", 3) && point.policeTroops.enabled && !point.spawnHooligans.enabled);

		// While this point runs a thief event, a second point asked for a fight must not enable
		// its hooligans.
		point.debugThief = true;
		Run(0.1f);
		CreateFightAndThief other = FightPoint(point.addSpeed, point.trainDoors);
		other.debugFight = true;
		Run(0.1f);
		Assert.False(other.spawnHooligans.enabled);
	}

	[Fact]
	public void FightInTheTrain()
	{
		PingPong doors = Switch("Doors");
		CreateFightAndThief point = FightPoint(Tram(Line()), doors);
		point.debugTrainFight = true;
		Run(0.1f);
		Assert.True(Said("07_Schlaegerei", 2) && point.trainHooligans.enabled);
		doors.play = true;
		Run(0.1f);
		Assert.True(Said("07_Schlaegerei", 1));
	}

	[Fact]
	public void ThiefOnBoard()
	{
		PingPong doors = Switch("Doors");
		AddSpeed tram = Tram(Line());
		// The station sits at z=40, which DriveTo(tram, 1) reaches.
		StopSettings station = Add<StopSettings>("Station", s =>
		{
			s.stopCamera = Add<Camera>("Stop camera");
			s.screenToShow = Add<Fade>("Screen", f => f.list = new Renderer[0]);
			s.trainDoors = doors;
			s.localPeople = s.passengers = Make("People");
		}, null, new Vector3(0, 0, 40));
		CreateFightAndThief point = FightPoint(tram, doors);
		point.debugThief = true;
		Run(0.1f);
		Assert.True(Said("03_Dieb", 0) && point.spawnThief.enabled);
		Run(11, 0.1f);
		Assert.True(Said("03_Dieb", 4) && Said("03_Dieb", 5));
		Run(20, 0.1f);
		Assert.True(Said("03_Dieb", 1) && point.policeTroops.enabled);
		DriveTo(tram, 1);
		doors.play = true;
		Run(0.5f);
		Assert.True(Said("03_Dieb", 6));
		Assert.False(point.thiefIsOn);
	}

	[Fact]
	public void BreakdownAndTowing()
	{
		BahnAbschleppen.isDefect = false;
		AddSpeed tram = Tram(Line());
		// The rescue tram follows the same spline as the broken tram. Its empty pull array means
		// it has no wagons.
		CRSplineFollow rescue = Add<CRSplineFollow>("Rescue tram", f => { f.spline = tram.GetComponent<CRSplineFollow>().spline; f.pull = new Transform[0]; });
		BahnAbschleppen breakdown = Trigger<BahnAbschleppen>("Breakdown", new Vector3(0, 0, 20), b =>
		{
			b.chance = 1;
			b.addSpeed = tram;
			b.hardBrake = tram.hardBrake;
			b.pusher = Add<PushTrain>("Pusher", p =>
			{
				p.push = rescue; p.target = tram.GetComponent<CRSplineFollow>(); p.addSpeed = tram;
				p.blend = Add<BlendScreen>("Blend", x => x.enabled = false); p.tree = Tree("Rescue tram body");
				p.endPosition = 0.5005f; p.enabled = false;
			});
		});
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.True(BahnAbschleppen.isDefect && tram.lockInput && Said("10_Abschleppen", 0));
		Assert.Equal(3, tram.hardBrake.current);
		breakdown.SendMessage("Click");
		Assert.True(Said("10_Abschleppen", 1));
		Run(24, 0.1f);
		Assert.True(breakdown.pusher.tree.show && Said("10_Abschleppen", 4));
		// After 24 s the rescue tram waits exactly pusher.distance behind the broken tram at 0.5.
		Near(0.5f - breakdown.pusher.distance, rescue.position, 0.0001f);
		tram.hardBrake.current = 0;
		Run(6, 0.1f);
		Assert.True(breakdown.pusher.enabled && Said("10_Abschleppen", 7));
		Assert.False(BahnAbschleppen.isDefect);
		Run(8, 0.1f);
		Assert.True(Said("10_Abschleppen", 8));
		Assert.False(tram.lockInput);
		Near(0.5005f, tram.GetComponent<CRSplineFollow>().position, 0.00001f);
	}

	[Fact]
	public void TrafficLightCyclesAndPunishesRed()
	{
		Renderer red = Box("Red", Vector3.zero), yellow = Box("Yellow", Vector3.zero), green = Box("Green", Vector3.zero);
		ChangeAmpelLights lights = Trigger<ChangeAmpelLights>("Lights", new Vector3(0, 0, 20), l =>
		{
			l.lights = new[] { red, yellow, green };
			l.colors = new[] { Color.red, Color.yellow, Color.green };
			l.off = Color.black;
			l.holdForSeconds = 2;
		});
		// The lights show red before any frame runs, with the other lamps set to off.
		Assert.Equal(Color.red, red.material.color);
		Assert.Equal(Color.black, green.material.color);
		// With holdForSeconds 2, Cycle reaches yellow by 2.5 s and green by 4 s.
		lights.SendMessage("Cycle");
		Run(2.5f);
		Assert.Equal(Color.yellow, yellow.material.color);
		Run(1.5f);
		Assert.Equal(Color.green, green.material.color);
		Assert.False(lights.IsRed());

		AddSpeed tram = Tram(Line());
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.Equal(1, Profile.points);
		lights.Switch(0);
		// Driving back to 0 first lets the next DriveTo cross the trigger again.
		DriveTo(tram, 0);
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.True(Said("12_Ampel", 0));
		Assert.Equal(3, tram.hardBrake.current);
		Assert.Equal(-1, Profile.points);

		// A light with one renderer and no colors must log exactly one error.
		Trigger<ChangeAmpelLights>("Broken", Vector3.zero, l => l.lights = new[] { red });
		Run(0.02f);
		Assert.Single(Debug.errors);
	}

	[Fact]
	public void SpeedingThroughTheConstructionSite()
	{
		AddSpeed tram = Tram(Line());
		BaustelleUndWartung site = Add<BaustelleUndWartung>("Site", s => { s.addSpeed = tram; s.signal = Audio("Signal"); });
		// The entry at z=10 and the exit at z=30 (inReverse) both notify the site, which tracks
		// isInside between them.
		Trigger<MoveIntoArea>("Entry", new Vector3(0, 0, 10), m => m.notify = site.transform);
		Trigger<MoveIntoArea>("Exit", new Vector3(0, 0, 30), m => { m.notify = site.transform; m.inReverse = true; });
		Run(0.1f);
		Assert.False(site.signal.isPlaying);
		DriveTo(tram, 0.25f);
		Run(0.1f);
		Assert.True(site.isInside);
		tram.enabled = false;
		tram.atSpeed = 0.5f;
		Run(0.1f);
		DriveTo(tram, 0.75f);
		Run(0.1f);
		Assert.False(site.isInside);
		Assert.True(Said("04_Wartung", 0) && site.signal.isPlaying);
	}

	[Fact]
	public void DoorDefectAndRepair()
	{
		AddSpeed tram = Tram(Line());
		// All doors start open. The single door starts closed and is set playing when it breaks.
		PingPong all = Switch("All doors", true), door = Switch("One door");
		DoorDefect defect = Add<DoorDefect>("Defect", d =>
		{
			d.allDoors = all; d.pingPongOfDoor = door; d.addSpeed = tram; d.closeDoorSound = Audio("Close");
			d.chance = 1; d.testEverySeconds = 1; d.autoRepairAfterSeconds = 20;
		});
		Run(9.5f, 0.1f);
		all.play = false;
		Run(2, 0.1f);
		Assert.True(door.play && Said("09_TuerDefekt", 0));
		defect.SendMessage("Click", defect.gameObject);
		Assert.True(Said("09_TuerDefekt", 1) && !door.play && defect.closeDoorSound.isPlaying);

		all.play = true;
		Run(1, 0.1f);
		all.play = false;
		Run(2, 0.1f);
		Assert.True(door.play);
		Run(21, 0.1f);
		Assert.True(Said("09_TuerDefekt", 2));
		Assert.False(door.play);
	}
}
