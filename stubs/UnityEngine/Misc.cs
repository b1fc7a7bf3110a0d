// Stand-in for the Unity engine: Time, Debug, PlayerPrefs, Application, audio, animation, particles, colliders, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static int frameCount;

		public static float deltaTime { get; internal set; }

		public static float time { get { return (float)timeValue; } }

		public static float timeScale { get; set; } = 1f;
	}

	// The log goes to standard error, as a player's log goes to its log file, apart from the screen.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogWarning(object message) { Console.Error.WriteLine(message); }

		public static void LogError(object message) { Console.Error.WriteLine(message); }

		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }

		/// <summary>
		/// Unity pauses the editor here; in this stub it does nothing.
		/// </summary>
		public static void Break() { }
	}

	// Kept in memory; when FilePath is set, loaded from and saved to that file (JSON).
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static string filePath;

		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				store = value != null && File.Exists(value) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(value)) : new Store();
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return store.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			store.strings.Remove(key);
			store.ints[key] = value;
			// This stub writes the file on every set, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return store.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			store.ints.Remove(key);
			store.strings[key] = value;
			Save();
		}

		static void Save()
		{
			if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(store));
		}

		internal static void Clear()
		{
			filePath = null;
			store = new Store();
		}
	}

	public static class Application
	{
		/// <summary>
		/// This stub only prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here, unlike Unity, which reports the real screen height.
		/// </summary>
		public static int height { get { return 960; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		internal bool isPlaying;

		public bool Play() { isPlaying = true; return true; }

		/// <summary>
		/// The name is ignored and true is always returned, whereas Unity returns false when no
		/// clip has that name.
		/// </summary>
		public bool Play(string animation) { isPlaying = true; return true; }

		public void Stop() { isPlaying = false; }
	}

	public sealed class ParticleSystem : Component
	{
		internal bool isPlaying;
		internal float simulatedTime;

		public float duration { get { return 1f; } }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Simulate(float t) { Simulate(t, true, true); }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			simulatedTime = restart ? t : simulatedTime + t;
			isPlaying = false;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
	}

	public class Collider2D : Behaviour
	{
		// A box collider's size and offset, in the object's own units (the inspector's values).
		internal Vector2 size = new Vector2(1f, 1f);
		internal Vector2 offset;
	}

	public class Collision2D
	{
		internal Collider2D collider;
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		internal bool sleeping;

		public void Sleep() { sleeping = true; }

		public void WakeUp() { sleeping = false; }
	}

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
