// Stand-in for the engine's Application, Screen, PlayerPrefs, Debug, WWW/WWWForm and TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Application {
		public static Action<string> OnOpenURL;
		public static Action OnQuit;
		static string data;
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Here the value can be set and is read from TRUCK_PLATFORM, falling back to
		/// WindowsPlayer, whereas Unity's Application.platform is read-only and reports the
		/// platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = Enum.TryParse(Environment.GetEnvironmentVariable("TRUCK_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.WindowsPlayer;
		public static string persistentDataPath {
			get { Directory.CreateDirectory(data ??= Environment.GetEnvironmentVariable("TRUCK_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "truckgame")); return data; }
			set { data = value; PlayerPrefs.Load(); }
		}
		// Only asks for the load; the frame loop does it at the end of the frame.
		public static void LoadLevel(int index) => EngineLoop.pendingLoad = index;
		/// <summary>
		/// OpenURL only raises OnOpenURL and Quit only raises OnQuit, whereas Unity opens the URL
		/// in the system browser and quits the player.
		/// </summary>
		public static void OpenURL(string url) => OnOpenURL?.Invoke(url);
		public static void Quit() => OnQuit?.Invoke();
	}

	public static class Screen {
		/// <summary>
		/// These are fixed at 1024 by 768, whereas Unity reports the actual screen or window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Debug {
		public static void Log(object message) => Console.Out.WriteLine(message);
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
		public static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e); EngineLoop.ExceptionCount++; }
		/// <summary>
		/// Draws nothing, whereas Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// One key a line in persistentDataPath/playerprefs.data: type (i, f, s), key and value, tab-separated and escaped.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static string File => Path.Combine(Application.persistentDataPath, "playerprefs.data");
		static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load() {
			prefs = new Dictionary<string, object>();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File)) {
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string k = Unescape(f[1]), v = Unescape(f[2]);
				prefs[k] = f[0] == "i" && int.TryParse(v, out int n) ? n : f[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : (object)v;
			}
		}
		static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" + Escape(p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString())));
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i == s.Length - 1) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		static T Get<T>(string key, T d) => Prefs.TryGetValue(key, out object v) && v is T t ? t : d;
		/// <summary>
		/// Writes the whole file on every Set, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the player quits.
		/// </summary>
		static void Set(string key, object v) { Prefs[key] = v; Save(); }

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	// A real request on a background task; TRUCK_SERVER (host:port) redirects every URL's path to that server.
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		volatile bool done;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone => done;

		public WWW(string url, WWWForm form) {
			string server = Environment.GetEnvironmentVariable("TRUCK_SERVER");
			string target = string.IsNullOrEmpty(server) ? url : "http://" + server + new Uri(url).PathAndQuery;
			Task.Run(async () => {
				try {
					HttpResponseMessage r = await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				} catch (Exception e) { error = e.Message; }
				done = true;
			});
		}
	}

	// No on-screen keyboard off mobile: active is false there, so the game reads Input.inputString.
	public class TouchScreenKeyboard {
		public string text { get; set; }
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard { text = text ?? "", active = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer };
	}
}
