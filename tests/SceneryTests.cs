/*
 * Checks scenery behaviours against the current profile and the engine: the profile's hour picks
 * the light mood, its month picks the weather and ground texture, and further tests cover
 * lightmaps, show and hide switches, random variants, distance groups, visibility callbacks, crowd
 * noise, announcements, crowd size keys and webcam textures. Each test sets fields inside
 * Scene.Add so they are in place before the object wakes, runs frames with Run, then asserts on
 * what the scene shows.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class SceneryTests
{
	public SceneryTests() { New(); }

	static Material Mat(string name) => new Material() { name = name };

	[Fact]
	public void HourSetsTheLightMood()
	{
		Material day = Mat("Day"), night = Mat("Night"), sky = Mat("Sky");
		Renderer house = Box("House", Vector3.zero);
		house.sharedMaterial = day;
		GameObject stationLights = Make("Station lights");
		Light lamp = Add<Light>("Lamp", l => l.enabled = false, stationLights.transform);
		// Hour 17 is set before the mood wakes; the asserts show it maps to Night, which takes the
		// fourth entry of each array: blue ambience and intensity 0.1.
		Profile.hour = 17;
		SceneLightMood mood = Add<SceneLightMood>("Mood", m =>
		{
			m.ambience = new[] { Color.white, Color.yellow, Color.red, Color.blue };
			// The sky shares the ambience array, so the sky tint asserted below is the same blue.
			m.sky = m.ambience;
			m.masterIntensity = new[] { 0.5f, 1, 0.7f, 0.1f };
			m.masterShadows = Add<Light>("Sun");
			m.stationLights = stationLights;
			m.skybox = sky;
			// The renderer starts on the day material; showing set B swaps it for the night
			// material at the same index.
			m.nightShaders = Add<ExchangeShader>("Shaders", e => { e.setA = new[] { day }; e.setB = new[] { night }; e.gameObject.AddComponent<Renderer>().sharedMaterial = day; });
		});
		Run(0.1f);
		Assert.Equal(LightMood.Night, mood.mood);
		Assert.Equal(Color.blue, RenderSettings.ambientLight);
		Assert.Equal(Color.blue, sky.GetColor("_Tint"));
		Assert.Equal(LightShadows.None, mood.masterShadows.shadows);
		Assert.Equal(0.1f, mood.masterShadows.intensity);
		Assert.True(lamp.enabled && mood.nightShaders.showB);
		Assert.Equal(night, mood.nightShaders.GetComponent<Renderer>().sharedMaterial);

		// Hour 8 maps to Day: station lamps go off, showB is cleared and the renderer gets the day
		// material back.
		Profile.hour = 8;
		mood.debug = true;
		Run(0.1f);
		Assert.Equal(LightMood.Day, mood.mood);
		Assert.False(lamp.enabled || mood.nightShaders.showB);
		Assert.Equal(day, mood.nightShaders.GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void MonthSetsTheWeather()
	{
		TerrainData data = new TerrainData();
		// A 2 by 2 alphamap with three layers; the first sample starts fully on layer 0.
		data.SetAlphamaps(0, 0, new float[,,] { { { 1, 0, 0 }, { 0.5f, 0.5f, 0 } }, { { 1, 0, 0 }, { 1, 0, 0 } } });
		ExchangeShader snowMats = Add<ExchangeShader>("Snow materials", e => { e.setA = new Material[0]; e.setB = new Material[0]; });
		// Month 0 gives snow: the asserts expect the snow emitter and snow materials on, no rain,
		// and the first sample moved fully onto layer 2, the index listed in maps.
		Profile.month = 0;
		Weather weather = Add<Weather>("Weather", w =>
		{
			w.rain = Add<ParticleEmitter>("Rain");
			w.snow = Add<ParticleEmitter>("Snow");
			w.snowMats = snowMats;
			w.terrains = new[] { Add<Terrain>("Ground", t => t.terrainData = data) };
			w.maps = new[] { 2 };
		});
		StopSettings.allStations = new StopSettings[0];
		Run(1.1f);
		Assert.True(weather.showSnow && snowMats.showB && weather.snow.emit);
		Assert.False(weather.showRain || weather.rain.emit);
		// GetAlphamaps(0, 0, 2, 1) reads a block 2 wide and 1 high; only its first sample, at [0,
		// 0], is compared layer by layer.
		Assert.Equal(new float[] { 0, 0, 1 }, new[] { data.GetAlphamaps(0, 0, 2, 1)[0, 0, 0], data.GetAlphamaps(0, 0, 2, 1)[0, 0, 1], data.GetAlphamaps(0, 0, 2, 1)[0, 0, 2] });

		// Month 8 gives rain and clears snow, and the first sample's layer 0 weight is back at 1.
		Profile.month = 8;
		weather.debug = true;
		Run(1.1f);
		Assert.True(weather.showRain && weather.rain.emit);
		Assert.False(weather.showSnow || snowMats.showB);
		Assert.Equal(1, data.GetAlphamaps(0, 0, 1, 1)[0, 0, 0]);
	}

	[Fact]
	public void LightmapsAndRenderQueue()
	{
		LightmapSettings.lightmaps = new[] { new LightmapData() };
		Add<ManageLightmaps>("Lightmaps");
		// The lightmap list is already empty right after waking, before any frame has run.
		Assert.Empty(LightmapSettings.lightmaps);
		Renderer glass = Add<RenderQueue>("Glass", q => { q.moveTo = 1000; q.gameObject.AddComponent<Renderer>().sharedMaterial = Mat("Glass"); }).renderer;
		Run(0.1f);
		Assert.Equal(3000, glass.material.renderQueue);
	}

	[Fact]
	public void ShowTreeShowSetAndHideStructure()
	{
		// With getListAtStart and show off, the child box's renderer is disabled until show is
		// set.
		ShowTree tree = Add<ShowTree>("Tree", t => { t.getListAtStart = true; Box("Leaf", Vector3.zero).transform.parent = t.transform; });
		Run(0.1f);
		Assert.False(tree.GetComponentInChildren<Renderer>().enabled);
		tree.show = true;
		Run(0.1f);
		Assert.True(tree.GetComponentInChildren<Renderer>().enabled);

		GameObject a = Make("A"), b = Make("B");
		ShowSet set = Add<ShowSet>("Set", s => { s.setA = new[] { a }; s.setB = new[] { b }; s.whichSet = Set.B; });
		// The chosen set is applied on the first frame, not on wake, so A is still active until
		// Run.
		Assert.True(a.active);
		Run(0.1f);
		Assert.False(a.active);
		Assert.True(b.active);

		HideStructure hide = Add<HideStructure>("Hidden", h =>
		{
			GameObject child = Make("Child", null, h.transform);
			child.AddComponent<Renderer>();
			Anim(child);
		});
		// HideStructure disables the renderer and animation under it on wake, with no frame run.
		Assert.False(hide.GetComponentInChildren<Renderer>().enabled);
		Assert.False(hide.GetComponentInChildren<Animation>().enabled);
	}

	[Fact]
	public void RandomStructureKeepsOneChild()
	{
		// Of three children only one is left after a frame, and chosenRnd is that survivor.
		RandomStructure rnd = Add<RandomStructure>("Variants", r => { for (int i = 0; i < 3; i++) Make("V" + i, null, r.transform); });
		Run(0.1f);
		Assert.Equal(1, rnd.transform.childCount);
		Assert.Equal(rnd.chosenRnd, rnd.transform.GetChild(0).gameObject);
		rnd.DisableAllChildren();
		Assert.False(rnd.chosenRnd.active);
		// A RandomStructure with no children logs exactly one error in its first frame.
		Add<RandomStructure>("Empty");
		Run(0.02f);
		Assert.Single(Debug.errors);
	}

	[Fact]
	public void DynamicBoundsSwitchFarGroupsOff()
	{
		Transform player = Point("Player", Vector3.zero);
		DynamicBoundsPair pair = Add<DynamicBoundsPair>("Houses", p =>
		{
			p.target = player;
			// Five houses in groups of two give three groups, sized 2, 2 and 1.
			p.amountInGroup = 2;
			for (int i = 0; i < 5; i++) Box("House" + i, new Vector3(0, 0, 100 + i * 2), 2).transform.parent = p.transform;
		});
		Assert.Equal(3, pair.transform.childCount);
		DynamicBounds group = pair.GetComponentInChildren<DynamicBounds>();
		Assert.Equal(2, group.transform.childCount);
		// The player stands about 100 m from the houses, so after three seconds the first group
		// and its children are off; moving to z 100 turns them back on.
		Run(3);
		Assert.False(group.gameObject.active);
		Assert.False(group.transform.GetChild(0).gameObject.active);
		player.position = new Vector3(0, 0, 100);
		Run(1);
		Assert.True(group.gameObject.active && group.transform.GetChild(0).gameObject.active);

		// With updateAtRuntime on, the group again goes off at the origin and on at z 100.
		group.updateAtRuntime = true;
		player.position = Vector3.zero;
		Run(1);
		Assert.False(group.gameObject.active);
		player.position = new Vector3(0, 0, 100);
		Run(1);
		Assert.True(group.gameObject.active);
	}

	[Fact]
	public void ReparentGizmoVisibilityAndVolume()
	{
		Transform child = Point("Child", Vector3.zero), parent = Point("Parent", Vector3.zero);
		// Each srcNode entry is moved under the reparentUnder entry at the same index.
		Add<ReparentChildren>("Reparent", r => { r.srcNode = new[] { child }; r.reparentUnder = new[] { parent }; });
		ShowGizmo gizmo = Add<ShowGizmo>("Gizmo");
		Run(0.1f);
		Assert.Equal(parent, child.parent);
		// After OnDrawGizmos and a frame the ShowGizmo is destroyed, so its reference tests as
		// false.
		gizmo.OnDrawGizmos();
		Run(0.02f);
		Assert.False(gizmo);

		MainCamera();
		Probe probe = Add<Probe>("Probe");
		// The box starts behind the camera at z -10; moving it in front and back yields exactly
		// Visible then Invisible, with no message for the starting state.
		Renderer seen = Box("Seen", new Vector3(0, 0, -10));
		seen.gameObject.AddComponent<VisibleCallback>().notify = new[] { probe.gameObject };
		Run(0.1f);
		seen.transform.position = new Vector3(0, 0, 10);
		Run(0.1f);
		seen.transform.position = new Vector3(0, 0, -10);
		Run(0.1f);
		Assert.Equal(new[] { "Visible", "Invisible" }, probe.got);

		Transform wagon = Point("Wagon", Vector3.zero);
		// With fadeInSeconds 1, half a second after a Follower-tagged child appears under the
		// watched wagon the volume is about 0.5.
		PlayIfChildren crowd = Add<PlayIfChildren>("Crowd noise", p => { p.gameObject.AddComponent<AudioSource>(); p.watchThese = new[] { wagon }; p.fadeInSeconds = 1; });
		Make("Hooligan", g => g.tag = "Follower", wagon);
		Run(0.5f);
		Assert.InRange(crowd.audio.volume, 0.4f, 0.6f);
		// Destroying the only child leaves nothing watched, and a second later the audio is muted.
		Object.Destroy(wagon.GetChild(0).gameObject);
		Run(1);
		Assert.True(crowd.audio.mute);
	}

	[Fact]
	public void AnnouncementsSwitchAndPlay()
	{
		AudioClip next = new AudioClip("Next stop", 2);
		AnsagePlayer player = Add<AnsagePlayer>("Speaker", p => p.on = Add<AudioSource>("Speaker audio"));
		TextMesh display = Add<TextMesh>("Display");
		// z 20 is the middle of the default Line, which runs from z 0 to z 40; DriveTo 0.5 brings
		// the tram into this box.
		Trigger<SwitchToAnsage>("Announce", new Vector3(0, 0, 20), s => { s.which = next; s.player = player; s.anzeigen = new[] { display }; s.text = "Hauptbahnhof"; });
		AddSpeed tram = Tram(Line());
		Run(0.1f);
		DriveTo(tram, 0.5f);
		Run(0.1f);
		Assert.Equal(next, player.current);
		// The display shows the given text upper-cased.
		Assert.Equal("HAUPTBAHNHOF", display.text);
		player.SendMessage("PlayAnsage");
		Assert.Equal(next, player.on.lastPlayed);
		// Changing current after playing does not change the clip played: lastPlayed stays the
		// first one.
		player.current = new AudioClip("Other", 1);
		player.SendMessage("PlayAnsage");
		Assert.Equal(next, player.on.lastPlayed);
	}

	[Fact]
	public void CrowdSizeSteps()
	{
		GameObject person = new GameObject("Person");
		Engine.Prefab(person);
		ChangeSpawnAmount crowd = Add<ChangeSpawnAmount>("Crowd", c => { c.min = 2; c.max = 3; Add<u>("Node", n => n.prefab = person, c.transform); });
		// F2 raises the count to the max of 3 and stays there on a second press; F1 twice lowers
		// it to the min of 2, and the node's child count follows each step.
		Key(KeyCode.F2);
		Assert.Equal(3, crowd.at);
		Assert.Equal(3, crowd.spawnNodes[0].transform.childCount);
		Key(KeyCode.F2);
		Assert.Equal(3, crowd.at);
		Key(KeyCode.F1);
		Key(KeyCode.F1);
		Assert.Equal(2, crowd.at);
		Assert.Equal(2, crowd.spawnNodes[0].transform.childCount);
		Assert.Contains("Spawn max People: 2", GUI.drawn);
	}

	[Fact]
	public void WebcamPictureOnTheMaterial()
	{
		// With no webcam devices a GetCameraPicture logs one error.
		GetCameraPicture none = Add<GetCameraPicture>("Screen", g => g.gameObject.AddComponent<Renderer>());
		Run(0.02f);
		Assert.Single(Debug.errors);
		// One device is registered; finally restores an empty list so later tests see none.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Cab camera" } };
		try
		{
			GetCameraPicture cam = Add<GetCameraPicture>("Screen 2", g => g.gameObject.AddComponent<Renderer>());
			Run(0.02f);
			var picture = (WebCamTexture)cam.renderer.material.mainTexture;
			Assert.True(picture.isPlaying);
			Assert.Equal("Cab camera", picture.deviceName);
			// The material's texture plays from the named device at width 1280.
			Assert.Equal(1280, picture.width);
		}
		finally { WebCamTexture.devices = new WebCamDevice[0]; }
	}
}
