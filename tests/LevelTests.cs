// A timed run, the end of a level and online scores.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test sets PlayerPrefs or files first, builds a scene through the GameTest helpers, checks
/// labels, Stuff fields, PlayerPrefs or the server log, and most end with Clean().
/// </summary>
public class LevelTests : GameTest {
	public LevelTests(Server s) : base(s) { }

	[Fact]
	public void TimedRunFromPlatformThroughCheckpointsToFinish() {
		Level();
		// Meadow is built from six pieces under Level; the Quarry test later expects eight.
		Assert.Equal(6, Kids("Level").Length);
		Do("click playLevelButton", "wait 0.5");
		Assert.Equal(new Vector3(0, 3, 0), Get("Truck").transform.position);
		Assert.Equal(("0:0:000", "0/0"), (Label("timerText"), Label("checkpoints")));
		// Moving off the platform starts the run. The checkpoint label then shows a total of 2,
		// and one second later the timer reads about 1.
		Do("push Truck 0 0 5", "wait 1");
		Assert.Equal("0/2", Label("checkpoints"));
		Assert.InRange(Stuff.timer, 0.98f, 1.02f);
		Assert.Equal(270, Get("StartGate").transform.eulerAngles.x, 1);
		// A TNT hit hides the crate's renderer, but the object stays until later in the run.
		Do("hit TNT(Clone) Truck 8");
		Assert.False(Get<MeshRenderer>("TNT(Clone)").enabled);
		Do("enter CheckpointLine Truck");
		Assert.Equal("1/2", Label("checkpoints"));
		// The second line crossing stops the timer. Two seconds later it still reads between 1.03
		// and 1.07. The end screen stays hidden until the step that brings the truck to rest.
		Do("enter CheckpointLine Truck", "wait 1");
		Assert.False(Get("LevelEnd").activeSelf);
		Do("push Truck 0 0 0", "wait 1");
		Assert.False(GameObject.Find("TNT(Clone)"));
		Assert.InRange(Stuff.timer, 1.03f, 1.07f);
		// The timer text is minutes:seconds:milliseconds, so about 1.05 s reads "0:1:0" followed
		// by two more digits.
		Assert.StartsWith("0:1:0", Label("timerText"));
		Assert.True(Get("LevelEnd").activeSelf);
		Assert.Equal("Level Complete!", Label("title"));
		Clean();
	}

	[Theory, InlineData("push Cone(Clone) 60 0 0", 3), InlineData("hit Crate Ground 1", 5)]
	public void PenaltyAddsSecondsByType(string hit, int seconds) {
		Level();
		Drive();
		float before = Stuff.timer;
		Do(hit, "push Cone(Clone) 0 0 0");
		// The 0.04 s above the penalty leaves room for the frame time that passes during the step.
		// For example, a crate row expects a gain between 5 and 5.04.
		Assert.InRange(Stuff.timer - before, seconds, seconds + 0.04f);
		Assert.Equal(("+" + seconds, "1"), (Label("penaltyText"), Label("conesHit")));
		Clean();
	}

	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void PenaltyCountsOnlyWhileTheTimerRuns(int phase) {
		Level();
		Do("click playLevelButton", "wait 0.3");
		// In phase 0 the timer has not started, in phase 1 it runs, and in phase 2 the level is
		// finished. Only phase 1 adds the 5 s crate penalty.
		if (phase > 0) Do("push Truck 0 0 5", "wait 0.2");
		if (phase > 1) Arrive();
		float before = Stuff.timer;
		Do("hit Crate Ground 1");
		Assert.Equal(phase == 1 ? 1 : 0, Stuff.penalties);
		Assert.Equal(phase == 1 ? 5 : 0, Stuff.timer - before, 0.1);
		Clean();
	}

	[Fact]
	public void CheckpointsAreCountedWhenTheTimerStarts() {
		Level();
		// A small push leaves the timer at 0 and the checkpoint label at 0/0. The total only
		// appears once the further move starts the run.
		Do("click playLevelButton", "push Truck 0.4 0 -0.4", "wait 0.5");
		Assert.Equal((0f, "0/0"), (Stuff.timer, Label("checkpoints")));
		Do("push Truck 0 0 -0.6", "wait 0.5");
		Assert.Equal("0/2", Label("checkpoints"));
		Assert.True(Stuff.timer > 0.4f);
		Clean();
	}

