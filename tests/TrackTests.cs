using UnityEngine;
using Xunit;
using static Scene;

public class TrackTests
{
	/// <summary>
	/// xUnit builds a new instance of this class for every test, so New() runs before each test.
	/// </summary>
	public TrackTests() { New(); }

	[Fact]
	public void SplineRunsThroughItsTaggedWaypoints()
	{
		CRSpline spline = Line();
		Near(new Vector3(0, 0, 0), spline.Interpolate(0));
		// The Line() track runs from z 0 to 40, so its midpoint is expected at z 20.
		Near(new Vector3(0, 0, 20), spline.Interpolate(0.5f));
		Near(new Vector3(0, 0, 40), spline.Interpolate(1));
		Near(Vector3.forward, spline.Direction(0.3f));
		Near(Vector3.forward, spline.LookAt(0.3f) * Vector3.forward);
		Near(new Vector3(0, 0, 10), spline.Velocity(0.5f));
		// A point beside z 30 lies three quarters along the 0 to 40 line: 30 / 40 = 0.75.
		Near(0.75f, spline.ClosestPoint(Make("Near P3", null, null, new Vector3(2, 0, 30)).transform), 0.001f);
	}

	[Fact]
	public void ClosestPointSearchesTheSetItIsGiven()
	{
		CRSpline spline = Add<CRSpline>("Track", s =>
		{
			for (int i = 0; i < 5; i++)
			{
				// Each pass adds one waypoint on the z axis and one on the x axis, five of each,
				// with different tags.
				Make("Z" + i, null, s.transform, new Vector3(0, 0, i * 10)).tag = "CRSpline";
				Make("X" + i, null, s.transform, new Vector3(i * 10, 0, 0)).tag = "Other";
			}
			s.sets = new[] { new WaypointSet { tags = new[] { new TagSet() } }, new WaypointSet { tags = new[] { new TagSet { searchTag = "Other" } } } };
		});
		Assert.Equal(0, spline.current);
		// Passing set index 1 searches the x-axis set. A point near x 30 then gives 0.75, though
		// set 0 remains the current one.
		Near(0.75f, spline.ClosestPoint(Make("Near X3", null, null, new Vector3(30, 0, 2)).transform, 1), 0.001f);
	}

	[Fact]
	public void SetsAreSortedByNameReversedAndIgnoring()
	{
		GameObject skip = null;
		CRSpline spline = Add<CRSpline>("Track", s =>
		{
			// n[0] - 'A' places each waypoint by its letter: A at z 0, B at 1, C at 2, D at 3.
			foreach (string n in new[] { "C", "A", "D", "B" })
				Make(n, null, s.transform, new Vector3(0, 0, n[0] - 'A'));
			skip = s.transform.Find("D").gameObject;
			s.transform.Find("B").gameObject.tag = "Other";
			// D is listed in ignore, so it should not appear in any set.
			s.ignore = new[] { skip };
			s.sets = new[] { new WaypointSet { tags = new[] { new TagSet { searchTag = "Untagged", reverse = true }, new TagSet { searchTag = "Other" } } } };
		});
		string[] names = System.Array.ConvertAll(spline.sets[0].waypoints, t => t.name);
		Assert.Equal(new[] { "C", "C", "A", "B", "B" }, names);
	}

	[Fact]
	public void MissingOrShortSetsLogAnErrorAndRemoveTheSpline()
	{
		CRSpline none = Add<CRSpline>("No sets");
		CRSpline shortOne = Track(Vector3.zero);
		CRSpline unmatched = Add<CRSpline>("No match", s => s.sets = new[] { new WaypointSet { tags = new[] { new TagSet { searchTag = "Other" } } } });
		Run(0.02f);
		Assert.False(none);
		Assert.False(shortOne);
		Assert.False(unmatched);
		// Each of the three broken splines is expected to log exactly one error.
		Assert.Equal(3, Debug.errors.Count);
	}

	[Fact]
	public void ConnectedEndsWrapAround()
	{
		CRSpline spline = Line();
		spline.sets[0].connectedEnds = true;
		// With connectedEnds on, 1.25 wraps to 0.25 and -0.25 wraps to 0.75.
		Near(spline.Interpolate(0.25f), spline.Interpolate(1.25f));
		Near(spline.Interpolate(0.75f), spline.Interpolate(-0.25f));
	}

	[Fact]
	public void TramAndWagonsFollowTheSpline()
	{
		CRSpline spline = Line();
		Transform wagon = Make("Wagon").transform;
		CRSplineFollow tram = Add<CRSplineFollow>("Tram", f =>
		{
			f.spline = spline;
			f.pull = new[] { wagon };
			f.offsets = new[] { 0.1f };
			f.position = 0.5f;
			f.interpolate = true;
		});
		Near(new Vector3(0, 0, 20), tram.transform.position);
		// The wagon trails at 0.5 - 0.1 = 0.4 of the track, and 0.4 × 40 = 16.
		Near(new Vector3(0, 0, 16), wagon.position);
		Near(Vector3.forward, tram.forward[0]);

		tram.position = 0.75f;
		// With interpolate on, a new position is approached over time. After 0.1 s the tram should
		// sit between z 20 and z 30.
		Run(0.1f);
		float between = tram.transform.position.z;
		Assert.InRange(between, 20.1f, 29.9f);
		Run(5);
		Near(new Vector3(0, 0, 30), tram.transform.position, 0.05f);
		Assert.Equal(0.75f, tram.positions[0], 2);

		tram.SetPosition(0.25f);
		// SetPosition moves the tram at once, with no easing.
		Near(new Vector3(0, 0, 10), tram.transform.position);
	}

	[Fact]
	public void CorrectionTurnsTheTramAndCurvesChangeItsAngle()
	{
		CRSpline spline = Track(new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 20), new Vector3(20, 0, 20), new Vector3(30, 0, 20));
		CRSplineFollow tram = Add<CRSplineFollow>("Tram", f => { f.spline = spline; f.pull = new Transform[0]; });
		// A 180° yaw correction should turn the tram to face against the spline's direction.
		tram.correction[0] = new Vector3(0, 180, 0);
		tram.SetPosition(0.1f);
		Near(-spline.Direction(0.1f), tram.transform.forward);
		tram.SetPosition(0.5f);
		Assert.NotEqual(0f, tram.yAngleChange[0]);
	}
}
