/*
 * Drops every lightmap as soon as the component awakens and asks Unity to unload assets no longer
 * referenced; ClearLightmaps is static, so it can also be called without an instance.
 */
using UnityEngine;

[System.Serializable]
public class ManageLightmaps : MonoBehaviour
{
	//-----------------------------------------------

	public void Awake()
	{
		 ClearLightmaps();	
	}

	//-----------------------------------------------

	public static void ClearLightmaps()
	{
		Debug.LogWarning("ClearLightmaps(): CLEARING ALL LIGHTMAPS!");
		LightmapSettings.lightmaps = new LightmapData[0];
		Resources.UnloadUnusedAssets();
	}
}
