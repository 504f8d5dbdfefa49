using UnityEngine;
using System;
using Boo.Lang.Runtime;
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
	private float holdScreenUntil = -1;
	
	private float factor;

	public virtual void Awake () {
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		this.tag = "LoadingScreen";
	}
	
	public virtual void OnEnable () {
		this.startAt = ((asyncLoad == null) ? Time.time + this.beforeLoadDelayInSeconds : 0);
		this.alpha = ((asyncLoad == null) ? 0 : 1);
	  	this.factor = 1/Mathf.Clamp(fadeForSeconds, 0.001f, System.Convert.ToSingle(fadeForSeconds));
	}
	
	public virtual void LoadScene () {
		int which = this.loadScene;
	  	if (this.loadNextScene)
	  	{
	    	which = Application.loadedLevel+1;
	  	}
	  	if ((which < 0 || which >= Application.levelCount))
	  	{
	    	Debug.LogError(RuntimeServices.op_Addition(((gameObject) as UnityEngine.Object).name, " -> LoadingScreen() ERROR! Reason: targetScene index not valid!"));
	    	return;
	  	}
	  	this.tag = "Untagged";
	  	asyncLoad = Application.LoadLevelAsync(which);
	}
	
	public virtual void Work () {
		((this) as Behaviour).enabled = true;
	}
	
	public static void Go () {
		try
		{
			GameObject[] gameObjectWithTag = GameObject.FindGameObjectsWithTag("LoadingScreen");
			foreach (GameObject ua in gameObjectWithTag)
			{
				LoadingScreen lowScreen = ua.GetComponent<LoadingScreen>();
				if (lowScreen == null)
				{
					continue;
				}
				if (((lowScreen as Behaviour).enabled) ? true : false)
				{
					continue;
				}
				MonoBehaviour.print(RuntimeServices.op_Addition("Found LoadingScreen: ", ((lowScreen) as UnityEngine.Object).name));
				(lowScreen as Behaviour).enabled = true;
				return;
			}
		}
		catch (System.Exception)
		{
			Debug.LogError("ERROR GotoLevel(): No LoadingScreen instance found.");
		}
	}

	public virtual void Update () {
		if (((Time.time < this.startAt) ? true : false))
		{
			return;
		}
		if (((asyncLoad != null) ? true : false) && ((asyncLoad.isDone) ? true : false) && this.holdScreenUntil == -1)
		{
			this.holdScreenUntil = Time.time + this.afterLoadDelayInSeconds;
		}
		bool allowLoading = (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.asyncLoad, null)) ? false : ((this.asyncLoad.isDone) ? ((Time.time>=this.holdScreenUntil)?true:false) : false);
		this.alpha += Time.deltaTime * this.factor * ((allowLoading) ? -1 : 1);
		this.alpha = Mathf.Clamp01(this.alpha);
		if (((this.alpha <= 0) ? true : false))
		{
			((this) as Behaviour).enabled = false;
			if (((asyncLoad != null) ? true : false))
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		else if (((this.alpha >= 1) && (asyncLoad == null)))
		{
			this.LoadScene();
		}
	}
	
	public virtual void OnGUI () {
		GUI.depth = zDepth;
	  	float alpha = this.alpha;
	  	Color col = GUI.color;
	  	col.a = alpha;
	  	GUI.color = col;
	  	ScreenHelper.DrawBG(bgColor, isLoading, new Vector2(0.5f,0.5f), forScreen);
		ScreenHelper.DrawStatusBar(barInner, barOuter, new Rect(0.50f,0.9f,0.3f,0.01f), ((!(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.asyncLoad, null))) ? this.asyncLoad.progress : 0));
	}
}
