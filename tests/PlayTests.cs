// Driving, the level list, the pause menu, the level editor, settings, collision effects and the small helpers.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Driving, the level list, pause, editor, settings and damage are tested the same way, most of
/// them in scene 2.
/// </summary>
public class PlayTests : GameTest {
	public PlayTests(Server s) : base(s) { }

	[Fact]
	public void DrivingThrottleSteerGearSlowMotionAndTheFollowingCamera() {
		Level();
		Do("click playLevelButton", "wait 0.3");
		TruckControls c = Get<TruckControls>("Truck");
		Rigidbody wheel = Get<Rigidbody>("TireRR");
		// The throttle axis climbs to about 1 and starts the rear wheel turning.
		Do("key up 30");
		Assert.InRange(c.axis1, 0.9f, 1.1f);
		Assert.InRange(wheel.angularVelocity.magnitude, 1f, 20f);
		Do("key left 30");
		Assert.InRange(c.axis2, -1.1f, -0.9f);
		// The steering wheel turns 270 degrees per unit of steer, so full left at -1 gives 90.
		Assert.Equal(270 * c.axis2 + 360, Get("SteeringWheel").transform.localEulerAngles.y, 1);
		// The front joint turns 30 degrees per unit, opposite in sign to the axis.
		Assert.Equal(Quaternion.Euler(30 * -c.axis2, 0, 0), Get<ConfigurableJoint>("TireFL").targetRotation);
		float spin = wheel.angularVelocity.magnitude;
		Do("key down 2");
		// Braking from forward speed sets the throttle to 0 instead of reversing.
		Assert.Equal(0, c.axis1, 2);
		Assert.True(wheel.angularVelocity.magnitude > 0.75f * spin); // five times the brake only at low spin
		Do("key down 30");
		// Held longer, the brake nearly stops the wheel.
		Assert.True(wheel.angularVelocity.magnitude < 0.5f);
		Do("key r");
		// The gear key sets reverse to -1 and caps wheel spin at 6.
		Assert.Equal((-1, 6f), (c.reverse, wheel.maxAngularVelocity));
		Do("key up 30");
		Assert.True(c.axis1 < -0.9f);
		Input.SetKey("space", true);
		Do("wait 0.1");
		// While space is held, time runs at 0.3; it returns to 1 one short wait after release.
		Assert.Equal(0.3f, Time.timeScale);
		Input.SetKey("space", false);
		Do("wait 0.02");
		Assert.Equal(1f, Time.timeScale);
		float z = Get("Main Camera").transform.position.z;
		Do("push Truck 0 0 10", "wait 2");
		// The camera follows the pushed truck more than 15 units along z.
		Assert.True(Get("Main Camera").transform.position.z > z + 15);
		Clean();
	}

	[Fact]
	public void TouchButtonsDriveOnPhones() {
		Application.platform = RuntimePlatform.Android;
		Level();
		Do("click playLevelButton", "wait 0.3");
		Assert.True(Get("touchControls").activeSelf);
		Camera ui = Get<Camera>("UICam");
		Touch At(string b, TouchPhase p) => new Touch { position = ui.WorldToScreenPoint(Get(b).transform.position), phase = p };
		// A Began touch on the gear button switches to reverse. The later Stationary gear touch
		// does not switch back.
		Input.SetTouches(new[] { At("GearButton", TouchPhase.Began) });
		Do("wait 0.016");
		Input.SetTouches(new[] { At("GasButton", TouchPhase.Stationary), At("LeftButton", TouchPhase.Stationary), At("GearButton", TouchPhase.Stationary) });
		Do("wait 0.5");
		TruckControls c = Get<TruckControls>("Truck");
		// In reverse, gas drives the throttle below -0.9 and the left button steers below -0.9.
		Assert.True(c.axis1 < -0.9f);
		Assert.True(c.axis2 < -0.9f);
		Assert.Equal(-1, c.reverse);
		Do("push Truck 0 0 50");
		Input.SetTouches(new Touch[0]);
		Do("wait 0.5");
		Assert.True(Math.Abs(c.axis1) < 0.1f); // released at speed, the throttle still falls
		Clean();
	}