	/// <summary>
	/// "u" plus eight hex digits of a new Guid gives each run its own user name. Log and rank
	/// lookups then match only this run.
	/// </summary>
	static string User() => "u" + Guid.NewGuid().ToString("N").Substring(0, 8);

	[Fact]
	public void EndOfLevelPaysSavesTheBestUploadsAndGoesToTheGarage() {
		string user = User();
		PlayerPrefs.SetString("UserName", user);
		Level();
		Drive();
		// Fixing the timer at 6 s makes the pay predictable: 1000 base plus 625 bonus, with
		// nothing taken off for damage, gives 1625.
		Stuff.timer = 6;
		Arrive();
		Do("wait 4.5");
		Assert.Equal(1625, Money);
		Assert.Equal(("+1000", "+625", "-0", "1625"), (Label("baseCash"), Label("bonusCash"), Label("damageCash"), Label("money")));
		float t = Stuff.timer;
		// The timer moves a little past 6 before it stops, so only the two last millisecond digits
		// are left free.
		Assert.Matches("^0:6:0[0-9]{2}$", Label("time"));
		Assert.Equal((t, 0), (PlayerPrefs.GetFloat("MeadowTime"), PlayerPrefs.GetInt("MeadowPenalties")));
		// The submit line carries user, level, the timer value as stored, and truck, and ends with
		// a newline.
		Until(() => server.Log.Contains("submitscores.php action=SubmitHighscore&UserName=" + user + "&Level=Meadow&Score=" + t + "&Truck=Farmco Rustbucket\n"));
		Do("click garageButton", "wait 0.5");
		// Finishing Meadow leaves CurrentLevel at 1, and the garage button loads scene 1.
		Assert.Equal((1, 1), (Application.loadedLevel, PlayerPrefs.GetInt("CurrentLevel")));
		Assert.True(Get("garageButtons").activeSelf);
		Clean();
	}

	[Theory]
	[InlineData(0f, false, 0, 1625)]
	[InlineData(99f, false, 0, 800)]
	[InlineData(0f, true, 0, 1000)]
	[InlineData(0f, false, 30, 1565)]
	[InlineData(99f, true, 200, 0)]
	public void EarningsForFirstWinWinAgainGoldBonusAndDamage(float best, bool penalty, int damage, int cash) {
		// A stored best of 0 counts as a first win and pays 1625. A worse best of 99 pays 800. A
		// penalty removes the bonus, leaving 1000. Thirty damage costs 60 (1625 to 1565). The last
		// row pays nothing.
		PlayerPrefs.SetFloat("MeadowTime", best);
		Level();
		Drive();
		if (penalty) Do("hit Crate Ground 1");
		if (damage > 0) Do("hit Truck Ground " + damage);
		Arrive();
		Do("wait 4.5");
		Assert.Equal(cash, Money);
		Clean();
	}

	[Theory]
	[InlineData(0f, 0, 1)]
	[InlineData(99f, 3, 1)]
	[InlineData(0.5f, 0, 0)]
	public void BestTimeAndPenaltiesKeptOnlyWhenBetter(float time, int penalties, int saved) {
		// A best of 0 is replaced together with its penalties by this run's time and 1 penalty. A
		// best of 99 with 3 penalties is likewise replaced. A best of 0.5 beats the run, so the
		// stored time stays 0.5 and the stored penalties stay 0.
		PlayerPrefs.SetFloat("MeadowTime", time);
		PlayerPrefs.SetInt("MeadowPenalties", penalties);
		Level();
		Drive();
		Do("hit Crate Ground 1");
		Arrive();
		Do("wait 4.5");
		Assert.Equal(saved, PlayerPrefs.GetInt("MeadowPenalties"));
		Assert.Equal(time == 0.5f ? 0.5f : Stuff.timer, PlayerPrefs.GetFloat("MeadowTime"));
		Clean();
	}

