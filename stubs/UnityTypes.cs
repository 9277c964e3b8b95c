// Stand-in for the Unity engine's plain types and services (UnityEngine): prefs in memory, input
// queued by the host, placeholder assets, and the device's native side answering what the host set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum SystemLanguage { Chinese, English }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Unity reports the device's language from a longer list; here a culture whose two-letter
		/// name is zh gives Chinese and any other gives English.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English; }
		}

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Engine.levelToLoad = name;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		/// <summary>
		/// Unity's Save writes the prefs to disk; here it does nothing and the prefs last only as
		/// long as the process.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host queues key presses and touches; each frame takes the next entry.
	public static class Input
	{
		internal static readonly Queue<(KeyCode?, Touch[])> frames = new Queue<(KeyCode?, Touch[])>();
		static KeyCode? key;
		static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode code) { return key == code; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Press(KeyCode code) { frames.Enqueue((code, new Touch[0])); }

		internal static void Tap(Vector2 position)
		{
			frames.Enqueue((null, new[] { new Touch { position = position, phase = TouchPhase.Began } }));
			frames.Enqueue((null, new[] { new Touch { position = position, phase = TouchPhase.Ended } }));
		}

		internal static void NextFrame()
		{
			if (frames.Count > 0) (key, touches) = frames.Dequeue();
			else { key = null; touches = new Touch[0]; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Unity reports the real display; here the screen is always 720 by 1280.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	// One world unit a pixel, the origin at the centre of the screen.
	public class Camera
	{
		public static Camera main { get; } = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z); }
	}

	public static class GUI
	{
		// Nothing is drawn, so nothing is pressed.
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Resources
	{
		// Missing art is a blank placeholder named by its path.
		public static Object Load(string path, Type systemTypeInstance) { return new Texture { name = path }; }
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	// No sound is played here; the source keeps its clip, volume and playing state.
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// In Unity isPlaying turns false when a clip that does not loop ends; here it stays true
		/// until Stop.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : ""; } }
	}

	// The device's native side: calls do nothing; CallStatic answers what the host set.
	public class AndroidJavaObject
	{
		internal static readonly Dictionary<string, object> answers = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Unity reads the Java field; here every field reads as the type's default.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return answers.TryGetValue(methodName, out var v) ? (T)v : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
