/*
 * A serializable record of one player's settings and running totals with no behaviour of its own;
 * Savegame keeps an array of these and stores them through PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProfile
{
	public string name = "";
	public string language = "en";
	public bool useEvents = true;

	public int hour;
	public int month;
	public int weekday;
	public int points;
	public int rank;
	public int totalPassengers;

	public float lastSplinePos;
	public float totalKM;
	public float totalTime;
	public float averageSpeed;
	public float totalPassengerKM;

	public bool showLetter;
	public bool goodLetter;
}
