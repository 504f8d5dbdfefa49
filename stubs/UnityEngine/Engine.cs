// Stand-in for the Unity player's main loop (UnityEngine). Engine is the host's part: NewScene()
// starts an empty scene, Frame(deltaTime) runs one frame in Unity's order. Everything else in
// here is the engine's own bookkeeping: lifecycle calls, messages, invokes, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly HashSet<Component> awakened = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		internal static readonly object NoValue = new object();

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, rate;
		}

		/// <summary>Throws the current scene away and starts an empty one at time 0.</summary>
		public static void NewScene()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			awakened.Clear(); started.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
			Debug.logs.Clear(); Debug.errors.Clear(); Debug.warnings.Clear();
			Input.Reset(); Screen.Reset(); Physics.Reset(); Application.Reset();
			AudioListener.volume = 1;
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Frame(float deltaTime)
		{
			Application.LoadPendingLevel();
			DestroyDue();
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.NextFrame();
			foreach (MonoBehaviour b in Running())
				if (started.Add(b)) Call(b, "Start");
			// FixedUpdate runs exactly once per frame here, whatever deltaTime is, where Unity
			// runs it zero or more times per frame at its fixed timestep.
			CallAll("FixedUpdate");
			Physics.Step();
			CallAll("Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (Behaviour b in Live<Behaviour>())
				if (!b.destroyed && b.enabled && !(b is MonoBehaviour)) b.EngineUpdate();
			CallAll("LateUpdate");
			Camera.UpdateVisibility();
			GUI.BeginFrame();
			// OnGUI is called once per frame here, where Unity calls it several times per frame,
			// once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Running().Where(started.Contains))
			{
				GUI.matrix = Matrix4x4.identity;
				Call(b, "OnGUI");
			}
			RunCoroutines(true);
			DestroyDue();
		}

		static void DestroyDue()
		{
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
		}

		/// <summary>Takes an object built inactive out of the scene as an asset to instantiate (a prefab).</summary>
		public static GameObject Prefab(GameObject built)
		{
			foreach (Transform t in built.transform.GetComponentsInChildren<Transform>(true))
			{
				objects.Remove(t.gameObject);
				t.gameObject.isActive = true;
			}
			return built;
		}

		/// <summary>Runs frames of deltaTime until the given seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime)
		{
			for (float t = 0; t < seconds - deltaTime * 0.5f; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>The enabled behaviours of the active objects, as they stand now.</summary>
		static List<T> Live<T>() where T : Behaviour =>
			objects.ToArray().Where(g => g.active).SelectMany(g => g.components.ToArray())
				.OfType<T>().Where(b => !b.destroyed && b.enabled).ToList();

		static IEnumerable<MonoBehaviour> Running() => Live<MonoBehaviour>().Where(awakened.Contains).ToList();

		/// <summary>An array of the very element type asked for, as Unity's Find and Load calls return.</summary>
		internal static T[] Typed<T>(Type type, IEnumerable<T> items)
		{
			List<T> all = items.ToList();
			var result = (T[])System.Array.CreateInstance(type, all.Count);
			all.CopyTo(result);
			return result;
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in Running())
				if (started.Contains(b) && !b.destroyed && b.enabled && b.gameObject.active) Call(b, method);
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed || !c.gameObject.active) return;
			if (awakened.Add(c)) Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.active) Call(c, "OnEnable");
		}
		internal static void Enabled(Behaviour b) { if (awakened.Contains(b)) Call(b, "OnEnable"); }
		internal static void Disabled(Behaviour b) { if (awakened.Contains(b)) Call(b, "OnDisable"); }

		static void Call(Component c, string method)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), method, NoValue);
			if (m != null) Invoke(c, m, NoValue);
		}

		static void Invoke(Component c, MethodInfo m, object value)
		{
			try
			{
				if (m.Invoke(c, Args(m, value)) is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			Debug.errors.Add(e.ToString());
			Console.Error.WriteLine(e);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			if (!methodCache.TryGetValue((type, name), out MethodInfo[] all))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				methodCache[(type, name)] = all = list.ToArray();
			}
			if (value != NoValue)
				foreach (MethodInfo m in all)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && Accepts(ps[0].ParameterType, value)) return m;
				}
			return all.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		static bool Accepts(Type type, object value)
		{
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			return value is IConvertible && (type.IsPrimitive || type.IsEnum) && type != typeof(bool) && !(value is string);
		}

		internal static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type t = ps[0].ParameterType;
			if (value == NoValue || value == null || t.IsInstanceOfType(value)) return new[] { value == NoValue ? null : value };
			return new[] { t.IsEnum ? Enum.ToObject(t, Convert.ToInt32(value)) : Convert.ChangeType(value, t) };
		}

		internal static void Send(GameObject go, string method, object value, SendMessageOptions options) =>
			Send(new[] { go }, method, value, options, go.ToString());

		internal static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options, string from)
		{
			bool received = false;
			foreach (GameObject go in targets.ToArray())
			{
				if (!go.active) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (b.destroyed) continue;
					MethodInfo m = FindMethod(b.GetType(), method, value);
					if (m == null) continue;
					received = true;
					Invoke(b, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver! (" + from + ")");
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.at += i.rate;
				else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, NoValue);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(i.owner, m, NoValue);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = current;
				co.waitFrame = Time.frameCount;
				if (current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.active) { coroutines.Remove(co); continue; }
				bool ready = co.waitFor switch
				{
					WaitForEndOfFrame _ => endOfFrame,
					_ when endOfFrame => false,
					WaitForSeconds _ => Time.time >= co.waitUntil,
					Coroutine other => other.done,
					AsyncOperation op => op.isDone,
					_ => Time.frameCount > co.waitFrame,
				};
				if (!ready) continue;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		internal static void StopCoroutinesOf(GameObject go) => coroutines.RemoveAll(c => c.owner.gameObject == go);

		internal static void QueueDestroy(Object obj, float at) => destroyQueue.Add((obj, at));

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse()) if (!(c is Transform)) DestroyNow(c);
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
				go.transform.destroyed = true;
				go.destroyed = true;
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.enabled && c.gameObject.active) Disabled(b);
				if (awakened.Contains(c)) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(co => co.owner == (object)c);
				invokes.RemoveAll(i => i.owner == (object)c);
				awakened.Remove(c);
				started.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		internal static void UnloadLevel()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.keepOnLoad && go.transform.parent == null) DestroyNow(go);
		}

		internal static GameObject Clone(GameObject original, (Vector3, Quaternion)? pose)
		{
			var map = new Dictionary<Object, Object>();
			// The copies keep the original names here, where Unity's Instantiate adds "(Clone)" to
			// the name of the root copy.
			GameObject copy = CloneTree(original, null, map);
			copy.transform.localPosition = pose?.Item1 ?? original.transform.position;
			copy.transform.localRotation = pose?.Item2 ?? original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map)
				if (pair.Key is GameObject from && from.isActive) ((GameObject)pair.Value).active = true;
			return copy;
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.name) { tag = from.tag, isActive = false };
			Transform t = go.transform, ft = from.transform;
			t.localPosition = ft.localPosition; t.localRotation = ft.localRotation; t.localScale = ft.localScale;
			if (parent) { t.parentTransform = parent; parent.children.Add(t); }
			map[from] = go;
			map[ft] = t;
			foreach (Component c in from.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.owner = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in ft.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field that isn't readonly is copied, private and non-serialized ones
			// included, and a List is shared rather than copied, where Unity's Instantiate copies
			// only serialized fields and leaves the rest at their initial values.
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is System.Array a)
					{
						var copy = (System.Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						v = copy;
					}
					f.SetValue(to, v);
				}
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static Object CloneAsset(Object original) => (Object)memberwiseClone.Invoke(original, null);
	}
}
