/*
 * Picks snow, rain or neither from the saved profile's month at the end of the first frame,
 * applying snow by swapping materials and moving terrain splat weights between two texture layers.
 * A check every second turns on the chosen emitter only while StopSettings reports no train in any
 * station.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Weather:MonoBehaviour
{
	public ParticleEmitter rain;
	public ParticleEmitter snow;
	public ExchangeShader snowMats;
	public Terrain[] terrains;
	public int[] maps;
	public bool showSnow=false;
	public bool showRain=false;
	public bool debug;

	public void Start ()
	{
		StartCoroutine(SetWeather());
		InvokeRepeating("CheckWeather",0,1);
	}

	public IEnumerator SetWeather ()
	{
		yield return new WaitForEndOfFrame();
		PlayerProfile profile=Savegame.GetProfile();
		showSnow=showRain=false;
		snow.emit=rain.emit=false;
		snowMats.showB=false;
		int index=-1;
		foreach(Terrain terrain in terrains)
		{
			index++;
			// First resets each terrain by moving weights from layer maps[index] back to layer 0;
			// maps needs an entry per terrain.
			SetSplat(terrain.terrainData,0,maps[index],false);
		}
		
		// Month at most 1 or at least 10 means snow; otherwise at most 3 or 8 to 9 means rain,
		// e.g. 5 gives neither.
		if(profile.month<=1 || profile.month>=10)
		{
			showSnow=true;
			snowMats.showB=true;
			index=-1;
			foreach(Terrain terrain in terrains)
			{
				index++;
				SetSplat(terrain.terrainData,0,maps[index],true);
			}
		}
		else if(profile.month<=3 || (profile.month>=8 && profile.month<=9))
		{
			showRain=true;
		}
		foreach(Terrain terrain in terrains)terrain.Flush();
	}

	public void Update ()
	{
		if(debug)
		{
			StartCoroutine(SetWeather());
			debug=false;
		}
	}
	
	public void CheckWeather()
	{
		snow.emit=rain.emit=false;
		if(!StopSettings.IsTrainInAnyStation())
		{
			snow.emit=showSnow;
			rain.emit=showRain;
		}
	}
	
	public void SetSplat (TerrainData data, int a,int b,bool exchange)
	{
		float[,,] alphamapTextures = data.GetAlphamaps(0,0,data.alphamapWidth,data.alphamapHeight);
		
        for (int y=0;y<data.alphamapWidth;y++) 
		{
	        for (int x=0;x<data.alphamapHeight;x++) 
			{
				if(exchange)
				{
		        	alphamapTextures[y,x,b]=alphamapTextures[y,x,a];
					alphamapTextures[y,x,a]=0;
				}
				else
				{
					// Texels without weight in b keep their layer a weight.
					if(alphamapTextures[y,x,b]==0)continue;
					alphamapTextures[y,x,a]=alphamapTextures[y,x,b];
					alphamapTextures[y,x,b]=0;
				}
			}
		}
		data.SetAlphamaps(0,0,alphamapTextures);
	}

}
