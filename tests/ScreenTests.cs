/*
 * Checks the menu and screen behaviours: profile boards, calendar buttons, the events toggle, the
 * letter, the in-game menu, resolution switching, the fuse box, loading and logo screens, the
 * exit, markers and GUI helpers. Keys and clicks go through Scene's Key and Click, which press,
 * run a frame, release and run another, so each input lands in its own frames. Mouse positions
 * count y up from the bottom of an 800 pixel high screen, so a click on a GUI rect converts its
 * centre with 800 minus y; the default click at 640, 400 is the screen centre.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Scene;

public class ScreenTests
{
	public ScreenTests() { New(); }

	static void Type(KeyCode key) => Key(key);

	[Fact]
	public void ProfileBoardSelectsAndEditsItsName()
	{
		MainCamera();
		Profile.name = "";
		ControlProfile board = Add<ControlProfile>("Board 2", c =>
		{
			c.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
			c.profileID = 1;
			c.nameOfPlayer = Add<TextMesh>("Name", t => t.gameObject.AddComponent<Renderer>());
			c.info = Add<TextMesh>("Info");
		}, null, new Vector3(0, 1, 10));
		// Profile 1 gets these values after the board is built but before its first frame, and the
		// info text shows them.
		Savegame.GetProfile(1).name = "";
		Savegame.GetProfile(1).totalTime = 93599;
		Savegame.GetProfile(1).points = 4;
		Run(0.1f);
		// Projects the board's centre, 1 m up and 10 m ahead, onto the screen: with a 60 degree
		// vertical view over 800 pixels, 1 m at 10 m is 800 / (2 · tan 30° · 10) ≈ 69.3 pixels
		// above the centre row 400.
		Click(640, 400 + 1 * 800 / (2 * Mathf.Tan(30 * Mathf.Deg2Rad) * 10));
		Assert.Equal(1, Savegame.GetCurrentProfile());
		// Selecting the board lifts it from y 1 to y 3.
		Assert.Equal(3, board.transform.localPosition.y, 3);
		// Letters arrive upper-cased and Backspace drops the last one, giving ANN.
		Type(KeyCode.A); Type(KeyCode.N); Type(KeyCode.N); Type(KeyCode.E); Type(KeyCode.Backspace);
		Assert.Equal("ANN", Savegame.GetProfile(1).name);
		for (int i = 0; i < 12; i++) Type(KeyCode.Z);
		// Names stop at 11 characters: ANN plus twelve Z keys is cut to 11.
		Assert.Equal(11, Savegame.GetProfile(1).name.Length);
		// After Return, further typing no longer changes the name.
		Type(KeyCode.Return);
		Type(KeyCode.B);
		Assert.Equal(11, Savegame.GetProfile(1).name.Length);
		// 93599 seconds is 1 day, 1 hour and 59 minutes 59 seconds, shown as 1D 1H 59M.
		Assert.Contains("Driving time: 1D 1H 59M", board.info.text);
		Assert.Contains("Points: 4", board.info.text);
		Savegame.GetSavegame().currentProfile = 0;
		Savegame.GetProfile(0).name = "";
		// Board 1 sets no profileID; with profile 0 current and nameless, its first frames fill
		// the name in as Empty.
		ControlProfile other = Add<ControlProfile>("Board 1", c => { c.nameOfPlayer = Add<TextMesh>("Name 1", t => t.gameObject.AddComponent<Renderer>()); c.info = Add<TextMesh>("Info 1"); });
		Run(0.1f);
		Assert.Equal("Empty", Savegame.GetProfile(0).name);
	}

	[Fact]
	public void CalendarStepsWhenInFront()
	{
		Follow front = Add<Follow>("In front", f => { f.followThis = Make("Cam").transform; f.interpolate = false; });
		CalendarNext month = Add<CalendarNext>("Month", c => { c.text = Add<TextMesh>("Month text"); c.inFrontOfCam = front; });
		CalendarNext hour = Add<CalendarNext>("Hour", c => { c.text = Add<TextMesh>("Hour text"); c.inFrontOfCam = front; c.calendarFor = CalendarType.Hour; });
		Profile.month = 11;
		Profile.hour = 18;
		Run(0.1f);
		// One click each wraps the month from 11 to 0, shown as January, and sets the hour text to
		// 05:00.
		month.SendMessage("Click");
		hour.SendMessage("Click");
		Run(0.1f);
		Assert.Equal(0, Profile.month);
		Assert.Equal("January", month.text.text);
		Assert.Equal("05:00", hour.text.text);
		// With the Follow disabled, a click leaves the month alone.
		front.enabled = false;
		month.SendMessage("Click");
		Assert.Equal(0, Profile.month);
	}

	[Fact]
	public void ToggleEventsFollowsTheProfile()
	{
		MainCamera();
		ToggleAnimation toggle = Add<ToggleAnimation>("Switch", t => t.onObjects = new Animation[0]);
		// The box at z 10 sits under the default click; the toggle starts playing, and the click
		// turns both the profile's events and the toggle off.
		Add<ToggleEvents>("Events", t => { t.toggle = toggle; t.gameObject.AddComponent<BoxCollider>(); }, null, new Vector3(0, 0, 10));
		Run(0.1f);
		Assert.True(toggle.play);
		Click();
		Assert.False(Profile.useEvents);
		Assert.False(toggle.play);
	}

	[Fact]
	public void LetterShowsOnceAndHides()
	{
		Profile.showLetter = true;
		Profile.goodLetter = true;
		Profile.name = "ANNA";
		Profile.rank = 3;
		ShowLetter letter = Add<ShowLetter>("Letter", l => l.style = new GUIStyle());
		Run(1);
		Assert.True(letter.enabled && letter.show);
		Assert.False(Profile.showLetter);
		// The letter carries the profile's name and rank between markers, and is drawn on screen.
		Assert.StartsWith("Dear >ANNA<", letter.text);
		Assert.Contains("Congratulations", letter.text);
		Assert.Contains(">>>3<<<", letter.text);
		Assert.Contains(letter.text, GUI.drawn);
		// Space dismisses the letter; a second later the component is disabled.
		Key(KeyCode.Space);
		Run(1);
		Assert.False(letter.enabled);
		// showLetter was cleared by the first letter, so this one draws nothing.
		Add<ShowLetter>("Again", l => l.style = new GUIStyle());
		Run(0.1f);
		Assert.DoesNotContain(GUI.drawn, t => t.StartsWith("Dear"));
	}

	/// <summary>
	/// Both menu callbacks are the same Probe, so any button's message lands in one list.
	/// </summary>
	InGameMenu Menu(Probe probe) => Add<InGameMenu>("Menu", m => { m.style = new GUIStyle(); m.callbacks = new Component[] { probe, probe }; });

	[Fact]
	public void MenuOpensWithEscapeAndItsButtonsWork()
	{
		Probe probe = Add<Probe>("Probe");
		InGameMenu menu = Menu(probe);
		Run(0.1f);
		// The cursor is hidden in play; Escape and a second of fade bring up the cursor and the
		// menu.
		Assert.False(Screen.showCursor);
		Key(KeyCode.Escape);
		Run(1);
		Assert.True(Screen.showCursor && InGameMenu.IsShowingInGameMenu());
		Assert.Contains("Continue", GUI.drawn);
		// Just below the centre row is the Continue button, which sends Work to its callback; a
		// second later the menu is closed.
		Click(640, 399);
		Assert.Equal(new[] { "Work" }, probe.got);
		Run(1);
		Assert.False(InGameMenu.IsShowingInGameMenu());
		Key(KeyCode.Space);
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void MenuStaysShutWhileSomethingIsOnCamera()
	{
		Transform cam = Make("Cam").transform;
		Add<PositionOnCamera>("Timetable", p =>
		{
			// The rest Follow is disabled and the active one enabled; in that state Escape does
			// not open the menu.
			p.restPosition = Add<Follow>("Rest", f => { f.followThis = cam; f.enabled = false; });
			p.activePosition = Add<Follow>("Active", f => f.followThis = cam);
			p.delayForSeconds = new Vector2(0, 100);
		});
		InGameMenu menu = Menu(Add<Probe>("Probe"));
		Run(0.1f);
		Key(KeyCode.Escape);
		Run(1);
		Assert.False(InGameMenu.IsShowingInGameMenu());
	}

	[Fact]
	public void ResolutionSwitchesIsKeptOrGoesBack()
	{
		// With no stored choice, SetResolution picks 1920 wide and marks the choice as made by the
		// player.
		PlayerPrefs.DeleteAll();
		SetResolution res = Add<SetResolution>("Resolution");
		Run(0.1f);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1, PlayerPrefs.GetInt("ResolutionSetByPlayer"));
		Assert.Equal("1280x720", SetResolution.GetResolutionList()[2]);

		// A switch brings up the keep-or-revert warning; Escape reverts to the earlier 1920 width.
		SetResolution.SwitchResolution("1024x768");
		Run(1);
		Assert.Equal(1024, Screen.width);
		Assert.True(SetResolution.IsShowingResolutionWarning());
		Assert.StartsWith("Keep this resolution?", GUI.drawn[GUI.drawn.Count - 1]);
		Key(KeyCode.Escape);
		Assert.Equal(1920, Screen.width);

		SetResolution.SwitchResolution("800x600");
		// Left past cancelTimeout the warning closes by itself and the new width stays, so a later
		// Escape changes nothing.
		Run(res.cancelTimeout + 0.5f);
		Assert.False(SetResolution.IsShowingResolutionWarning());
		Key(KeyCode.Escape);
		Assert.Equal(800, Screen.width);
		// A size that isn't offered gives -1.
		Assert.Equal(-1, SetResolution.AvailableResolution("12x34"));
	}

	[Fact]
	public void FusesSwitchAndMarkTheResolution()
	{
		MainCamera();
		PlayerPrefs.SetInt("ResolutionSetByPlayer", 1);
		Add<SetResolution>("Resolution");
		GameObject fuse = new GameObject("Fuse");
		// Kept inactive and registered as a prefab, the template itself never wakes; CreateFuses
		// makes its copies from it.
		fuse.active = false;
		SetupFuse setup = fuse.AddComponent<SetupFuse>();
		setup.text = fuse.AddComponent<TextMesh>();
		setup.body = fuse.AddComponent<Renderer>();
		fuse.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		Engine.Prefab(fuse);
		CreateFuses box = Add<CreateFuses>("Fuse box", c => c.fusePrefab = fuse, null, new Vector3(0, 0, 2));
		Run(1.1f);
		SetupFuse[] fuses = box.GetComponentsInChildren<SetupFuse>();
		// There is one fuse per entry in Screen.resolutions; the first reads 800x600 and is blue,
		// the fourth red.
		Assert.Equal(Screen.resolutions.Length, fuses.Length);
		Assert.Equal("800x600", fuses[0].text.text);
		Assert.Equal(Color.red, fuses[3].body.material.color);
		Assert.Equal(Color.blue, fuses[0].body.material.color);
		// The centre click picks 800x600, and a second later the first fuse is red as well.
		Click();
		Assert.Equal(800, Screen.width);
		Run(1.1f);
		Assert.Equal(Color.red, fuses[0].body.material.color);
	}

	[Fact]
	public void LoadingScreenLoadsTheNextLevel()
	{
		// Two levels, so the level after 0 is 1.
		Application.levelCount = 2;
		LoadingScreen loading = Add<LoadingScreen>("Loading", l => { l.loadNextScene = true; l.fadeForSeconds = 0.5f; l.enabled = false; });
		GameObject old = Make("Old level");
		// The trigger at z 20 is reached by DriveTo 0.5 on Line, which enables the loading screen.
		Add<TriggerLoading>("Depot", t => t.GetComponent<BoxCollider>().isTrigger = true, null, new Vector3(0, 0, 20));
		AddSpeed tram = Tram(Line());
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.True(loading.enabled);
		Run(1);
		// After a second level 1 is loaded: the old level's object is gone while the loading
		// screen survives the load, then it removes itself within three more seconds.
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(old);
		Assert.True(loading);
		Run(3);
		Assert.False(loading);

		// loadScene 5 is out of range for two levels and logs an error; by the time Go is called
		// no LoadingScreen is found, and that too is logged.
		Add<LoadingScreen>("Bad", l => { l.loadScene = 5; l.fadeForSeconds = 0.1f; });
		Run(0.5f);
		Assert.Contains(Debug.errors, e => e.Contains("targetScene index not valid"));
		LoadingScreen.Go();
		Assert.Contains(Debug.errors, e => e.Contains("No LoadingScreen instance found"));
	}

	[Fact]
	public void LogosIntroAndExit()
	{
		Application.levelCount = 2;
		LoadingScreen loading = Add<LoadingScreen>("Loading", l => l.enabled = false);
		Add<LogoScreen>("Logos", l => { l.logos = new[] { new Texture2D(4, 4), new Texture2D(4, 4) }; l.bgColor = new[] { Color.black, Color.black }; });
		// Four seconds of logos leave loading off; Escape skips ahead and enables the loading
		// screen.
		Run(4);
		Assert.False(loading.enabled);
		Key(KeyCode.Escape);
		Run(1);
		Assert.True(loading.enabled);

		ShowIntroSplash splash = Add<ShowIntroSplash>("Splash");
		Run(0.1f);
		// The splash mutes the listener until a click; a second later volume is back at 1 and the
		// splash is off.
		Assert.Equal(0, AudioListener.volume);
		Click(1, 1);
		Run(1);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(splash.enabled);

		TriggerExit exit = Add<TriggerExit>("Exit");
		BlendScreen blend = Add<BlendScreen>("Blend", b => b.enabled = false);
		// Work starts the blend fading in; Work on TriggerExit requests quit within 1.5 seconds
		// and the blend ends disabled.
		blend.SendMessage("Work");
		Run(0.5f);
		Assert.True(blend.enabled && blend.at > 0.2f);
		exit.SendMessage("Work");
		Run(1.5f);
		Assert.True(Application.quitRequested);
		Assert.False(blend.enabled);
		Add<DisplayFPS>("FPS");
		Run(1);
		// Frames of 0.02 seconds give 1 / 0.02 = 50, drawn as 50.00.
		Assert.Contains("50.00", GUI.drawn);
	}

	Marker Tip(Transform target, Camera cam, GameObject notify) => Add<Marker>("Tip", m =>
	{
		m.target = target; m.inCam = cam; m.style = new GUIStyle(); m.forScreen = DesignSizes.Viewport; m.clickNotify = new[] { notify };
	});

	[Fact]
	public void MarkerLabelsItsTargetAndTakesClicks()
	{
		Camera cam = MainCamera();
		Transform target = Point("Signal", new Vector3(0, 0, 10));
		Probe probe = Add<Probe>("Probe");
		// Both markers point at the same target; the assert on their y shows the two labels are
		// placed at different heights.
		Marker tip = Tip(target, cam, probe.gameObject), second = Tip(target, cam, probe.gameObject);
		Run(3);
		Rect a = (Rect)Marker.paintRect[tip], b = (Rect)Marker.paintRect[second];
		// The label's right edge sits at x 590.
		Assert.Equal(590, a.x + a.width, 0);
		Assert.NotEqual(a.y, b.y);
		// Rects overlap when both ranges meet: across, 0 to 100 meets 40 to 60, and down, 10 to 20
		// meets 0 to 40.
		Assert.True(ScreenHelper.RectOverlap(new Rect(0, 10, 100, 10), new Rect(40, 0, 20, 40)));
		// BottomRight on HD720 is the corner 1280, 720 with zero size.
		Assert.Equal(new Rect(1280, 720, 0, 0), ScreenHelper.GetPosition(Positions.BottomRight, DesignSizes.HD720));
		Rect r = a.y > b.y ? a : b;
		// Clicking the lower label's centre sends exactly one message to the probe and marks one
		// marker clicked.
		Click(r.x + r.width / 2, 800 - (r.y + r.height / 2));
		Assert.Single(probe.got);
		Assert.True(tip.markClicked > 0 || second.markClicked > 0);

		// Behind the camera the target gets no tooltip drawn.
		target.position = new Vector3(0, 0, -10);
		Run(0.1f);
		Assert.DoesNotContain("ToolTip", GUI.drawn);
		// A marker without a target logs one error.
		Tip(null, cam, probe.gameObject);
		Run(0.02f);
		Assert.Single(Debug.errors);
	}

	[Fact]
	public void GuiHelpers()
	{
		TextElement text = new TextElement("A long tram line") { maxChars = 6, style = new GUIStyle() };
		// maxChars 6 keeps the first six characters, A long, and appends a space and three dots.
		Assert.Equal("A long ...", text.GetText());
		Assert.Equal(new GUIStyle().CalcSize(new GUIContent("A long ...")), text.Draw());

		// Images come from a temp folder set as Resources.folder; finally puts back the default
		// folder so later tests load from it.
		string dir = Path.Combine(Path.GetTempPath(), "tram-images");
		Directory.CreateDirectory(Path.Combine(dir, "Signs"));
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 20, 0, 0, 0, 10, 8, 6, 0, 0, 0 };
		File.WriteAllBytes(Path.Combine(dir, "Signs", "stop.png"), png);
		File.WriteAllBytes(Path.Combine(dir, "Signs", "go.png"), png);
		Resources.folder = dir;
		try
		{
			var folder = new ImageArray("Signs");
			// Names come back sorted, go before stop.
			Assert.Equal(new[] { "go", "stop" }, System.Array.ConvertAll(folder.images, i => i.name));
			Assert.Equal(20, folder.images[0].width);
			var yielding = new ImageArray { layout = Layout.Vertical, p = new Vector4(0, 0, 20, 10) };
			var loading = yielding.LoadYielding(new[] { "Signs/go", "Signs/stop" });
			while (loading.MoveNext()) { }
			Assert.Equal(1, yielding.progress);
			// Two images stack vertically to 20 by 30, and one alone measures 20 by 10.
			Assert.Equal(new Vector2(20, 30), yielding.Draw());
			Assert.Equal(new Vector2(20, 10), new ImageArray { layout = Layout.Vertical, p = yielding.p, images = new[] { folder.images[0] } }.Draw());
			// Mouse y 775 is 25 pixels from the top in GUI terms, which falls on the second image,
			// so GetClicked gives 1 and its name stop.
			Input.MoveMouse(5, 800 - 25);
			Input.PressMouse(0);
			Engine.Frame(0.02f);
			Input.ReleaseMouse(0);
			Engine.Frame(0.02f);
			yielding.Draw();
			Assert.Equal(1, yielding.GetClicked());
			Assert.Equal("stop", yielding.GetClickedName());
			var toggle = new ToggleButton { on = folder.images[0], off = folder.images[1] };
			Assert.True(toggle.Draw(new Vector2(0, 0), false));
			Assert.True(toggle.toggle);
			Assert.False(toggle.Draw(new Vector2(100, 100), true));
		}
		finally
		{
			Resources.folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
		}
	}
}
