/*
 * Exercises player control and cameras: avatar walking and turning, switching to the driver seat,
 * the C camera swap and spline regions that force the cockpit, the Follow and Orbit cameras,
 * OrientTo, and moving a clicked object in front of the camera. Input is simulated through Input
 * axes, keys and the mouse, plus the Key and Click helpers, and results are read after Run
 * advances time.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class PlayerTests
{
	public PlayerTests() { New(); }

	[Fact]
	public void AvatarWalksAndTurnsUnlessLocked()
	{
		ShooterAvatar avatar = Add<ShooterAvatar>("Player");
		Input.SetAxis("Vertical", 1);
		Run(1);
		// One second at full vertical axis moves the avatar about 3 units along z.
		Near(new Vector3(0, 0, 3), avatar.transform.position, 0.1f);
		Input.SetAxis("Vertical", 0);
		Input.Press(KeyCode.RightArrow);
		Run(1);
		Assert.True(avatar.transform.eulerAngles.y > 20);
		Input.Release(KeyCode.RightArrow);
		// Once movement is locked, the horizontal axis leaves the position unchanged.
		avatar.lockMovement = true;
		Input.SetAxis("Horizontal", 1);
		Run(1);
		Near(new Vector3(0, 0, 3), avatar.transform.position, 0.1f);
	}

	[Fact]
	public void SeatChangesWithABlendAndBrakesWhenStanding()
	{
		AddSpeed tram = Tram(Line());
		ChangeToDriverSeat seat = Seat(tram);
		Run(0.1f);
		Assert.Equal(seat.insideTrain.position, seat.avatar.transform.position);
		// E seats the player behind an enabled blend screen. After a second the avatar is at
		// driverSeat with movement locked.
		Key(KeyCode.E);
		Assert.True(seat.seated);
		Assert.True(seat.blendScreen.enabled);
		Run(1);
		Assert.Equal(seat.driverSeat.position, seat.avatar.transform.position);
		Assert.True(seat.avatar.lockMovement);
		Assert.True(seat.IsInDriverSeat());
		// Standing up again with E sets brake step 3 and returns the avatar to insideTrain after a
		// second.
		Key(KeyCode.E);
		Assert.Equal(3, tram.hardBrake.current);
		Run(1);
		Assert.Equal(seat.insideTrain.position, seat.avatar.transform.position);
	}

	[Fact]
	public void CSwapsTheCamerasAndSplineRegionsForceTheCockpit()
	{
		ChangeToDriverSeat seat = Seat(Tram(Line()));
		// C switches from follow and the standard camera to orbit and the external camera.
		Key(KeyCode.C);
		Assert.True(seat.orbit.enabled);
		Assert.False(seat.follow.enabled);
		Assert.True(seat.externalCam.enabled);
		Assert.False(seat.stdCam[0].enabled);
		// A region from 0 to 0.1 contains the tram's spline position. Within a frame it restores
		// follow, seats the player and forces the cockpit, and C then leaves follow enabled.
		seat.changeInSplineRegion = new[] { new Vector2(0, 0.1f) };
		Run(0.1f);
		Assert.True(seat.follow.enabled && !seat.orbit.enabled);
		Assert.True(seat.seated && seat.forceCockpit);
		Key(KeyCode.C);
		Assert.True(seat.follow.enabled);
	}

	[Fact]
	public void FollowGlidesBehindAndAboveItsTarget()
	{
		Transform target = Make("Target", null, null, new Vector3(0, 0, 20)).transform;
		Follow cam = Add<Follow>("Camera", f => f.followThis = target);
		Run(0.1f);
		Assert.False(cam.onTarget);
		// With the target at z=20, the default offsets settle the camera 6 behind and 3 above, at
		// (0,3,14).
		Run(10);
		Assert.True(cam.onTarget);
		Near(new Vector3(0, 3, 14), cam.transform.position);
	}

	[Fact]
	public void FollowCorrectsAFollowerBelowItsTarget()
	{
		Transform target = Make("Target").transform;
		// A Follow created as a child of its own target is detached and logs exactly one warning.
		Follow cam = Add<Follow>("Camera", f => f.followThis = target, target);
		Run(0.02f);
		Assert.Null(cam.transform.parent);
		Assert.Single(Debug.warnings);
	}

	[Fact]
	public void OrbitTurnsAndZoomsWithTheMouse()
	{
		Transform planet = Make("Planet").transform, satellite = Make("Satellite").transform;
		InputMouse mouse = Add<InputMouse>("Mouse");
		Orbit orbit = Add<Orbit>("Orbit", o => { o.input = mouse; o.planet = planet; o.satellite = satellite; o.speed = 100; });
		Assert.True(Orbit.IsOrbiting());
		Run(0.1f);
		Vector3 start = orbit.orientation;
		// Dragging with the left button changes yaw, while pitch in orientation.x stays within
		// ±30.
		Input.MoveMouse(100, 100);
		Run(0.02f);
		Input.PressMouse(0);
		Input.MoveMouse(120, 105);
		Run(0.04f);
		Assert.True(orbit.orientation.y != start.y);
		Assert.True(Mathf.Abs(orbit.orientation.x) <= 30);
		Input.ReleaseMouse(0);
		// A scroll of -100 leaves orientation.z at 15 and the satellite 15 units from the planet.
		Input.SetAxis("Mouse ScrollWheel", -100);
		Run(0.1f);
		Assert.Equal(15, orbit.orientation.z);
		Near(15, Vector3.Distance(planet.position, satellite.position), 0.1f);
		orbit.enabled = false;
		Assert.False(Orbit.IsOrbiting());
	}

	[Fact]
	public void OrientToFacesItsTarget()
	{
		Transform to = Make("To", null, null, new Vector3(10, 0, 0)).transform, on = Make("On").transform;
		Add<OrientTo>("Orient", o => { o.on = on; o.to = to; });
		Run(0.02f);
		// The target at x=10 turns `on` to face +x.
		Near(Vector3.right, on.forward);
	}

	[Fact]
	public void ClickedObjectMovesToTheCameraAndBack()
	{
		MainCamera();
		Probe probe = Add<Probe>("Probe");
		ShooterAvatar avatar = Add<ShooterAvatar>("Player");
		Transform restAt = Make("Rest", null, null, new Vector3(0, 0, 10)).transform, camAt = Make("Cam").transform;
		PositionOnCamera look = Add<PositionOnCamera>("Timetable", p =>
		{
			p.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
			p.restPosition = p.gameObject.AddComponent<Follow>();
			p.restPosition.followThis = restAt;
			p.restPosition.behind = p.restPosition.above = 0;
			p.activePosition = p.gameObject.AddComponent<Follow>();
			p.activePosition.followThis = camAt;
			p.activePosition.behind = p.activePosition.above = 0;
			p.activePosition.enabled = false;
			p.input = avatar;
			p.delayForSeconds = new Vector2(0.5f, 0.5f);
			p.notify = new[] { probe.gameObject };
			p.msgOn = "On";
			p.msgOff = "Off";
		}, null, new Vector3(0, 0, 10));
		// Click hits the collider at z=10. After the 0.5 s delay, the active Follow takes over,
		// input locks and positionedBy is set.
		Click();
		Assert.False(look.activePosition.enabled);
		Run(0.6f);
		Assert.True(look.activePosition.enabled && !look.restPosition.enabled);
		Assert.True(avatar.lockInput);
		Assert.Equal(look, PositionOnCamera.positionedBy);
		Assert.True(PositionOnCamera.IsOnCamera());
		// Hiding the cursor sends the object back after another 0.5 s, unlocking input. The probe
		// receives On and then Off.
		Screen.showCursor = false;
		Run(0.6f);
		Assert.True(look.restPosition.enabled && !look.activePosition.enabled);
		Assert.False(avatar.lockInput);
		Assert.Equal(new[] { "On", "Off" }, probe.got);
	}
}
