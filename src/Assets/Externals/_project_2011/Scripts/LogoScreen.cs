/*
 * Plays a timed sequence of full-screen logos, fading each in and out over its background color,
 * and can move on to the loading screen once the last logo has faded or Escape was pressed. Update
 * advances the logo index and fade direction on a schedule; OnGUI draws the current logo with the
 * resulting alpha.
 */
using UnityEngine;

[System.Serializable]
public class LogoScreen:MonoBehaviour
{
	public DesignSizes forScreen=DesignSizes.HD1080;
	public Color[] bgColor;
	public Texture2D[] logos;
	public float showLogoForSeconds=2;
	public float pauseBetweenLogos=1;
	public float fadeForSeconds=0.5f;
	public float startDelay=2;
	public bool gotoNextSceneAfterwards=true;
	float alpha;
	int at;
	float fadeDirection;
	float nextUp;
	float nextDown;
	bool skipSequence;
	float factor;

	public void Start ()
	{
		foreach(Texture2D logo in logos)print("->"+logo.width+"/"+logo.height);
		// Turns the fade duration into alpha per second, e.g. 0.5 s gives 2; the clamp keeps a
		// zero duration from dividing by zero.
		factor=1.0f/Mathf.Clamp(fadeForSeconds,0.001f,fadeForSeconds);
	}

	public void OnEnable ()
	{
		alpha=0; 
		fadeDirection=-1; 
		at=-1;
		skipSequence=false;
		nextUp=Time.time+startDelay;
		nextDown=0;
	}

	float FadeUpAt ()
	{
		// The next logo starts after fade in, display, fade out and pause: with the defaults
		// 2*0.5+2+1 = 4 s.
		return Time.time+2*fadeForSeconds+showLogoForSeconds+pauseBetweenLogos;
	}

	float FadeDownAt ()
	{
		return Time.time+fadeForSeconds+showLogoForSeconds;
	}

	public void Update ()
	{
			
		if(Input.GetKeyUp (KeyCode.Escape)) skipSequence = true;
		if(Time.time>=nextUp && at+1<logos.Length)
		{
			nextUp=FadeUpAt ();
			nextDown=FadeDownAt();
			fadeDirection=1;
			at++;
		}
		if(Time.time>=nextDown || skipSequence)
		{
			fadeDirection=-1;
		}
		alpha+=Time.deltaTime*factor*fadeDirection;
		alpha=Mathf.Clamp01(alpha);
		if(at>=logos.Length-1 || skipSequence)
		{
			if(alpha<=0)
			{
				enabled=false;
				if(gotoNextSceneAfterwards)LoadingScreen.Go ();
			}
		}
	}
	
	public void OnGUI ()
	{ 
		if(at<0 || at>=logos.Length || at>=bgColor.Length)return;
		GUI.depth=-10000; 
		Color guiColor=GUI.color;
		guiColor.a=alpha;
		GUI.color=guiColor;
		if(!(alpha>0))return;
		ScreenHelper.DrawBG(bgColor[at],logos[at],new Vector2(0.5f,0.5f),forScreen);		
	}
	
}
