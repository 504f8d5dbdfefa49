/*
 * Runs a loading sequence that survives the scene change. When enabled, it waits
 * beforeLoadDelayInSeconds, fades its overlay in, starts an asynchronous scene load once fully
 * opaque, and holds for afterLoadDelayInSeconds after the load finishes. It then fades out and
 * destroys its object. The "LoadingScreen" tag marks an idle instance for the static Go, which
 * enables the first tagged instance it finds that is disabled. LoadScene clears the tag so Go does
 * not pick a running instance again.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class LoadingScreen : MonoBehaviour {
	public int zDepth = -10000;
	public DesignSizes forScreen = DesignSizes.HD1080;
	
	public Color bgColor = new Color(0.0f, 0.0f, 0.0f, 0.8f);
	public Color barInner = new Color(0.30f, 0.30f, 0.30f, 1.00f);
	public Color barOuter = new Color(1.00f, 1.00f, 1.00f, 1.00f);
	
	public Texture2D isLoading;

	public float fadeForSeconds = 1.5f;
	public int loadScene = -1;
	public bool loadNextScene;
	
	public float afterLoadDelayInSeconds = 1.0f;
	public float beforeLoadDelayInSeconds;
	
	private AsyncOperation asyncLoad;
	
	private float startAt;
	private float alpha;
	/// <summary>
	/// -1 means the load has not finished yet.
	/// </summary>
	private float holdScreenUntil = -1;
	
	private float factor;

	public virtual void Awake () {
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		this.tag = "LoadingScreen";
	}
	
	public virtual void OnEnable () {
		// Before any load, the sequence starts after the delay at alpha 0. If the component is
		// re-enabled while a load exists, it starts at once, fully opaque.
		this.startAt = ((asyncLoad == null) ? Time.time + this.beforeLoadDelayInSeconds : 0);
		this.alpha = ((asyncLoad == null) ? 0 : 1);
	  	// With a fadeForSeconds of 1.5, alpha changes by about 0.667 per second.
	  	this.factor = 1/Mathf.Clamp(fadeForSeconds, 0.001f, fadeForSeconds);
	}
	
	public virtual void LoadScene () {
		int which = this.loadScene;
	  	if (this.loadNextScene)
	  	{
	    	which = Application.loadedLevel+1;
	  	}
	  	// Logs and returns, without loading, when the build index is out of range.
	  	if (which < 0 || which >= Application.levelCount)
	  	{
	    	Debug.LogError(gameObject.name + " -> LoadingScreen() ERROR! Reason: targetScene index not valid!");
	    	return;
	  	}
	  	this.tag = "Untagged";
	  	asyncLoad = Application.LoadLevelAsync(which);
	}
	
	public virtual void Work () {
		this.enabled = true;
	}
	
	public static void Go () {
		try
		{
			// A failure in the search is caught, and the same error is logged.
			GameObject[] gameObjectWithTag = GameObject.FindGameObjectsWithTag("LoadingScreen");
			foreach (GameObject go in gameObjectWithTag)
			{
				LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
				if (loadingScreen == null)
				{
					continue;
				}
				if (loadingScreen.enabled)
				{
					continue;
				}
				MonoBehaviour.print("Found LoadingScreen: " + loadingScreen.name);
				loadingScreen.enabled = true;
				return;
			}
			Debug.LogError("ERROR GotoLevel(): No LoadingScreen instance found.");
		}
		catch (System.Exception)
		{
			Debug.LogError("ERROR GotoLevel(): No LoadingScreen instance found.");
		}
	}

	public virtual void Update () {
		if (Time.time < this.startAt)
		{
			return;
		}
		// The hold is scheduled only once, on the first frame the load is done.
		if (asyncLoad != null && asyncLoad.isDone && this.holdScreenUntil == -1)
		{
			this.holdScreenUntil = Time.time + this.afterLoadDelayInSeconds;
		}
		bool allowLoading = this.asyncLoad != null && this.asyncLoad.isDone && Time.time >= this.holdScreenUntil;
		// Alpha rises until the load is done and the hold has passed, and then falls.
		this.alpha += Time.deltaTime * this.factor * ((allowLoading) ? -1 : 1);
		this.alpha = Mathf.Clamp01(this.alpha);
		// At zero alpha the component disables itself, and after a load it also destroys its
		// object.
		if (this.alpha <= 0)
		{
			this.enabled = false;
			if (asyncLoad != null)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		else if ((this.alpha >= 1) && (asyncLoad == null))
		{
			this.LoadScene();
		}
	}
	
	public virtual void OnGUI () {
		GUI.depth = zDepth;
	  	Color col = GUI.color;
	  	col.a = this.alpha;
	  	GUI.color = col;
	  	ScreenHelper.DrawBG(bgColor, isLoading, new Vector2(0.5f,0.5f), forScreen);
		// The bar shows 0 until a load has started.
		ScreenHelper.DrawStatusBar(barInner, barOuter, new Rect(0.50f,0.9f,0.3f,0.01f), (this.asyncLoad != null) ? this.asyncLoad.progress : 0);
	}
}
