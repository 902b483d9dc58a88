// Stand-in for the Unity engine: value types (Vector2, Vector3, Color, Color32), Mathf, Random,
// Debug, Application, PlayerPrefs, Input/KeyCode, Time, WWW, assets (Sprite, Texture2D,
// AudioClip), AudioSource, ParticleSystem, Animator, Canvas, Camera and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 one { get { return new Vector2 (1, 1); } }
		public static Vector2 Scale (Vector2 a, Vector2 b) { return new Vector2 (a.x * b.x, a.y * b.y); }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;

		// Stores the components as given, as Unity does (callers that pass 0..255 get those values).
		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
	}

	public static class Mathf
	{
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int Max (int a, int b) { return a > b ? a : b; }

	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random ();
		/// <summary>
		/// The result lies in [min, max): NextDouble never reaches 1, so max is never returned,
		/// whereas Unity's float Range can return max itself.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }

		// Integer range: max exclusive, as in Unity (returns min when max <= min).
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
	}

	public static class Debug
	{
		static string Text (object message) { return message == null ? "Null" : message.ToString (); }
		/// <summary>
		/// Writes to standard output, with a "Warning: " or "Error: " prefix for the other two,
		/// rather than to Unity's console and log file.
		/// </summary>
		public static void Log (object message) { Console.Out.WriteLine (Text (message)); }
		public static void LogWarning (object message) { Console.Out.WriteLine ("Warning: " + Text (message)); }
		public static void LogError (object message) { Console.Out.WriteLine ("Error: " + Text (message)); }
	}

	// The player's build settings: the host sets version, identifier and dataPath.
	public static class Application
	{
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.company.game";
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory ();
		/// <summary>
		/// Only sets Engine.quitRequested for the host to act on; it does not stop the player the
		/// way Unity's Application.Quit does.
		/// </summary>
		public static void Quit () { Engine.quitRequested = true; }
	}

	// Persisted to one JSON file: env PLAYERPREFS_FILE, default PlayerPrefs.json in the working
	// directory; every change is written through.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string path;
		static readonly object gate = new object ();

		internal static void Reload ()
		{
			lock (gate)
				data = null;
		}

		static Dictionary<string, object> Data {
			get {
				if (data != null)
					return data;
				data = new Dictionary<string, object> ();
				path = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Directory.GetCurrentDirectory (), "PlayerPrefs.json");
				try {
					if (File.Exists (path)) {
						JsonData json = JsonMapper.ToObject (File.ReadAllText (path));
						foreach (string key in json.Keys) {
							JsonData v = json [key];
							// Only int and string values survive loading; any other JSON value is
							// dropped, and Unity's float preferences have no counterpart here.
							if (v.IsInt)
								data [key] = (int)v;
							else if (v.IsString)
								data [key] = (string)v;
						}
					}
				} catch (Exception e) {
					Debug.LogWarning ("PlayerPrefs: cannot read " + path + ": " + e.Message);
				}
				return data;
			}
		}

		static void Write ()
		{
			StringBuilder sb = new StringBuilder ();
			JsonWriter w = new JsonWriter (sb) { PrettyPrint = true };
			w.WriteObjectStart ();
			foreach (var kv in data) {
				w.WritePropertyName (kv.Key);
				if (kv.Value is int i)
					w.Write (i);
				else
					w.Write ((string)kv.Value);
			}
			w.WriteObjectEnd ();
			try {
				File.WriteAllText (path, sb.ToString ());
			} catch (Exception e) {
				Debug.LogWarning ("PlayerPrefs: cannot write " + path + ": " + e.Message);
			}
		}

		static void Set (string key, object value)
		{
			lock (gate) {
				Data [key] = value;
				// Rewrites the whole file on every set, where Unity keeps changes in memory until
				// PlayerPrefs.Save or application quit.
				Write ();
			}
		}

		static T Get<T> (string key, T fallback)
		{
			lock (gate)
				return Data.TryGetValue (key, out object v) && v is T t ? t : fallback;
		}

		public static bool HasKey (string key) { lock (gate) return Data.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value ?? ""); }

		public static void DeleteKey (string key)
		{
			lock (gate)
				if (Data.Remove (key))
					Write ();
		}

		public static void DeleteAll ()
		{
			lock (gate) {
				Data.Clear ();
				Write ();
			}
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	// Keyboard state: the player holds keys down for exactly one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		internal static void Press (IEnumerable<KeyCode> keys)
		{
			down.Clear ();
			down.UnionWith (keys);
		}

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		/// <summary>
		/// Same test as GetKeyDown, so a key reads as held for just its one frame, unlike Unity,
		/// where GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey (KeyCode key) { return down.Contains (key); }
		/// <summary>
		/// An unknown key name gives false here, whereas Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKeyDown (string name) { return ParseKey (name, out KeyCode k) && down.Contains (k); }

		// Unity's key names ("a", "1", "enter" = keypad enter, "return", "up", ...) or KeyCode names.
		internal static bool ParseKey (string name, out KeyCode key)
		{
			string n = name.Trim ();
			switch (n.ToLowerInvariant ()) {
			case "enter": key = KeyCode.KeypadEnter; return true;
			case "up": key = KeyCode.UpArrow; return true;
			case "down": key = KeyCode.DownArrow; return true;
			case "left": key = KeyCode.LeftArrow; return true;
			case "right": key = KeyCode.RightArrow; return true;
			}
			if (n.Length == 1 && char.IsDigit (n [0])) {
				key = KeyCode.Alpha0 + (n [0] - '0');
				return true;
			}
			return Enum.TryParse (n, true, out key) && Enum.IsDefined (typeof(KeyCode), key) && !char.IsDigit (n [0]);
		}
	}

	// Real time, sampled at the start of each frame.
	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew ();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void ResetState ()
		{
			clock = Stopwatch.StartNew ();
			time = deltaTime = 0f;
			frameCount = 0;
		}

		internal static void Advance ()
		{
			float now = (float)clock.Elapsed.TotalSeconds;
			deltaTime = frameCount == 0 ? 0f : now - time;
			time = now;
			frameCount++;
		}
	}

	// A real HTTP GET on a background task; a refused connection leaves a non-empty error.
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds (30) };
		volatile bool done;
		byte[] data;
		string err;

		public WWW (string url)
		{
			this.url = url;
			Task.Run (async () => {
				try {
					using (HttpResponseMessage resp = await http.GetAsync (url)) {
						data = await resp.Content.ReadAsByteArrayAsync ();
						if (!resp.IsSuccessStatusCode)
							err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				} catch (Exception e) {
					string m = e.InnerException != null ? e.InnerException.Message : e.Message;
					err = string.IsNullOrEmpty (m) ? "Cannot connect to destination host" : m;
				} finally {
					done = true;
				}
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString (data) : ""; } }
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class AudioClip : Object { }

	// Plays nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public void Play () { }
		public void Stop () { }
		public void PlayOneShot (AudioClip clip) { }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Emits nothing.
		/// </summary>
		public void Play () { }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Does nothing; the Animator never changes state.
		/// </summary>
		public void CrossFade (string stateName, float transitionDuration) { }
	}

	public class Canvas : Behaviour { }

	public class Camera : Behaviour { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute () { }
		public SpaceAttribute (float height) { }
	}
}
