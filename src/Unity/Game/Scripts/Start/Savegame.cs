/*
 * Holds the save data as one object shared through a static field. The first GetSavegame call
 * creates it, either from the PlayerPrefs string under "Savegame" through Helper or with three
 * blank profiles. Later calls return that same object, so changes to its profiles stay in memory
 * until SavePlayerProfiles writes it back and saves the prefs. GetProfile and AddPoints act on the
 * profile at currentProfile, and GetProfile gives null for an index out of range.
 */
using UnityEngine;

[System.Serializable]
public class Savegame
{
	public int currentProfile;
	public PlayerProfile[] profiles;

	static Savegame savegame;

	public static Savegame GetSavegame ()
	{
		if (savegame != null)
			return savegame;
		if (PlayerPrefs.HasKey("Savegame"))
		{
			savegame = Helper.LoadXMLFromString(new Savegame(), PlayerPrefs.GetString("Savegame")) as Savegame;
		}
		else
		{
			savegame = new Savegame();
			savegame.profiles = new PlayerProfile[] { new PlayerProfile(), new PlayerProfile(), new PlayerProfile() };
		}
		return savegame;
	}

	public void SavePlayerProfiles ()
	{
		PlayerPrefs.SetString("Savegame", Helper.SaveXMLToString(this));
		PlayerPrefs.Save();
	}

	public static int GetCurrentProfile ()
	{
		return GetSavegame().currentProfile;
	}

	public static PlayerProfile GetProfile (int index)
	{
		Savegame save = GetSavegame();
		if (save.profiles == null || index < 0 || index >= save.profiles.Length)
			return null;
		return save.profiles[index];
	}

	public static PlayerProfile GetProfile ()
	{
		return GetProfile(GetCurrentProfile());
	}

	public static void AddPoints (int points)
	{
		PlayerProfile profile = GetProfile();
		if (profile != null)
			profile.points += points;
	}
}
