// Stands in for the iTween tweening library: Hash and the tweens the scripts start, with linear easing.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	string kind;
	bool add, local, realTime, started;
	Hashtable args;
	float time, delay, t, lastReal;
	int loop;
	Vector3 from, to;
	Quaternion fromQ;

	public static Hashtable Hash (params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is dropped silently; iTween's Hash logs an error and returns
		// null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void RotateAdd (GameObject target, Hashtable args) { Launch(target, args, "rotate").add = true; }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void FadeTo (GameObject target, Hashtable args) { Launch(target, args, "fade"); }

	static iTween Launch (GameObject go, Hashtable h, string kind) {
		foreach (iTween old in go.GetComponents<iTween>()) {
			if (old.kind == kind) { old.enabled = false; Destroy(old); }
		}
		iTween it = go.AddComponent<iTween>();
		it.kind = kind;
		it.args = h;
		it.time = h.Contains("time") ? F(h["time"]) : 1f;
		it.delay = h.Contains("delay") ? F(h["delay"]) : 0f;
		it.local = h.Contains("islocal") && Convert.ToBoolean(h["islocal"]);
		it.realTime = h.Contains("ignoretimescale") && Convert.ToBoolean(h["ignoretimescale"]);
		string lt = h.Contains("looptype") ? h["looptype"].ToString().ToLower() : "none";
		it.loop = lt == "loop" ? 1 : lt == "pingpong" ? 2 : 0;
		it.lastReal = Time.realtimeSinceStartup;
		return it;
	}

	static float F (object o) { return Convert.ToSingle(o); }

	Vector3 Get (string key, Vector3 v) {
		if (args.Contains(key)) v = (Vector3)args[key];
		if (args.Contains("x")) v.x = F(args["x"]);
		if (args.Contains("y")) v.y = F(args["y"]);
		if (args.Contains("z")) v.z = F(args["z"]);
		return v;
	}

	void Begin () {
		Transform tr = transform;
		if (kind == "move") { from = local ? tr.localPosition : tr.position; to = Get("position", from); }
		else if (kind == "scale") { from = tr.localScale; to = Get("scale", from); }
		else if (add) { fromQ = tr.localRotation; to = Get("amount", Vector3.zero); }
		else if (kind == "rotate") { from = local ? tr.localEulerAngles : tr.eulerAngles; to = Get("rotation", from); }
		else {
			from.x = 1f;
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) if (r.sharedMaterial != null) { from.x = r.material.color.a; break; }
			to.x = args.Contains("alpha") ? F(args["alpha"]) : 0f;
		}
	}

	void Apply (float f) {
		Transform tr = transform;
		if (kind == "move") {
			Vector3 v = Vector3.Lerp(from, to, f);
			if (local) tr.localPosition = v; else tr.position = v;
		} else if (kind == "scale") tr.localScale = Vector3.Lerp(from, to, f);
		else if (add) tr.localRotation = fromQ * Quaternion.Euler(to * f);
		else if (kind == "rotate") {
			Vector3 e = new Vector3(Mathf.LerpAngle(from.x, to.x, f), Mathf.LerpAngle(from.y, to.y, f), Mathf.LerpAngle(from.z, to.z, f));
			if (local) tr.localEulerAngles = e; else tr.eulerAngles = e;
		} else {
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
				if (r.sharedMaterial == null) continue;
				Color c = r.material.color;
				c.a = Mathf.Lerp(from.x, to.x, f);
				r.material.color = c;
			}
		}
	}

	void Update () {
		float dt = realTime ? Time.realtimeSinceStartup - lastReal : Time.deltaTime;
		lastReal = Time.realtimeSinceStartup;
		if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
		if (!started) { started = true; Begin(); }
		t += dt;
		float p = time > 0 ? t / time : 1f;
		if (loop == 0) {
			Apply(Mathf.Min(p, 1f));
			if (p < 1f) return;
			enabled = false;
			Destroy(this);
			if (args.Contains("oncomplete")) {
				GameObject g = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				// Sent with the default RequireReceiver, so a missing handler logs an error, and
				// oncompleteparams is never passed; iTween sends with DontRequireReceiver and
				// passes the params value.
				g.SendMessage((string)args["oncomplete"]);
			}
		} else if (loop == 1) Apply(p - Mathf.Floor(p));
		else Apply(1f - Mathf.Abs(Mathf.Repeat(p, 2f) - 1f));
	}
}
