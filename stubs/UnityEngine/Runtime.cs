// Stand-in for the rest of the Unity engine that the game's scripts call: time, input, the camera,
// the application, PlayerPrefs (kept in the PLAYERPREFS_FILE file), WWW (sent through WWW_PROXY),
// audio that keeps time, the renderers and texts that hold what they are given, and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public enum KeyCode { A, P, S, W }
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }
	public enum TextAlignment { Left, Center, Right }

	public static class Time {
		/// <summary>
		/// Every frame counts as exactly 1/60 s, so time is frameCount/60 and runs the same on any
		/// machine, unlike Unity's measured frame time; timeScale is fixed at 1 with no setter, and
		/// only realtimeSinceStartup follows the wall clock.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float timeScale => 1f;
		public static float time => Engine.frameCount * deltaTime;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public static class Input {
		static bool held, down;
		static KeyCode? key;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetKeyDown(KeyCode k) => key == k;

		/// <summary>The finger goes down at (or moves to) a point in screen pixels.</summary>
		public static void Touch(Vector3 screen) { down |= !held; held = true; mousePosition = screen; }
		public static void Release() => held = false;
		public static void Press(KeyCode k) => key = k;
		internal static void EndFrame() { down = false; key = null; }
		internal static void Clear() { held = down = false; key = null; }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void Break() => Log("Debug.Break");
		internal static void LogException(Exception e) => Log("Exception: " + e);
	}

	public static class Application {
		public static int targetFrameRate = 60;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isShowingSplashScreen => false;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		/// <summary>
		/// OpenURL and CaptureScreenshot only write a log line, where Unity opens the page or saves
		/// an image.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void CaptureScreenshot(string file, int superSize) => Debug.Log("CaptureScreenshot: " + file + " x" + superSize);
	}

	public static class SystemInfo {
		public static string deviceModel => Environment.MachineName;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, string> keys = new Dictionary<string, string>();
		static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

		internal static void Load() {
			keys.Clear();
			if (File == null || !System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File)) {
				int eq = line.IndexOf('=');
				if (eq > 0) keys[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}
		static void Save() {
			if (File != null) System.IO.File.WriteAllLines(File, keys.Select(k => k.Key + "=" + k.Value));
		}
		static PlayerPrefs() => Load();

		public static bool HasKey(string key) => keys.ContainsKey(key);
		public static int GetInt(string key) => keys.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static string GetString(string key) => keys.TryGetValue(key, out string v) ? v : "";
		public static void SetInt(string key, int value) { keys[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { keys[key] = value; Save(); }
		public static void DeleteKey(string key) { keys.Remove(key); Save(); }
		public static void DeleteAll() { keys.Clear(); Save(); }
	}

	public class Camera : Behaviour {
		internal const float Width = 1080f, Height = 1920f;
		public float orthographicSize = 5f;
		public float aspect => Width / Height;
		/// <summary>
		/// Looks the camera up by the name Main Camera, while Unity's Camera.main looks for the
		/// MainCamera tag.
		/// </summary>
		public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
		/// <summary>
		/// Maps over a fixed 1080x1920 screen and ignores the camera's rotation, which Unity's
		/// conversion takes into account; e.g. pixel (540, 960) maps to the camera's own x and y.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
			(p.x / Width * 2f - 1f) * orthographicSize * aspect, (p.y / Height * 2f - 1f) * orthographicSize, p.z);
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 d = w - transform.position;
			return new Vector3((d.x / (orthographicSize * aspect) + 1f) * Width / 2f, (d.y / orthographicSize + 1f) * Height / 2f);
		}
	}

	public class Sprite : Object { }

	public class Material : Object {
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string property, Color color) => colors[property] = color;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text;
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class AudioClip : Object {
		internal const int frequency = 44100;
		public float length { get; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		/// <summary>
		/// Uses 44100 samples per second for every clip, where Unity uses each clip's own
		/// frequency.
		/// </summary>
		public int timeSamples { get => (int)(time * AudioClip.frequency); set => time = (float)value / AudioClip.frequency; }
		float delay = -1f;

		public void Play() { time = 0f; delay = -1f; isPlaying = clip != null; }
		public void PlayDelayed(float seconds) { isPlaying = false; delay = seconds; }

		internal void Advance(float dt) {
			if (delay >= 0f && (delay -= dt) < 0f) Play();
			if (!isPlaying) return;
			time += dt * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length;
			else { time = 0f; isPlaying = false; }
		}
	}

	public class Texture2D : Object {
		readonly Color[] pixels;
		public int width { get; }
		public int height { get; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = Enumerable.Repeat(Color.black, width * height).ToArray(); }
		/// <summary>
		/// An out-of-range x or y is used straight as an array index here, where Unity clamps or
		/// repeats it by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>A GET sent in the background, through the HTTP proxy that WWW_PROXY names.</summary>
	public class WWW {
		static HttpClient client;
		static string clientProxy;
		internal static int inFlight;
		readonly Task<(string text, string error)> answer;

		public WWW(string url) {
			Interlocked.Increment(ref inFlight);
			answer = Fetch(Client(), url);
		}

		static HttpClient Client() {
			string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
			if (client == null || proxy != clientProxy) {
				var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
				client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
				clientProxy = proxy;
			}
			return client;
		}

		static async Task<(string, string)> Fetch(HttpClient http, string url) {
			try {
				using HttpResponseMessage r = await http.GetAsync(url);
				string body = await r.Content.ReadAsStringAsync();
				return (body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
			}
			catch (Exception e) { return ("", e.Message); }
			finally { Interlocked.Decrement(ref inFlight); }
		}

		public bool isDone => answer.IsCompleted;
		public string error => isDone ? answer.Result.error : null;
		public string text => isDone ? answer.Result.text : "";
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active?.localUser ?? NoPlatform.user;
		public static void ReportProgress(string id, double progress, Action<bool> callback) {
			if (Active == null) callback(false);
			else Active.ReportProgress(id, progress, callback);
		}
		public static void ShowAchievementsUI() => Active?.ShowAchievementsUI();

		class NoPlatform : ILocalUser {
			internal static readonly NoPlatform user = new NoPlatform();
			public void Authenticate(Action<bool> callback) => callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
