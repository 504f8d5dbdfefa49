// Stand-in for Unity's physics (UnityEngine): colliders as world-space boxes, trigger events
// between overlapping colliders, the mouse events of the collider under the cursor, Rigidbody
// and CharacterController. A plain model, no dynamics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		protected virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox, world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents,
						new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return world;
			}
		}
		internal bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			if (bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out float d) || d > distance) return false;
			hit = new RaycastHit { collider = this, distance = d };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Bounds LocalBox => new Bounds(center, size);
	}

	public class CharacterController : Collider
	{
		public bool SimpleMove(Vector3 speed)
		{
			// The controller moves with no gravity and no collisions and always reports grounded,
			// where Unity's SimpleMove applies gravity and returns whether the controller is
			// grounded.
			speed.y = 0;
			transform.position += speed * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Collider hovered, pressed;

		internal static void Reset()
		{
			contacts.Clear();
			hovered = pressed = null;
		}

		static bool Live(Collider c) => c && c.enabled && c.gameObject.active;

		static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
				if (Live(c) && c.Raycast(ray, out RaycastHit h, distance) && h.distance < hit.distance) hit = h;
			return hit.collider;
		}

		internal static void Step()
		{
			var all = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(Live).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					// Any overlapping pair on different objects gets trigger events here when at
					// least one of the two is a trigger, where Unity also needs a Rigidbody on one
					// of the two.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			foreach (var p in now) Pair(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in contacts.Where(p => !now.Contains(p) && Live(p.Item1) && Live(p.Item2)).ToArray()) Pair(p, "OnTriggerExit");
			contacts = now;
			Mouse();
		}

		static void Pair((Collider a, Collider b) p, string message)
		{
			if (Live(p.a) && Live(p.b)) p.a.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			if (Live(p.a) && Live(p.b)) p.b.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
		}

		static void Mouse()
		{
			Camera cam = Camera.main;
			Collider over = null;
			if (cam && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, cam.farClipPlane)) over = hit.collider;
			if (hovered != over)
			{
				if (Live(hovered)) Tell(hovered, "OnMouseExit");
				hovered = over;
				if (over) Tell(over, "OnMouseEnter");
			}
			if (over) Tell(over, "OnMouseOver");
			if (Input.GetMouseButtonDown(0) && over) { pressed = over; Tell(over, "OnMouseDown"); }
			if (Input.GetMouseButton(0) && Live(pressed)) Tell(pressed, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && Live(pressed))
			{
				Tell(pressed, "OnMouseUp");
				if (pressed == over) Tell(over, "OnMouseUpAsButton");
				pressed = null;
			}
		}

		static void Tell(Collider c, string message) => c.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
