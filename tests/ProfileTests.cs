/*
 * Checks TextNotify and Savegame on the fresh scene that Scene.New builds for each test, with
 * three empty profiles and profile 0 current. Queued labels add their points to the current
 * profile and show on screen, messages wait their turn, and saved profiles round-trip through
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class ProfileTests
{
	public ProfileTests() { New(); }

	[Fact]
	public void QueueShowsTheLabelAndAddsItsPoints()
	{
		Notify();
		Profile.points = 5;
		// Starting at 5 points, the -2 passed in leaves 3, so the points argument is added as
		// given, negatives included.
		Assert.True(TextNotify.Queue("13_Geschwindigkeit", 0, null, -2));
		Assert.Equal(3, Profile.points);
		Assert.Equal(Label("13_Geschwindigkeit", 0), Shown());
	}

	[Fact]
	public void NothingWithEventsOffOrForARepeat()
	{
		Notify();
		Profile.useEvents = false;
		Assert.False(TextNotify.Queue("12_Ampel", 0, null, -2));
		Assert.Equal(0, Profile.points);
		Assert.Null(Shown());

		Profile.useEvents = true;
		Assert.True(TextNotify.Queue("12_Ampel", 0, null, 1));
		// Queuing the same label again returns false and adds nothing, so points stay at 1.
		Assert.False(TextNotify.Queue("12_Ampel", 0, null, 1));
		Assert.Equal(1, Profile.points);
	}

	[Fact]
	public void MessagesShowOneAtATimeAndPlayTheirAudio()
	{
		TextNotify notify = Notify();
		AudioSource audio = Add<AudioSource>("Audio", a => a.clip = new AudioClip("ding", 1));
		notify.Show("one", null);
		notify.Show("two", audio);
		Assert.Equal("one", Shown());
		Assert.False(audio.isPlaying);
		// One message lasts its show time plus the move in and the move out; after that the queued
		// second message appears and its audio starts.
		Run(notify.showForSeconds + notify.moveInForSeconds * 2);
		Assert.Equal("two", Shown());
		Assert.True(audio.isPlaying);
		Run(notify.showForSeconds + notify.moveInForSeconds * 2);
		Assert.Null(Shown());
	}

	[Fact]
	public void SavedProfilesReadBackFromPlayerPrefs()
	{
		Savegame save = Savegame.GetSavegame();
		save.profiles[0].name = "Anna";
		save.profiles[2].name = "Ben";
		save.currentProfile = 2;
		Savegame.AddPoints(7);
		save.SavePlayerProfiles();
		PlayerPrefs.Reload();

		var read = (Savegame)Helper.LoadXMLFromString(new Savegame(), PlayerPrefs.GetString("Savegame"));
		Assert.Equal(2, read.currentProfile);
		Assert.Equal(new[] { "Anna", "", "Ben" }, System.Array.ConvertAll(read.profiles, p => p.name));
		Assert.Equal(7, read.profiles[2].points);
		Assert.Null(Savegame.GetProfile(3));
	}
}
