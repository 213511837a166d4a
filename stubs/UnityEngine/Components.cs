// Stand-in for the engine's rendering, audio, particle and physics-body components: plain data holders.
namespace UnityEngine {
	public class Renderer : Component {
		Material mat;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return mat; } set { mat = value; } }
		// Like the engine, reading material gives this renderer its own copy first.
		public Material material {
			get {
				if (mat != null && mat.owner != this) { mat = new Material(mat) { name = mat.name + " (Instance)", owner = this }; }
				return mat;
			}
			set { mat = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public static class GL {
		public static bool wireframe;
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
	}

	public class LineRenderer : Renderer {
		public Color startColor = Color.white, endColor = Color.white;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class MeshFilter : Component {
		Mesh m;
		public Mesh sharedMesh { get { return m; } set { m = value; } }
		// Like the engine, reading mesh gives this filter its own copy first.
		public Mesh mesh {
			get {
				if (m == null) m = new Mesh { owner = this };
				else if (m.owner != this) { m = m.Copy(); m.owner = this; }
				return m;
			}
			set { m = value; }
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1;
		public LightShadows shadows;
	}

	public class AudioListener : Behaviour {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip, lastPlayed;
		public int playCount;
		public float pitch = 1, volume = 1, time;
		public bool loop, mute, ignoreListenerPause;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; time = 0; Played(clip); }
		/// <summary>
		/// The delay is ignored and the clip starts at once with time reset to 0. Unity's
		/// PlayDelayed waits the given seconds before the clip begins.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { Played(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { Played(c); }
		public void Stop() { isPlaying = false; }
		void Played(AudioClip c) { lastPlayed = c; playCount++; }
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		/// <summary>
		/// Only this system starts. Unity's Play() takes withChildren as true by default, so it
		/// also starts the child systems.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { Play(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
	}

	public class ConfigurableJoint : Component {
		public Vector3 targetPosition;
		public Quaternion targetRotation = Quaternion.identity;
		public SoftJointLimit linearLimit;
	}

	// Keeps what it is given: no gravity or contacts. A torque changes angularVelocity up to maxAngularVelocity.
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, maxAngularVelocity = 7;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public int solverIterationCount = 6;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddTorque(Vector3 torque) {
			angularVelocity += torque / mass * Time.fixedDeltaTime;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }
	}
}