	[Theory, InlineData(50, true, false), InlineData(130, true, true)]
	public void DamageBringsSmokeThenFireWhichCutsTheThrottle(int damage, bool smoke, bool fire) {
		Level();
		Do("click playLevelButton", "wait 0.3", "hit Truck Ground " + damage);
		Input.SetKey(KeyCode.UpArrow, true);
		Do("wait 0.3");
		TruckControls c = Get<TruckControls>("Truck");
		// 50 damage brings only smoke. 130 also lights the fire, which holds the throttle at 0
		// while up is pressed.
		Assert.Equal((smoke, fire, fire), (c.damageSmoke.isPlaying, c.fire.activeSelf, c.axis1 == 0));
		// Fire disables the engine sound.
		Assert.Equal(!fire, Get<AudioSource>("EngineSound").enabled);
		Clean();
	}

	[Fact]
	public void EngineSoundPitchFollowsTheWheelsAndShiftsBetweenRanges() {
		Level();
		Do("click playLevelButton", "wait 0.6");
		AudioSource s = Get<AudioSource>("EngineSound");
		Assert.True(s.isPlaying && s.loop);
		Assert.Equal(0.8f, s.pitch, 2); // at rest, the bottom of the first range
		Rigidbody[] wheels = Get<TruckControls>("Truck").wheels;
		foreach (Rigidbody w in wheels) w.angularVelocity = new Vector3(2.5f, 0, 0);
		Do("wait 1");
		// A wheel spin of 2.5 reaches the top pitch 1.15 at full volume.
		Assert.Equal((1.15f, 1f), (s.pitch, s.volume));
		int plays = s.playCount;
		foreach (Rigidbody w in wheels) w.angularVelocity = new Vector3(8.5f, 0, 0);
		Do("wait 0.016");
		Assert.Equal(1.15f, s.pitch, 2);
		// Jumping to 8.5 keeps pitch 1.15 for that frame, restarts the clip once and lowers the
		// volume, as a shift into the next range.
		Assert.Equal(plays + 1, s.playCount);
		Assert.True(s.volume < 1);
		foreach (Rigidbody w in wheels) w.angularVelocity = new Vector3(1, 0, 0);
		Do("wait 1");
		// Spin 1 settles at pitch 0.94.
		Assert.Equal(0.94f, s.pitch, 2);
		Clean();
	}

	[Fact]
	public void PauseMenuPausesResumesSwitchesTheCameraAndLeaves() {
		Level();
		Do("click pauseButton", "wait 0.4");
		Assert.Equal(0, Time.timeScale);
		// The pause menu scales to one and time stops. Resuming restores time and scales the menu
		// to zero.
		Assert.Equal(Vector3.one, Get("pauseMenu").transform.localScale);
		Assert.False(Get("everyplayButton").activeSelf);
		Do("click resumeButton", "wait 0.4");
		Assert.Equal((1f, Vector3.zero), (Time.timeScale, Get("pauseMenu").transform.localScale));
		float low = Get("CamFollow").transform.localPosition.y;
		Do("click pauseButton", "wait 0.4", "click camButton", "wait 0.4");
		Assert.Equal(1, Time.timeScale);
		// The camera button raises CamFollow by more than 4 and resumes the game.
		Assert.True(Get("CamFollow").transform.localPosition.y > low + 4);
		Do("click pauseButton", "wait 0.4", "click menuButton");
		// Going back to the menu loads scene 1 with time running again.
		Assert.Equal((1, 1f), (Application.loadedLevel, Time.timeScale));
		Clean();
	}

	[Fact]
	public void EscapePausesAndResumes() {
		Level();
		Do("key escape", "wait 0.4");
		Assert.Equal(0, Time.timeScale);
		Do("key escape", "wait 0.4");
		Assert.Equal(1, Time.timeScale);
		Clean();
	}

