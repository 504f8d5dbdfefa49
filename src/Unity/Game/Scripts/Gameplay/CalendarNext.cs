using UnityEngine;

[System.Serializable]
public class DataCalendar {

	public string[]		labels;
}

[System.Serializable]
public class CalendarNext : MonoBehaviour {
	public CalendarType calendarFor = CalendarType.Month;

	public TextMesh text;
	
	/// <summary>
	/// Indicator if we are in front of the camera and in reach.
	/// </summary>
	public Follow inFrontOfCam;

	private DataCalendar data;
	private PlayerProfile profile;
	
	//
	// Use this for initialization
	// 
	public virtual void Start() {
		if (!inFrontOfCam || !text) {
			Debug.LogError(gameObject.name + " -> CalendarNext ERROR: incomplete setup!");
			Destroy(this);
		}
	}
	
	//
	// Fires when the collider is clicked on
	//
	public virtual void Click() {
		
		// Checkenable
		if (!inFrontOfCam.onTarget || profile == null)
			return;
		
		// Wraps so each value stays a valid label index: month 0-11, weekday 0-6, hour 0-18.
		switch (calendarFor) {
			case CalendarType.Month:	// Increase the month
				profile.month++;
				if (profile.month >= 12)
					profile.month = 0;
				break;
			
			case CalendarType.Weekday:					// Increase the weekday
				profile.weekday++;
				if (profile.weekday >= 7)
					profile.weekday = 0;
				break;
				
			case CalendarType.Hour:					// Increase the hour
				profile.hour++;
				if (profile.hour >= 19)
					profile.hour = 0;
				break;
		}
	}
	
	//
	// Update is called once per frame
	//
	public virtual void Update() {
		// Click uses the profile fetched here, so clicks before the first Update find it null and
		// are ignored.
		profile = Savegame.GetProfile();
		if (profile == null)
			return;

		// Adapt the text
		if (data != null) {
			int current = 0;
			if (calendarFor == CalendarType.Month)
				current = profile.month;
			else if (calendarFor == CalendarType.Weekday)
				current = profile.weekday;
			else
				current = profile.hour;
			
			// The value indexes labels directly, so the hour file needs 19 labels, month 12 and
			// weekday 7.
			text.text = data.labels[current];
		}
		
		// Load the labels in the player's language
		string file = "Calendar_" + calendarFor.ToString();
		// Hour labels have no language variant.
		if (calendarFor == CalendarType.Weekday ||
		    calendarFor == CalendarType.Month)
			file += "_" + profile.language;
		// Loaded after the text is set, so the text uses last frame's labels and stays unchanged
		// on the first frame.
		data = Helper.LoadXML(new DataCalendar(), file) as DataCalendar;
	}
}

public enum CalendarType { Month, Weekday, Hour }
