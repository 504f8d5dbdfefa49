/*
 * A clickable fuse tied to one resolution string: a click switches to it unless the in-game menu
 * is showing, and once a second the label is refreshed and the body colored to show whether it
 * matches the current screen resolution.
 */
using UnityEngine;

[System.Serializable]
public class SetupFuse : MonoBehaviour
{
    public string resolution;
    public TextMesh text;
    public Renderer body;
    public Color _active = Color.red;
    public Color _inactive = Color.blue;
    
    void Awake()
    {
        if (!text || !body)
        {
            Debug.LogError(gameObject.name + " -> SetupFuse ERROR: Incomplete linking.");
            Destroy(this);
            return;
        }
        
        InvokeRepeating("CheckCurrentResolution", 0f, 1.0f);
    }

    void OnMouseUp()
    {
        if (!InGameMenu.IsShowingInGameMenu())
            SetResolution.SwitchResolution(resolution);
    }
    
    void CheckCurrentResolution()
    {
        text.text = resolution;
        Resolution res = Screen.currentResolution;
        // Matches only when the string has the "WIDTHxHEIGHT" form, for example "1920x1080".
        if (resolution == (res.width + "x" + res.height))
            body.material.color = _active;
        else
            body.material.color = _inactive;
    }
}
