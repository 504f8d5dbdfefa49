using UnityEngine;

//This script deals with targeting objects with the mouse.
//it also sends messages to the targets scripts to perform their action. 
[System.Serializable]
public class Arme:MonoBehaviour
{
	public Renderer[] targets;
	public Transform[] followThis;
	public GameObject[] notify;
	public string[] msg;
	
	//so we can stop the arms from affecting the players view when we entering some menus
	public ShooterAvatar avatar;
	public ChangeToDriverSeat changeToSeat;
	
	//this transform is the target for the arms when we are not commanding an object
	public Transform rest;
	public ShowTree tree;
	//the 'followthis' transform is assigned to this Follow script.
	//Normally it should be assigned 'rest'.
	public Follow on;
	
	//So you can change the button to do different things
	public int button=0;
	public bool lockInput;
	int lastTarget;
	public int target=-1;
	public Vector3 center;
	public Vector3 delta;
	
	public void Start ()
	{
		on.followThis=rest;
		tree.show=false;
	}
	
	public void Update ()
	{
		// Mouse look is frozen while the cursor is visible and the player is in the driver seat.
		avatar.lockLookdir=Screen.showCursor && changeToSeat.IsInDriverSeat();

		int index=-1;
		//the ray we use to cast onto objects
		Ray r;
		
		//we want to detect what we are targeting when holding down the mouse so we only want to do this
		//when we are not currently controlling an object.
		if(target<0 && Input.GetMouseButton(button) && !lockInput && changeToSeat.IsInDriverSeat())
		{
			r=Camera.main.ScreenPointToRay(Input.mousePosition);
			//this deals with casting a ray from the camera onto objects and checking if it hits their bounds.
			foreach(Renderer o in targets)
			{
				index++;
				// The first renderer whose bounds the mouse ray hits wins. targets, followThis,
				// notify and msg must line up index for index.
				if(o)if(o.bounds.IntersectRay(r))
				{
					// center is the drag origin that delta is measured from.
					if(index!=target)center=Input.mousePosition;
					target=index;
					on.followThis=followThis[index];
					break;
				}
			}
		}
		//Release the target when we release the mouse
		if(Input.GetMouseButtonUp(button))
		{
			//move back to the default
			on.followThis=rest;
			//and send a release message to the object
			target=-1;
			
			index=-1;
			foreach(GameObject o in notify)
			{
				index++;
				// Release sends 0 to every notify object, not only the last target, so every
				// action stops.
				if(o && msg.Length>index)o.SendMessage(msg[index],(object)0f);
			}
		}
		
		if(target>=0 && Input.GetMouseButton(button) && !lockInput && changeToSeat.IsInDriverSeat())
		{
			// Only the sign of the vertical drag is sent: -1, 0 or 1. For example, dragging 30
			// pixels up sends 1.
			delta=Input.mousePosition-center;
			float sign=0;
			if(delta.y<0)sign=-1; else if(delta.y>0)sign=1;
			//sends continual message to our target to perform it's action.
			if(notify!=null && notify.Length>target && notify[target] && msg.Length>target)
				notify[target].SendMessage(msg[target],sign);
		}
		else center=delta=Vector3.zero;
		tree.show=changeToSeat.IsInDriverSeat();
		// The tree is hidden once the arms have returned to rest and reached it.
		if(on.followThis==rest && on.onTarget)tree.show=false;
	}
	
	public void OnDrawGizmosSelected ()
	{ 
		if(!rest)return;
		Gizmos.color=Color.red;
		Gizmos.DrawWireSphere(rest.position,0.05f);
	}
}
