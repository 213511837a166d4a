// Stand-in for the engine's frame loop and clock: EngineLoop (the host's entry), Time, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		public static Action<int> SceneBuilder;
		public static int ExceptionCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object o, double due)> destroys = new List<(Object, double)>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool loading;
		internal static int pendingLoad = -1;
		static double fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Inv { public MonoBehaviour b; public string m; public double due; }

		public static void LoadScene(int index) {
			pendingLoad = -1;
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep) DestroyNow(g);
			Application.loadedLevel = index;
			Time.level = 0;
			loading = true;
			try { SceneBuilder?.Invoke(index); } finally { loading = false; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Refresh(g);
		}

		public static void Frame() {
			Input.NextFrame();
			// Each frame counts as exactly 1/60 of a second scaled by timeScale, not the measured
			// frame time Unity uses, so Time.deltaTime is always timeScale/60 outside FixedUpdate.
			double dt = Time.timeScale / 60.0;
			// Real time also moves a fixed 1/60 per frame, unaffected by timeScale. Unity's
			// realtimeSinceStartup follows the wall clock instead.
			Time.frameCount++; Time.t += dt; Time.level += dt; Time.real += 1 / 60.0;
			foreach (MonoBehaviour b in Live(false)) if (!b.started && b.live) { b.started = true; Send(b, "Start"); }
			for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime) {
				Time.inFixed = true;
				try { foreach (MonoBehaviour b in Live(true)) if (b.live) Send(b, "FixedUpdate"); } finally { Time.inFixed = false; }
			}
			foreach (MonoBehaviour b in Live(true)) if (b.live) Send(b, "Update");
			foreach (Inv i in invokes.Where(i => i.due <= Time.t + 1e-6).OrderBy(i => i.due).ToList())
				if (invokes.Remove(i) && i.b && !Send(i.b, i.m)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.frame < Time.frameCount && c.owner && c.owner.gameObject.live && (c.ready == null || c.ready())) c.Step();
			coroutines.RemoveAll(c => c.done || !c.owner || !c.owner.gameObject.live);
			foreach (MonoBehaviour b in Live(true)) if (b.live) Send(b, "LateUpdate");
			// Each enabled camera renders: its object's behaviours hear OnPreRender and OnPostRender.
			foreach (string m in new[] { "OnPreRender", "OnPostRender" })
				foreach (MonoBehaviour b in Live(true)) if (b.live && b.GetComponent<Camera>() is Camera c && c.enabled) Send(b, m);
			for (int k; (k = destroys.FindIndex(d => d.due <= Time.t + 1e-6)) >= 0;) { Object o = destroys[k].o; destroys.RemoveAt(k); DestroyNow(o); }
			if (pendingLoad >= 0) LoadScene(pendingLoad);
		}

		public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Frame(); }

		public static GameObject Prefab(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.prefab = true; objects.Remove(t.gameObject); }
			Refresh(go);
			return go;
		}

		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear();
			pendingLoad = -1; fixedTime = 0; ExceptionCount = 0; Application.loadedLevel = 0;
			Time.t = Time.real = Time.level = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.Reset();
		}

		static List<MonoBehaviour> Live(bool started) {
			var r = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray()) if (g.live) foreach (Component c in g.components) if (c is MonoBehaviour b && b.live && (b.started || !started)) r.Add(b);
			return r;
		}

		internal static void Refresh(GameObject g) {
			if (loading) return;
			foreach (Component c in g.components.ToArray()) (c as Behaviour)?.Refresh();
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				g.transform.p?.children.Remove(g.transform);
				objects.Remove(g);
				g.transform.destroyed = true;
			} else if (o is Component c) {
				if (c is Transform) return;
				if (c is MonoBehaviour b) {
					if (b.live) { b.live = false; Send(b, "OnDisable"); }
					if (b.awoken) Send(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Finds a message by name through the class hierarchy, private ones included.
		internal static MethodInfo Method(Type t, string name) {
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; m == null && b != typeof(MonoBehaviour) && b != null; b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		internal static bool Send(MonoBehaviour b, string name, object arg = null) {
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			try {
				if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e) b.StartCoroutine(e);
			} catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
			return true;
		}
	}

	public static class Time {
		internal static double t, real, level;
		internal static bool inFixed;
		static float scale = 1;
		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		public static float deltaTime => inFixed ? fixedDeltaTime : scale / 60f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time => (float)t;
		public static float realtimeSinceStartup => (float)real;
		public static float timeSinceLevelLoad => (float)level;
		internal static int frameCount;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal Func<bool> ready;

		// Runs the routine to its next yield and decides when it may go on.
		internal void Step() {
			frame = Time.frameCount;
			try {
				if (!routine.MoveNext()) { done = true; return; }
			} catch (Exception e) { Debug.LogException(e); done = true; return; }
			object y = routine.Current;
			if (y is WaitForSeconds w) { double until = Time.t + w.seconds; ready = () => Time.t >= until - 1e-6; }
			else if (y is WWW www) ready = () => www.isDone;
			else if (y is IEnumerator e) { Coroutine c = owner.StartCoroutine(e); ready = () => c.done; }
			else if (y is Coroutine c) ready = () => c.done;
			else ready = null;
		}
	}
}
