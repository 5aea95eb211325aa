// One test a job, through the start's scenes and typed commands, then the rules the jobs rest on.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Count reads this writer, so it collects everything the game prints for the whole test,
	/// including the constructor's Start. Because Console is process-wide, tests must not run in
	/// parallel.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one. The game
	/// keeps its state in statics, and these would otherwise leak from one test into the next.
	/// </summary>
	public GameTests ()
	{
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Player.quit = false;
		GameContants.isFreeRideMode = false;
		GameContants.currentVehicle = 0;
		GameContants.vehicleControls = 2;
		GameContants.UnlockedVehiclesStatus = new[] { true, false, false };
		Restart ();
	}

	/// <summary>The game started anew: the menu reads the saved progress again.</summary>
	static void Restart ()
	{
		// Clearing the flag before Start is what makes Start read PlayerPrefs again. Tests that
		// write prefs and then restart rely on this.
		GameContants.isPrefInitialized = false;
		Game.Start ();
	}

	static void Do (params string[] commands)
	{
		foreach (string command in commands)
			Game.Execute (command);
	}

	static void Play ()
	{
		// Mode 1 goes through level and vehicle selection, while mode 0 is free ride. The 1.5 s
		// wait covers the loading screen, which is gone by 0.7 s in
		// LoadingSpinsUntilTheSceneLoads.
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus SelectLevel", "MainMenus SelectVehicle", "wait 1.5");
	}

	static void ParkAtBothLots ()
	{
		// The parking gauge fills at about 0.2 per second, so it is full after 5 s. Boarding ends
		// by about 8.6 s, so 9 s covers it, and the drop-off at the second lot needs about 7.5 s.
		Do ("HUD StartVehicleEngine", "move Vehicle 0 0 50", "wait 9", "move Vehicle 0 0 100", "wait 8");
	}

	static GameObject Find (string name)
	{
		return GameObject.Find (name);
	}

	static MainMenus Menus {
		get { return Find ("MainMenus").GetComponent<MainMenus> (); }
	}

	static HUD Hud {
		get { return Find ("HUD").GetComponent<HUD> (); }
	}

	static string Sprite (GameObject button)
	{
		return button.GetComponent<Image> ().sprite.name;
	}

	static bool Marker (GameObject button)
	{
		// Child 0 of a settings button is its selected marker.
		return button.transform.GetChild (0).gameObject.activeSelf;
	}

	/// <summary>
	/// Splitting on n occurrences gives n + 1 pieces: "a x b x" split on "x" gives 3 pieces, so the
	/// count is 2. The text accumulates, so compare counts taken before and after a step.
	/// </summary>
	int Count (string text)
	{
		return output.ToString ().Split (text).Length - 1;
	}

	[Fact]
	public void MenuStartShowsTheSavedProgress ()
	{
		// With no saved coins the menu starts at 500.
		Assert.Equal ("500", Menus.cointInHandTxt.text);
		PlayerPrefs.SetInt ("UNLOCK_LEVEL", 3);
		PlayerPrefs.SetInt ("UNLOCK_VEHICLE2", 1);
		PlayerPrefs.SetInt ("COINS_IN_HAND", 1200);
		PlayerPrefs.SetInt ("RateUs", 1);
		Restart ();
		MainMenus menus = Menus;
		Assert.Equal ("1200", menus.cointInHandTxt.text);
		// The saved unlock is a zero-based index and the display is one-based, so 3 shows Level4.
		Assert.Equal ("Level4", Sprite (menus.levels));
		Assert.Equal ("4", menus.levels.transform.GetChild (0).GetComponent<Text> ().text);
		// UNLOCK_VEHICLE2 unlocks index 2, not the second vehicle.
		Assert.Equal (new[] { true, false, true }, GameContants.UnlockedVehiclesStatus);
		Assert.Null (Find ("RateButton"));
		Assert.Equal ("MenuMusic", SoundManager.Instance.musicSource.clip.name);
		Assert.False (Marker (menus.rightLeftBTN));
		Assert.True (Marker (menus.steeringBTN));
		Assert.Equal (0, Count ("showChartBoostInterstitial"));
		Play ();
		Do ("HUD showHomeScreen", "wait 1");
		Assert.NotNull (Find ("MainMenus"));
		// Going back to the menu shows exactly one interstitial.
		Assert.Equal (1, Count ("showChartBoostInterstitial"));
		Assert.Equal ("1200", Menus.cointInHandTxt.text);
	}

	[Fact]
	public void MenuNavigationWalksForwardAndBack ()
	{
		MainMenus menus = Menus;
		Do ("MainMenus PlayGame");
		Assert.True (menus.modeSelection.activeSelf);
		Assert.False (menus.mainMenu.activeSelf);
		Do ("MainMenus ModeSelection 1", "MainMenus SelectLevel");
		Assert.True (menus.vehicleSelectionMenu.activeSelf);
		Assert.False (menus.levelSelectionMenu.activeSelf);
		Do ("key Escape");
		Assert.True (menus.levelSelectionMenu.activeSelf);
		Do ("key Escape", "MainMenus ExistGame");
		Assert.True (menus.mainMenu.activeSelf);
		Assert.False (menus.modeSelection.activeSelf);
		Do ("MainMenus showSettingMenu");
		Assert.True (menus.settingMenu.activeSelf);
		Do ("MainMenus closeSettingMenu");
		Assert.False (menus.settingMenu.activeSelf);
		Assert.False (Player.quit);
		Do ("key Escape");
		Assert.True (Player.quit);
	}

	[Fact]
	public void BackKeyClosesOnlyTheTopmostPanel ()
	{
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus showSettingMenu", "key Escape");
		Assert.False (Menus.settingMenu.activeSelf);
		Assert.True (Menus.levelSelectionMenu.activeSelf);
		Do ("key Escape", "key Escape", "MainMenus showSettingMenu", "key Escape");
		Assert.True (Menus.mainMenu.activeSelf);
		Assert.False (Player.quit);
	}

	[Fact]
	public void LevelsWrapAndALockedOneFallsBack ()
	{
		GameObject level = Menus.levels;
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus PrevLevel");
		// PrevLevel from level 0 wraps round to the last level, 9.
		Assert.Equal (9, GameContants.currentLevel);
		Assert.Equal ("Level10", Sprite (level));
		Assert.Equal ("10", level.transform.GetChild (0).GetComponent<Text> ().text);
		// Child 1 is the lock, shown because level 9 is above the unlocked level.
		Assert.True (level.transform.GetChild (1).gameObject.activeSelf);
		Do ("MainMenus NextLevel");
		Assert.Equal (0, GameContants.currentLevel);
		Assert.False (level.transform.GetChild (1).gameObject.activeSelf);
		// Level 1 is locked, so SelectLevel falls back to level 0.
		Do ("MainMenus NextLevel", "MainMenus SelectLevel");
		Assert.Equal (0, GameContants.currentLevel);
	}

	[Fact]
	public void VehiclesWrapAndABoughtOneIsSaved ()
	{
		PlayerPrefs.SetInt ("COINS_IN_HAND", 2500);
		Restart ();
		MainMenus menus = Menus;
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus SelectLevel", "MainMenus PreviousVehicle");
		// PreviousVehicle from index 0 wraps to the last vehicle.
		Assert.Equal ("Vehicle3", menus.vehicleImage.sprite.name);
		Do ("MainMenus NextVehicle", "MainMenus NextVehicle");
		Assert.Equal ("Coach", menus.vehicleName.text);
		Assert.Equal ("2000", menus.coinsRequiredForBuyVehicle.text);
		Assert.True (menus.vehicleLock.activeSelf);
		Assert.False (menus.selectVehicleBTN.GetComponent<Button> ().interactable);
		Do ("MainMenus SelectVehicle");
		// 2500 − 2000 = 500 left after buying.
		Assert.Equal ("500", menus.cointInHandTxt.text);
		Assert.False (menus.vehicleLock.activeSelf);
		Assert.True (menus.selectVehicleBTN.GetComponent<Button> ().interactable);
		Restart ();
		Assert.True (GameContants.UnlockedVehiclesStatus [1]);
		Assert.Equal ("500", Menus.cointInHandTxt.text);
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus SelectLevel", "MainMenus SelectVehicle");
		Assert.NotNull (Find ("Loading"));
	}

	[Fact]
	public void BuyingWithTooFewCoinsChangesNothing ()
	{
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 1", "MainMenus SelectLevel", "MainMenus NextVehicle", "MainMenus SelectVehicle");
		Assert.Equal (500, GameContants.coinsInHand);
		// A default of -1 shows the coins were never saved.
		Assert.Equal (-1, PlayerPrefs.GetInt ("COINS_IN_HAND", -1));
		Assert.False (GameContants.UnlockedVehiclesStatus [1]);
		Assert.True (Menus.vehicleLock.activeSelf);
		Assert.Null (Find ("Loading"));
	}

	[Fact]
	public void FreeRideLoadsAnotherRandomLevel ()
	{
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 0");
		Assert.NotNull (Find ("Loading"));
		Do ("wait 1");
		int level = GameContants.currentLevel;
		// The level the menu left in place is 0, and free ride loads a different one.
		Assert.NotEqual (0, level);
		// Object names are one-based: level index 2 loads "Level3(Clone)".
		Assert.NotNull (Find ("Level" + (level + 1) + "(Clone)"));
		Assert.Equal (Find ("Start" + (level + 1)).transform.position, Find ("Vehicle").transform.position);
	}

	[Fact]
	public void MusicAndSoundToggleAndAreSaved ()
	{
		MainMenus menus = Menus;
		Do ("MainMenus MusicOnOffBTN false", "MainMenus SoundOnOffBTN false");
		Assert.Equal ("MusicOn", Sprite (menus.musicBTN));
		Assert.Equal ("SoundOn", Sprite (menus.soundBTN));
		// Passing true switches the setting off and saves 0.
		Do ("MainMenus MusicOnOffBTN true", "MainMenus SoundOnOffBTN true");
		Assert.Equal ("MusicOff", Sprite (menus.musicBTN));
		Assert.Equal ("SoundOff", Sprite (menus.soundBTN));
		Assert.Equal (0, PlayerPrefs.GetInt ("Music", 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound", 1));
		Play ();
		HUD hud = Hud;
		Assert.Equal ("MusicOff", Sprite (hud.music2BTN));
		Assert.Equal ("SoundOff", Sprite (hud.sound2BTN));
		Assert.Equal (0, SoundManager.Instance.musicSource.volume);
		Do ("HUD MusicOnOffBTN true");
		Assert.Equal ("MusicOn", Sprite (hud.musicBTN));
		Assert.Equal ("MusicOn", Sprite (hud.music2BTN));
		Assert.Equal (1, PlayerPrefs.GetInt ("Music", 0));
		Assert.Equal (1, SoundManager.Instance.musicSource.volume);
	}

	[Fact]
	public void ControlModeSetsTheMarkersAndTheSteering ()
	{
		MainMenus menus = Menus;
		Do ("MainMenus ChangeVehicleControls 0");
		Assert.False (Marker (menus.steeringBTN));
		Assert.True (Marker (menus.accelerationBTN));
		Assert.True (Marker (menus.rightLeftBTN));
		Play ();
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.False (RCC_Settings.Instance.useAccelerometerForSteering);
		Do ("HUD ChangeVehicleControls 1");
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.False (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.False (Marker (Hud.accelerationBTN));
		Assert.True (Marker (Hud.steeringBTN));
	}

	[Fact]
	public void LinksOpenAndRatingIsSaved ()
	{
		Do ("MainMenus MoreGames", "MainMenus PrivacyPolicy", "MainMenus RateUs");
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/developer?id=Example+Game+Studio", output.ToString ());
		Assert.Contains ("OpenURL: http://studio.example/privacy-policy", output.ToString ());
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs", 0));
		Assert.Null (Find ("RateButton"));
		PlayerPrefs.SetInt ("RateUs", 0);
		Play ();
		Do ("HUD showLevelRateUsDialogWithDelay 0", "HUD RateUs RateUsDialog");
		Assert.Null (Find ("RateUsDialog"));
		Assert.Contains ("OpenURL: " + GameContants.RateUS, output.ToString ());
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs", 0));
	}

	[Fact]
	public void LoadingSpinsUntilTheSceneLoads ()
	{
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 0", "wait 0.2");
		// At 0.2 s the spinner has turned but the scene is not loaded. By 0.7 s the loading screen
		// is gone.
		Assert.True (Find ("Spinner").transform.eulerAngles.z > 0);
		Assert.Null (Find ("HUD"));
		Do ("wait 0.5");
		Assert.Null (Find ("Loading"));
		Assert.NotNull (Find ("HUD"));
	}

	[Fact]
	public void LevelStartPlacesTheVehicleAndShowsTheObjective ()
	{
		PlayerPrefs.SetInt ("UNLOCK_LEVEL", 3);
		Restart ();
		Play ();
		Transform vehicle = Find ("Vehicle").transform;
		Assert.Equal (Find ("Start4").transform.position, vehicle.position);
		Assert.Equal (30, vehicle.eulerAngles.y);
		Assert.NotNull (Find ("Level4(Clone)"));
		Assert.Same (vehicle.GetComponent<RCC_CarControllerV3> (), Hud.currentVehicle);
		Assert.Equal ("GamePlayMusic", SoundManager.Instance.musicSource.clip.name);
		Assert.Equal ("Obj 04", Find ("ObjectiveText").GetComponent<Text> ().text);
	}

	[Fact]
	public void StartEngineTurnsTheCarOnAndShowsTheControls ()
	{
		Play ();
		Do ("HUD StartVehicleEngine");
		Assert.True (Hud.currentVehicle.enabled);
		Assert.NotNull (Find ("PauseButton"));
		Assert.NotNull (Find ("VehicleControls"));
		Assert.Null (Find ("StartEngineButton"));
	}

	[Fact]
	public void PauseResumeRestartAndHome ()
	{
		Play ();
		// Only the change in the count is checked, since earlier output is counted too.
		int ads = Count ("showInterstitialAdsInCounter");
		Do ("HUD showLevelPausedDialogWithDelay 0");
		Assert.NotNull (Find ("PausedDialog"));
		Assert.Null (Find ("ObjectiveDialog"));
		Assert.Equal ((int)GameContants.GameStates.Pause, GameContants.currentGameState);
		Assert.Equal (ads + 1, Count ("showInterstitialAdsInCounter"));
		Do ("HUD gameResumed");
		Assert.Null (Find ("DialogPanel"));
		Assert.Equal ((int)GameContants.GameStates.GamePlay, GameContants.currentGameState);
		HUD before = Hud;
		Do ("HUD gameRestart", "wait 1");
		// Unity's bool conversion is false for a destroyed object, so this shows the old HUD went
		// with the restart.
		Assert.False (before);
		Assert.NotNull (Find ("Level1(Clone)"));
		Do ("HUD showHomeScreen", "wait 1");
		Assert.NotNull (Find ("MainMenus"));
	}

	[Fact]
	public void ParkingBoardsAndDropsPassengers ()
	{
		Play ();
		Do ("HUD StartVehicleEngine", "move Vehicle 0 0 50", "wait 0.5");
		HUD hud = Hud;
		// These ranges are the gauge at 0.5 s and 2.5 s, filling at about 0.2 per second.
		Assert.InRange (Find ("ParkingGauge").GetComponent<Image> ().fillAmount, 0.05f, 0.15f);
		Do ("wait 2");
		Assert.InRange (Find ("ParkingGauge").GetComponent<Image> ().fillAmount, 0.45f, 0.55f);
		Assert.NotNull (Find ("Lot1 icon"));
		Do ("wait 2.6");
		Transform vehicle = Find ("Vehicle").transform;
		Assert.Equal (90, vehicle.eulerAngles.y);
		Assert.Null (Find ("Lot1 icon"));
		Assert.NotNull (Find ("ParkingCamera"));
		// While passengers board, the handbrake is held and the body is kinematic. Both are
		// released once boarding ends.
		Assert.Equal (1, hud.GetComponent<RCC_MobileButtons> ().handbrakeInput);
		Assert.True (vehicle.GetComponent<Rigidbody> ().isKinematic);
		Do ("wait 3.5");
		for (int i = 1; i <= 3; i++)
			Assert.Equal ("Entrance" + i, Find ("Passenger" + i).transform.parent.name);
		Assert.Null (Find ("ParkingCamera"));
		Assert.Equal (0, hud.GetComponent<RCC_MobileButtons> ().handbrakeInput);
		Assert.False (vehicle.GetComponent<Rigidbody> ().isKinematic);
		Assert.Null (Find ("Lot1"));
		Do ("move Vehicle 0 0 100", "wait 7.5");
		Transform passenger = Find ("Passenger1").transform;
		Assert.Equal ("LevelLoader", passenger.parent.name);
		// The tolerance allows for float error in the walk to the exit.
		Assert.InRange (Vector3.Distance (Find ("Exit1").transform.position, passenger.position), 0, 0.001f);
		Assert.Same (vehicle, Find ("Passenger3").transform.parent);
		Assert.Equal (0, Find ("Entrance3").transform.childCount);
	}

	[Fact]
	public void LevelCompleteShowsAfterFiveSecondsAndUnlocksTheNextLevel ()
	{
		PlayerPrefs.SetInt ("UNLOCK_LEVEL", 2);
		Restart ();
		Play ();
		ParkAtBothLots ();
		Assert.Null (Find ("CompleteDialog"));
		Do ("wait 6");
		Assert.NotNull (Find ("CompleteDialog"));
		// Completing level index 2 with 2 unlocked saves 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("UNLOCK_LEVEL", 0));
		// The 500 starting coins plus the reward saved as 1000.
		Assert.Equal (1000, PlayerPrefs.GetInt ("COINS_IN_HAND", 0));
		Assert.Equal (GameContants.rateUsText, Find ("RateUsText").GetComponent<Text> ().text);
		Do ("HUD showNextLevel", "wait 1");
		Assert.Equal (3, GameContants.currentLevel);
		Assert.NotNull (Find ("Level4(Clone)"));
	}

	[Fact]
	public void OnlyTheFirstCompletionOfTheFurthestLevelPaysAndNeverTheLast ()
	{
		PlayerPrefs.SetInt ("RateUs", 1);
		Play ();
		// Setting the statics directly skips the drive to the lots.
		GameContants.UnlockedLevel = 3;
		GameContants.currentLevel = 2;
		Do ("HUD showLevelCompleteDialogWithDelay 0");
		Assert.NotNull (Find ("CompleteDialog"));
		Assert.Null (Find ("RateUsDialog"));
		Assert.Equal (3, GameContants.UnlockedLevel);
		// Level 9 is the last one. Completing it pays nothing, unlocks nothing, and "next" returns
		// to the menu.
		GameContants.currentLevel = GameContants.UnlockedLevel = 9;
		Do ("HUD showLevelCompleteDialogWithDelay 0");
		Assert.Equal (9, GameContants.UnlockedLevel);
		Assert.Equal (500, GameContants.coinsInHand);
		Assert.Equal (-1, PlayerPrefs.GetInt ("UNLOCK_LEVEL", -1));
		Do ("HUD showNextLevel", "wait 1");
		Assert.NotNull (Find ("MainMenus"));
	}

	[Fact]
	public void FreeRideGoesOnToAnotherRandomLevelAfterTheLastLot ()
	{
		Do ("MainMenus PlayGame", "MainMenus ModeSelection 0", "wait 1");
		int level = GameContants.currentLevel;
		ParkAtBothLots ();
		Assert.NotEqual (level, GameContants.currentLevel);
		Assert.NotNull (Find ("Level" + (GameContants.currentLevel + 1) + "(Clone)"));
		Assert.Null (Find ("Level" + (level + 1) + "(Clone)"));
		Transform start = Find ("Start" + (GameContants.currentLevel + 1)).transform;
		Assert.Equal (start.position, Find ("Vehicle").transform.position);
		Assert.Equal (start.eulerAngles, Find ("Vehicle").transform.eulerAngles);
		// The wait goes past the 5 s dialog delay, yet free ride shows no complete dialog.
		Do ("wait 6");
		Assert.Null (Find ("CompleteDialog"));
	}

	[Fact]
	public void LevelFailedDialogShows ()
	{
		Play ();
		Do ("HUD showLevelFailedDialogWithDelay 0");
		Assert.NotNull (Find ("FailedDialog"));
		Assert.Null (Find ("ObjectiveDialog"));
		Assert.Equal ((int)GameContants.GameStates.Pause, GameContants.currentGameState);
	}

	[Fact]
	public void GettingOutTurnsTheCarOff ()
	{
		Play ();
		Do ("HUD StartVehicleEngine", "EnterExitHandler GetOutFromCar");
		Assert.False (Hud.currentVehicle.enabled);
	}

	[Fact]
	public void FootpathTrafficIsKeptNearThePlayer ()
	{
		Play ();
		Vector3 player = Find ("Vehicle").transform.position;
		foreach (Transform walker in Find ("Pedestrians").transform)
			Assert.InRange (Vector3.Distance (walker.position, player), 10, 30);
	}

	[Fact]
	public void VehicleTrafficIsKeptNearThePlayerAndSentOn ()
	{
		Play ();
		foreach (Transform car in Find ("Traffic").transform) {
			Assert.InRange (car.position.y, 0, 1);
			Assert.InRange (Vector3.Distance (car.GetComponent<NavMeshAgent> ().destination, car.GetChild (0).position), 0, 2);
		}
	}

	[Fact]
	public void DialogsSlideInAndOut ()
	{
		Play ();
		Do ("HUD showLevelPausedDialogWithDelay 0");
		Transform dialog = Find ("PausedDialog").transform;
		Vector3 centre = Hud.transform.position;
		// A dialog starts away from the centre and slides there within 2.5 s.
		Assert.NotEqual (centre, dialog.position);
		Do ("wait 2.5");
		Assert.Equal (centre, dialog.position);
		Do ("PausedDialog exitAnimation", "wait 1.5");
		Assert.False (dialog.gameObject.activeSelf);
	}
}
