/*
 * Keeps one persistent instance that switches fullscreen resolution by index into
 * Screen.resolutions and asks the player to confirm. A non-forced switch schedules
 * MakeResolutionPermanent after cancelTimeout seconds; while it is pending, Escape reverts to the
 * previous index and OnGUI fades in a localized countdown. Committing records the index as the new
 * fallback and writes PlayerPrefs, including the flag that stops Start from picking the highest
 * mode on later launches.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DataSetResolution
{
	public string[] labels;
}

[System.Serializable]
public class SetResolution:MonoBehaviour
{
	public DesignSizes forScreen=DesignSizes.MacBook_13;
	public int zDepth=-10000;
	public float cancelTimeout=10;
	public float fadeForSeconds=0.8f;
	public Color bgColor=new Color(0,0,0,0.8f);
	public GUIStyle style = new GUIStyle();
	DataSetResolution data;
	public static SetResolution mainSetResolution;
	float alpha;
	float factor;
	int oldResolution=-1;
	int currentResolution=-1;
	float permanentAt;
	
	public void Start ()
	{
		// Only the first instance survives; later ones remove this component and stop.
		if(mainSetResolution && mainSetResolution!=this){Destroy (this);return;}
		// persist across scene changes
		DontDestroyOnLoad (this.gameObject); 
		mainSetResolution=this;

		if(!PlayerPrefs.HasKey("ResolutionSetByPlayer"))
		{
			//Default: Set highest possible resolution
			SwitchResolution(-1,true);
		}
		else
		{
			// A resolution was chosen before, so only the index of the current screen size is
			// looked up, -1 if it isn't listed.
			oldResolution=currentResolution=AvailableResolution(Screen.width,Screen.height);
		}

		factor=1.0f/Mathf.Clamp(fadeForSeconds,0.001f,fadeForSeconds);
	}

	
	
	public void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && IsInvoking("MakeResolutionPermanent"))
		{
			Debug.LogWarning("SetResolution: Canceling Resolution change.");
			SwitchResolution(oldResolution,true);
		}		
		// Alpha rises while a confirmation is pending and falls otherwise, at factor per second.
		alpha+=Time.deltaTime*factor*(IsInvoking("MakeResolutionPermanent")?1:-1);
		alpha=Mathf.Clamp01(alpha);
		PlayerProfile profile=Savegame.GetProfile();
		// Labels are reloaded every frame, so a change of the profile language shows at once.
		data=Helper.LoadXML(new DataSetResolution(),"SetResolution_"+profile.language) as DataSetResolution;
	}
	
	public void OnGUI ()
	{
		if(alpha<=0 || data==null)return;
		GUI.depth=zDepth;
		Color guiColor=GUI.color;
		guiColor.a=alpha;
		GUI.color=guiColor;
		ScreenHelper.DrawBG(bgColor);	
		float cd=permanentAt-Time.time;
		if(cd<0)cd=0;
		// While any invoke is pending, labels[0] is shown with the remaining seconds to one
		// decimal; labels[1] shows while the overlay fades out.
		string text=(IsInvoking()?data.labels[0]+"\n\n"+cd.ToString("f1")+"\n":data.labels[1]);
		Vector2 size=style.CalcSize(new GUIContent(text));
		Vector2 designsize=ScreenHelper.GetDesignSize(forScreen);
		// The offset uses the scaled size, then scaling happens around the top-left corner, so the
		// scaled text ends up centered.
		Rect r=new Rect(Screen.width*0.5f-size.x*designsize.x*0.5f,Screen.height*0.5f-size.y*designsize.y*0.5f,size.x,size.y);		
		GUIUtility.ScaleAroundPivot (designsize,new Vector2(r.x,r.y));
		GUI.color=Color.white;
		Color textColor=style.normal.textColor;
		textColor.a=alpha;
		style.normal.textColor=textColor;
		GUI.Label(r,text,style);
	}
	
	public static bool IsShowingResolutionWarning ()
	{
		return (mainSetResolution!=null && mainSetResolution.IsInvoking("MakeResolutionPermanent") && mainSetResolution.alpha>0);
	}

	public static string[] GetResolutionList ()
	{
		UnityScript.Lang.Array list=new UnityScript.Lang.Array();
		foreach(Resolution r in Screen.resolutions) list.Add(r.width+"x"+r.height);
		return list.ToBuiltin(typeof(string)) as string[];
	}

	public void MakeResolutionPermanent ()
	{
		CancelInvoke("MakeResolutionPermanent");
		print ("SwitchResolution() WARNING: Resolution is now permanent.");
		oldResolution=currentResolution;
		permanentAt=0;
		PlayerPrefs.SetInt("ResolutionSetByPlayer",1);
		PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode",1);
		PlayerPrefs.SetInt("Screenmanager Resolution Width",Screen.currentResolution.width);
		PlayerPrefs.SetInt("Screenmanager Resolution Height",Screen.currentResolution.height);
	}

	public static int AvailableResolution (string resolution)
	{
		// Splits "WxH" ignoring case, e.g. "1280X800" gives 1280 and 800; without exactly one x it
		// returns -1.
		string[] parts=resolution.ToLower().Split("x"[0]);
		if(parts.Length!=2)return -1;
		int width=UnityScript.Lang.UnityBuiltins.parseInt(parts[0]);
		int height=UnityScript.Lang.UnityBuiltins.parseInt(parts[1]);
		return AvailableResolution(width,height);
	}

	public static int AvailableResolution (int width,int height)
	{
		int index=-1;
		foreach(Resolution r in Screen.resolutions)
		{
			index++;
			if(r.width==width && r.height==height)return index;
		}
		return -1;
	}

	public static void SwitchResolution (string which)
	{
		if(!mainSetResolution)
		{
			Debug.LogWarning("SwitchResolution() WARNING: No mainSetResolution found.");
			return;
		}
		mainSetResolution.SwitchResolution (AvailableResolution(which));
	}


	public void SwitchResolution (int which)
	{
		SwitchResolution(which,false);
	}

	
	public void SwitchResolution (int which,bool force)
	{
		CancelInvoke("MakeResolutionPermanent");
		try
		{
			// -1 picks the last entry; other values are clamped, e.g. 99 with 5 modes becomes 4.
			if(which==-1) which=Screen.resolutions.Length-1;
			else which=Mathf.Clamp(which,0,Screen.resolutions.Length-1);
			if(which==currentResolution)
			{
				Debug.LogWarning("SwitchResolution() WARNING: Already at that resolution!");
				return;
			}
			Resolution r=Screen.resolutions[which];
			Screen.SetResolution(r.width,r.height,true);
			currentResolution=which;
			Debug.LogWarning("SwitchResolution() Switched to: "+r.width+"x"+r.height);
			// Forced switches commit at once; others start the countdown that Escape in Update
			// cancels by forcing oldResolution.
			if(force)MakeResolutionPermanent();
			else
			{
				permanentAt=Time.time+cancelTimeout;
				Invoke("MakeResolutionPermanent",cancelTimeout);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("SwitchResolution() ERROR! Reason: "+e.ToString());
		}
	}

}
