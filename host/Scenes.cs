// Builds the game's three scenes on the engine stand-in: the project's classes on blank placeholders, with only the values the game needs set by hand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the state of the scene being built. Obj records every object it makes in made, Prefab
/// marks roots in prefabs, and Thing caches non-object placeholders in assets. Each Build clears
/// these three lists, resets slot and uiCam, builds one scene, then runs Fill over every
/// MonoBehaviour on the recorded objects. When the scene has an interface, it moves uiCam over the
/// strip of placeholders last.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Level reads each name as "&lt;name&gt;.txt" from LevelsFolder. Play turns this list into the
	/// level selection's levels.
	/// </summary>
	public static readonly string[] BuiltInLevels = { "Meadow", "Quarry" };
	static string levels;
	/// <summary>
	/// The first read runs FindLevels and caches the result. Assigning a folder replaces the cache,
	/// and assigning null makes the next read search again.
	/// </summary>
	public static string LevelsFolder { get { return levels ?? (levels = FindLevels()); } set { levels = value; } }
	/// <summary>
	/// Objects made by Obj in this scene, in creation order. Build walks it by index while Fill may
	/// still be adding placeholders through Art, so those late objects are filled as well.
	/// </summary>
	static List<GameObject> made = new List<GameObject>();
	/// <summary>
	/// Roots handed to Prefab. FindAny and Thing skip any object whose topmost parent is in this
	/// set, so templates never stand in for scene objects.
	/// </summary>
	static HashSet<GameObject> prefabs = new HashSet<GameObject>();
	/// <summary>
	/// Mesh, material, texture, text and sound placeholders keyed by field name. Two fields with
	/// the same name and type share one object.
	/// </summary>
	static Dictionary<string, Object> assets = new Dictionary<string, Object>();
	/// <summary>
	/// The next free spot in the interface strip. Art puts each box at x = 2 * slot and then
	/// advances it, so after a reset to 1 the boxes land at x = 2, 4, 6 and so on.
	/// </summary>
	static int slot;
	static Transform ui;
	static Camera uiCam;
	/// <summary>
	/// The height of the interface strip. The UI root sits at y 250 and uiCam at y 450, and a few
	/// menus are lifted to 280 or 290 within the same band.
	/// </summary>
	const float Row = 250;

	// The repo's levels/ folder, found upwards from the program or the current directory.
	static string FindLevels() {
		// Tries the program's base directory first, then the current directory. From each it
		// climbs through the parents and returns the first folder that has a "levels" child.
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "levels"))) return Path.Combine(d.FullName, "levels");
		// Reached only when neither climb finds one. The message names only the base directory.
		throw new DirectoryNotFoundException("no levels/ folder above " + AppContext.BaseDirectory);
	}

	/// <summary>
	/// Reads the file again on every call with no cache, so a missing level file throws here. The
	/// asset is named without the ".txt".
	/// </summary>
	public static TextAsset Level(string name) {
		return new TextAsset(File.ReadAllText(Path.Combine(LevelsFolder, name + ".txt"))) { name = name };
	}

	// The engine's SceneBuilder: scene 0 splash, 1 main menu and garage, 2 the level.
	public static void Build(int index) {
		// Printed so that each scene change shows in the output.
		Console.WriteLine("[scene " + index + "]");
		// Without these clears, lookups in Thing and FindAny would find placeholders and templates
		// left over from the previous scene.
		made.Clear(); prefabs.Clear(); assets.Clear();
		// The splash scene leaves uiCam null, so the camera framing at the end is skipped for
		// scene 0.
		slot = 1; uiCam = null;
		if (index == 0) Splash();
		else {
			// UICam is made before anything else. As the first camera in made, it is the one Thing
			// hands to any Camera field that no same-named object can fill.
			uiCam = Obj("UICam", null, typeof(Camera)).GetComponent<Camera>();
			ui = Obj("UI Root").transform;
			// Placed before its children, because Art reads the parent's world height for each new
			// box.
			ui.position = new Vector3(0, Row, 0);
			// Any index other than 0 or 1 builds the level scene, not only 2.
			if (index == 1) Menu(); else Play();
		}
		// Runs after the whole scene exists, so Thing can find hand-made objects by field name.
		// Count is read again on every pass, so objects created by Fill are also filled.
		for (int i = 0; i < made.Count; i++) foreach (MonoBehaviour b in made[i].GetComponents<MonoBehaviour>()) Fill(b);
		if (uiCam) {
			// Aims the camera at about the middle of the strip. With 100 boxes, slot is 101 and
			// the last box sits at x 200, so the camera goes to x 101. Its size stays at the
			// minimum of 300 until slot passes 395.
			uiCam.transform.position = new Vector3(slot, Row + 200, -10);
			uiCam.orthographicSize = Math.Max(300, (slot + 5) * 0.75f);
		}
	}

	// Every object of this scene with that name, inactive ones included (not prefabs).
	public static GameObject FindAny(string name) {
		// Falls back to every object in made outside the prefabs, including inactive children, and
		// returns the first with that exact name in creation order.
		return GameObject.Find(name) ?? made.Where(g => g && !prefabs.Contains(Root(g)))
			.SelectMany(g => g.GetComponentsInChildren<Transform>(true)).Where(t => t.name == name).Select(t => t.gameObject).FirstOrDefault();
	}

	/// <summary>
	/// Every scene object is created here, so each one lands in made. Setup runs over the
	/// components present after the listed ones are added, and leaves components of other kinds
	/// untouched.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, params Type[] comps) {
		GameObject g = new GameObject(name);
		made.Add(g);
		// Only a parented object is moved to its parent's origin. Callers move it afterwards with
		// At or by setting the position.
		if (parent) { g.transform.parent = parent; g.transform.localPosition = Vector3.zero; }
		foreach (Type t in comps) g.AddComponent(t);
		foreach (Component c in g.GetComponents<Component>()) Setup(c);
		return g;
	}

	// A blank placeholder: a unit box at its own place in the interface strip, so a ray hits it alone.
	static GameObject Art(string name, Transform parent = null, params Type[] comps) {
		GameObject g = Obj(name, parent ?? ui, comps);
		// Added after Obj, so Setup never sees the collider.
		g.AddComponent<BoxCollider>();
		// Takes its height from the parent's world position, so a box under mainButtonsParent sits
		// at y 241.9. The two-unit spacing along x keeps neighbouring unit boxes apart.
		g.transform.position = new Vector3(2 * slot++, g.transform.parent.position.y, 0);
		return g;
	}

	static GameObject Root(GameObject g) {
		Transform t = g.transform;
		while (t.parent) t = t.parent;
		return t.gameObject;
	}

	static GameObject[] Arts(Transform parent, params string[] names) { return names.Select(n => Art(n, parent)).ToArray(); }
	/// <summary>
	/// UILabel goes first, before any tween types passed in. The label component is what gets
	/// returned.
	/// </summary>
	static UILabel Label(string name, Transform parent, params Type[] more) { return Art(name, parent, more.Prepend(typeof(UILabel)).ToArray()).GetComponent<UILabel>(); }
	/// <summary>
	/// Returns the same object so that creation and deactivation can be nested in one expression.
	/// </summary>
	static GameObject Off(GameObject g) { g.SetActive(false); return g; }
	static Transform At(GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); return g.transform; }
	/// <summary>
	/// Records the object as a template before passing it to EngineLoop.Prefab, and returns
	/// whatever that call gives back.
	/// </summary>
	static GameObject Prefab(GameObject g) { prefabs.Add(g); return EngineLoop.Prefab(g); }

	/// <summary>
	/// Tweeners start disabled. A mesh filter gets the box mesh and a renderer if it has none. A
	/// renderer with no material gets a fresh one named after its object, made on each call and not
	/// cached.
	/// </summary>
	static Component Setup(Component c) {
		if (c is UITweener tw) tw.enabled = false;
		if (c is MeshFilter mf) { mf.sharedMesh = Box(); if (!c.GetComponent<MeshRenderer>()) c.gameObject.AddComponent<MeshRenderer>(); }
		if (c is MeshRenderer mr && mr.sharedMaterial == null) mr.sharedMaterial = (Material)Asset(typeof(Material), c.name);
		return c;
	}

	// The stand-ins' own classes, made on demand; the game's scripts are placed by hand and found by type.
	static bool Stub(Type t) {
		// Engine types, types whose names start with "UI" or "Tween", and Skidmarks. Fill leaves
		// these alone, and Thing may add them to an object when a field asks for one.
		return t.Assembly == typeof(GameObject).Assembly || t.Name.StartsWith("UI") || t.Name.StartsWith("Tween") || t == typeof(Skidmarks);
	}

	/// <summary>
	/// The field types Fill may supply: objects, any component, and the five asset kinds listed.
	/// </summary>
	static bool Fillable(Type t) {
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Mesh) || t == typeof(Material)
			|| t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(TextAsset) || t == typeof(PhysicMaterial);
	}

	// Puts a placeholder into each null reference field the inspector would show (arrays get four); strings and other arrays start empty, as serialized.
	static void Fill(MonoBehaviour b) {
		// Stub components keep their own defaults.
		if (Stub(b.GetType())) return;
		foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Fields marked HideInInspector and readonly fields are left as they are.
			if (f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly) continue;
			object v = f.GetValue(b);
			Type t = f.FieldType;
			if (v == null && t == typeof(string)) f.SetValue(b, "");
			// A null array whose element type cannot be filled becomes an empty array of that
			// type.
			if (v == null && t.IsArray && !Fillable(t.GetElementType())) f.SetValue(b, Array.CreateInstance(t.GetElementType(), 0));
			// Skips a field that already holds a live engine object or any other non-null value. A
			// reference to a destroyed object tests false here, so that field is filled again.
			if (v is Object o ? (bool)o : v != null) continue;
			// Only arrays that are still null get here, so arrays set by hand, even empty ones,
			// are kept.
			if (t.IsArray && Fillable(t.GetElementType())) {
				Array a = Array.CreateInstance(t.GetElementType(), 4);
				// Element names are the field name plus the index, so a field "wheels" gets
				// "wheels0" to "wheels3".
				for (int i = 0; i < a.Length; i++) a.SetValue(Thing(t.GetElementType(), f.Name + i), i);
				f.SetValue(b, a);
			} else if (Fillable(t)) f.SetValue(b, Thing(t, f.Name));
		}
	}

	// A field's filler: an object of that name in the scene, the scene's own script of that type, or a new placeholder.
	static object Thing(Type t, string name) {
		// For asset types, the name is the cache key. A cached object of a different type under
		// the same name is replaced by a new one of the requested type.
		if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) {
			if (!assets.TryGetValue(name, out Object a) || !t.IsInstanceOfType(a)) assets[name] = a = Asset(t, name);
			return a;
		}
		// Prefers the first object in made with that name outside the prefabs. GameObject.Find can
		// also reach active objects that were not made here.
		GameObject g = made.FirstOrDefault(x => x && x.name == name && !prefabs.Contains(Root(x))) ?? GameObject.Find(name);
		// A missing object or transform is created as a new strip box of that name.
		if (t == typeof(GameObject)) return g ?? Art(name);
		if (t == typeof(Transform)) return (g ?? Art(name)).transform;
		// Looks first for the wanted component on the object named like the field.
		Component c = g ? g.GetComponent(t) : null;
		if (c) return c;
		// Game scripts and cameras are never created. The field gets the first matching component
		// among the non-template objects in made, or null when there is none.
		if (!Stub(t) || t == typeof(Camera)) return made.Where(x => x && !prefabs.Contains(Root(x))).SelectMany(x => x.GetComponents<Component>()).FirstOrDefault(t.IsInstanceOfType);
		// A stub component is added to the named object, or to a new box of that name, and set up
		// like any other.
		return Setup((g ?? Art(name)).AddComponent(t));
	}

	/// <summary>
	/// Types other than mesh, material, texture and text asset, such as AudioClip or
	/// PhysicMaterial, come from their parameterless constructor.
	/// </summary>
	static Object Asset(Type t, string name) {
		Object a = t == typeof(Mesh) ? Box() : t == typeof(Material) ? new Material(Shader.Find("Diffuse")) : t == typeof(Texture2D) ? Swatch()
			: t == typeof(TextAsset) ? new TextAsset("") : (Object)Activator.CreateInstance(t);
		a.name = name;
		return a;
	}

	// A unit cube's corners with white vertex colours, so dents and damage have something to move.
	static Mesh Box() {
		Vector3[] v = new Vector3[8];
		// Bits 0, 1 and 2 of i choose the x, y and z sides. For example, i = 5 (binary 101) gives
		// (0.5, -0.5, 0.5), so each of the eight corners appears once.
		for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
		return new Mesh { name = "Box", vertices = v, colors = Enumerable.Repeat(Color.white, 8).ToArray() };
	}

	static Texture2D Swatch() {
		Texture2D t = new Texture2D(2, 2);
		// A 2x2 texture with four distinct corner colours.
		t.SetPixel(0, 0, Color.red); t.SetPixel(1, 0, Color.green); t.SetPixel(0, 1, Color.blue); t.SetPixel(1, 1, Color.yellow);
		return t;
	}

	static Mesh[] Meshes(string name, int n) {
		// Goes through Thing, so "tire0" to "tire9" are cached and shared with any other Mesh
		// field that has one of those names.
		return Enumerable.Range(0, n).Select(i => (Mesh)Thing(typeof(Mesh), name + i)).ToArray();
	}

	static void Splash() {
		// The splash scene has no interface and no Art boxes. It only sets up LoadScene with
		// sceneToLoad 1 and delayTime 2, the frame rate target, and a music source.
		GameObject s = Obj("Splash", null, typeof(LoadScene), typeof(targetFrameRate));
		s.GetComponent<LoadScene>().sceneToLoad = 1;
		s.GetComponent<LoadScene>().delayTime = 2;
		s.GetComponent<targetFrameRate>().frameRateTarget = 60;
		// Loop is switched on for the music source.
		Obj("music", null, typeof(AudioSource), typeof(DontDestoryOnLoad)).GetComponent<AudioSource>().loop = true;
	}

	// The level pieces, indexed as in the level files: platform, checkpoint, cone, trailer with crate, TNT. The menu's copies are scenery only.
	static GameObject[] Pieces(bool play) {
		// The order here is the piece index used by the level files and by the editor's categories
		// (0 and 1 Course; 2 to 4 Obstacles). The second argument becomes ObjectInfo.weight.
		GameObject[] p = { Piece("StartingPlatform", 0), Piece("Checkpoint", 0), Piece("Cone", 5), Piece("Trailer", 40), Piece("TNT", 10) };
		p[0].GetComponent<BoxCollider>().size = new Vector3(6, 1, 6);
		// A trigger one unit up and three forward on the platform. Layer 2 is Unity's Ignore
		// Raycast layer.
		GameObject gate = Obj("StartGate", p[0].transform, typeof(BoxCollider));
		At(gate, 0, 1, 3);
		gate.layer = 2;
		gate.GetComponent<BoxCollider>().isTrigger = true;
		// A 6 x 3 x 1 trigger tagged "Checkpoint", with a cone at each end three units out along
		// x.
		GameObject line = Obj("CheckpointLine", p[1].transform, typeof(BoxCollider));
		line.tag = "Checkpoint";
		line.layer = 2;
		line.GetComponent<BoxCollider>().isTrigger = true;
		line.GetComponent<BoxCollider>().size = new Vector3(6, 3, 1);
		GameObject c1 = Obj("Cone1", p[1].transform, typeof(BoxCollider)), c2 = Obj("Cone2", p[1].transform, typeof(BoxCollider));
		At(c1, -3, 0, 0); At(c2, 3, 0, 0);
		// The crate has its own rigidbody as a child of the trailer.
		GameObject crate = Obj("Crate", p[3].transform, typeof(BoxCollider), typeof(Rigidbody));
		At(crate, 0, 1, 0);
		GameObject sparks = Obj("Sparks", p[4].transform, typeof(ParticleSystem));
		// Only the level scene's pieces get the game behaviours. The menu preview's pieces stay
		// bare colliders and meshes.
		if (play) {
			TriggerRotate tr = gate.AddComponent<TriggerRotate>();
			tr.speed = 1; tr.rotation = -90;
			Checkpoint cp = line.AddComponent<Checkpoint>();
			cp.cone1 = Cone(c1); cp.cone2 = Cone(c2);
			cp.lookAtObject = Obj("LookAt", p[1].transform).transform;
			Cone(p[2]);
			TrailerCrate tc = crate.AddComponent<TrailerCrate>();
			tc.trailerScript = p[3].AddComponent<TrailerConnector>();
			TNT tnt = p[4].AddComponent<TNT>();
			tnt.boxCollider = p[4].GetComponent<BoxCollider>();
			tnt.meshRender = p[4].GetComponent<MeshRenderer>();
			tnt.audioS = p[4].AddComponent<AudioSource>();
			tnt.particles = new[] { sparks.GetComponent<ParticleSystem>() };
			// The explosion size, speed, particle count and the hit threshold that the TNT script
			// reads.
			tnt.expandedSize = Vector3.one * 6; tnt.moveSpeed = 2; tnt.emitAmount = 30; tnt.hitThreshold = 5;
		}
		// Templates are marked only after their children are attached, because FindAny and Thing
		// judge by the root, which also hides children such as Crate or CheckpointLine.
		foreach (GameObject g in p) Prefab(g);
		return p;
	}

	static GameObject Piece(string name, float weight) {
		// Every piece is tagged "EditorPiece" on layer 9. The editor's layerMask (1 << 9) and the
		// damage script's multiplierTag both match these values.
		GameObject g = Obj(name, null, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(ObjectInfo));
		g.tag = "EditorPiece";
		g.layer = 9;
		g.GetComponent<ObjectInfo>().weight = weight;
		return g;
	}

	static CheckpointCone Cone(GameObject g) {
		CheckpointCone c = g.AddComponent<CheckpointCone>();
		c.line = g.AddComponent<LineRenderer>();
		// The celebration particles start switched off under the cone.
		c.celebration = Off(Obj("Celebration", g.transform, typeof(ParticleSystem)));
		c.sensitivity = 0.5f;
		return c;
	}

	static GameObject Tire(string name, Transform parent, float x, float z) {
		// Tires sit on layer 10, half a unit below their running gear. Each gets a mesh collider,
		// rigidbody and joint, which SnowMode later collects.
		GameObject g = Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(Rigidbody), typeof(ConfigurableJoint), typeof(CollisionParticles));
		At(g, x, -0.5f, z);
		g.layer = 10;
		return g;
	}

	/// <summary>
	/// One row per truck body: manufacturer, model and price as text, parsed in Truck. The row
	/// count sets how many bodies the frame gets.
	/// </summary>
	static readonly string[,] trucks = {
		{ "Farmco", "Rustbucket", "0" }, { "Farmco", "Ranger", "6000" }, { "Hillside", "Hauler", "12000" }, { "Hillside", "Ridge Runner", "20000" },
		{ "Bayou", "Mudlark", "28000" }, { "Bayou", "Boulder", "36000" }, { "Summit", "Titan", "45000" }, { "Summit", "Stallion", "50000" },
		{ "Summit", "Six-Pack 6x6", "65000" }, { "Summit", "Goliath", "80000" } };

	// The truck: frame with the ten bodies (type 8 the 6x6), running gear, four wheels, controls, sounds and damage.
	static GameObject Truck(GetTruckParts gp, Transform at) {
		// Frame on layer 8 and tagged "Player". The shadow caster's mask1 and the damage script's
		// ignoreTag match these.
		GameObject f = Obj("Truck", at, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(ImpactMeshDeform), typeof(TruckControls), typeof(MotorSounds), typeof(CollisionSounds), typeof(ChangeSolverIterationCount));
		f.layer = 8;
		f.tag = "Player";
		f.GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		f.GetComponent<ChangeSolverIterationCount>().solverCount = 12;
		Transform ft = f.transform;
		gp.frame = ft;
		gp.Bodies = new GameObject[trucks.GetLength(0)];
		for (int i = 0; i < gp.Bodies.Length; i++) {
			GameObject b = gp.Bodies[i] = Obj("Body" + i, ft, typeof(MeshFilter), typeof(TruckStats));
			Obj("Hood", b.transform, typeof(MeshFilter));
			TruckStats s = b.GetComponent<TruckStats>();
			s.manufacturer = trucks[i, 0]; s.name = trucks[i, 1]; s.price = int.Parse(trucks[i, 2]);
			// Engine values rise with the body index: index 0 gets speed 20 and power 800, index 9
			// gets 38 and 2150.
			s.engineSpeed = 20 + 2 * i; s.enginePower = 800 + 150 * i; s.rearAxlePosition = 3.3f; s.hoodLength = 1;
		}
		GameObject rear = Obj("RearRunningGear", ft, typeof(ConfigurableJoint), typeof(AxelPosition)), front = Obj("FrontRunningGear", ft, typeof(ConfigurableJoint), typeof(AxelPosition));
		gp.rearRunningGear = rear.transform; gp.frontRunningGear = front.transform;
		gp.rearAxleJoint = rear.GetComponent<ConfigurableJoint>(); gp.frontAxleJoint = front.GetComponent<ConfigurableJoint>();
		// Rear tires sit at z -1.5 and front tires at z +1.5, each pair at x ±1.
		GameObject rr = Tire("TireRR", rear.transform, 1, -1.5f), rl = Tire("TireRL", rear.transform, -1, -1.5f), fr = Tire("TireFR", front.transform, 1, 1.5f), fl = Tire("TireFL", front.transform, -1, 1.5f);
		gp.rightTires = new[] { rr, fr }; gp.leftTires = new[] { rl, fl };
		// Hub is placed where the front right tire sits; RHub stays at the front gear's origin.
		gp.hub = At(Obj("Hub", front.transform), 1, 0, 1.5f); gp.rHub = Obj("RHub", front.transform).transform;
		Get6x6Parts six = Obj("SixWheels", ft, typeof(Get6x6Parts)).GetComponent<Get6x6Parts>();
		six.partsScript = gp;
		// The 6x6's extra middle pair sits at z 0 under SixWheels.
		six.rightTires = new[] { Tire("TireMR", six.transform, 1, 0) }; six.leftTires = new[] { Tire("TireML", six.transform, -1, 0) };
		gp.sixParts = six;
		gp.tireMeshes = Meshes("tire", 10); gp.leftTireMeshes = Meshes("leftTire", 10); gp.tireColliders = Meshes("tireCollider", 10);
		// Four upgrade levels each for suspension, engine speed and engine force, which match the
		// four engine and shock prices in the menu.
		gp.suspensionLengths = new[] { 0.2f, 0.4f, 0.6f, 0.8f };
		gp.engineSpeeds = new[] { 0, 5, 10, 15 };
		gp.engineForces = new[] { 0, 200, 400, 700 };
		gp.tireSizePowerMultiplyer = 20; gp.axleLimit = 0.5f;
		// The same TruckControls and ImpactMeshDeform are stored in several fields, so both parts
		// lists reach one shared component.
		TruckControls tc = gp.truckScript = gp.controlScript = f.GetComponent<TruckControls>();
		ImpactMeshDeform d = gp.damageScript = tc.damageScript = f.GetComponent<ImpactMeshDeform>();
		MotorSounds ms = tc.motorSounds = f.GetComponent<MotorSounds>();
		// Wheel order is rear right, rear left, front right, front left. Play takes wheels[0] as
		// the point for skid tracks.
		Rigidbody[] wheels = { rr.GetComponent<Rigidbody>(), rl.GetComponent<Rigidbody>(), fr.GetComponent<Rigidbody>(), fl.GetComponent<Rigidbody>() };
		tc.wheels = ms.wheels = wheels;
		tc.steeringHubs = new[] { fr.GetComponent<ConfigurableJoint>(), fl.GetComponent<ConfigurableJoint>() };
		tc.mainRigidbody = f.GetComponent<Rigidbody>();
		tc.brakeForce = -5; tc.maxSteeringAngle = 30; tc.throttleFlip = 50; tc.baseAnalogSpeed = 5; tc.lowerCenterOfMass = 0.1f;
		tc.damageSmokeThreshold = 40; tc.fireThreshold = 120;
		// Fire is a strip box, so it also takes a slot and a collider before being switched off.
		tc.fire = Off(Art("fire", null, typeof(ParticleSystem)));
		ms.truckParts = gp; ms.controlScript = tc;
		ms.sounds = Obj("EngineSound", ft, typeof(AudioSource)).GetComponent<AudioSource>();
		ms.startSoundSource = Obj("StartSound", ft, typeof(AudioSource)).GetComponent<AudioSource>();
		ms.ranges = new[] { 0f, 5, 12, 20, 30 };
		ms.pitchStart = 0.8f; ms.pitchRange = 0.7f; ms.shiftSpeedIn = 8; ms.shiftSpeedOut = 4; ms.shiftCoolDown = 0.5f;
		d.thisTransform = ft; d.strength = 0.01f; d.nonRigidbodyMultiplyer = 1; d.rigidbodyMultiplier = 0.1f; d.deformSize = 1.5f;
		d.ignoreTag = "Player"; d.multiplierTag = "EditorPiece"; d.specificMultiplier = 1;
		d.useParticles = d.useSeperateHood = d.useVertexShader = true;
		d.hoodMoveUpAmount = 0.02f; d.minDistanceForUpMove = 0.1f; d.hoodUpMax = 1; d.moveAmount = 5;
		CollisionSounds cs = f.GetComponent<CollisionSounds>();
		cs.source = f.GetComponent<AudioSource>(); cs.pitchRange = new Vector2(0.9f, 1.1f); cs.volumeMultiplier = 0.1f; cs.ignoreTag = "MainCamera";
		Obj("BlobShadow", ft, typeof(BlobShadow)).GetComponent<BlobShadow>().target = ft;
		// Made only by name, for Fill to hand to any field called "SteeringWheel".
		Art("SteeringWheel");
		return f;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component {
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Sets the world height after parenting, which overrides the local zero from Obj. It then
	/// returns the menu switched off.
	/// </summary>
	static GameObject Menu(string name, Transform parent) {
		GameObject g = Obj(name, parent);
		g.transform.position = new Vector3(0, 280, 0);
		return Off(g);
	}

	static TutorialBox Tutorial(string name, GameObject next) {
		// The box starts switched off, so its close and ok buttons are inactive until it is shown.
		TutorialBox t = Off(Art(name, null, typeof(TutorialBox))).GetComponent<TutorialBox>();
		t.closeButton = Art(name + "Close", t.transform);
		t.close2 = Art(name + "Ok", t.transform);
		t.nextTutorial = next;
		t.timeTilNext = 0.3f;
		return t;
	}

	// Scene 1: the main menu with the garage, dealer, store, options, pop-ups, coin codes and the menu's level preview.
	static void Menu() {
		// The Light is added onto the same object as LightShadowSetting.
		Add<LightShadowSetting>("Sun").gameObject.AddComponent<Light>().shadows = LightShadows.Soft;
		GetTruckParts gp = Add<GetTruckParts>("TruckParts");
		Transform uiParent = Obj("UIParent", ui).transform, mainButtons = Obj("mainButtonsParent", uiParent).transform;
		// Buttons placed under this parent take its height, 241.9, instead of the strip's 250.
		mainButtons.position = new Vector3(0, 241.9f, 0);
		// The same four buttons are given to MenuButtons and, with editorPlayButton, to
		// VehicleEditor.
		GameObject[] buttons = Arts(mainButtons, "GarageButton", "StoreButton", "OptionsButton", "PlayButton");
		Arts(mainButtons, "exitButton", "moreGamesButton", "twitterButton", "everyplayButton", "exitIcon");
		Off(Art("backIcon", mainButtons));
		GameObject garage = Menu("garageButtons", uiParent), store = Menu("storeMenu", uiParent), options = Menu("optionsMenu", uiParent);
		Art("toggleShadow", options.transform);
		Transform gt = garage.transform, selection = Obj("vehicleSelectionParent", gt).transform, editor = Obj("editorParent", gt).transform;
		GameObject[] truckButtons = Arts(selection, "TruckLeft", "TruckRight");
		Off(Art("goToDealer", selection));
		// Labels made by name so that script fields with those names find them during Fill.
		foreach (string n in new[] { "editButton", "dealerButton", "sellButton", "editorPlayButton", "colorButton", "shopIcon", "vehicleBrandText", "vehicleNameText", "vehicleCostText" }) Label(n, gt);
		foreach (GameObject g in Arts(gt, "shopBackArrow", "purchaseVehicle", "purchaseVehicleCash")) Off(g);
		Label("moneyText", gt, typeof(TweenColor), typeof(TweenScale));
		GameObject[] parts = { Art("EngineButton", editor, typeof(UISprite)), Art("SuspensionButton", editor, typeof(UISprite)), Art("TiresButton", editor, typeof(UISprite)), Art("RimsButton", editor, typeof(UISprite)), Art("BodyButton", editor, typeof(UISprite)) };
		Transform slider = Off(Obj("partSliderParent", editor)).transform, colors = Obj("colorSliderParent", editor).transform;
		GameObject[] arrows = Arts(slider, "PartNext", "PartPrev");
		foreach (string n in new[] { "applyPartButton", "applyPartCover", "beedLockButton", "partText", "partPriceText", "partDescriptionText" }) Label(n, slider);
		Obj("partSelectionSlider", slider);
		GameObject[] paint = { Art("PaintButton", colors, typeof(UISprite)), Art("RimPaintButton", colors, typeof(UISprite)) };
		ColorPicker car = Art("carPickerCol", colors, typeof(ColorPicker)).GetComponent<ColorPicker>(), rim = Art("rimPickerCol", colors, typeof(ColorPicker)).GetComponent<ColorPicker>();
		// Each picker uses its own object as the collision target, with a fresh picker child of
		// unit size.
		foreach (ColorPicker p in new[] { car, rim }) {
			p.pickerCollision = p.gameObject;
			p.picker = Obj("picker", p.transform).transform;
			p.pickerSize = new Vector2(1, 1);
			p.pickerColor = Color.white;
		}
		Transform sell = Off(Obj("sellMenu", gt)).transform;
		Arts(sell, "yesButton", "noButton");
		Label("sellPrice", sell);
		Arts(Off(Obj("buyCashMenu", gt)).transform, "buyCashYes", "buyCashNo");
		Art("barn"); Transform showroom = Off(Art("showroom")).transform;
		TorqueRotation turn = Obj("Turntable", showroom, typeof(Rigidbody), typeof(TorqueRotation)).GetComponent<TorqueRotation>();
		turn.target = turn.GetComponent<Rigidbody>(); turn.force = 1;
		CoinCode code = Add<CoinCode>("CoinCode", store.transform);
		code.labelText = Label("codeText", store.transform);
		code.textBox = Art("codeBox", store.transform);
		Off(Art("loading"));
		// Built from last to first, so each box can be given the one that follows it.
		TutorialBox t4 = Tutorial("Tutorial4", Off(Art("TutorialEnd"))), t3 = Tutorial("Tutorial3", t4.gameObject), t2 = Tutorial("Tutorial2", t3.gameObject), t1 = Tutorial("Tutorial1", t2.gameObject);
		Add<displayTut>("Tutorials").firstTut = t1.gameObject;
		WhatsNew news = Art("WhatsNew", null, typeof(WhatsNew)).GetComponent<WhatsNew>();
		news.update = 2; news.giveCoins = true;
		news.coinBox = Off(Art("coinBox", null, typeof(ClickDisable)));
		RateAppMenu rate = Add<RateAppMenu>("RateApp", ui);
		rate.menu = Off(Art("rateMenu"));
		rate.yes = Art("rateYes", rate.menu.transform); rate.no = Art("rateNo", rate.menu.transform);
		rate.whatsNewMenu = news.gameObject;
		SantaSlope promo = Add<SantaSlope>("CrossPromo", ui);
		promo.menu = Off(Art("promoMenu", promo.transform));
		promo.yes = Art("promoYes", promo.menu.transform); promo.no = Art("promoNo", promo.menu.transform);
		promo.whatsNewMenu = news.gameObject; promo.rateMenu = rate.menu; promo.userNameMenu = Off(Art("userNameMenu"));

		VehicleEditor ve = Add<VehicleEditor>("Garage");
		ve.truckPartsScript = gp; ve.truckSelectionButtons = truckButtons; ve.partTypeButtons = parts; ve.partSelectionArrows = arrows; ve.colorButtons = paint;
		ve.carPicker = car; ve.carPickerCol = car.gameObject; ve.rimPicker = rim; ve.rimPickerCol = rim.gameObject;
		ve.enginePrices = new[] { 0, 1500, 4000, 9000 }; ve.shockPrices = new[] { 0, 1000, 2500, 6000 };
		ve.tirePrices = new[] { 0, 500, 1000, 1500, 2000, 3000, 4000, 5000, 6500, 8000 }; ve.bodyKitPrices = new[] { 0, 2000 };
		ve.rimPrice = 500; ve.reinstallPrice = 100; ve.baseSize = 1; ve.highlightedSize = 1.2f; ve.highlightedColor = Color.yellow;
		ve.tutorial3 = t3.gameObject; ve.tutorial4 = t4.gameObject;
		// Transform.Find looks only at direct children, and editorPlayButton was labelled directly
		// under garageButtons.
		ve.nonEditorButtons = buttons.Append(gt.Find("editorPlayButton").gameObject).ToArray();
		GameObject truckBase = Obj("truckBase");
		GameObject truck = Truck(gp, truckBase.transform);
		// The menu truck keeps its parts but has its driving script turned off.
		truck.GetComponent<TruckControls>().enabled = false;
		// Cached under "mainMaterial", so any other Material field with that name gets the same
		// object.
		ve.vehicleMaterial = (Material)Thing(typeof(Material), "mainMaterial");
		Add<InAppVehicle>("InAppVehicle");
		Add<OptionsMenu>("Options");

		menuLevelLoad preview = Add<menuLevelLoad>("MenuLevel");
		// False gives scenery copies without game behaviours, and Pieces already marks them as
		// templates.
		preview.useTestLevel = true; preview.testFile = Level("Sample"); preview.pieces = Pieces(false);
		preview.levelParent = Obj("MenuLevelParent").transform;
		// Sixty units along x from the truck base at the origin.
		preview.levelParent.position = new Vector3(60, 0, 0);

		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(MenuCamMovement), typeof(LookAtWithOffset), typeof(PointSplinePathFollow));
		cam.tag = "MainCamera";
		GameObject look = Obj("camLookAt", null, typeof(mainMenuLookAtMover));
		// Corners of a 20 x 20 square at height 5. The look points use x and z divided by 5 at
		// height 1, so (10, 5, -10) becomes (2, 1, -2).
		Vector3[] path = { new Vector3(10, 5, -10), new Vector3(-10, 5, -10), new Vector3(-10, 5, 10), new Vector3(10, 5, 10) };
		PointSplinePathFollow spline = cam.GetComponent<PointSplinePathFollow>();
		spline.points = path.Select((p, i) => At(Obj("camPoint" + i), p.x, p.y, p.z)).ToArray();
		spline.moveAmount = 0.05f;
		mainMenuLookAtMover mover = look.GetComponent<mainMenuLookAtMover>();
		mover.points = path.Select((p, i) => At(Obj("lookPoint" + i), p.x / 5, 1, p.z / 5)).ToArray();
		mover.moveLerpSpeed = 2;
		LookAtWithOffset la = cam.GetComponent<LookAtWithOffset>();
		la.target = look.transform; la.offset = Vector3.up; la.selectiveLook = Vector3.one;
		customLook vane = Add<customLook>("Weathervane");
		vane.target = cam.transform; vane.chooseLook = Vector3.up;
		At(vane.gameObject, 0, 3, 6);

		MenuButtons mb = Add<MenuButtons>("MenuButtons");
		mb.buttons = buttons; mb.garageButtons = garage; mb.storeMenu = store; mb.optionsMenu = options;
		mb.mainButtonsParent = mainButtons.gameObject; mb.UIParent = uiParent.gameObject; mb.mainCam = cam;
		mb.vehicleMain = truck.GetComponent<Rigidbody>();
		mb.menuMoveTime = 0.5f; mb.baseSize = 1; mb.highlightedSize = 1.2f;
	}

	// Scene 2: the level with its list, loader, pause and end screens, editor, online scores, the truck, its camera and the settings.
	static void Play() {
		GameObject sun = Obj("Sun", null, typeof(Light), typeof(LightShadowSetting));
		At(sun, 0, 30, 0);
		// Pitched 90 degrees from thirty units up.
		sun.transform.eulerAngles = new Vector3(90, 0, 0);
		sun.GetComponent<Light>().shadows = LightShadows.Soft;
		// A 400 x 400 slab whose collider spans y -1.5 to -0.5. Layer 11 matches the camera's
		// collisionLayers and the shadow caster's mask2.
		GameObject ground = Obj("Ground", null, typeof(MeshRenderer), typeof(BoxCollider));
		At(ground, 0, -1, 0);
		ground.GetComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		ground.tag = "Level";
		ground.layer = 11;
		GameObject level = Obj("Level");
		// True attaches the gate, checkpoint, cone, crate and TNT behaviours before the pieces
		// become templates.
		GameObject[] pieces = Pieces(true);
		WorldCollideSounds world = Add<WorldCollideSounds>("WorldSounds");
		world.source = world.gameObject.AddComponent<AudioSource>(); world.pitchRange = new Vector2(0.8f, 1.2f); world.volumeSensitivity = 0.1f;

		LevelReadAndWrite loader = Add<LevelReadAndWrite>("LevelLoader");
		loader.pieces = pieces; loader.levelParent = level.transform; loader.testFile = Level("Sample");
		GameObject gameControls = Obj("gameControls", ui);
		Label("timerText", gameControls.transform, typeof(TweenColor), typeof(TweenScale));
		Label("penaltyText", gameControls.transform, typeof(TweenColor), typeof(TweenPosition));
		Label("checkpoints", gameControls.transform); Label("conesHit", gameControls.transform);
		Art("pauseButton");
		GameObject play = Art("playLevelButton");
		Transform pause = Obj("pauseMenu", ui).transform, sub = Obj("pauseSubMenu", pause).transform;
		Arts(sub, "resumeButton", "restartButton", "menuButton", "camButton", "editorButton", "changeLevelButton", "everyplayButton");
		Art("controls", pause);
		Art("everyPlayClose", Off(Art("everyPlayMenu")).transform);

		LevelSelection ls = Add<LevelSelection>("levelSelectionMenu", pause);
		// Made with Obj, so it has no collider. It still gets its own strip spot, so its boxed
		// children line up at the strip's height.
		ls.transform.position = new Vector3(2 * slot++, Row, 0);
		Transform lst = ls.transform, list = Obj("listParent", lst, typeof(UIDraggablePanel), typeof(UICenterOnChild)).transform;
		GameObject button = Obj("LevelButton", list, typeof(UISprite), typeof(BoxCollider));
		Obj("LevelName", button.transform, typeof(UILabel));
		GameObject lockIcon = Obj("Lock", button.transform, typeof(UISprite), typeof(BoxCollider), typeof(TweenPosition), typeof(TweenScale), typeof(AudioSource), typeof(UnlockAnimation));
		// The lock sits one unit toward negative z, the side uiCam is on. Its 1.2 collider is
		// larger than the button's unit box.
		At(lockIcon, 0, 0, -1);
		lockIcon.GetComponent<BoxCollider>().size = Vector3.one * 1.2f;
		UnlockAnimation unlock = lockIcon.GetComponent<UnlockAnimation>();
		// Both ends start at (0, 0, -1), and only the end's y is then raised, giving a move from
		// (0, 0, -1) to (0, 1, -1).
		unlock.lockPos = lockIcon.GetComponent<TweenPosition>(); unlock.lockPos.from = unlock.lockPos.to = new Vector3(0, 0, -1); unlock.lockPos.to.y = 1;
		unlock.lockScale = lockIcon.GetComponent<TweenScale>(); unlock.lockScale.to = Vector3.zero;
		unlock.lockTop = Obj("LockTop", lockIcon.transform, typeof(TweenRotation)).GetComponent<TweenRotation>(); unlock.lockTop.to = new Vector3(0, 0, 45);
		unlock.chainScale = Obj("Chain", lockIcon.transform, typeof(TweenScale)).GetComponent<TweenScale>(); unlock.chainScale.to = Vector3.zero;
		unlock.soundfx = lockIcon.GetComponent<AudioSource>();
		// Reads every built-in level file on each build of this scene.
		ls.levels = BuiltInLevels.Select(Level).ToArray(); ls.levelButton = button;
		ls.levelButtonSize = 3; ls.buttonUpScale = 0.3f; ls.clickDragSensitivity = 10;
		ls.time = Label("bestTime", lst, typeof(TweenColor), typeof(TweenScale), typeof(AudioSource));
		ls.conesHit = Label("bestConesHit", lst);
		ls.goldGear = Art("goldGear", lst, typeof(TweenPosition), typeof(TweenScale), typeof(AudioSource));
		Arts(lst, "Snow", "leaderboardButton", "snowFlake", "scrollBar");
		Label("rank", lst);
		ls.titleText = Label("title", lst);
		ls.backButton = Art("backButton", lst);
		LeaderBoardCreator board = Off(Art("leaderboard", lst, typeof(LeaderBoardCreator))).GetComponent<LeaderBoardCreator>();
		LeaderBoardTile tile = Off(Obj("Tile", board.transform, typeof(LeaderBoardTile))).GetComponent<LeaderBoardTile>();
		tile.number = Add<UILabel>("number", tile.transform); tile.userName = Add<UILabel>("userName", tile.transform);
		tile.score = Add<UILabel>("score", tile.transform); tile.truck = Add<UILabel>("truck", tile.transform);
		board.tile = tile.gameObject; board.tileSeperation = 1.5f;

		EndLevelInfo end = Off(Obj("LevelEnd", lst, typeof(EndLevelInfo))).GetComponent<EndLevelInfo>();
		Transform et = end.transform;
		foreach (string n in new[] { "time", "money", "moneyPenalty" }) Label(n, et, typeof(TweenScale));
		foreach (string n in new[] { "timePenalty", "baseCash", "bonusCash", "damageCash" }) Label(n, et);
		Arts(et, "continueButton", "garageButton");
		// The end panel shares the level selection's title label.
		end.title = ls.titleText;
		end.restartButton = Art("endRestartButton", et);
		end.purchaseUpgradesMenu = Off(Art("purchaseUpgradesMenu", et));
		Arts(end.purchaseUpgradesMenu.transform, "upgradeYes", "upgradeNo");
		ls.endLevelPanel = end.gameObject;

		GameObject truckBase = Obj("TruckBase");
		// The truck starts three units up and eight back from the origin.
		At(truckBase, 0, 3, -8);
		GameObject truck = Truck(Add<GetTruckParts>("TruckParts"), truckBase.transform);
		Transform camTarget = Obj("CamTarget", truck.transform).transform;
		TruckControls tc = truck.GetComponent<TruckControls>();
		Transform touch = Obj("touchControls", ui, typeof(TabletControl)).transform;
		tc.touchControls = touch.gameObject;
		// Order is gas, brake, right, left, gear. The tablet control takes the first four by
		// index.
		tc.buttons = Arts(touch, "GasButton", "BrakeButton", "RightButton", "LeftButton", "GearButton");
		TabletControl tablet = touch.GetComponent<TabletControl>();
		tablet.gas = tc.buttons[0].transform; tablet.brake = tc.buttons[1].transform; tablet.right = tc.buttons[2].transform; tablet.left = tc.buttons[3].transform;
		tablet.tabletScale = Vector3.one * 1.5f;
		Add<NGUITouchButtonClick>("TouchClick", ui).clickTags = new List<string>();
		NewTracks tracks = truck.AddComponent<NewTracks>();
		// Skidmarks is a stub type, so Fill leaves its fields alone.
		tracks.skidM = Add<Skidmarks>("Skidmarks"); tracks.pos = tc.wheels[0].transform; tracks.rigid = tc.mainRigidbody;

		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(CameraFollowCollision), typeof(WireFrameTest));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = 40;
		CameraFollowCollision follow = cam.GetComponent<CameraFollowCollision>();
		follow.target = camTarget; follow.camFollow = Obj("CamFollow").transform;
		// The camera collides only with layer 11, which is the ground.
		follow.offset = new Vector3(0, 3, -10); follow.distance = 10; follow.height = 2; follow.collisionLayers = 1 << 11;

		LevelStuff stuff = Obj("LevelStuff", null, typeof(AudioSource), typeof(LevelStuff)).GetComponent<LevelStuff>();
		stuff.tag = "LevelStuff";
		// LevelStuff starts disabled, with its payouts, penalties, vehicle and end panel set by
		// hand.
		stuff.enabled = false;
		stuff.winCash = 1000; stuff.winAgainCash = 300; stuff.goldCashBonus = 0.5f; stuff.damageCashReduction = 2; stuff.timePenalty = 3; stuff.cratePenalty = 5;
		stuff.vehicle = tc.mainRigidbody; stuff.levelEndStuff = end.gameObject; stuff.mainCam = cam.transform; stuff.audioSource = stuff.GetComponent<AudioSource>();
		Add<OnlineScoreHandler>("OnlineScores");
		Add<UploadLevel>("LevelUploader");

		InGameButtons igb = Add<InGameButtons>("InGameButtons");
		igb.vehicle = truck; igb.levelSelectionMenu = ls.gameObject; igb.levelSelectBackButton = ls.backButton;

		LevelEditor le = Add<LevelEditor>("LevelEditor");
		le.mainCam = cam.GetComponent<Camera>(); le.gamePlayButton = play;
		le.levelPiecesParent = level; le.levelPieces = pieces.ToList();
		// The category lists hold piece indices from Pieces: 0 and 1 under "Course", 2 to 4 under
		// "Obstacles".
		le.catagories = new[] { new LevelEditor.pieceButtonMenus { Name = "Course", pieces = new[] { 0, 1 } }, new LevelEditor.pieceButtonMenus { Name = "Obstacles", pieces = new[] { 2, 3, 4 } } };
		le.gridSnapSize = 1; le.moveSpeedDamper = 0.05f; le.rotationSensitivity = 1; le.buttonSeperation = 1.5f; le.layerMask = 1 << 9;
		le.editorCamFollow = Obj("EditorCamFollow").transform;
		le.editorArrows = Off(Obj("EditorArrows"));
		// The touch plane behind the whole interface, where a drag orbits the camera.
		GameObject plane = Obj("camPlane", uiCam.transform, typeof(BoxCollider));
		// Eleven units in front of uiCam. Once Build moves the camera to z -10, the plane sits at
		// z 1, just behind the boxes at z 0. Its 4000 x 4000 face catches any ray that misses
		// them.
		At(plane, 0, 0, 11);
		plane.GetComponent<BoxCollider>().size = new Vector3(4000, 4000, 0.1f);
		le.camPlane = follow.cameraPlane = plane;
		string[] axes = { "xCol", "yCol", "zCol" };
		// One arrow per axis, a unit out along x, y or z, on layer 14 with a half-size collider.
		for (int i = 0; i < 3; i++) {
			GameObject a = Obj(axes[i], le.editorArrows.transform, typeof(BoxCollider));
			At(a, i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
			a.layer = 14;
			a.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
		}
		Transform eui = Obj("editorUI", ui).transform;
		le.editorUI = eui.gameObject;
		Arts(eui, "rotateButton", "moveButton", "listControlButton", "dynamicButton", "saveButton", "deleteButton", "dupButton", "camPlusButton", "camMinusButton", "dynCheckMark");
		Transform save = Off(Obj("saveMenu", eui)).transform, load = Off(Obj("loadMenu", eui)).transform;
		Arts(save, "saveFileButton", "uploadLevelButton", "saveTextBox");
		Label("saveLevelText", save);
		Transform pre = Obj("loadPreMenu", load).transform, pick = Off(Obj("loadLevelMenu", load)).transform;
		Arts(pre, "loadLevelButton", "newLevelButton");
		Arts(pick, "chooseLevelLeft", "chooseLevelRight", "loadLevel");
		Label("loadLevelText", pick);
		le.editorMenu = Obj("editorMenu", eui).transform;
		// Set at Row + 40 in world space, then shifted 5.55 to the right in its parent's space.
		le.editorMenu.position = new Vector3(0, Row + 40, 0);
		le.editorMenu.localPosition += Vector3.right * 5.55f;
		le.pieceButtonParent = Obj("pieceButtonParent", le.editorMenu).transform;
		// The piece button parent is given a strip spot at Row + 40.
		le.pieceButtonParent.position = new Vector3(2 * slot++, Row + 40, 0);
		le.pieceButton = Obj("pieceButton", le.pieceButtonParent, typeof(UISprite), typeof(BoxCollider));
		Obj("ButtonText", le.pieceButton.transform, typeof(UILabel));
		Grid grid = Add<Grid>("EditorGrid");
		grid.cube = Prefab(Obj("GridCube", null, typeof(MeshFilter)));
		// A three-by-three grid spaced 20 apart, starting at (-20, -1.5, -20).
		grid.gridX = grid.gridZ = 3; grid.gridSpacing = 20; grid.startPos = new Vector3(-20, -1.5f, -20);

		SnowMode snow = Add<SnowMode>("SnowMode");
		snow.mainCam = le.mainCam; snow.light = sun.GetComponent<Light>(); snow.ground = ground.GetComponent<MeshRenderer>();
		// Includes inactive children, so all six tire mesh colliders are picked up, the 6x6's
		// middle pair among them.
		snow.wheels = truck.GetComponentsInChildren<MeshCollider>(true);
		snow.particleColor = Color.white;
		foreach (GameObject g in Arts(ui, "snowyMainMesh", "snowyGround", "snowTrees", "snowParticles", "snowSounds")) Off(g);
		Add<SoundSetting>("SoundSetting");
		raycastShadows shadows = Add<raycastShadows>("ShadowCaster");
		shadows.lightSource = sun.transform; shadows.gridX = shadows.gridZ = 2; shadows.gridSpacing = 0.5f;
		// Mask 1 << 8 is the truck frame's layer and 1 << 11 is the ground's.
		shadows.mask1 = 1 << 8; shadows.mask2 = 1 << 11;
		GameObject chunk = Obj("ShadowChunk", null, typeof(MeshFilter));
		chunk.tag = "ShadowChunk";
		// The chunk is tagged "ShadowChunk" and kept out of FindAny and Thing as a template.
		shadows.shadowChunk = Prefab(chunk);
	}
}