	[Fact]
	public void LevelListShowsLevelsBestTimeSnowModeAndChoosesALevel() {
		PlayerPrefs.SetFloat("MeadowTime", 12.5f);
		File.WriteAllText(Path.Combine(data, "Mine.txt"), "2,1,0,0,5,0,0,0\n");
		Level();
		Do("click pauseButton", "wait 0.4", "click changeLevelButton", "wait 0.1");
		Assert.Equal(new[] { "Meadow", "Quarry", "Mine" }, Get("listParent").GetComponentsInChildren<UILabel>().Select(l => l.text));
		// Best times show as minutes:seconds:milliseconds, so 12.5 reads 0:12:500. The gold gear
		// is shown for that time.
		Assert.Equal(("0:12:500", true), (Label("bestTime"), Get("goldGear").activeSelf));
		Assert.Contains("[scene 2]", Do("click Meadow"));
		Do("wait 0.1", "click pauseButton", "wait 0.4", "click changeLevelButton", "wait 0.1", "click Snow");
		Assert.Equal(1, PlayerPrefs.GetInt("SnowMode"));
		// Snow mode renames the level Meadow Winter. That name has no stored time, so dashes are
		// shown.
		Assert.Equal(("Meadow Winter", "--:--:--"), (Get("listParent").GetComponentsInChildren<UILabel>()[0].text, Label("bestTime")));
		Clean();
	}

