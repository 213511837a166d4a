// The splash, the main menu, the garage, the dealer, saved trucks, the menu's level preview, coin codes and pop-ups.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu scenes are tested the same way. Scene 0 is the splash, scene 1 the menu and garage, and
/// scene 2 the level, as the loadedLevel checks show.
/// </summary>
public class MenuTests : GameTest {
	public MenuTests(Server s) : base(s) { }

	[Fact]
	public void SplashLoadsTheMenuAfterItsDelay() {
		// The frame rate is reset to -1 first, so the later check that it is 60 proves the splash
		// or menu set it.
		Application.targetFrameRate = -1;
		Begin(0);
		// The menu loads between 1.9 and 2.1 s after the splash starts.
		Do("wait 1.9");
		Assert.Equal(0, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(60, Application.targetFrameRate);
		Do("wait 0.3");
		AudioSource music = Get<AudioSource>("music");
		Assert.True(music.loop && music.isPlaying);
		Clean();
	}

	[Fact]
	public void MainMenuOpensItsMenusGoesBackFollowsLinksAndQuits() {
		Menu(0, T(0));
		Do("click StoreButton", "wait 1");
		Assert.True(Get("storeMenu").activeSelf);
		// Opened menus slide in to a y position of about 246.2, checked to one decimal.
		Assert.Equal(246.2f, Get("storeMenu").transform.position.y, 1);
		Do("key escape", "wait 1");
		Assert.False(Get("storeMenu").activeSelf);
		Do("click OptionsButton", "wait 1");
		Assert.Equal(246.2f, Get("optionsMenu").transform.position.y, 1);
		Do("click exitButton", "wait 1");
		Assert.False(Get("optionsMenu").activeSelf);
		Assert.Contains("[url] http://games-studio.example/", Do("click moreGamesButton"));
		Assert.Contains("[url] https://twitter.com/games_studio", Do("click twitterButton"));
		// Escape only quits once no submenu is open. The earlier escape closed the store menu
		// without printing "[quit]".
		Assert.DoesNotContain("[quit]", output);
		Assert.Contains("[quit]", Do("key escape"));
		Clean();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void PlayMovesTheCameraAndLoadsTheLevelOnlyWithATruck(bool owned) {
		Menu(0, owned ? new[] { T(0) } : new TruckUpgrades[0]);
		Do("click PlayButton", "wait 2");
		// With no owned truck the camera does not reach (0, 12, -11) and scene 2 is never loaded.
		Assert.Equal(owned, Vector3.Distance(Get("Main Camera").transform.position, new Vector3(0, 12, -11)) < 0.1f);
		Do("wait 2.5");
		Assert.Equal(owned ? 2 : 1, Application.loadedLevel);
		Clean(!owned);
	}

	[Fact]
	public void ShadowToggleFlipsTheSettingAndReloadsTheMenu() {
		Menu(0, T(0));
		Do("click OptionsButton", "wait 1", "click toggleShadow");
		// Output.Split on "[scene 1]" minus one counts the menu loads: one initial load plus one
		// reload per toggle, so 2 and then 3. The setting flips 1 then 0.
		Assert.Equal((1, 2), (PlayerPrefs.GetInt("ShadowSetting"), output.Split("[scene 1]").Length - 1));
		Do("click OptionsButton", "wait 1", "click toggleShadow");
		Assert.Equal((0, 3), (PlayerPrefs.GetInt("ShadowSetting"), output.Split("[scene 1]").Length - 1));
		Clean();
	}

	[Fact]
	public void GaragePicksATruckAndBuysAPreviewedPart() {
		Garage(5000, T(0), T(1));
		Assert.Equal("Rustbucket", Label("vehicleNameText"));
		// Arrows step through owned trucks, and the choice is saved as SelectedVehicle at once.
		Do("click TruckRight");
		Assert.Equal("Ranger", Label("vehicleNameText"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
		Do("click editButton", "wait 0.6", "click EngineButton", "click PartNext");
		Assert.Equal("Engine Upgrade 2", Label("partText"));
		// Engine Upgrade 2 costs 1500, so 5000 drops to 3500. Only the selected truck, index 1,
		// gets engine 1.
		Assert.Equal("1500", Label("partPriceText"));
		Do("click applyPartButton");
		Assert.Equal(3500, Money);
		Assert.Equal("3500", Label("moneyText"));
		Assert.Equal(1, Trucks()[1].engine);
		Assert.Equal(0, Trucks()[0].engine);
		Clean();
	}

	// Engine: a bought part refits for the reinstall price; tyres: one listed at or under it refits at its list price.
	[Fact]
	public void PartPriceReinstallPriceAndTheTyreException() {
		Garage(10000, T(0));
		// From 10000, the engine upgrade costs 1500. Stepping back to the owned stock engine shows
		// a refit price of 100, so money ends at 8400.
		Do("click editButton", "wait 0.6", "click EngineButton", "click PartNext", "click applyPartButton", "click PartPrev");
		Assert.Equal("100", Label("partPriceText"));
		Do("click applyPartButton");
		Assert.Equal(8400, Money);
		// Tyre upgrade 1 costs 500 (8400 to 7900). Refitting tyre 0 shows 0, and refitting the
		// bought tyre 1 costs 100 (7900 to 7800).
		Do("click TiresButton", "click PartNext", "click applyPartButton", "click PartPrev");
		Assert.Equal("0", Label("partPriceText"));
		Do("click applyPartButton", "click PartNext");
		Assert.Equal(7900, Money);
		Assert.Equal("100", Label("partPriceText"));
		Do("click applyPartButton");
		Assert.Equal(7800, Money);
		// pTires lists the bought tyre indices between commas, here 0 and 1.
		Assert.Equal(",0,1,", Trucks()[0].pTires);
		// Two rim upgrades bought in a row cost 1000 together, 7800 to 6800.
		Do("click RimsButton", "click PartNext", "click applyPartButton", "click PartNext", "click applyPartButton");
		Assert.Equal(6800, Money);
		Clean();
	}

	// A refit is charged what the price label showed.
	[Fact]
	public void BodyRefitChargesTheShownPrice() {
		Garage(5000, T(0));
		Do("click editButton", "wait 0.6", "click BodyButton", "click PartNext", "click applyPartButton", "click PartPrev");
		string shown = Label("partPriceText");
		Do("click applyPartButton");
		// The first body part leaves 3000 of the 5000, and the refit then takes exactly the shown
		// amount.
		Assert.Equal(3000 - int.Parse(shown), Money);
	}

	// A preview after a purchase is rolled back on changing the tab or pressing a main menu button.
	[Theory, InlineData("click EngineButton"), InlineData("click StoreButton")]
	public void UnpaidPreviewIsRolledBackOnLeavingIt(string leave) {
		Garage(5000, T(0));
		// Tyre 1 is bought and tyre 2 only previewed. Leaving the tab restores the bought tyre 1.
		Do("click editButton", "wait 0.6", "click TiresButton", "click PartNext", "click applyPartButton", "click PartNext", leave);
		Assert.Equal(1, Get<GetTruckParts>("TruckParts").upgrades[0].tires);
		Clean();
	}

	[Fact]
	public void NotEnoughMoneyKeepsThePartAndOpensTheBuyCashMenu() {
		Garage(1000, T(0));
		Do("click editButton", "wait 0.6", "click EngineButton", "click PartNext", "click applyPartButton");
		// The buy-cash menu does not open on the click itself, only half a second later. The 1500
		// engine is more than the 1000 held.
		Assert.False(Get("buyCashMenu").activeSelf);
		Do("wait 0.5");
		Assert.True(Get("buyCashMenu").activeSelf);
		Assert.Equal(1000, Money);
		Do("click editButton");
		// Leaving edit mode rolls the unpaid engine back to 0.
		Assert.Equal(0, Get<GetTruckParts>("TruckParts").upgrades[0].engine);
		Do("click buyCashYes", "wait 1");
		Assert.False(Get("buyCashMenu").activeSelf);
		Assert.Equal(246.2f, Get("storeMenu").transform.position.y, 1);
		Clean();
	}

	[Fact]
	public void SellPaysSixtyPercentOfTruckAndParts() {
		Garage(0, T(0), T(1, tires: 2));
		Do("click TruckRight", "click sellButton");
		// 4500 is 60 percent of 7500, the value this test's data give the Ranger with tyres 2.
		Assert.Equal("4500?", Label("sellPrice"));
		Do("click noButton");
		Assert.Equal(2, Trucks().Count);
		Do("click sellButton", "click yesButton");
		Assert.Equal(4500, Money);
		Assert.Equal(0, Trucks().Single().vehicleType);
		// After the sale the selection falls back to index 0 and the remaining Rustbucket is
		// shown.
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.Equal("Rustbucket", Label("vehicleNameText"));
		Clean();
	}

	[Fact]
	public void PickersPaintTheBodyAndRims() {
		Garage(0, T(0));
		Do("click editButton", "wait 0.6", "click colorButton", "wait 0.6", "click carPickerCol", "click rimPickerCol");
		TruckUpgrades t = Trucks()[0];
		// Only the green and blue channels are compared with yellow.
		Assert.Equal((Color.yellow.g, Color.yellow.b), (t.vehicleColor.g, t.vehicleColor.b));
		Assert.Equal((Color.yellow.g, Color.yellow.b), (t.rimColor.g, t.rimColor.b));
		Clean();
	}

	[Fact]
	public void BeadLockCyclesThroughFourTypesAndOff() {
		Garage(0, T(0));
		Do("click editButton", "wait 0.6", "click RimsButton", "click beedLockButton");
		// The first click sets bead lock type 1 and shows beeds0. Four more clicks pass types 2 to
		// 4 and return to 0, which hides it.
		Assert.Equal(1, Trucks()[0].beeds);
		Assert.True(Get("beeds0").activeSelf);
		Do("click beedLockButton", "click beedLockButton", "click beedLockButton", "click beedLockButton");
		Assert.Equal(0, Trucks()[0].beeds);
		Assert.False(Get("beeds0").activeSelf);
		Clean();
	}

	[Fact]
	public void DealerBrowsesTypesAndBuysWithCoins() {
		Garage(10000, T(0));
		Do("click dealerButton", "wait 1");
		Assert.Equal("Rustbucket", Label("vehicleNameText"));
		Do("click TruckRight");
		// The Ranger costs 6000, so 10000 drops to 4000. The new truck is appended as type 1 and
		// becomes the selection.
		Assert.Equal(("Ranger", "6000"), (Label("vehicleNameText"), Label("vehicleCostText")));
		Do("click purchaseVehicle", "wait 1");
		Assert.Equal(4000, Money);
		Assert.Equal(new[] { 0, 1 }, Trucks().Select(t => t.vehicleType));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.True(Get("editButton").activeSelf);
		Clean();
	}

	[Fact]
	public void DealerWithoutTheMoneyOpensTheBuyCashMenu() {
		Garage(5000, T(0));
		// 5000 is short of the Ranger's 6000, so the buy-cash menu opens and the money stays.
		Do("click dealerButton", "wait 1", "click TruckRight", "click purchaseVehicle", "wait 0.5");
		Assert.True(Get("buyCashMenu").activeSelf);
		Assert.Equal(5000, Money);
		Do("click dealerButton", "wait 1");
		Assert.Single(Trucks());
		Clean();
	}

	[Theory, InlineData(false), InlineData(true)]
	public void StoreOnlyVehicleIsBoughtOnlyWhenTheStorePays(bool paid) {
		AppStore.SetPaidForTest(paid);
		Garage(0, T(0));
		// Stepping left from the first dealer truck reaches Goliath, which is vehicle type 9.
		Do("click dealerButton", "wait 1", "click TruckLeft");
		Assert.Equal("Goliath", Label("vehicleNameText"));
		Do("click purchaseVehicleCash");
		// When the store pays, 80000 is granted and PurchaseVehicle2 is set. The cash button is
		// hidden then, and stays visible when the store does not pay.
		Assert.Equal(paid ? 80000 : 0, Money);
		Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("PurchaseVehicle2"));
		Assert.Equal(!paid, Get("purchaseVehicleCash").activeSelf);
		Do("click purchaseVehicle", "wait 1");
		Assert.Equal(paid ? new[] { 0, 9 } : new[] { 0 }, Trucks().Select(t => t.vehicleType));
		// Money ends at 0 in both cases: the paid grant is spent on Goliath, and unpaid there was
		// nothing to spend.
		Assert.Equal(0, Money);
		Clean();
	}

	[Theory, InlineData(0, "click dealerButton"), InlineData(1, "click dealerButton"), InlineData(0, "key escape"), InlineData(1, "key escape")]
	public void LeavingTheDealerWithoutBuyingRemovesThePlaceholder(int owned, string leave) {
		Garage(0, Enumerable.Repeat(T(2), owned).ToArray());
		string enter = "click " + (owned == 0 ? "goToDealer" : "dealerButton");
		// The dealer adds one placeholder entry to the upgrade list, so the count is owned plus
		// one. With no truck the entry button is goToDealer.
		Do(enter, enter, "wait 1"); // a second click during the fade adds no second placeholder
		Assert.Equal(owned + 1, Get<GetTruckParts>("TruckParts").upgrades.Count);
		Do(leave, "wait 1");
		Assert.Equal(owned, Trucks().Count);
		Assert.False(Get<VehicleEditor>("Garage").dealerMode);
		Clean(owned == 0);
		Begin(1);
		Do("wait 0.5");
		// After a reload the list still has only the owned trucks, so the placeholder was never
		// saved.
		Assert.Equal(owned, Get<GetTruckParts>("TruckParts").upgrades.Count);
	}

	[Fact]
	public void SavedTrucksAreLoadedAndBuiltWithTheThirdAxleForTheSixWheeler() {
		Own(0, T(0), T(8, tires: 3));
		PlayerPrefs.SetInt("SelectedVehicle", 1);
		Begin(1);
		Do("wait 0.5");
		// Of Body0 to Body9, only the chosen type's body is active.
		Assert.Equal(new[] { "Body8" }, Enumerable.Range(0, 10).Select(i => Get("Body" + i)).Where(b => b.activeSelf).Select(b => b.name));
		Assert.Equal("tire3", Get<MeshFilter>("TireMR").sharedMesh.name);
		Assert.Equal("tireCollider3", Get<MeshCollider>("TireML").sharedMesh.name);
		Assert.Equal("leftTire3", Get<MeshFilter>("TireRL").sharedMesh.name);
		// The rear pair sits at z -1.5, one unit to each side.
		Assert.Equal((new Vector3(1, -0.5f, -1.5f), new Vector3(-1, -0.5f, -1.5f)), (Get("TireRR").transform.localPosition, Get("TireRL").transform.localPosition));
		TruckControls c = Get<TruckControls>("Truck");
		Assert.Equal((36f, 2060f), (c.Speed, c.motorForce));
		Clean();
	}

	[Fact]
	public void TruckListSavedByTheGameLoadsBackTheSame() {
		Garage(10000, T(0));
		Do("click editButton", "wait 0.6", "click TiresButton", "click PartNext", "click applyPartButton", "click editButton");
		Do("click dealerButton", "wait 1", "click TruckRight", "click purchaseVehicle", "wait 1");
		Begin(1);
		Do("wait 0.5");
		var u = Get<GetTruckParts>("TruckParts").upgrades;
		// The list written by the game reads back in order. A truck with no bought tyres keeps
		// pTires null.
		Assert.Equal(new[] { (0, 1, ",0,1,"), (1, 0, null) }, u.Select(t => (t.vehicleType, t.tires, t.pTires)));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.True(Get("Body1").activeSelf);
		Clean();
	}

	[Fact]
	public void SelectedVehiclePastTheListIsClampedOnLoad() {
		Own(0, T(0), T(3));
		PlayerPrefs.SetInt("SelectedVehicle", 5);
		Begin(1);
		Do("wait 0.5");
		// A stored index of 5 with two trucks is clamped to 1, the last index, and saved back.
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.True(Get("Body3").activeSelf);
		Clean();
	}

	[Fact]
	public void MenuPreviewCopiesTheSampleLevelAndBuildsIt() {
		Menu(0);
		string sample = File.ReadAllText(Path.Combine(Scenes.LevelsFolder, "Sample.txt"));
		// The menu copies the levels folder's Sample.txt into the data folder as test.txt.
		Assert.Equal(sample, File.ReadAllText(Path.Combine(data, "test.txt")));
		Transform[] p = Kids("MenuLevelParent");
		Assert.Equal(new[] { "StartingPlatform(Clone)", "Checkpoint(Clone)", "Cone(Clone)" }, p.Select(t => t.name));
		Assert.Equal(new Vector3(2, 0, 22), p[2].localPosition);
		// The cone is built with a Rigidbody of mass 5, and the starting platform gets none.
		Assert.Equal(5, p[2].GetComponent<Rigidbody>().mass);
		Assert.Null(p[0].GetComponent<Rigidbody>());
		Clean();
	}

	// The file's decimals read the same in German.
	[Fact]
	public void MenuPreviewKeepsAnEditedTestLevel() {
		Menu(0);
		File.WriteAllText(Path.Combine(data, "test.txt"), "4,0,1.5,2,3,0,0,0\n");
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Begin(1);
		Do("wait 0.1");
		// "1.5" in the file becomes x 1.5 under de-DE as well, and type 4 builds TNT.
		Assert.Equal(("TNT(Clone)", new Vector3(1.5f, 2, 3)), (Kids("MenuLevelParent")[0].name, Kids("MenuLevelParent")[0].localPosition));
		Clean();
	}

	[Fact]
	public void CoinCodeAddsItsAmount() {
		File.WriteAllText(server.Codes, "WELCOME:100\nGIFT:2500\n");
		Menu(0, T(0));
		Do("click StoreButton", "wait 1", "click codeBox", "type GI");
		// The code label shows the typed text followed by a "|" cursor.
		Assert.Equal("GI|", Label("codeText"));
		Do("type FT");
		Until(() => Money == 2500);
		// A redeemed code is recorded by index, the first as UsedCode0.
		Assert.Equal("GIFT", PlayerPrefs.GetString("UsedCode0"));
		Do("wait 0.1");
		// After redemption the box is cleared back to the bare cursor.
		Assert.Equal("|", Label("codeText"));
		Clean();
	}

	[Fact]
	public void CoinCodeIsUsedOnlyOnce() {
		File.WriteAllText(server.Codes, "WELCOME:100\nGIFT:2500\n");
		Menu(0, T(0));
		Do("click StoreButton", "wait 1", "click codeBox", "type WELCOME");
		Until(() => Money == 100);
		Do("type WELCOME", "wait 0.5");
		Begin(1);
		Do("wait 0.5", "click StoreButton", "wait 1", "click codeBox", "type GIFT");
		Until(() => Money == 2600);
		Do("type WELCOME", "wait 0.5");
		// WELCOME pays 100 only once, also after a reload, and GIFT adds 2500. Two distinct codes
		// leave CodesUsed at 2.
		Assert.Equal((2600, 2), (Money, PlayerPrefs.GetInt("CodesUsed")));
		Clean();
	}

	[Fact]
	public void TutorialsChainAndWhatsNewGivesItsGiftOnce() {
		PlayerPrefs.SetString("UserName", "ann");
		Menu(0, T(0));
		Assert.True(Get("Tutorial1").activeSelf);
		Do("click Tutorial1Close", "wait 0.3");
		// Closing the first tutorial opens the second together with WhatsNew.
		Assert.True(Get("Tutorial2").activeSelf);
		Assert.False(Get("Tutorial1").activeSelf);
		Assert.True(Get("WhatsNew").activeSelf);
		Do("click barn");
		Assert.Equal(40000, Money);
		Assert.True(Get("coinBox").activeSelf);
		Assert.False(Get("WhatsNew").activeSelf);
		// The barn gift gives 40000 and sets Update2 to 1. After a reload neither pop-up shows and
		// further barn clicks add nothing.
		Assert.Equal(1, PlayerPrefs.GetInt("Update2"));
		Begin(1);
		Do("wait 0.5", "click barn", "click barn");
		Assert.False(Get("WhatsNew").activeSelf);
		Assert.False(Get("Tutorial1").activeSelf);
		Assert.Equal(40000, Money);
		Clean();
	}

	[Theory, InlineData("RateApp", "rateMenu", "rateYes", 0), InlineData("CrossPromo", "promoMenu", "promoYes", 1)]
	public void PromptShowsOnSomeStartsAndYesOpensTheStoreOnce(string script, string menu, string yes, int rated) {
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.SetFloat("PipedTime", 5);
		PlayerPrefs.SetInt("Rated", rated);
		int starts = 0;
		// Starts are repeated until the prompt shows, up to 40 times. starts staying at 39 or
		// below means it appeared within 40 starts.
		do { Begin(1); Do("wait 0.1"); } while (!Get(menu).activeSelf && ++starts < 40);
		Assert.InRange(starts, 0, 39);
		// CrossPromo is also shown with Rated set to 1.
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Do("click " + yes));
		Assert.False(Get(menu).activeSelf);
		// After yes, none of twelve further starts shows the prompt.
		for (int i = 0; i < 12; i++) { Begin(1); Do("wait 0.1"); Assert.False(Get(script).activeSelf); }
		Clean();
	}
}

