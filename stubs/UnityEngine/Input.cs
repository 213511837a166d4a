// Stand-in for the engine's Input: the state the host sets, with Down/Up derived once a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Input {
		static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static Dictionary<string, (KeyCode, KeyCode)> axes = new Dictionary<string, (KeyCode, KeyCode)>();
		static string nextString = "";
		static Touch[] touchList = new Touch[0];

		public static void SetMousePosition(Vector3 p) => mousePosition = p;
		public static void SetMouseButton(int button, bool isHeld) => SetKey("mouse " + button, isHeld);
		public static void SetKey(KeyCode key, bool isHeld) => SetKey(Name(key), isHeld);
		public static void SetKey(string name, bool isHeld) { if (isHeld) held.Add(name.ToLowerInvariant()); else held.Remove(name.ToLowerInvariant()); }
		public static void SetInputString(string s) => nextString = s ?? "";
		public static void SetTouches(Touch[] t) => touchList = t ?? new Touch[0];
		public static void SetAxis(string axis, KeyCode negative, KeyCode positive) => axes[axis] = (negative, positive);

		internal static void NextFrame() {
			down = new HashSet<string>(held.Except(last));
			up = new HashSet<string>(last.Except(held));
			last = new HashSet<string>(held);
			inputString = nextString;
			nextString = "";
		}
		internal static void Reset() {
			held.Clear(); last.Clear(); down.Clear(); up.Clear();
			nextString = inputString = "";
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}

		// Engine key names: "a", "0", "escape", "left ctrl", "up", "mouse 0"...
		static string Name(KeyCode k) {
			string s = k.ToString();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s.StartsWith("Mouse")) return "mouse " + s.Substring(5);
			if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
			if (s.StartsWith("Left") || s.StartsWith("Right")) { int i = s[0] == 'L' ? 4 : 5; return s.Substring(0, i).ToLowerInvariant() + " " + s.Substring(i).ToLowerInvariant().Replace("control", "ctrl"); }
			return s.ToLowerInvariant();
		}

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static bool GetKey(KeyCode key) => held.Contains(Name(key));
		public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
		public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
		public static bool GetKeyUp(string name) => up.Contains(name.ToLowerInvariant());
		public static bool GetMouseButton(int button) => held.Contains("mouse " + button);
		public static bool GetMouseButtonDown(int button) => down.Contains("mouse " + button);
		public static bool GetMouseButtonUp(int button) => up.Contains("mouse " + button);
		/// <summary>
		/// Returns the raw -1, 0 or 1 from the two keys with no smoothing, and 0 for an axis that
		/// was never set. Unity's GetAxis eases keyboard axes over time and throws for an axis that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axes.TryGetValue(axis, out var a) ? (GetKey(a.Item2) ? 1 : 0) - (GetKey(a.Item1) ? 1 : 0) : 0;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
	}
}
