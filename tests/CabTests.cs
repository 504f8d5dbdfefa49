/*
 * Builds small cab scenes through the static Scene helpers, advances time with Run, and then
 * checks the components' fields, animation clip times, audio state and the messages a Probe
 * collects. xUnit creates a new instance for each Fact, so the constructor's New call runs before
 * every test. Several tests end by adding a component that has no clip, targets or sources, and
 * then count the entries in Debug.errors, so each broken setup must add its own error.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class CabTests
{
	public CabTests() { New(); }

	[Fact]
	public void PingPongPlaysItsAnimationsAndSounds()
	{
		Animation door = Anim(Make("Door"), "open", 2);
		PingPong p = Add<PingPong>("Switch", s => { s.onObjects = new[] { door }; s.audioOn = Audio("On"); s.audioOff = Audio("Off"); });
		p.SendMessage("Click");
		Run(0.5f);
		// The clip is 2 seconds long, so at 0.5 the clip time should be 0.5 × 2 = 1.
		Near(0.5f, p.at, 0.03f);
		Near(1, door["open"].time, 0.06f);
		Run(0.6f);
		// After the switch reaches 1, audioOff is the sound still playing. The second click
		// reverses that.
		Assert.Equal(1, p.at);
		Assert.True(p.audioOff.isPlaying);
		Assert.False(p.audioOn.isPlaying);
		p.SendMessage("Click");
		Run(1.1f);
		Assert.Equal(0, p.at);
		Assert.True(p.audioOn.isPlaying);
		Add<PingPong>("No clip", s => s.onObjects = new[] { s.gameObject.AddComponent<Animation>() });
		// Exactly one error is expected, so the correctly set-up switch above must not log
		// anything.
		Assert.Single(Debug.errors);
	}

	[Fact]
	public void LimitedTimeTogglesBack()
	{
		PingPong p = Add<PingPong>("Bell", s => { s.onObjects = new Animation[0]; s.limitedTime = true; s.toggleBackAfterSeconds = 0.5f; });
		p.Click();
		Run(1.2f);
		Assert.True(p.play);
		// play is still set at 1.2 s and is cleared by 1.6 s. The 0.5 s toggle-back cannot be
		// timed from the click, or play would already be false at 1.2 s.
		Run(0.4f);
		Assert.False(p.play);
	}

	[Fact]
	public void PingPongColorLerpsItsRenderers()
	{
		Renderer lamp = Box("Lamp", Vector3.zero);
		PingPongColor c = Add<PingPongColor>("Lamp switch", s => { s.onObjects = new[] { lamp }; s.a = Color.black; s.b = Color.red; });
		Assert.Equal(Color.black, lamp.material.color);
		c.play = true;
		Run(0.5f);
		// Halfway from black to red, the red channel should be near 0.5.
		Near(0.5f, lamp.material.color.r, 0.03f);
		Run(0.6f);
		Assert.Equal(Color.red, lamp.material.color);

		PingPongColor timed = Add<PingPongColor>("Timed lamp", s => { s.onObjects = new Renderer[0]; s.limitedTime = true; });
		Run(0.1f);
		// A limitedTime lamp that was never played must not switch itself on.
		Assert.False(timed.play);
	}

	[Fact]
	public void TargetSamplerStepsAndGlides()
	{
		TargetSampler t = Lever("Lever", 0, 0.5f, 1);
		t.audioSwitch = Audio("Clack");
		Animation anim = t.onObjects[0];
		t.SendMessage("Click");
		Run(0.02f);
		Assert.True(t.audioSwitch.isPlaying);
		Run(10);
		// One click moves the lever to index 1, whose target is 0.5. Two more clicks go 1 → 2 → 0,
		// so the index wraps around, and Set(7) is clamped to the last index, 2.
		Near(0.5f, anim["clip"].time);
		t.Click();
		t.Click();
		Assert.Equal(0, t.current);
		t.Set(7);
		Assert.Equal(2, t.current);
		t.SetFirst();
		Assert.Equal(0, t.current);
	}

	[Fact]
	public void TargetSamplerWithoutAnimationsOrTargetsIsRemoved()
	{
		TargetSampler none = Add<TargetSampler>("None");
		TargetSampler noTargets = Add<TargetSampler>("No targets", s => s.onObjects = new[] { Anim(s.gameObject) });
		Add<TargetSampler>("No clip", s => { s.onObjects = new[] { s.gameObject.AddComponent<Animation>() }; s.targets = new[] { 0f }; });
		Run(0.02f);
		Assert.False(none);
		Assert.False(noTargets);
		// Objects removed by Destroy compare as false, so both samplers are gone. Each of the
		// three broken samplers adds one error.
		Assert.Equal(3, Debug.errors.Count);
	}

	[Fact]
	public void LoopLoopsWhilePlayingAndStopsAfter()
	{
		AudioSource hum = Audio("Hum");
		Loop loop = Add<Loop>("Fan", l => { l.onObjects = new[] { Anim(l.gameObject) }; l.audioLoop = new[] { hum }; l.playForSeconds = 1; });
		loop.SendMessage("Click");
		Run(0.5f);
		Near(0.5f, loop.at, 0.03f);
		Assert.True(hum.isPlaying && hum.volume > 0.4f);
		Run(0.7f);
		// playForSeconds is 1, so at 1.2 s the loop has wrapped back to below 0.5.
		Assert.True(loop.at < 0.5f);
		loop.Click();
		Run(1.5f);
		Assert.False(loop.enabled);
		Assert.Equal(0, hum.volume);
		Add<Loop>("No clip", l => { l.onObjects = new[] { l.gameObject.AddComponent<Animation>() }; l.play = true; });
		Run(0.02f);
		Assert.NotEmpty(Debug.errors);
	}

	[Fact]
	public void AudioClickPlaysAsAsked()
	{
		AudioSource click = Audio("Click"), locked = Audio("Locked");
		Add<AudioClick>("Clicks", a => a.src = new[] { click }).SendMessage("Click");
		Add<AudioClick>("Locked clicks", a => { a.src = new[] { locked }; a.playOn = AudioClickType.ClickWasLocked; }).SendMessage("Click");
		Assert.True(click.isPlaying);
		// An AudioClick set to ClickWasLocked ignores a plain Click.
		Assert.False(locked.isPlaying);
		Add<AudioClick>("Empty");
		Run(0.02f);
		Assert.Single(Debug.errors);
	}

	[Fact]
	public void ClickGeoSendsItsClickOrLockedMessage()
	{
		MainCamera();
		Renderer button = Box("Button", new Vector3(0, 0, 10));
		Probe probe = Add<Probe>("Probe");
		ClickGeoLock geoLock = Add<ClickGeoLock>("Lock");
		ClickGeo geo = Add<ClickGeo>("Geo", g => { g.on = new[] { button }; g.notifyOnClick = new[] { probe.gameObject }; g.lockTest = new[] { geoLock }; });
		Click();
		Assert.Equal(new[] { "Click Button" }, probe.got);

		Click(10, 10);
		Input.PressMouse(0);
		Run(0.5f);
		Input.ReleaseMouse(0);
		Run(0.1f);
		// Neither the click at (10, 10) nor the long press adds a second message.
		Assert.Single(probe.got);

		geoLock.Toggle();
		Run(0.2f);
		Click();
		// Once the lock is toggled, the same click reports ClickWasLocked instead of Click.
		Assert.Equal("ClickWasLocked", probe.got[1]);
	}

	[Fact]
	public void HotkeySendsItsMessagesOnlyInTheSeatIfAsked()
	{
		Probe probe = Add<Probe>("Probe");
		Hotkey key = Add<Hotkey>("Horn", h => { h.notify = new[] { probe.gameObject }; h.msg = new[] { "On" }; h.onlyInSeat = false; });
		Key(KeyCode.H);
		Assert.Equal(new[] { "On" }, probe.got);
		key.onlyInSeat = true;
		key.changeToSeat = Seat(Tram(Line()));
		Key(KeyCode.H);
		// With onlyInSeat set and the seat not taken, the key sends nothing more.
		Assert.Single(probe.got);
	}

	[Fact]
	public void MarkOnMouseOverHighlightsWhileHovered()
	{
		MainCamera();
		Renderer r = Box("Handle", new Vector3(0, 0, 10));
		r.material.color = Color.white;
		MarkOnMouseOver mark = r.gameObject.AddComponent<MarkOnMouseOver>();
		mark._renderer = new[] { r };
		Input.MoveMouse(640, 400);
		Run(3);
		Assert.True(mark.hover);
		// While the mouse is over the box, the highlight drives the green channel to 0. It returns
		// to 1 once the mouse leaves.
		Near(0, r.material.color.g);
		Input.MoveMouse(10, 10);
		Run(3);
		Assert.False(mark.hover);
		Near(1, r.material.color.g);
	}

	[Fact]
	public void ArmsFollowTheGrabbedLeverAndSendTheDrag()
	{
		MainCamera();
		ChangeToDriverSeat seat = Seat(Tram(Line()));
		seat.seated = true;
		Renderer lever = Box("Lever", new Vector3(0, 0, 10));
		Transform rest = Make("Rest").transform, grip = Make("Grip", null, null, new Vector3(0, 0, 9)).transform;
		Probe probe = Add<Probe>("Probe");
		Follow hand = Add<Follow>("Hand", f => f.followThis = rest);
		Add<Arme>("Arms", a =>
		{
			a.targets = new[] { lever }; a.followThis = new[] { grip }; a.notify = new[] { probe.gameObject }; a.msg = new[] { "Pull" };
			a.avatar = seat.avatar; a.changeToSeat = seat; a.rest = rest; a.on = hand; a.tree = Add<ShowTree>("Arm", t => t.list = new Renderer[0]);
		});
		Run(0.1f);
		Input.MoveMouse(640, 400);
		Input.PressMouse(0);
		Run(0.1f);
		Assert.Equal(grip, hand.followThis);
		Input.MoveMouse(640, 380);
		Run(0.1f);
		// Moving the mouse from y 400 to 380 while holding the button sends Pull -1. Releasing the
		// button sends Pull 0 and puts the hand back on rest.
		Assert.Equal("Pull -1", probe.got[probe.got.Count - 1]);
		Input.ReleaseMouse(0);
		Run(0.02f);
		Assert.Equal("Pull 0", probe.got[probe.got.Count - 1]);
		Assert.Equal(rest, hand.followThis);
	}
}
