// Stand-in for the engine's physics queries, colliders, collisions and cameras: rays against boxes, orthographic cameras.
using System;

namespace UnityEngine {
	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		// The nearest enabled collider on an active object in the mask, within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = default;
			bool any = false;
			direction = direction.normalized;
			foreach (GameObject g in EngineLoop.objects) {
				if (!g.live || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components)
					if (c is Collider col && col.enabled && col.Hit(origin, direction, out float t, out Vector3 n) && t <= maxDistance) {
						maxDistance = t; any = true;
						hitInfo = new RaycastHit { point = origin + direction * t, normal = n, distance = t, collider = col };
					}
			}
			return any;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public PhysicMaterial material;
		internal virtual Vector3 boxCenter => Vector3.zero;
		internal virtual Vector3 boxSize => Vector3.one;

		// Slab test in the collider's own space (a unit box unless a BoxCollider says otherwise); a ray starting inside misses, and so does every ray for a box of zero size.
		internal bool Hit(Vector3 origin, Vector3 dir, out float t, out Vector3 normal) {
			t = 0; normal = Vector3.zero;
			Vector3 size = Vector3.Scale(transform.lossyScale, boxSize);
			if (size.x * size.y * size.z == 0) return false;
			Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
			Vector3 c = boxCenter, h = boxSize / 2;
			float[] os = { o.x - c.x, o.y - c.y, o.z - c.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1; float side = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > hs[i]) return false; continue; }
				float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i], s = -1;
				if (a > b) { (a, b) = (b, a); s = 1; }
				if (a > near) { near = a; axis = i; side = s; }
				far = Math.Min(far, b);
			}
			if (axis < 0 || near > far || near < 0) return false;
			t = near;
			normal = transform.rotation * new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0);
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 boxCenter => center;
		internal override Vector3 boxSize => size;
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
	}

	// Built by the host: what hit this object, how fast, and where.
	public class Collision {
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform => gameObject.transform;
		public Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts) {
			gameObject = other; collider = other.GetComponent<Collider>(); rigidbody = other.GetComponent<Rigidbody>();
			this.relativeVelocity = relativeVelocity; this.contacts = contacts;
		}
	}

	// Plain orthographic mapping: a screen pixel is k world units across the camera's right and up, rays go along forward.
	public class Camera : Behaviour {
		public float orthographicSize = 5, fieldOfView = 60;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public static Camera main { get { foreach (GameObject g in EngineLoop.objects) if (g.live && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c; return null; } }
		float k => orthographicSize * 2 / Screen.height;
		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position + transform.right * ((p.x - Screen.width / 2f) * k) + transform.up * ((p.y - Screen.height / 2f) * k), transform.forward);
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 d = w - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) / k + Screen.width / 2f, Vector3.Dot(d, transform.up) / k + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}
	}
}
