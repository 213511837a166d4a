// The host's commands: clicks, keys, text, time, pushes, hits, triggers and views of the game's state; each returns what was printed.
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Commands {
	public static bool Quitting, Pace = true;
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double next;
	public const string Usage = "commands: click NAME | drag NAME DX DY [FRAMES] | touch NAME [FRAMES] | key KEY [FRAMES] | type TEXT | wait SECONDS | push NAME VX VY VZ | hit NAME OTHER SPEED | enter NAME OTHER | show NAME | labels | prefs | quit";

	// Starts the engine stand-in afresh at that scene.
	public static string Begin(int scene) {
		return Capture(() => {
			EngineLoop.Reset();
			Quitting = false;
			EngineLoop.SceneBuilder = Scenes.Build;
			Application.OnOpenURL = u => Console.WriteLine("[url] " + u);
			Application.OnQuit = () => { Console.WriteLine("[quit]"); Quitting = true; };
			Input.SetAxis("Horizontal", KeyCode.LeftArrow, KeyCode.RightArrow);
			Input.SetAxis("Vertical", KeyCode.DownArrow, KeyCode.UpArrow);
			Input.SetAxis("Up", KeyCode.PageDown, KeyCode.PageUp);
			EngineLoop.LoadScene(scene);
		});
	}

	public static string Run(string line) {
		return Capture(() => Do(line.Trim()));
	}

	static string Capture(Action a) {
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { a(); } catch (Exception e) { w.WriteLine(e is IndexOutOfRangeException || e is FormatException ? Usage : "host: " + e.Message); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	static void Do(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0]) {
			case "click": Click(rest); break;
			case "drag":
				int k = w.Length > 4 && float.TryParse(w[w.Length - 3], out _) ? 3 : 2;
				Drag(string.Join(" ", w, 1, w.Length - 1 - k), F(w[w.Length - k]), F(w[w.Length - k + 1]), k == 3 ? int.Parse(w[w.Length - 1]) : 10);
				break;
			case "key":
			case "touch":
				if (w.Length < 2) goto default;
				bool counted = w.Length > 2 && int.TryParse(w[w.Length - 1], out _);
				string name = counted ? string.Join(" ", w, 1, w.Length - 2) : rest;
				int n = counted ? int.Parse(w[w.Length - 1]) : 1;
				if (w[0] == "key") Key(name, n); else Finger(name, n);
				break;
			case "type": Input.SetInputString(rest.Replace("\\b", "\b").Replace("\\n", "\n")); Step(1); break;
			case "wait": Step((int)Math.Ceiling(F(w[1]) * 60 - 1e-3)); break;
			case "push": Push(Live(w[1]), new Vector3(F(w[2]), F(w[3]), F(w[4]))); break;
			case "hit": Hit(Live(w[1]), Live(w[2]), F(w[3])); break;
			case "enter": Live(w[1]).SendMessage("OnTriggerEnter", Live(w[2]).GetComponentInChildren<Collider>(), SendMessageOptions.DontRequireReceiver); Step(1); break;
			case "show": Show(rest); break;
			case "labels": foreach (UILabel l in Object.FindObjectsOfType<UILabel>()) if (l.text != "") Console.WriteLine(l.name + "=" + l.text.Replace("\n", "\\n")); break;
			case "prefs": Prefs(); break;
			case "quit": Quitting = true; break;
			default: Console.WriteLine(Usage); break;
		}
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// Runs frames, each 1/60 s of real time unless Pace is off (replies from the server take real time); bodies keep their velocity and spin (no gravity or contacts), so a pushed body moves until pushed again. A body carrying other bodies (the truck on its wheels) stands on them and does not turn.
	static void Step(int frames) {
		for (int i = 0; i < frames && !Quitting; i++) {
			if (Pace) {
				double now = clock.Elapsed.TotalSeconds;
				if (next > now) Thread.Sleep(TimeSpan.FromSeconds(next - now));
				next = Math.Max(now, next) + 1 / 60.0;
			}
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) {
				if (r.isKinematic) continue;
				r.transform.position += r.velocity * Time.deltaTime;
				if (r.angularVelocity != Vector3.zero && r.GetComponentsInChildren<Rigidbody>().Length == 1) r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg, r.angularVelocity) * r.transform.rotation;
			}
			EngineLoop.Frame();
		}
	}

	// An active object by name, or the one holding a collider under an active label with that text.
	static GameObject Find(string name) {
		GameObject g = GameObject.Find(name);
		if (g) return g;
		foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
			if (l.text == name) for (Transform t = l.transform; t != null; t = t.parent) if (t.GetComponent<Collider>() != null) return t.gameObject;
		return null;
	}

	static GameObject Live(string name) {
		GameObject g = Find(name);
		if (!g) throw new ArgumentException("no active object " + name);
		return g;
	}

	// The screen point over the object, through the first camera that has it on screen and hits it first with its ray; null if no camera shows it.
	static Vector3? Aim(string verb, string name, out Func<Vector3> aim) {
		GameObject g = Live(name);
		BoxCollider box = g.GetComponent<BoxCollider>();
		Vector3 p = Vector3.zero, at = Vector3.zero;
		aim = () => !g ? p : box ? g.transform.TransformPoint(box.center) : g.transform.position;
		p = aim();
		string note = null;
		foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
			Vector3 s = c.WorldToScreenPoint(p);
			if (!c.enabled || s.z <= 0 || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
			bool ok = Physics.Raycast(c.ScreenPointToRay(s), out RaycastHit hit) && hit.collider.gameObject == g;
			if (note == null || ok) { at = s; note = ok ? "" : " (the ray hits " + (hit.collider ? hit.collider.name : "nothing") + ")"; }
			if (ok) break;
		}
		if (note == null) { Console.WriteLine(name + " is on no camera's screen"); return null; }
		if (note != "") Console.WriteLine(verb + " " + name + note);
		return at;
	}

	// Presses and releases the mouse over the object.
	static void Click(string name) {
		if (!(Aim("click", name, out Func<Vector3> aim) is Vector3 at)) return;
		Vector3 p = aim();
		Input.SetMousePosition(at);
		Input.SetMouseButton(0, true);
		Step(1);
		if (aim() != p) Console.WriteLine(name + " moved during the click; wait for it to settle");
		Input.SetMouseButton(0, false);
		Step(5);
	}

	// Presses the mouse over the object, moves it by (dx, dy) screen pixels evenly over the frames, and releases.
	static void Drag(string name, float dx, float dy, int frames) {
		if (!(Aim("drag", name, out _) is Vector3 at)) return;
		Input.SetMousePosition(at);
		Input.SetMouseButton(0, true);
		Step(1);
		for (int i = 1; i <= frames; i++) {
			Input.SetMousePosition(at + new Vector3(dx * i / frames, dy * i / frames, 0));
			Step(1);
		}
		Input.SetMouseButton(0, false);
		Step(5);
	}

	// Holds one finger still on the object: Began for a frame, Stationary for the rest, then Ended.
	static void Finger(string name, int frames) {
		if (!(Aim("touch", name, out _) is Vector3 at)) return;
		Touch t = new Touch { position = at, phase = TouchPhase.Began };
		for (int i = 0; i <= frames; i++) {
			if (i == frames) t.phase = TouchPhase.Ended; else if (i > 0) t.phase = TouchPhase.Stationary;
			Input.SetTouches(new[] { t });
			Step(1);
		}
		Input.SetTouches(null);
		Step(5);
	}

	static void Key(string key, int frames) {
		bool code = Enum.TryParse(key, true, out KeyCode k) && !char.IsDigit(key[0]);
		if (code) Input.SetKey(k, true); else Input.SetKey(key, true);
		Step(frames);
		if (code) Input.SetKey(k, false); else Input.SetKey(key, false);
		Step(1);
	}

	static Rigidbody Body(GameObject g) {
		for (Transform t = g.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
		throw new ArgumentException(g.name + " has no rigidbody");
	}

	// Sets a body's velocity; a zero velocity also stops its spin.
	static void Push(GameObject g, Vector3 v) {
		Rigidbody r = Body(g);
		r.velocity = v;
		if (v == Vector3.zero) r.angularVelocity = Vector3.zero;
		Step(1);
	}

	// OnCollisionEnter on the object from the other one, at the given closing speed, touching at the object's position.
	static void Hit(GameObject g, GameObject other, float speed) {
		Vector3 d = g.transform.position - other.transform.position;
		if (d == Vector3.zero) d = Vector3.forward;
		Collision c = new Collision(other, d.normalized * speed, new ContactPoint(g.transform.position, -d.normalized));
		g.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
		g.SendMessage("OnCollisionStay", c, SendMessageOptions.DontRequireReceiver);
		Step(1);
	}

	static void Show(string name) {
		GameObject g = Scenes.FindAny(name);
		if (!g) { Console.WriteLine("no object " + name); return; }
		Vector3 p = g.transform.position, r = g.transform.eulerAngles;
		string s = name + (g.activeInHierarchy ? " active" : g.activeSelf ? " inactive (parent off)" : " inactive") + string.Format(" at ({0:0.##}, {1:0.##}, {2:0.##}) turned ({3:0.#}, {4:0.#}, {5:0.#})", p.x, p.y, p.z, r.x, r.y, r.z);
		if (g.GetComponent<UILabel>()) s += " text \"" + g.GetComponent<UILabel>().text + "\"";
		if (g.GetComponent<Rigidbody>()) s += " velocity " + g.GetComponent<Rigidbody>().velocity.magnitude.ToString("0.##") + " spin " + g.GetComponent<Rigidbody>().angularVelocity.magnitude.ToString("0.##");
		Console.WriteLine(s);
	}

	static void Prefs() {
		string f = Path.Combine(Application.persistentDataPath, "playerprefs.data");
		if (!File.Exists(f)) return;
		foreach (string[] l in File.ReadAllLines(f).Select(x => x.Split('\t')).OrderBy(x => x[1]))
			Console.WriteLine(l[1] + " " + (l[2].Length > 60 ? l[2].Substring(0, 40) + "... (" + l[2].Length + " characters)" : l[2]));
	}
}
