/*
 * Exercises passengers and walking characters: station arrival and door handling, forced placement
 * inside the tram, door clearing and stuck-passenger sensors, navigation targets, NavReparent,
 * NavPlayer routes, animation cross-fading, seat taking and follower selection. Characters come
 * from Person(name, parent, position, tag), and their state is read from NavPlayer, Navigation and
 * NavMeshAgent after simulated time. The Station helper builds a platform with a Probe child whose
 * got list holds the messages it receives, in order. Static state such as MobProgram.takenSeats
 * and NavReparent.sceneTransforms is reset before the tests that use it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class PeopleTests
{
	public PeopleTests() { New(); }

	/// <summary>
	/// Clips are told apart only by name, which GetPlayingAnimationName returns.
	/// </summary>
	static AnimationClip Clip(string name) => new AnimationClip(name, 2);

	/// <summary>
	/// Builds a station at the given point with a 4×4×10 trigger box, splinePos 0.5 and
	/// getOutChance 1. Its probe and doors come back through out parameters. Because a lambda
	/// cannot capture out parameters, they are first collected in locals p and d and copied out
	/// after Add returns.
	/// </summary>
	StopSettings Station(out Probe probe, out PingPong doors, Vector3 at)
	{
		Probe p = null;
		PingPong d = Switch("Train doors");
		StopSettings station = Add<StopSettings>("Left", s =>
		{
			s.GetComponent<BoxCollider>().size = new Vector3(4, 4, 10);
			s.stopCamera = Add<Camera>("Stop camera", c => c.enabled = false);
			s.screenToShow = Add<Fade>("Stop screen", f => f.list = new Renderer[0]);
			s.trainDoors = d;
			s.localPeople = Make("Local people");
			s.passengers = Make("Passengers");
			s.waitForTrain = Clip("wait"); s.boardTrain = Clip("board"); s.leaveTrain = Clip("leave"); s.fightInTrain = Clip("fight");
			s.homebase = "Here";
			s.getOutChance = 1;
			p = Make("Listener", go => go.AddComponent<Probe>(), s.transform).GetComponent<Probe>();
			s.splinePos = 0.5f;
		}, null, at);
		probe = p;
		doors = d;
		return station;
	}

	[Fact]
	public void TramEnteringTheStationIsCountedAndSaved()
	{
		Notify();
		StopSettings station = Station(out Probe probe, out PingPong doors, new Vector3(0, 0, 20));
		AddSpeed tram = Tram(Line());
		Run(0.1f);
		// Before the tram moves to 0.5, no station reports it.
		Assert.False(StopSettings.IsTrainInAnyStation());
		tram.GetComponent<CRSplineFollow>().SetPosition(0.5f);
		Run(0.1f);
		Assert.True(StopSettings.IsTrainInAnyStation());
		Assert.True(station.stopCamera.enabled && station.screenToShow.show);
		// Entering gives one point and sends Cycle and then TrainIsInStation. It also saves
		// lastSplinePos into the Savegame string, which is checked after PlayerPrefs.Reload.
		Assert.Equal(1, Profile.points);
		Assert.Equal(new[] { "Cycle", "TrainIsInStation" }, probe.got);
		PlayerPrefs.Reload();
		Assert.Contains("<lastSplinePos>0.5</lastSplinePos>", PlayerPrefs.GetString("Savegame"));

		Run(22);
		Assert.Equal(Label("00_Passagiere", 0), Shown());
		Assert.Equal(0, Profile.points);
	}

	[Fact]
	public void OpenDoorsLetPeopleBoardAndLeave()
	{
		StopSettings station = Station(out _, out PingPong doors, new Vector3(0, 0, 20));
		// Four roles: a waiter under localPeople, plus three passengers placed 50 units away. One
		// of them has homebase "here", which differs from the station's "Here" only in case, and
		// one is tagged Follower.
		NavPlayer waiting = Person("Waiting", station.localPeople.transform);
		NavPlayer passenger = Person("Passenger", station.passengers.transform, new Vector3(50, 0, 0));
		NavPlayer local = Person("Local", station.passengers.transform, new Vector3(50, 0, 0));
		NavPlayer fighter = Person("Fighter", station.passengers.transform, new Vector3(50, 0, 0), "Follower");
		local.navigation.homebase = "here";
		waiting.PlayAnimation(Clip("wait"));
		Profile.lastSplinePos = 0.5f;
		Tram(Line());
		Run(1.1f);
		doors.play = true;
		Run(1.1f);
		// Opening the doors makes the waiter board, the passenger leave and the follower fight,
		// while the "here" passenger plays nothing. Each boarding or leaving adds to the two
		// points.
		Assert.Equal("board", waiting.GetPlayingAnimationName());
		Assert.Equal("leave", passenger.GetPlayingAnimationName());
		Assert.Equal("", local.GetPlayingAnimationName());
		Assert.Equal("fight", fighter.GetPlayingAnimationName());
		Assert.Equal(2, Profile.points);
	}

	[Fact]
	public void LeavingWithoutOpeningTheDoorsIsWarned()
	{
		Notify();
		StopSettings station = Station(out Probe probe, out _, new Vector3(0, 0, 20));
		AddSpeed tram = Tram(Line());
		// Arriving, staying one second and leaving with closed doors sends TrainLeftStation and
		// shows nothing.
		Run(15);
		DriveTo(tram, 0.5f);
		Run(1);
		DriveTo(tram, 1);
		Run(0.1f);
		Assert.False(station.trainIsInStation);
		Assert.Equal("TrainLeftStation", probe.got.Last());
		Assert.Null(Shown());

		DriveTo(tram, 0.5f);
		Run(16);
		DriveTo(tram, 1);
		Run(0.1f);
		Assert.Equal(Label("00_Passagiere", 1), Shown());
	}

	[Fact]
	public void ForcePlaceRemovesPassengersOutsideSeatsAndAreas()
	{
		PingPong doors = Switch("Doors");
		Transform seats = Make("Seats").transform;
		Point("Seat", new Vector3(1, 0, 0), seats);
		ForcePlace place = Add<ForcePlace>("Tram inside", f =>
		{
			f.seatsFrom = seats;
			f.doors = doors;
			f.areas = new[] { Add<Area>("Stairs", a => a.transform.localScale = new Vector3(2, 2, 2), null, new Vector3(0, 0, 5)) };
		});
		NavPlayer seated = Person("Seated", place.transform, new Vector3(1, 0, 0));
		NavPlayer standing = Person("Standing", place.transform, new Vector3(0.5f, 0, 5));
		NavPlayer lost = Person("Lost", place.transform, new Vector3(10, 0, 0));
		// While the doors are open, even the person far from any seat or area survives.
		// `Assert.True(lost)` relies on a destroyed Unity object converting to false.
		doors.play = true;
		Run(1);
		Assert.True(lost);
		// After the doors close, only the person on the seat at x=1 and the one inside the stairs
		// area at z=5 remain.
		doors.play = false;
		Run(1);
		Assert.True(seated && standing);
		Assert.False(lost);
	}

	[Fact]
	public void DoorClearingUnlocksWithTwoContactsAtLowSpeed()
	{
		AddSpeed tram = Tram(Line());
		// The door's 2×2×2 box at x=10 counts people standing in it.
		DoorClearing door = Add<DoorClearing>("Door", d => { d.addSpeed = tram; ((BoxCollider)d.collider).size = new Vector3(2, 2, 2); }, null, new Vector3(10, 0, 0));
		ClickGeoLock doorLock = door.GetComponent<ClickGeoLock>();
		Person("One", null, new Vector3(10, 0, 0));
		Run(0.1f);
		Assert.True(doorLock.isLocked);
		// A second person inside unlocks the door and marks it clear. A speed of 0.5 locks it
		// again.
		Person("Two", null, new Vector3(10.5f, 0, 0));
		Run(0.1f);
		Assert.False(doorLock.isLocked);
		Assert.True(door.doorsAreClear);
		tram.atSpeed = 0.5f;
		tram.enabled = false;
		Run(0.1f);
		Assert.True(doorLock.isLocked);
	}

	[Fact]
	public void StuckPassengerReopensTheDoors()
	{
		Notify();
		AddSpeed tram = Tram(Line());
		PingPong front = Switch("Front door", true), back = Switch("Back door");
		Add<PassengerStuck>("Door sensor", p => { p.gameObject.AddComponent<BoxCollider>().isTrigger = true; p.doorPingPong = new[] { front, back }; p.addSpeed = tram; }, null, new Vector3(10, 0, 0));
		Person("Thief", null, new Vector3(10, 0, 0), "Follower_Dieb");
		Run(0.1f);
		Assert.False(back.play);
		Person("Passenger", null, new Vector3(10, 0, 0));
		Run(0.1f);
		Assert.True(back.play);
		Assert.Equal(Label("01_PassagiereEingeklemmt", 0), Shown());
	}

	[Fact]
	public void NavigationWalksItsTargetsInTurn()
	{
		NavPlayer walker = Person("Walker");
		Navigation nav = walker.navigation;
		Transform a = Point("A", new Vector3(0, 0, 5)), b = Point("B", new Vector3(5, 0, 5));
		// Turning B 90 degrees about y makes +x its forward. The walker ends at B facing +x, so
		// the last target also sets the final facing.
		b.rotation = Quaternion.Euler(0, 90, 0);
		nav.Destination(new UnityScript.Lang.Array(nav.ConstructTarget(a, false), nav.ConstructTarget(b)));
		Run(0.5f);
		Assert.True(nav.isTraveling);
		Run(5);
		Near(b.position, walker.transform.position);
		Near(Vector3.right, walker.transform.forward);
		// On arrival the destination list is cleared, the agent disabled and isTraveling reset.
		Assert.Null(nav.destinations);
		Assert.False(walker.GetComponent<NavMeshAgent>().enabled);
		Assert.False(nav.isTraveling);
	}

	[Fact]
	public void AbortRandomAndStuckGuard()
	{
		NavPlayer walker = Person("Walker");
		Navigation nav = walker.navigation;
		nav.Destination(new Vector3(0, 0, 50));
		Run(0.5f);
		// AbortTraveling puts the walker directly on the pending destination at z=50.
		nav.AbortTraveling();
		Near(new Vector3(0, 0, 50), walker.transform.position);

		Vector3 to = nav.RandomDestination();
		Assert.True(Vector3.Distance(to, walker.transform.position) <= nav.rndRadius);

		// With agent speed 0 the walker cannot move. After stuckAfterSeconds 2 a warning
		// containing "stuck" is logged, and the agent is given a destination other than the
		// origin.
		walker.GetComponent<NavMeshAgent>().speed = 0;
		nav.stuckAfterSeconds = 2;
		nav.Destination(new Vector3(0, 0, 0));
		Run(3);
		Assert.Contains(Debug.warnings, w => w.Contains("stuck"));
		Assert.NotEqual(new Vector3(0, 0, 0), walker.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void NavReparentTakesTaggedWalkersAfterTheDelay()
	{
		Probe probe = Add<Probe>("Probe");
		Transform tram = Make("Tram").transform;
		Transform inside = Point("Inside", Vector3.zero, tram);
		// The static cache is cleared so the lookup below searches the current scene.
		NavReparent.sceneTransforms = null;
		NavReparent door = Add<NavReparent>("Door", r =>
		{
			r.gameObject.AddComponent<Renderer>();
			r.autoconnect = true;
			r.searchName = "inside";
			r.searchTag = "Passenger";
			r.delayInSeconds = 1;
			r.notify = new[] { probe.gameObject };
			r.msg = "On";
		}, tram);
		// searchName "inside" finds the child named "Inside", so the match ignores case.
		Assert.Equal(inside, door.reparentUnder);
		NavPlayer other = Person("Other", null, Vector3.zero, "Worker");
		NavPlayer rider = Person("Rider", null, Vector3.zero, "Passenger");
		// Only the Passenger-tagged rider is reparented, and only after delayInSeconds 1. The
		// probe receives "On" once.
		Run(0.5f);
		Assert.Null(rider.transform.parent);
		Run(1);
		Assert.Equal(inside, rider.transform.parent);
		Assert.Null(other.transform.parent);
		Assert.Equal(new[] { "On" }, probe.got);

		// After a level load, a new door must find the new scene's Inside, not the earlier one.
		Application.LoadLevelAsync(1);
		Engine.Frame(0.02f);
		Transform nextTram = Make("Tram").transform;
		Transform nextInside = Point("Inside", Vector3.zero, nextTram);
		NavReparent nextDoor = Add<NavReparent>("Door", r =>
		{
			r.gameObject.AddComponent<Renderer>();
			r.autoconnect = true;
			r.searchName = "inside";
		}, nextTram);
		Assert.Equal(nextInside, nextDoor.reparentUnder);
	}

	[Fact]
	public void NavPlayerWalksRoutesLocationsAreasAndFollows()
	{
		Transform routes = Make("Routes").transform, locations = Make("Locations").transform;
		Transform route = Point("Route", Vector3.zero, routes);
		Point("R1", new Vector3(0, 0, 2), route);
		Point("R2", new Vector3(0, 0, 20), route);
		Transform kiosk = Point("Kiosk", new Vector3(-5, 0, 0), locations);
		Area platform = Add<Area>("Platform", a => a.transform.localScale = new Vector3(4, 1, 4), null, new Vector3(20, 0, 0));
		NavPlayer walker = Person("Walker", null, new Vector3(0, 0, 25));
		walker.maps = new[] { new NavPlayerMap { waypoints = new[] { route.Find("R1"), route.Find("R2") } } };
		walker.addAreasFrom = new[] { platform.gameObject };
		walker.addLocationsFrom = new[] { locations.gameObject };
		// Adding areas and locations grows maps from 1 to 2, and the platform area counts as
		// dynamic.
		walker.AddAreasAndLocations();
		Assert.Equal(2, walker.maps.Length);
		Assert.True(walker.areas[0].IsDynamic());

		walker.PlayMap(0);
		// Starting at z=25, PlayMap(0) heads for R2 at z=20 first and finishes at R1 at z=2,
		// within destinationBias.
		Near(new Vector3(0, 0, 20), walker.navigation.destinations[0].position);
		Run(10);
		Near(new Vector3(0, 0, 2), walker.transform.position, walker.navigation.destinationBias);
		walker.GotoClosestLocation();
		Run(10);
		Near(kiosk.position, walker.transform.position);
		walker.GotoArea(0);
		Run(10);
		Assert.True(platform.Contains(walker.transform.position, AreaType.Box));

		Transform leader = Point("Leader", new Vector3(20, 0, 10));
		walker.follows = new[] { leader };
		// Following keeps the walker about 3 units behind the leader along -z, e.g. leader at z=10
		// gives z=7, within 1.1. It keeps doing so after the leader moves.
		walker.Follow(0);
		Run(10);
		Assert.InRange(Vector3.Distance(walker.transform.position, new Vector3(20, 0, 7)), 0, 1.1f);
		leader.position = new Vector3(0, 0, 10);
		Run(10);
		Assert.InRange(Vector3.Distance(walker.transform.position, new Vector3(0, 0, 7)), 0, 1.1f);
	}

	[Fact]
	public void AnimationsPlayAndUnknownClipsWarn()
	{
		NavPlayer walker = Person("Walker");
		walker.PlayAnimation(Clip("wave"));
		Assert.Equal("wave", walker.GetPlayingAnimationName());
		// A clip the walker cannot play leaves "wave" playing and logs one warning.
		walker.PlayAnimation(Clip("dance"));
		Assert.Equal("wave", walker.GetPlayingAnimationName());
		Assert.Single(Debug.warnings);
		// Die removes the walker after a frame, so the object then converts to false.
		walker.Die();
		Run(0.02f);
		Assert.False(walker);
	}

	[Fact]
	public void CrossFadePlaysWalkIdleAndTransitionsOnceVisible()
	{
		// A main camera is created before the walker, whose renderer it is meant to see.
		MainCamera();
		AudioSource walkSound = Audio("Steps");
		walkSound.volume = 0;
		NavPlayer walker = Person("Walker", null, new Vector3(0, 0, 10));
		NavCrossFade fade = null;
		// The walker is made inactive while the renderer, the cross-fade and its sets are added,
		// then reactivated.
		walker.gameObject.active = false;
		walker.gameObject.AddComponent<Renderer>();
		fade = walker.gameObject.AddComponent<NavCrossFade>();
		fade.onObject = new[] { walker.animation };
		fade.sets = new[]
		{
			new AnimationSet { walkAudio = walkSound, oneshot = new string[0], transition = new[] { "", "sit" } },
			new AnimationSet { idle = "sit", oneshot = new string[0], transition = new string[0] },
		};
		walker.gameObject.active = true;
		Run(0.5f);
		// Standing gives "idle", and travelling gives "walk" with the step sound turned up from 0.
		Assert.True(walker.animation.IsPlaying("idle"));
		walker.navigation.Destination(new Vector3(0, 0, 30));
		Run(0.5f);
		Assert.True(walker.animation.IsPlaying("walk"));
		Assert.True(walkSound.volume > 0);
		walker.navigation.AbortTraveling();
		// Set 1's idle is "sit", and it plays with WrapMode.Once.
		fade.PlaySet(1);
		Assert.True(walker.animation.IsPlaying("sit"));
		Assert.Equal(WrapMode.Once, walker.animation["sit"].wrapMode);
	}

	[Fact]
	public void MobTakesAFreeSeatOrTheAreaAndGetsUp()
	{
		// takenSeats is static, so it is replaced with an empty array before the mobs are built.
		MobProgram.takenSeats = new UnityScript.Lang.Array();
		GameObject seats = Make("Seats");
		Transform seat = Point("Seat", new Vector3(3, 0, 3), seats.transform);
		Transform door = Make("Door").transform;
		Point("Out", new Vector3(0, 0, -2), door);
		Point("In", new Vector3(0, 0, 1), door);
		Transform exit = Point("Exit", new Vector3(0, 0, -10), Make("Exits").transform);
		Area area = Add<Area>("Aisle", null, null, new Vector3(0, 0, 5));
		// Each mob starts at z=-3 with one seat group, a route through Out and In, the aisle area
		// and the exit location.
		MobProgram Mob(string name) => Add<MobProgram>(name, m =>
		{
			m.availableSeats = new[] { seats };
			NavPlayer np = m.GetComponent<NavPlayer>();
			np.tag = "Untagged";
			np.maps = new[] { new NavPlayerMap { waypoints = new[] { door.Find("Out"), door.Find("In") } } };
			np.addAreasFrom = new[] { area.gameObject };
			np.addLocationsFrom = new[] { exit.parent.gameObject };
			np.buildAtStart = true;
			NavCrossFade f = m.GetComponent<NavCrossFade>();
			f.onObject = new[] { Anim(m.gameObject, "idle") };
			f.sets = new[] { new AnimationSet { oneshot = new string[0], transition = new string[0] }, new AnimationSet { oneshot = new string[0], transition = new string[0] } };
		}, null, new Vector3(0, 0, -3));

		MobProgram first = Mob("First"), second = Mob("Second");
		first.SendMessage("AcquireSeat");
		second.SendMessage("AcquireSeat");
		// With one seat, the first mob gets it and the second gets none, so takenSeats holds one
		// entry and the second ends in the aisle area.
		Run(3);
		Assert.Equal(seat, first.mySeat);
		Assert.Null(second.mySeat);
		Assert.Equal(1, MobProgram.takenSeats.length);
		Run(10);
		Near(seat.position, first.transform.position);
		Assert.True(area.Contains(second.transform.position, AreaType.Box));

		// GetUp frees the seat, leaving takenSeats empty, and the first mob ends at the Exit
		// location.
		first.SendMessage("GetUp");
		Run(20);
		Assert.Equal(0, MobProgram.takenSeats.length);
		Near(exit.position, first.transform.position);
	}

	[Fact]
	public void AcquireFollowersTakesNearTaggedPeople()
	{
		AcquireFollowers police = Add<AcquireFollowers>("Police", a => { a.tagToSearch = new[] { "Follower" }; a.escortAnim = Clip("walk"); a.maxDistance = 5; });
		NavPlayer near = Person("Near", null, new Vector3(3, 0, 0), "Follower");
		NavPlayer far = Person("Far", null, new Vector3(30, 0, 0), "Follower");
		// ChooseFollowers takes only Follower-tagged people within maxDistance 5. It makes them
		// follow the police, plays the escort clip and retags them Untagged, so the one at 30
		// units is left unchanged.
		police.SendMessage("ChooseFollowers");
		Assert.Equal(police.transform, near.following);
		Assert.Equal("walk", near.GetPlayingAnimationName());
		Assert.Equal("Untagged", near.tag);
		Assert.Null(far.following);
		Assert.Equal("Follower", far.tag);
	}
}
