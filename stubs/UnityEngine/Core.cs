// Stand-in for Unity's scene core (UnityEngine): Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, with Unity's lifecycle, messages, Invoke and coroutines.
// The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type[] types;
		public RequireComponent(Type t0) { types = new[] { t0 }; }
		public RequireComponent(Type t0, Type t1) { types = new[] { t0, t1 }; }
		public RequireComponent(Type t0, Type t1, Type t2) { types = new[] { t0, t1, t2 }; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool keepOnLoad;

		public virtual string name { get => objectName; set => objectName = value ?? ""; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			Engine.QueueDestroy(obj, Time.time + t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true)) t.gameObject.keepOnLoad = true;
			else if (target) target.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Instantiate(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (position, rotation));
		static Object Instantiate(Object original, (Vector3, Quaternion)? pose)
		{
			if (original is GameObject go) return Engine.Clone(go, pose);
			if (original is Component c)
			{
				GameObject copy = Engine.Clone(c.gameObject, pose);
				int index = c.gameObject.components.IndexOf(c);
				return copy.components[index];
			}
			if (original) return Engine.CloneAsset(original);
			throw new ArgumentException("The thing you want to instantiate is null.");
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.active || go.destroyed) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return Engine.Typed(type, found);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var t = new Transform();
			t.owner = this;
			this.components.Add(t);
			Engine.objects.Add(this);
			foreach (Type type in components) AddComponent(type);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];

		// Unity 3 semantics: the flag of this object alone; children keep their own.
		public bool active
		{
			get => isActive && !destroyed;
			set
			{
				if (isActive == value || destroyed) return;
				isActive = value;
				foreach (Component c in components.ToArray())
				{
					if (value) Engine.Wake(c);
					else if (c is Behaviour b && b.enabled) Engine.Disabled(b);
				}
				if (!value) Engine.StopCoroutinesOf(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.GetComponentsInChildren<Transform>(true)) t.gameObject.active = state;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in rc.types)
					if (req != null && GetComponent(req) == null) AddComponent(req == typeof(Collider) ? typeof(BoxCollider) : req);
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (active) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => Engine.Typed(type, components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
		public T[] GetComponents<T>() where T : Component => (T[])GetComponents(typeof(T));
		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return Engine.Typed(type, found);
		}
		public T[] GetComponentsInChildren<T>() where T : Component => (T[])GetComponentsInChildren(typeof(T), false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => (T[])GetComponentsInChildren(typeof(T), includeInactive);
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.active) return;
			found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws for a
		/// tag that is not defined in the tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(g => g.active && g.tag == tag).ToArray();

		public void SendMessage(string methodName) => Engine.Send(this, methodName, Engine.NoValue, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, Engine.NoValue, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, options);
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, Engine.NoValue, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, Engine.NoValue, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			var targets = transform.GetComponentsInChildren<Transform>().Select(t => t.gameObject);
			Engine.Send(targets, methodName, value, options, ToString());
		}
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, Engine.NoValue, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, Engine.NoValue, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var targets = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) targets.Add(t.gameObject);
			Engine.Send(targets, methodName, value, options, ToString());
		}

		/// <summary>
		/// Only sets the time of a same-named state on this object's Animation component, samples
		/// nothing, and does nothing when there is no such component. Unity applies the clip's
		/// curves to the object at that time without needing an Animation component.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time)
		{
			Animation anim = GetComponent<Animation>();
			AnimationState state = anim ? anim[clip.name] : null;
			if (state) state.time = time;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Light light => GetComponent<Light>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public Component[] GetComponents(Type type) => owner.GetComponents(type);
		public T[] GetComponents<T>() where T : Component => owner.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type) => owner.GetComponentsInChildren(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => owner.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => owner.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => owner.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => owner.BroadcastMessage(methodName, value);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => owner.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => owner.BroadcastMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => owner.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => owner.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => owner.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => owner.SendMessageUpwards(methodName, value, options);

		public Renderer renderer => owner.renderer;
		public Collider collider => owner.collider;
		public Rigidbody rigidbody => owner.rigidbody;
		public Camera camera => owner.camera;
		public AudioSource audio => owner.audio;
		public Animation animation => owner.animation;
		public Light light => owner.light;
		public ParticleEmitter particleEmitter => owner.particleEmitter;
	}

	public class Behaviour : Component
	{
		internal virtual void EngineUpdate() { }
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner == null || !owner.active) return;
				if (value) Engine.Enabled(this);
				else Engine.Disabled(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == (object)this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
		public bool IsInvoking() => Engine.invokes.Any(i => i.owner == (object)this);
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == (object)this && i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, Engine.NoValue);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, Engine.Args(m, value)));
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float waitUntil;
		internal int waitFrame;
		internal bool done;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static readonly List<string> logs = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> warnings = new List<string>();
		public static bool quiet;
		public static void Log(object message) { logs.Add("" + message); if (!quiet) Console.WriteLine(message); }
		public static void LogWarning(object message) { warnings.Add("" + message); if (!quiet) Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { errors.Add("" + message); if (!quiet) Console.Error.WriteLine("Error: " + message); }
	}
}
