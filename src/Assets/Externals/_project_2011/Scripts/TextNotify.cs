/*
 * Queues text notifications with optional sounds and shows them one at a time as a bar that slides
 * down from the top of the screen. Queue loads a localized label, awards points and hands it to
 * Show; Update times each message, drives the slide value at, and calls Display for the next
 * message only once the previous bar has fully retracted.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Notification
{
	public string msg;
	public AudioSource audio;
	
	public Notification ()
	{
	}

	public Notification (string m,AudioSource a)
	{
		msg=m;
		audio=a;
	}
	
}

[System.Serializable]
public class TextNotify:MonoBehaviour
{
	public float showForSeconds=5;
	public float moveInForSeconds=0.5f;
	public Color bgColor=new Color(0,0,0,0.8f);
	public GUIStyle style = new GUIStyle();
	public DesignSizes forScreen=DesignSizes.HD1080;
	public bool debug=false;

	public static TextNotify singleton;
	bool show=false;
	float at=0;
	float showUntil=-1;
	Notification msg;
	public UnityScript.Lang.Array list=new UnityScript.Lang.Array();
	public UnityScript.Lang.Array audio=new UnityScript.Lang.Array();
	
	public void Awake ()
	{
		// Keeps the first instance as singleton; Queue depends on it being set.
		if(!singleton)singleton=this;
		else if(singleton!=this)Destroy (this);
	}
	
	public static bool Queue (string file,int index,AudioSource audio,int points)
	{
		PlayerProfile profile=Savegame.GetProfile();
		if(!profile.useEvents)return false;
		DataEvent data=Helper.LoadXML(new DataEvent(),file + "_" + profile.language) as DataEvent;
		if (singleton.list.length > 0) {
			Notification msg = singleton.list[singleton.list.length - 1] as Notification;
			// A repeat of the newest still-pending message is dropped without awarding points.
			if (msg.msg == data.labels[index]) return false;
		}
		
		Savegame.AddPoints(points);
		singleton.Show(data.labels[index],audio);
		return true;
	}
	
	public void Show (string msg,AudioSource audio)
	{
		// Empty messages are not queued.
		if(msg.Length>0)
		{
			print("Notification: "+msg);
			list.Push(new Notification(msg,audio));
		}
	}
	
	public void Display ()
	{
		if(list.length<=0 || show || at!=0)return;
		msg=list.Shift() as Notification;
		show=true;
		showUntil=Time.time+showForSeconds;		
		if(msg.audio)
		{
			if(msg.audio.clip)msg.audio.PlayOneShot(msg.audio.clip);
		}
	}
	
	public void Update ()
	{
		if(debug)
		{
			string text=Time.time+"->Notification:";
			int amounts=Random.Range(1,5);
			for(int i=0;i<amounts;i++)
			{
				text+="\nHello World, this is a message to test the component.";
			}
			this.Show(text,null);
			debug=false;
		}
		if(Time.time>=showUntil)show=false;
		// at moves from 0 to 1 over moveInForSeconds while shown and back to 0 afterwards, e.g.
		// 0.5 s at 60 fps is about 0.033 per frame.
		at+=Time.deltaTime/moveInForSeconds*(show?1:-1);
		at=Mathf.Clamp01(at);
		if(at==0 && !show && list.length>0)Display();
		if(!show && !(at>0))msg=null;
	}

	public void OnGUI ()
	{ 
		if(msg==null)return;
		Vector2 designsize=ScreenHelper.GetDesignSize(forScreen);
		Vector2 designsizeInverse=ScreenHelper.GetDesignSizeInverse(forScreen);
		Vector2 textsize=ScreenHelper.GetStyleDimensions(style,msg.msg);
		float h=textsize.y/Screen.height*1.5f*designsize.y;
		// The bar is h tall in relative units and sits fully above the screen at at=0, reaching
		// y=0 at at=1.
		Rect shade=new Rect(0,((at-1)*h),1,h);
		ScreenHelper.DrawBG(bgColor,shade,null,Vector2.zero,forScreen);	
		GUIUtility.ScaleAroundPivot (designsize,Vector2.zero);
		Rect rect=ScreenHelper.FactorRect(ScreenHelper.RelativeToReal(shade),designsizeInverse);
		GUI.color=Color.white;
		GUI.Label(rect,msg.msg,style);
	}
}

[System.Serializable]
public class DataEvent
{
	public string[] labels;
}
