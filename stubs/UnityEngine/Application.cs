// Stand-in for Unity's Application and navigation mesh (UnityEngine). Levels are numbers: loading
// one clears the scene but for the objects kept by DontDestroyOnLoad (scenes are not written).
// The whole world is walkable: a NavMeshAgent walks straight to its destination.
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		internal int level;
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; private set; }
		public static int levelCount = 1;
		public static bool quitRequested { get; private set; }
		static AsyncOperation pending;

		public static void Quit()
		{
			quitRequested = true;
			PlayerPrefs.Save();
		}

		public static AsyncOperation LoadLevelAsync(int index) => pending = new AsyncOperation { level = index };

		internal static void LoadPendingLevel()
		{
			if (pending == null) return;
			AsyncOperation op = pending;
			pending = null;
			Engine.UnloadLevel();
			loadedLevel = op.level;
			op.progress = 1;
			op.isDone = true;
		}

		internal static void Reset()
		{
			pending = null;
			loadedLevel = 0;
			quitRequested = false;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position, normal;
		public float distance;
		public int mask;
		public bool hit;
	}

	public static class NavMesh
	{
		/// <summary>
		/// Always reports a hit at the source point itself and ignores maxDistance, unlike Unity,
		/// which returns false when no NavMesh lies within that distance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true, mask = allowedMask };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updateRotation = true;
		public int walkableMask = -1;
		public bool hasPath { get; private set; }
		public bool pathPending => false;
		public bool isPathStale => false;
		Vector3 target;
		bool stopped;

		public Vector3 destination
		{
			get => hasPath ? target : transform.position;
			set { target = value; hasPath = true; stopped = false; }
		}
		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;
		public void Stop() => stopped = true;
		public void ResetPath() => hasPath = false;

		/// <summary>
		/// Moves in a straight line at full speed, with no acceleration and no path around
		/// obstacles, unlike Unity's agent.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (!hasPath || stopped) return;
			Vector3 to = target - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= step) { transform.position = target; return; }
			transform.position += to.normalized * step;
			Vector3 flat = new Vector3(to.x, 0, to.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