	[Fact]
	public void ContinueUnlocksTheNextLevelWhichCanThenBeChosen() {
		Level();
		Drive();
		Arrive();
		Do("wait 4.5");
		// The lock is the Lock sibling of the Quarry label.
		Transform quarryLock = FindLabel("Quarry").transform.parent.Find("Lock");
		Assert.True(quarryLock.gameObject.activeSelf);
		Do("click continueButton", "wait 1.6");
		Assert.Equal("Select Level", Label("title"));
		// Unlocking shrinks the lock to zero scale instead of deactivating it.
		Assert.Equal(Vector3.zero, quarryLock.localScale);
		Do("click Quarry");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Do("wait 0.1");
		Assert.Equal(8, Kids("Level").Length);
		Clean();
	}

	[Fact]
	public void SavedLevelRunKeepsItsBestTimeUnderItsName() {
		// Each line has eight fields: piece type, dynamic flag, x, y, z position and x, y, z
		// angles. The editor test's "0,1,2,0,0,270,0,0" is a dynamic starting platform at (2,0,0)
		// turned 270 degrees about x.
		System.IO.File.WriteAllText(System.IO.Path.Combine(data, "Mine.txt"), "0,0,0,0,0,0,0,0\n1,0,0,0,20,0,0,0\n");
		PlayerPrefs.SetInt("CurrentLevel", 2);
		Level();
		Drive();
		Do("enter CheckpointLine Truck", "push Truck 0 0 0", "wait 5.6");
		// Level 2 is this saved file, and its best time is stored as MineTime, named after the
		// file.
		Assert.Equal(Stuff.timer, PlayerPrefs.GetFloat("MineTime"));
		Clean();
	}

	[Fact]
	public void RestartAtTheEndReloadsTheSameLevel() {
		Level();
		Drive();
		Arrive();
		Do("wait 4.5");
		// The restart reloads scene 2 and keeps CurrentLevel at 0.
		Assert.Contains("[scene 2]", Do("click endRestartButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.False(Get("LevelEnd").activeSelf);
		Clean();
	}

	[Fact]
	public void OnlineScoreAndRankAfterARun() {
		string user = User();
		PlayerPrefs.SetString("UserName", user);
		Level();
		Drive();
		Arrive();
		Until(() => server.Log.Contains("UserName=" + user + "&Level=Meadow&Score="));
		Until(() => Label("rank").StartsWith("#"));
		// The rank label is "#" followed by the server's own GetRank answer for this user.
		Assert.Equal("#" + Post("GetRank.php", "UserName", user, "Level", "Meadow"), Label("rank"));
		Assert.Equal("", PlayerPrefs.GetString("FailedUploadMeadow"));
		Clean();
	}

	// A comma before the decimals, as in German, still keeps the time apart from the truck.
	[Theory, InlineData(false), InlineData(true), InlineData(true, "de-DE")]
	public void FailedUploadIsKeptAndSentAgain(bool serverDown, string culture = "") {
		if (culture != "") CultureInfo.CurrentCulture = new CultureInfo(culture);
		string user = User();
		// Without a server outage the user name is left empty, and the run is still kept as a
		// failed upload. With an outage, TRUCK_SERVER points at a local address where the upload
		// fails.
		PlayerPrefs.SetString("UserName", serverDown ? user : "");
		if (serverDown) Environment.SetEnvironmentVariable("TRUCK_SERVER", "127.0.0.1:9");
		Level();
		Drive();
		Arrive();
		Do("wait 4.5");
		Until(() => PlayerPrefs.GetString("FailedUploadMeadow") != "", 5);
		// The kept entry writes the time with the invariant decimal point, so under de-DE the
		// comma still only separates it from the truck name.
		string t = Stuff.timer.ToString(CultureInfo.InvariantCulture);
		Assert.Equal(t + ",Farmco Rustbucket", PlayerPrefs.GetString("FailedUploadMeadow"));
		Environment.SetEnvironmentVariable("TRUCK_SERVER", server.Host);
		PlayerPrefs.SetString("UserName", user);
		// After the server and user name are restored, opening the level and going to the level
		// list sends the kept score, and its entry is cleared.
		Begin(2);
		Do("wait 0.5", "click pauseButton", "wait 0.4", "click changeLevelButton");
		Until(() => server.Log.Contains("UserName=" + user + "&Level=Meadow&Score=" + t + "&Truck=Farmco Rustbucket\n"));
		Assert.Equal("", PlayerPrefs.GetString("FailedUploadMeadow"));
		Clean();
	}
}
