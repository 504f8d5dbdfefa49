/*
 * Exercises tram driving: finding the nearest spline point, turning and tilting wagons, gas, brake
 * and reverse by keys and hand-lever messages, the speeding warning and wheel rotation. xUnit
 * builds the class once per test, so each test starts from the scene reset by New() in the
 * constructor. Tests create components with Scene helpers, advance simulated time with Run or
 * Engine.Frame, and check component fields and the static Profile counters. Profile values such as
 * lastSplinePos are assigned before Tram is called, which is where the tram is placed.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class DrivingTests
{
	public DrivingTests() { New(); }

	[Fact]
	public void NearestSplinePointIsStoredByTheStation()
	{
		CRSpline spline = Line();
		FindNearestSplinePoint finder = null;
		StopSettings station = Add<StopSettings>("Station", s =>
		{
			s.stopCamera = Add<Camera>("Stop camera");
			finder = Make("Marker", null, s.transform, new Vector3(3, 0, 10)).AddComponent<FindNearestSplinePoint>();
			finder.spline = spline;
		});
		Run(0.02f);
		// The marker sits 3 units to the side of a straight spline along z, so the nearest point
		// drops that offset and lands at (0,0,10).
		Near(new Vector3(0, 0, 10), finder.nearest, 0.05f);
		// z=10 gives 0.25, the same ratio as position 0.5 giving z=20 in ReverseDrivesBackward, so
		// the station stores a fraction of the spline.
		Near(0.25f, station.splinePos, 0.002f);
	}

	[Fact]
	public void TurnTrainTurnsTheWagonIntoTheCurve()
	{
		CRSplineFollow follow = Add<CRSplineFollow>("Tram", f => { f.spline = Curve(); f.pull = new Transform[0]; f.position = 0.45f; });
		Add<TurnTrain>("Turn", t => { t.follow = follow; t.offset = 0.05f; });
		Run(1);
		// After a second at 0.45 on the curve, the first correction's y must fall below -1. Moving
		// back to 0.02 and waiting 3 seconds must bring it within 0.1 of zero.
		Assert.True(follow.correction[0].y < -1, "turned " + follow.correction[0].y);
		follow.SetPosition(0.02f);
		Run(3);
		Near(0, follow.correction[0].y, 0.1f);
	}

	[Fact]
	public void TiltTrainTiltsInCurvesAndWarnsWhenSwingingTooLong()
	{
		Notify();
		Profile.lastSplinePos = 0.4f;
		AddSpeed tram = Tram(Curve());
		TiltTrain tilt = tram.gameObject.AddComponent<TiltTrain>();
		tilt.addSpeed = tram;
		// Linear 0→1 curves make swing and swing death follow tilt one to one, and the tilt curve
		// passes -1..1 straight through.
		tilt.tiltToSwing = tilt.swingDeath = AnimationCurve.Linear(0, 0, 1, 1);
		tilt.tilt = AnimationCurve.Linear(-1, -1, 1, 1);
		tilt.inputFactor = 400;
		tram.maxSpeed = 0.001f;
		tram.atSpeed = 1;
		tram.gasSwitch.at = 1;
		Run(0.5f);
		Assert.True(Mathf.Abs(tram.follow.correction[0].z) > 1, "tilt " + tram.follow.correction[0].z);
		// Staying tilted past swingWarningAfterSeconds must set brake step 3 and show label 0 of
		// 02_Schwanken.
		Run(tilt.swingWarningAfterSeconds + 0.5f);
		Assert.Equal(3, tram.hardBrake.current);
		Assert.Equal(Label("02_Schwanken", 0), Shown());
	}

	[Fact]
	public void HoldingWDrivesTheTramAndTheBrakeStopsIt()
	{
		AddSpeed tram = Tram(Line());
		Input.Press(KeyCode.W);
		Run(4);
		Assert.True(tram.gasSwitch.at > 0.5f);
		Assert.True(tram.atSpeed > 0);
		Assert.True(tram.follow.position > 0);
		Assert.True(tram.doorLock.isLocked);
		Assert.True(Profile.totalKM > 0, "km");
		// totalTime must count about the four simulated seconds, with 0.1 of slack for frame
		// steps.
		Assert.True(Profile.totalTime >= 3.9f, "time " + Profile.totalTime);
		Assert.True(Profile.averageSpeed > 0, "average");

		Input.Release(KeyCode.W);
		// With W released and the hard brake forced to step 3, five seconds bring atSpeed exactly
		// to 0 and unlock the doors.
		tram.hardBrake.current = 3;
		Run(5);
		Assert.Equal(0, tram.atSpeed);
		Assert.False(tram.doorLock.isLocked);
	}

	[Fact]
	public void ReverseDrivesBackward()
	{
		Profile.lastSplinePos = 0.5f;
		AddSpeed tram = Tram(Line());
		Run(0.1f);
		Near(new Vector3(0, 0, 20), tram.transform.position);
		Input.Press(KeyCode.R);
		Run(0.1f);
		Input.Release(KeyCode.R);
		Run(0.1f);
		Assert.True(tram.reverse);
		Assert.True(tram.reverseSwitch.play);
		tram.gasSwitch.at = 1;
		Run(1);
		Assert.True(tram.follow.position < 0.5f);

		// A negative Hand_Reverse value turns reverse off. With lockInput set, a positive value is
		// ignored, so reverse stays false.
		tram.SendMessage("Hand_Reverse", -1f);
		Assert.False(tram.reverse);
		tram.lockInput = true;
		tram.SendMessage("Hand_Reverse", 1f);
		Assert.False(tram.reverse);
	}

	[Fact]
	public void HandLeversMoveGasAndBrake()
	{
		AddSpeed tram = Tram(Line());
		tram.avatar.lockMovement = false;
		// 100 frames of 0.05 s give five seconds of the gas lever held forward.
		for (int i = 0; i < 100; i++)
		{
			tram.SendMessage("Hand_Gas", 1f);
			Engine.Frame(0.05f);
		}
		Assert.True(tram.gasSwitch.at > 0.5f);
		Assert.True(tram.atSpeed > 0);
		// Hand_Bremse with -2 selects brake step 2, while -5 gives step 3 rather than 5.
		tram.SendMessage("Hand_Bremse", -2f);
		Assert.Equal(2, tram.hardBrake.current);
		tram.SendMessage("Hand_Bremse", -5f);
		Assert.Equal(3, tram.hardBrake.current);
	}

	[Fact]
	public void SpeedingIsWarnedAndBrakes()
	{
		Notify();
		AddSpeed tram = Tram(Line());
		// A short change time and a one-second warning delay let full gas trigger the warning
		// within 3 seconds. The warning sets brake step 3, shows 13_Geschwindigkeit and leaves
		// Profile.points at -2.
		tram.changeInSeconds = 0.2f;
		tram.speedingWarningAfterSeconds = 1;
		tram.gasSwitch.at = 1;
		Input.Press(KeyCode.W);
		Run(3);
		Assert.Equal(3, tram.hardBrake.current);
		Assert.Equal(Label("13_Geschwindigkeit", 0), Shown());
		Assert.Equal(-2, Profile.points);
	}

	[Fact]
	public void WheelsTurnOnlyWhileTheTramMoves()
	{
		AddSpeed tram = Tram(Line());
		Transform wheel = Make("Wheel").transform;
		Add<TurnWheels>("Wheels", w => { w.wheels = new[] { wheel }; w.addSpeed = tram; });
		Run(0.5f);
		Assert.Equal(Quaternion.identity, wheel.rotation);
		Input.Press(KeyCode.W);
		Run(2);
		Assert.NotEqual(Quaternion.identity, wheel.rotation);
		// Disabling the tram holds atSpeed at the value set here. One second at 0.25 must turn the
		// wheel about 90 degrees, which fits 360 degrees per second per unit of atSpeed.
		tram.enabled = false;
		tram.atSpeed = 0.25f;
		wheel.rotation = Quaternion.identity;
		Run(1);
		Near(90, Quaternion.Angle(Quaternion.identity, wheel.rotation), 1);
	}
}
