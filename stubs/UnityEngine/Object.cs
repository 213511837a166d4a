// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t) { if (o) EngineLoop.destroys.Add((o, Time.t + t)); }
		/// <summary>
		/// Marks the root of the object's hierarchy to be kept even when given a child; Unity acts
		/// only on root objects and logs a warning for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { GameObject g = o as GameObject ?? (o as Component)?.gameObject; if (g) g.transform.root.gameObject.keep = true; }

		// Live objects only: no prefabs, nothing inactive.
		public static Object[] FindObjectsOfType(Type type) => EngineLoop.objects.Where(g => g.live).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		static Object Clone(Object o, Vector3? pos, Quaternion? rot) {
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null) { Object c = (Object)o.MemberwiseClone(); c.name = o.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = rot ?? src.transform.rotation;
			EngineLoop.Refresh(copy);
			return (Object)map[o];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
			Transform t = g.transform, st = s.transform;
			map[s] = g; map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.p = parent; parent.children.Add(t); }
			foreach (Component c in s.components) if (!(c is Transform)) { Component n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (Transform ch in st.children) CopyTree(ch.gameObject, t, map);
			return g;
		}

		/// <summary>
		/// Copies every instance field, private and non-serialized ones too, where Unity's
		/// Instantiate carries over only serialized fields and leaves the rest at their initial
		/// values.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).on = b.on;
		}

		static object Remap(object v, Dictionary<object, object> map) {
			if (v is Object) return map.TryGetValue(v, out object n) ? n : v;
			if (v is Array a && a.Rank == 1) { a = (Array)a.Clone(); for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object) a.SetValue(Remap(a.GetValue(i), map), i); return a; }
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Remap(x, map));
				return r;
			}
			// Only Objects, one-dimensional arrays and List<> get new instances; any other
			// reference, such as a serializable class held in a field, stays shared between
			// original and copy, while Unity gives the copy its own.
			return v;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool self = true, prefab, keep;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; transform = new Transform(); Attach(transform); EngineLoop.objects.Add(this); }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		public bool activeSelf => self;
		internal bool chain => self && (transform.p == null || transform.p.gameObject.chain);
		public bool activeInHierarchy => chain && !prefab;
		internal bool live => activeInHierarchy && !destroyed;
		public void SetActive(bool v) { if (self == v) return; self = v; EngineLoop.Refresh(this); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			(c as Behaviour)?.Refresh();
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var r = new List<T>();
			void Walk(GameObject g) {
				if (!includeInactive && !g.chain) return;
				r.AddRange(g.components.OfType<T>());
				foreach (Transform c in g.transform.children) Walk(c.gameObject);
			}
			Walk(this);
			return r.ToArray();
		}

		public void SendMessage(string m) => SendMessage(m, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string m, object v) => SendMessage(m, v, SendMessageOptions.RequireReceiver);
		public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
		public void SendMessage(string m, object v, SendMessageOptions o) {
			if (!live) return;
			bool found = false;
			// Only enabled MonoBehaviours receive the message here; Unity also calls it on
			// disabled ones.
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour b && b.enabled) found |= EngineLoop.Send(b, m, v);
			if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		public static GameObject Find(string path) {
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in EngineLoop.objects) {
				if (!g.live) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.p; i--; }
				if (i < 0 && (!path.StartsWith("/") || t == null)) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// An undefined tag just matches nothing in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.objects.Where(g => g.live && g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string m) => gameObject.SendMessage(m);
		public void SendMessage(string m, object v) => gameObject.SendMessage(m, v);
		public void SendMessage(string m, SendMessageOptions o) => gameObject.SendMessage(m, o);
		public void SendMessage(string m, object v, SendMessageOptions o) => gameObject.SendMessage(m, v, o);
	}

	public class Behaviour : Component {
		internal bool on = true, awoken, live, started;
		public bool enabled { get => on; set { if (on == value) return; on = value; Refresh(); } }

		// Brings the engine's calls up to date: Awake once the object is first active, then OnEnable/OnDisable as it turns live.
		internal void Refresh() {
			if (gameObject == null || EngineLoop.loading) return;
			MonoBehaviour m = this as MonoBehaviour;
			if (!awoken && !destroyed && gameObject.live) { awoken = true; if (m != null) EngineLoop.Send(m, "Awake"); }
			bool now = !destroyed && gameObject.live && on;
			if (now == live) return;
			live = now;
			if (m != null) EngineLoop.Send(m, now ? "OnEnable" : "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => Debug.Log(message);
		public void Invoke(string method, float time) => EngineLoop.invokes.Add(new EngineLoop.Inv { b = this, m = method, due = Time.t + time });
		public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.b == (object)this);
		public void CancelInvoke(string method) => EngineLoop.invokes.RemoveAll(i => i.b == (object)this && i.m == method);
		/// <summary>
		/// Starts even on an inactive object; Unity refuses and logs an error when the GameObject
		/// is inactive.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)EngineLoop.Method(GetType(), method).Invoke(this, null));
	}

	public class Transform : Component, IEnumerable {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Like the engine's parent setter, keeps the world position, rotation and scale.
		public Transform parent {
			get => p;
			set {
				Vector3 pos = position, s = lossyScale;
				Quaternion r = rotation;
				p?.children.Remove(this);
				p = value;
				value?.children.Add(this);
				position = pos; rotation = r; localScale = value == null ? s : Div(s, value.lossyScale);
				EngineLoop.Refresh(gameObject);
			}
		}
		internal Transform root => p == null ? this : p.root;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) if ((t = t.children.Find(c => c.name == n)) == null) return null;
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		public Vector3 position {
			get => p == null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p == null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space s) { if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation; }
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 v, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(v) : v;

		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformPoint(Vector3 v) {
			Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p == null ? w : p.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 v) {
			if (p != null) v = p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
	}
}