	// Dragging the list up by two buttons centres the third entry, a saved level, which keeps its name and can then be chosen.
	[Fact]
	public void LevelThatWasNotCentredIsChosenByDraggingTheList() {
		File.WriteAllText(Path.Combine(data, "Mine.txt"), "2,1,0,0,5,0,0,0\n");
		PlayerPrefs.SetFloat("MineTime", 7.25f);
		Level();
		Do("click pauseButton", "wait 0.4", "click changeLevelButton", "wait 0.1");
		// Clicking a list entry that is not centred does not load it.
		Assert.DoesNotContain("[scene 2]", Do("click Mine"));
		Do("drag Meadow 0 8", "wait 0.5");
		Assert.Equal(new[] { "Meadow", "Quarry", "Mine" }, Get("listParent").GetComponentsInChildren<UILabel>().Select(l => l.text));
		// The centred saved level shows its time from MineTime, and choosing it sets CurrentLevel
		// to 2.
		Assert.Equal("0:7:250", Label("bestTime"));
		Assert.Contains("[scene 2]", Do("click Mine"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Clean();
	}

	[Theory, InlineData(null), InlineData("MeadowTime"), InlineData("Meadow WinterTime"), InlineData("DevMode")]
	public void LevelIsUnlockedByThePreviousLevelsTimeOrDevMode(string key) {
		if (key == "DevMode") PlayerPrefs.SetInt(key, 1); else if (key != null) PlayerPrefs.SetFloat(key, 20);
		Level();
		// Quarry is unlocked by a stored MeadowTime, by a stored Meadow WinterTime or by DevMode.
		// Meadow is never locked.
		Assert.Equal(key == null, FindLabel("Quarry").transform.parent.Find("Lock").gameObject.activeSelf);
		Assert.False(FindLabel("Meadow").transform.parent.Find("Lock").gameObject.activeSelf);
		Clean();
	}

	[Fact]
	public void LeaderboardShowsTheLevelsBestScoresAndTheRank() {
		string id = Guid.NewGuid().ToString("N").Substring(0, 6);
		// The Guid suffix keeps these names apart from other runs' scores on the shared server.
		foreach ((string u, string t) in new[] { ("a" + id, "0.5"), ("me" + id, "0.625"), ("b" + id, "0.75") })
			Post("submitscores.php", "UserName", u, "Level", "Meadow", "Score", t, "Truck", "Truck " + u);
		PlayerPrefs.SetString("UserName", "me" + id);
		PlayerPrefs.SetFloat("MeadowTime", 0.625f);
		Level();
		Do("click pauseButton", "wait 0.4", "click changeLevelButton", "wait 0.1", "click leaderboardButton");
		Assert.Equal("Meadow Highscores", Label("title"));
		Until(() => Get("leaderboard").GetComponentsInChildren<LeaderBoardTile>().Length > 2 && Label("rank") == "#2");
		var rows = Get("leaderboard").GetComponentsInChildren<LeaderBoardTile>().Take(3).Select(t => (t.number.text, t.userName.text, t.score.text, t.truck.text));
		// Rows are ordered by score, and 0.625 s is shown as 0:0:625 with rank #2.
		Assert.Equal(new[] { ("1", "a" + id, "0:0:500", "Truck a" + id), ("2", "me" + id, "0:0:625", "Truck me" + id), ("3", "b" + id, "0:0:750", "Truck b" + id) }, rows);
		Do("click backButton");
		Assert.Equal("Select Level", Label("title"));
		Assert.False(Get("leaderboard").activeSelf);
		// The next level's board, with the server gone, shows none of this level's scores.
		Environment.SetEnvironmentVariable("TRUCK_SERVER", "127.0.0.1:9");
		Do("drag Meadow 0 4", "wait 0.5", "click leaderboardButton");
		Until(() => output.Contains("Error: "));
		Do("wait 0.1");
		Assert.Equal("Quarry Highscores", Label("title"));
		Assert.DoesNotContain(Get("leaderboard").GetComponentsInChildren<LeaderBoardTile>(), t => t.userName.text == "a" + id);
		Clean();
	}

	// The editor with the menu's sample level in the save folder, as the menu leaves it.
	void Editor() {
		// The sample is copied under the name test.txt into the data folder before the level is
		// built.
		File.WriteAllText(Path.Combine(data, "test.txt"), File.ReadAllText(Path.Combine(Scenes.LevelsFolder, "Sample.txt")));
		Level();
		Do("click pauseButton", "wait 0.4", "click editorButton", "wait 0.5");
	}

	/// <summary>
	/// Nine \b entries precede the name, erasing up to nine characters already in the text box.
	/// </summary>
	void Save(string name) => Do("click saveButton", "click saveTextBox", "type " + string.Concat(Enumerable.Repeat("\\b", 9)) + name, "click saveFileButton");

	[Fact]
	public void EditorPlacesMovesFlagsCopiesDeletesAndSaves() {
		Editor();
		Assert.False(Get("gameControls").activeSelf);
		Do("click newLevelButton", "wait 0.1");
		Assert.Empty(Kids("Level"));
		Do("click Course", "click StartingPlatform", "key right 3");
		GameObject p = GameObject.Find("StartingPlatform(Clone)");
		// The placed platform ends at (2,0,0), turned 270 degrees about x.
		Assert.Equal((new Vector3(2, 0, 0), 270f), (p.transform.position, p.transform.eulerAngles.x));
		Do("click dynamicButton");
		Assert.Equal((1, true), (p.GetComponent<ObjectInfo>().isDynamic, Get("dynCheckMark").activeSelf));
		Do("click dupButton", "key up 3");
		// The copy is selected and moved up to (2,2,0), leaving the original in place.
		Assert.Equal(new Vector3(2, 2, 0), GameObject.Find("StartingPlatform(Clone)(Clone)").transform.position);
		Do("click deleteButton", "wait 0.1");
		Assert.False(GameObject.Find("StartingPlatform(Clone)(Clone)"));
		Save("Mine");
		// Only the original is saved: type 0, dynamic 1, position (2,0,0), angles (270,0,0).
		Assert.Equal("0,1,2,0,0,270,0,0\n", File.ReadAllText(Path.Combine(data, "Mine.txt")));
		Clean();
	}

	// With no level saved yet, the load button does nothing; a new level saved under a name is the one played on leaving.
	[Fact]
	public void NewLevelSavedWhenNoneWasIsPlayedOnLeaving() {
		Level();
		Do("click pauseButton", "wait 0.4", "click editorButton", "wait 0.5", "click loadLevelButton");
		Assert.False(Get("loadLevelMenu").activeSelf);
		Do("click newLevelButton", "click Obstacles", "click TNT", "key right 3");
		Save("Mine");
		Do("click pauseButton", "wait 0.4", "click editorButton", "wait 0.1");
		// Leaving the editor sets CurrentLevel to 2 and builds the saved file with its one TNT.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(new[] { ("TNT(Clone)", new Vector3(2, 0, 0)) }, Kids("Level").Select(t => (t.name, t.localPosition)));
		Clean();
	}

	// A 37 pixel drag turns the piece 35 degrees.
	[Fact]
	public void EditorRotatesByDraggingAHandleInFiveDegreeSteps() {
		Editor();
		Do("click newLevelButton", "click Course", "click StartingPlatform", "click rotateButton", "drag yCol 37 0 1");
		// A y angle of 325 is -35 degrees, so the drag turns the piece the negative way.
		Near(new Vector3(270, 325, 0), GameObject.Find("StartingPlatform(Clone)").transform.eulerAngles);
		Clean();
	}

	[Theory, InlineData("camPlusButton", -26), InlineData("camMinusButton", -6)]
	public void EditorZoomStaysInItsRange(string button, float z) {
		Editor();
		for (int i = 0; i < 10; i++) Do("click " + button);
		// Ten zoom clicks stop at the offset limits: -26 for plus and -6 for minus.
		Assert.Equal(z, Get<CameraFollowCollision>("Main Camera").offset.z);
		Clean();
	}

	[Fact]
	public void SavedLevelLoadsBackToTheSameLayout() {
		Editor();
		Do("click newLevelButton", "click Obstacles", "click Cone", "key right 3", "click dynamicButton", "click Ground");
		Do("click TNT", "key up 3");
		Save("Mine");
		Do("click pauseButton", "wait 0.4", "click editorButton", "wait 0.1", "click pauseButton", "wait 0.4", "click editorButton", "wait 0.5", "click loadLevelButton");
		// The load menu is stepped right at most three times until Mine is shown.
		for (int i = 0; i < 3 && Label("loadLevelText") != "Mine"; i++) Do("click chooseLevelRight");
		Do("wait 0.1");
		var pieces = Kids("Level").Select(t => (t.name, t.localPosition, t.eulerAngles, t.GetComponent<ObjectInfo>().isDynamic));
		// The cone keeps its dynamic flag and the TNT does not. Both keep their positions and the
		// 270 degree x angle.
		Assert.Equal(new[] { ("Cone(Clone)", new Vector3(2, 0, 0), new Vector3(270, 0, 0), 1), ("TNT(Clone)", new Vector3(2, 2, 0), new Vector3(270, 0, 0), 0) }, pieces);
		Clean();
	}

	[Fact]
	public void LeavingTheEditorPlaysTheSavedLevel() {
		Editor();
		Do("click loadLevelButton", "wait 0.1", "click Obstacles", "click TNT", "key right 3");
		Save("test");
		Do("click pauseButton", "wait 0.4", "click editorButton", "wait 0.1");
		// Saving over test.txt and leaving plays the sample's pieces plus the added TNT.
		Assert.Equal(File.ReadAllLines(Path.Combine(Scenes.LevelsFolder, "Sample.txt")).Length + 1, Kids("Level").Length);
		Assert.Contains(("TNT(Clone)", new Vector3(2, 0, 0)), Kids("Level").Select(t => (t.name, t.localPosition)));
		Clean();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void EditorUploadsTheSavedLevel(bool serverDown) {
		PlayerPrefs.SetString("UserName", "ed");
		if (serverDown) Environment.SetEnvironmentVariable("TRUCK_SERVER", "127.0.0.1:9");
		Editor();
		string name = "Up" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Do("click newLevelButton", "click Obstacles", "click TNT");
		Save(name);
		Do("click saveButton", "click uploadLevelButton");
		Until(() => Label("text") != "");
		Assert.Equal(serverDown ? Color.red : Color.white, Get<UILabel>("text").color);
		Assert.Equal(!serverDown, Label("text") == "Upload Complete!");
		// The logged level text holds the TNT line with the newline written as the two characters
		// \n. It appears only when the server is reachable.
		Assert.Equal(!serverDown, server.Log.Contains("UploadLevel.php UserName=ed&LevelName=" + name + "&LevelInfo=4,0,0,0,0,270,0,0\\n"));
		Clean();
	}

	[Theory, InlineData(true), InlineData(false)]
	public void SettingsForSoundMusicSnowAndTabletLayout(bool on) {
		foreach (string k in new[] { "Sounds", "Music", "SnowMode", "DeviceType" }) PlayerPrefs.SetInt(k, on ? 1 : 0);
		Application.platform = RuntimePlatform.Android;
		// The listener is unpaused first, so the off case cannot inherit a pause.
		AudioListener.pause = false;
		Level();
		Assert.Equal((on, on), (AudioListener.pause, Get<AudioSource>("music").mute));
		// Snow shows the snowy ground, hides the plain ground's renderer and clears the camera to
		// a solid colour instead of the skybox.
		Assert.Equal((on, !on), (Get("snowyGround").activeSelf, Get<MeshRenderer>("Ground").enabled));
		Assert.Equal(on ? CameraClearFlags.SolidColor : CameraClearFlags.Skybox, Get<Camera>("Main Camera").clearFlags);
		// Snow also gives the tyre collider the snow material, adds NewTracks to the truck and
		// draws skidmarks after a hit.
		Assert.Equal(on ? "snow" : null, Get<MeshCollider>("TireRR").material?.name);
		Assert.Equal(on, Get<NewTracks>("Truck") != null);
		Do("hit Truck Ground 1", "wait 0.2");
		Assert.Equal(on, Get("Skidmarks").GetComponent<MeshFilter>()?.sharedMesh.vertices.Length > 0);
		// The tablet layout scales the gas button to 1.5.
		Assert.Equal(on ? 1.5f : 1f, Get("GasButton").transform.localScale.x);
		Clean();
	}

	[Fact]
	public void ShadowSettingTurnsTheSunsShadowsOff() {
		Level();
		Assert.NotEqual(LightShadows.None, Get<Light>("Sun").shadows);
		PlayerPrefs.SetInt("ShadowSetting", 1);
		Begin(2);
		Do("wait 0.1");
		Assert.Equal(LightShadows.None, Get<Light>("Sun").shadows);
	}

	/// <summary>
	/// Dent is the largest distance any vertex moved between two meshes of equal vertex order.
	/// </summary>
	static float Dent(Vector3[] a, Vector3[] b) => a.Zip(b, (x, y) => (x - y).magnitude).Max();

	[Fact]
	public void HitDentsAndDarkensTheBodyLiftsTheHoodAndSounds() {
		Level();
		Do("click playLevelButton", "wait 0.3");
		Vector3[] before = Get<MeshFilter>("Body0").sharedMesh.vertices;
		AudioSource s = Get<AudioSource>("Truck");
		int plays = s.playCount;
		Do("hit Truck Ground 20", "wait 0.1");
		Assert.Equal(20, Get<ImpactMeshDeform>("Truck").amountOfDamage, 3);
		Mesh body = Get<MeshFilter>("Body0").sharedMesh;
		// A 20 hit dents at most 20 × 0.01 × (1 − √0.75 / 1.5), about 0.2 × 0.4226 = 0.0845.
		Assert.Equal(20 * 0.01f * (1 - (float)Math.Sqrt(0.75) / 1.5f), Dent(before, body.vertices), 4);
		// The brightest red channel falls to 1 − 20/45, about 0.556.
		Assert.Equal(1 - 20 / 45f, body.colors.Max(c => c.r), 4);
		Assert.InRange(GameObject.Find("Hood").transform.localEulerAngles.x, 200, 359);
		// The hit sound plays once at volume 2.
		Assert.Equal((plays + 1, 2f), (s.playCount, s.volume));
		Do("hit Cone(Clone) Truck 5");
		// A hit on another body plays at that body's position at volume 0.5.
		Assert.Equal((Get("Cone(Clone)").transform.position, 0.5f), (Get("WorldSounds").transform.position, Get<AudioSource>("WorldSounds").volume));
		Clean();
	}

	// Without the separate hood or the vertex colours, starting a run still puts the dented body back.
	[Theory, InlineData(false, true), InlineData(true, false)]
	public void StartingARunRestoresTheBodyWithoutHoodOrColours(bool hood, bool colours) {
		Own(0, T(0));
		Begin(2);
		ImpactMeshDeform d = Get<ImpactMeshDeform>("Truck");
		// The flags are set before the half-second wait, so they take effect before the scene
		// starts.
		d.useSeperateHood = hood;
		d.useVertexShader = colours;
		Do("wait 0.5");
		Vector3[] before = Get<MeshFilter>("Body0").sharedMesh.vertices;
		Do("hit Truck Ground 20", "click playLevelButton", "wait 0.1");
		Assert.Equal(0, d.amountOfDamage);
		// Starting the run clears the damage and puts every vertex back.
		Assert.Equal(before, Get<MeshFilter>("Body0").sharedMesh.vertices);
		Clean();
	}

	// A body hits by its mass, the camera not at all.
	[Theory, InlineData("Cone(Clone)", 0.005f, 20), InlineData("Main Camera", 0, 0)]
	public void DentFromABodyOrTheCamera(string other, float impact, float damage) {
		Level();
		Do("click playLevelButton", "wait 0.3");
		Vector3[] before = Get<MeshFilter>("Body0").sharedMesh.vertices;
		Do("hit Truck " + other + " 20");
		// The cone dents at half the ground's factor, 0.005 against 0.01, yet records the full 20
		// damage. The camera neither dents nor damages.
		Assert.Equal(20 * impact * (1 - (float)Math.Sqrt(0.75) / 1.5f), Dent(before, Get<MeshFilter>("Body0").sharedMesh.vertices), 4);
		Assert.Equal(damage, Get<ImpactMeshDeform>("Truck").amountOfDamage);
		Clean();
	}

	[Fact]
	public void SmallHelpersGridSolverShadowsAndTheMenuCamerasPath() {
		Level();
		Do("click playLevelButton", "wait 0.3");
		// The grid holds nine cubes, the sixth at (20, -1.5, 0).
		Assert.Equal(9, Kids("EditorGrid").Count(t => t.name == "GridCube(Clone)"));
		Assert.Equal(new Vector3(20, -1.5f, 0), Kids("EditorGrid")[5].position);
		Assert.Equal(12, Get<Rigidbody>("Truck").solverIterationCount);
		GameObject[] chunks = GameObject.FindGameObjectsWithTag("ShadowChunk");
		Assert.Contains(chunks, c => c.transform.position == new Vector3(0, -0.49f, 0));
		Get("Truck").transform.eulerAngles = new Vector3(0, 0, 30);
		Do("wait 0.02");
		// The blob shadow keeps a 90 degree x angle and copies the truck's 30 degree roll about z.
		Assert.True(Quaternion.Angle(Quaternion.Euler(90, 0, 30), Get("BlobShadow").transform.rotation) < 0.1f);
		Begin(1);
		Do("wait 1");
		// One second into the menu, the camera reaches (7,5,-10), and its look-at point is between
		// x 1.2 and 2.
		Near(new Vector3(7, 5, -10), Get("Main Camera").transform.position);
		Assert.True(Get("camLookAt").transform.position.x < 2 && Get("camLookAt").transform.position.x > 1.2f);
		Clean();
	}

	[Fact]
	public void TurntableSpinsInTheShowroom() {
		Garage(0, T(0));
		Do("click dealerButton", "wait 1");
		// In the dealer, the turntable spins with positive y angular velocity.
		Assert.True(Get<Rigidbody>("Turntable").angularVelocity.y > 0);
	}
}
