// Stand-in for Unity's rendering (UnityEngine): cameras with perspective projection and
// visibility events, renderers and materials, textures, lights, render and lightmap settings,
// particles, terrain and webcams. Plain models: nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		public static Camera main =>
			Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public float aspect => (float)Screen.width / Screen.height;
		float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = local.z == 0 ? 1e-6f : local.z;
			return new Vector3((local.x / (z * TanHalf * aspect) + 1) * 0.5f, (local.y / (z * TanHalf) + 1) * 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 dir = new Vector3((v.x * 2 - 1) * TanHalf * aspect, (v.y * 2 - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));

		internal bool Sees(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return v.z > nearClipPlane && v.z < farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
		}

		internal static void UpdateVisibility()
		{
			Camera[] cams = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
			foreach (Renderer r in Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().ToArray())
			{
				// A renderer counts as visible when the center of its bounds lies inside an
				// enabled camera's view, where Unity culls the whole bounding box and also counts
				// Scene view cameras.
				bool seen = r.enabled && cams.Any(c => c.Sees(r.bounds.center));
				if (seen == r.isVisible) continue;
				r.isVisible = seen;
				r.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Texture mainTexture;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name; renderQueue = source.renderQueue; mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
		public void SetColor(string property, Color c) => colors[property] = c;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool isVisible { get; internal set; }
		public Material sharedMaterial;
		Material own;
		public Material material
		{
			get
			{
				if (own == null || own != sharedMaterial)
				{
					own = new Material(sharedMaterial ?? new Material()) { name = (sharedMaterial?.name ?? "Default") + " (Instance)" };
					sharedMaterial = own;
				}
				return own;
			}
			set { sharedMaterial = own = value; }
		}
		/// <summary>
		/// The bounds are a unit box at the transform's position, scaled by its lossy scale, where
		/// Unity takes a renderer's bounds from its mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		public static Material skybox;
	}

	public class LightmapData
	{
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class TerrainData : Object
	{
		public int alphamapWidth = 1, alphamapHeight = 1, alphamapLayers = 1;
		float[,,] maps = new float[1, 1, 1];
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			var part = new float[height, width, alphamapLayers];
			for (int i = 0; i < height; i++)
				for (int j = 0; j < width; j++)
					for (int l = 0; l < alphamapLayers; l++) part[i, j, l] = maps[y + i, x + j, l];
			return part;
		}
		public void SetAlphamaps(int x, int y, float[,,] part)
		{
			int h = part.GetLength(0), w = part.GetLength(1), layers = part.GetLength(2);
			if (y + h > alphamapHeight || x + w > alphamapWidth || layers > alphamapLayers)
			{
				var grown = new float[System.Math.Max(alphamapHeight, y + h), System.Math.Max(alphamapWidth, x + w), System.Math.Max(alphamapLayers, layers)];
				for (int i = 0; i < alphamapHeight; i++)
					for (int j = 0; j < alphamapWidth; j++)
						for (int l = 0; l < alphamapLayers; l++) grown[i, j, l] = maps[i, j, l];
				maps = grown;
				alphamapHeight = grown.GetLength(0); alphamapWidth = grown.GetLength(1); alphamapLayers = grown.GetLength(2);
			}
			for (int i = 0; i < h; i++)
				for (int j = 0; j < w; j++)
					for (int l = 0; l < layers; l++) maps[y + i, x + j, l] = part[i, j, l];
		}
	}

	public class Terrain : Component
	{
		public TerrainData terrainData;
		public void Flush() { }
	}

	public struct WebCamDevice
	{
		public string name;
	}

	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices = new WebCamDevice[0];
		public string deviceName;
		public bool isPlaying { get; private set; }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			width = requestedWidth;
			height = requestedHeight;
		}
		public void Play() => isPlaying = devices.Any(d => d.name == deviceName);
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
