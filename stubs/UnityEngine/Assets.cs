// Stand-in for Unity's assets and their players (UnityEngine): Resources (files of a Resources
// folder beside the program), TextAsset, PlayerPrefs (kept in PlayerPrefs.json in the working
// folder), audio (a clip plays for its length) and Animation (states advance with game time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			// Only files ending in .xml, .txt or .png are found, tried in that order, whereas
			// Unity's Resources.Load finds any asset type in a Resources folder.
			foreach (string ext in new[] { ".xml", ".txt", ".png" })
			{
				string file = Path.Combine(folder, path + ext);
				if (!File.Exists(file)) continue;
				Object asset = LoadFile(file);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(folder, path);
			var found = Directory.Exists(dir)
				? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).Where(type.IsInstanceOfType)
				: new Object[0];
			return Engine.Typed(type, found);
		}
		static Object LoadFile(string file)
		{
			if (loaded.TryGetValue(file, out Object known) && known) return known;
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] bytes = File.ReadAllBytes(file);
			Object asset;
			if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
			{
				int w = bytes.Length >= 24 ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 1;
				int h = bytes.Length >= 24 ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 1;
				asset = new Texture2D(w, h) { name = name };
			}
			else asset = new TextAsset { name = name, bytes = bytes };
			return loaded[file] = asset;
		}
		/// <summary>
		/// Forgets every cached asset, even ones still referenced, so a later Load builds a new
		/// object. Unity keeps assets that are still in use and unloads the rest asynchronously,
		/// while this operation finishes at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			loaded.Clear();
			return new AsyncOperation { isDone = true, progress = 1 };
		}
	}

	public static class PlayerPrefs
	{
		public static string file = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json");
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values => values ??= File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
			: new Dictionary<string, JsonElement>();
		static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
		/// <summary>Forgets what is not saved, as a new process would.</summary>
		public static void Reload() => values = null;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		float playingUntil = -1;
		public AudioClip lastPlayed { get; private set; }
		public bool isPlaying => Time.time < playingUntil;

		bool CanPlay(AudioClip c)
		{
			if (!enabled || !gameObject.active) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
			return c;
		}
		public void Play()
		{
			if (!CanPlay(clip)) return;
			lastPlayed = clip;
			playingUntil = Time.time + clip.length;
		}
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (!CanPlay(c)) return;
			lastPlayed = c;
			playingUntil = Math.Max(playingUntil, Time.time + c.length);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => clip.length;
		public static implicit operator bool(AnimationState s) => s != null;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
		public bool isPlaying => states.Any(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public void AddClip(AnimationClip c, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clip = c, name = name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
			if (clip == null) clip = c;
		}

		public bool Play() => clip != null && Play(clip.name, PlayMode.StopSameLayer);
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states) if (s != state) s.enabled = false;
			if (!state.enabled) state.time = 0;
			state.enabled = true;
			return true;
		}
		/// <summary>
		/// Switches to the state at once with no blend, unlike Unity, where CrossFade fades over
		/// 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) => Play(name, PlayMode.StopSameLayer);
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }

		bool autoPlayed;
		/// <summary>
		/// Only advances the time of each state; unlike Unity, nothing is sampled onto the object's
		/// transforms or properties.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (!autoPlayed && playAutomatically && clip != null) Play();
			autoPlayed = true;
			foreach (AnimationState s in states.Where(s => s.enabled).ToArray())
			{
				s.time += Time.deltaTime;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time < s.length || mode == WrapMode.Loop || mode == WrapMode.PingPong) continue;
				if (mode == WrapMode.ClampForever) { s.time = s.length; continue; }
				s.enabled = false;
				s.time = 0;
			}
		}
	}
}
