/*
 * Sets ambient light, skybox tint, shadows and intensity of the master light, the night material
 * swap and the station lights from a time-of-day mood taken from the saved profile's hour. Start
 * reads the profile at the end of the first frame and sets mood; Update calls SetMood whenever
 * mood differs from the last applied value, so assigning mood from elsewhere also takes effect.
 * The color and intensity arrays are indexed 0 to 3 for Morning, Day, Afternoon and Night.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SceneLightMood:MonoBehaviour
{
	public LightMood mood;
	public Color[] ambience;
	public Color[] sky;
	public float[] masterIntensity;
	public Light masterShadows;
	public GameObject stationLights;
	public ExchangeShader nightShaders;
	public Material skybox;
	public bool debug=false;
	
	LightMood lastMood;
	
	public SceneLightMood()
	{
		// Starting at None means the first other mood assigned is always applied.
		lastMood=LightMood.None;
	}
	
	public void Start ()
	{
		StartCoroutine(SetMoodViaProfile());
	}
	
	public IEnumerator SetMoodViaProfile()
	{
		yield return new WaitForEndOfFrame();
		PlayerProfile profile=Savegame.GetProfile();
		      // Thresholds are inclusive, e.g. hour 3 gives Morning, 13 gives Afternoon and 16
		      // gives Night.
		      if(profile.hour<=3) 	 mood=LightMood.Morning;
		 else if(profile.hour<=12) 	 mood=LightMood.Day;
		 else if(profile.hour<=15) 	 mood=LightMood.Afternoon;
		 else 						 mood=LightMood.Night;
	}
	
	public void Update ()
	{
		if(debug)
		{
			StartCoroutine(SetMoodViaProfile());
			debug=false;
		}
		if(lastMood!=mood){SetMood(mood);lastMood=mood;}
	}
	
	public void SetMood (LightMood to)
	{
		if(to==LightMood.Morning)
		{
			RenderSettings.ambientLight=ambience[0];
			skybox.SetColor("_Tint",sky[0]);
			masterShadows.shadows=LightShadows.Hard;
			masterShadows.intensity=masterIntensity[0];
			nightShaders.showB=false;
			SetLights(false);
		}
		else if(to==LightMood.Day)
		{
			RenderSettings.ambientLight=ambience[1];
			skybox.SetColor("_Tint",sky[1]);
			masterShadows.shadows=LightShadows.Hard;
			masterShadows.intensity=masterIntensity[1];
			nightShaders.showB=false;
			SetLights(false);
		}
		else if(to==LightMood.Afternoon)
		{
			RenderSettings.ambientLight=ambience[2];
			skybox.SetColor("_Tint",sky[2]);
			masterShadows.shadows=LightShadows.Hard;
			masterShadows.intensity=masterIntensity[2];
			nightShaders.showB=false;
			SetLights(true);
		}
		else if(to==LightMood.Night)
		{
			RenderSettings.ambientLight=ambience[3];
			skybox.SetColor("_Tint",sky[3]);
			masterShadows.shadows=LightShadows.None;
			masterShadows.intensity=masterIntensity[3];
			nightShaders.showB=true;
			SetLights(true);
		}		
	}
	
	public void SetLights(bool to)
	{


		// Passing true includes inactive children, so lights under disabled objects are switched
		// too.
		Component[] lights=stationLights.GetComponentsInChildren(typeof(Light),true);
		print("Lights: "+lights.Length); 

		foreach(Component light in lights)
		{
			Light l=light as Light;
			if(l)
			{
				l.enabled=to;
			}
		}

	}
	
}

public enum LightMood { None, Morning, Day, Afternoon, Night }
