/*
 * Reduces mouse or touch input to one delta per frame in LateUpdate: x and y are pointer motion
 * during a drag, and z is zoom from the scroll wheel or a two-finger pinch. The delta is zeroed
 * when the pointer is outside any listed camera viewport, then scaled by scale and deltaTime. It
 * becomes a ±1 swipe when large enough and is announced by a ProcessInput broadcast, so listeners
 * can read the public fields.
 */
using UnityEngine;

[System.Serializable]
public class InputMouse : MonoBehaviour
{
	public Vector3 delta = Vector3.zero;
	public float scale = 5;
	public bool isDragging;
	public bool isZooming;
	public float swipeDistance = 15;
	public float swipeTimeout = 0.15f;
	public Vector2 swipe;
	public Camera[] limitToViewport;
	public GameObject[] msgProcessInput;

	private float lockSwipe;
	/// <summary>
	/// Last pointer position; z is reused to store the previous pinch distance.
	/// </summary>
	private Vector3 lastPos ;

	//--------------------------------
	
	public void Start()
	{
		lastPos = Input.mousePosition;
		lastPos.z = 0;
		lockSwipe = 0;
	}
	
	//--------------------------------

	private Vector3 CalculateDelta()
	{
		return Input.mousePosition - lastPos;
	}

	public void LateUpdate() {
		swipe = Vector2.zero;
		delta = Vector3.zero;
		isDragging = false;
		isZooming = false;
		float curZoom = 0;
		
        switch (Application.platform)
        {
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			// On touch devices Input.mousePosition follows the first touch, so this delta is that
			// touch's movement.
			if(Input.GetMouseButton(0) && Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					delta = CalculateDelta();
					isDragging = true;
				}
			}
			else if(Input.touchCount == 2)
			{
				curZoom = Vector2.Distance(Input.mousePosition, Input.GetTouch(1).position);
				// Pinching inward shrinks the distance and gives a positive z, e.g. 200 to 180
				// pixels yields 0.2.
				delta.z =  (lastPos.z - curZoom) * 0.01f;
				// The first pinch frame has no stored distance, so it gives no zoom jump.
				if(lastPos.z == 0)
					delta.z = 0;
				isZooming = true;
			}

        	break;
           
        default:
			if(Input.GetMouseButton(0))
			{
				// Desktop drags are tripled compared with touch drags.
				delta = CalculateDelta() * 3;
				isDragging = true;
            }
			else
			{
				delta.z = Input.GetAxis("Mouse ScrollWheel");
				if(delta.z != 0)
					isZooming = true;
			}
            break;
        }

		if(limitToViewport != null && limitToViewport.Length > 0)
		foreach(Camera c in limitToViewport)
		{
			Vector2 vp = c.ScreenToViewportPoint(Input.mousePosition);
			// Outside the viewport of any listed camera, the delta is discarded.
			if(vp.x < 0 || vp.x > 1 || vp.y < 0 || vp.y > 1)
			{
				delta = Vector3.zero;
			}
		}

		lastPos = Input.mousePosition;
		lastPos.z = curZoom;
		delta *= scale * Time.deltaTime;

		// After a swipe fires, no further swipe registers for swipeTimeout seconds; swipeDistance
		// is compared against the already scaled delta.
		if(Time.time >= lockSwipe)
		{
			if(Mathf.Abs(delta.x) >= swipeDistance)
			{
				swipe.x = delta.x >= 0 ? 1 : -1;
				lockSwipe = Time.time + swipeTimeout;
			}

			if(Mathf.Abs(delta.y) >= swipeDistance)
			{
				swipe.y = delta.y >= 0 ? 1 : -1;
				lockSwipe = Time.time + swipeTimeout;
			}
		}

		if(delta.sqrMagnitude > 0 && msgProcessInput != null)
		foreach(GameObject go in msgProcessInput) 
		if(go)
			go.BroadcastMessage("ProcessInput", SendMessageOptions.DontRequireReceiver);
	}
}
