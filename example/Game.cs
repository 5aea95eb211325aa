// The start: plays the engine's part for the game's scripts. It makes what lives through scene
// loads, fills the scene list with builders that make each scene's objects (what Unity's scene files
// hold), loads scene 0 and then runs typed commands from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Builds the first scene with Start, then runs one command per input line until
	/// Application.Quit sets Player.quit or input ends; a failing command only prints its message,
	/// and whatever it changed before throwing stays changed.
	/// </summary>
	static void Main ()
	{
		Start ();
		string line;
		while (!Player.quit && (line = Console.ReadLine ()) != null) {
			try {
				Execute (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Sets up what outlives scene loads, registers the scene builders, loads the main menu and
	/// runs one frame, as Execute does after most commands.
	/// </summary>
	public static void Start ()
	{
		// The implicit bool counts a null or destroyed manager as missing, so a second Start keeps
		// a live one and only rebuilds the scene list and reloads scene 0.
		if (!SoundManager.Instance) {
			SoundManager sound = new GameObject ("SoundManager").AddComponent<SoundManager> ();
			sound.musicSource = sound.gameObject.AddComponent<AudioSource> ();
			sound.soundSource = sound.gameObject.AddComponent<AudioSource> ();
			sound.musicClips = new[] { new AudioClip { name = "MenuMusic" }, new AudioClip { name = "GamePlayMusic" } };
			sound.soundClips = new[] { new AudioClip { name = "Click" } };
		}
		// In GameContants.SceneNames order.
		SceneManager.scenes = new List<Action> { MainMenuScene, GamePlayScene, LoadingScene };
		SceneManager.LoadScene ((int)GameContants.SceneNames.MainMenu);
		Player.Run (0);
	}

	/// <summary>Runs one typed command; each but "show" and "wait" is followed by one frame.</summary>
	public static void Execute (string line)
	{
		// Runs of spaces yield no empty words; a blank line returns before any frame runs.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words [0]) {
		case "show":
			// FindObjectsOfType already drops objects inactive in the hierarchy; keeping the
			// parentless ones lists each visible tree once.
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform> ().Where (t => t.parent == null))
				Show (root, "");
			return;
		case "wait":
			// Passes the number to Player.Run with no extra frame; a missing argument throws and
			// Main reports it.
			Player.Run (Number (words [1]));
			return;
		case "key":
			// The name must match a KeyCode member exactly, e.g. Escape; the key goes to this Run
			// call instead of the frame at the end.
			Player.Run (0, Enum.Parse<KeyCode> (words [1]));
			return;
		case "move":
			// Sets the world position whatever the parent: "move Vehicle 0 0 50" puts the vehicle
			// at (0, 0, 50).
			Active (words [1]).transform.position = new Vector3 (Number (words [2]), Number (words [3]), Number (words [4]));
			break;
		default:
			// Any other first word names an active object and the second a method on one of its
			// behaviours, as in "Name Method arg ...".
			Press (Active (words [0]), words);
			break;
		}
		Player.Run (0);
	}

	static float Number (string word)
	{
		// Invariant culture makes "0.5" parse the same under any system locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static GameObject Active (string name)
	{
		// Find sees only objects active in the hierarchy and takes the first in creation order, so
		// a hidden object of that name counts as absent.
		return GameObject.Find (name) ?? throw new ArgumentException ("no active object " + name);
	}

	/// <summary>A button press: the public method of a behaviour on the object.</summary>
	static void Press (GameObject target, string[] words)
	{
		// Behaviours are tried in the order they were added; the first whose public method of that
		// name takes exactly as many parameters as words follow it wins.
		foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour> ()) {
			MethodInfo method = behaviour.GetType ().GetMethod (words [1]);
			ParameterInfo[] parameters = method?.GetParameters ();
			if (parameters == null || parameters.Length != words.Length - 2)
				continue;
			// A GameObject parameter takes the active object of that name; others are converted
			// from the word, so "3" becomes int 3 and "true" bool true.
			object[] args = parameters.Select ((p, i) => p.ParameterType == typeof (GameObject) ? Active (words [i + 2]) : Convert.ChangeType (words [i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
			// DoNotWrapExceptions hands the method's own exception to Main rather than a
			// TargetInvocationException around it.
			method.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
			return;
		}
		throw new ArgumentException (words [0] + " has no button " + (words.Length > 1 ? words [1] : ""));
	}

	/// <summary>
	/// Prints one line per active object, two more spaces per level: quoted text, bracketed sprite
	/// name, fill to two decimals when below 1 (0.5 prints " fill 0.50") and button state; an
	/// inactive object hides its whole subtree.
	/// </summary>
	static void Show (Transform item, string indent)
	{
		if (!item.gameObject.activeSelf)
			return;
		string line = indent + item.name;
		Text text = item.GetComponent<Text> ();
		Image image = item.GetComponent<Image> ();
		Button button = item.GetComponent<Button> ();
		if (text)
			line += " \"" + text.text + "\"";
		if (image && image.sprite)
			line += " [" + image.sprite.name + "]";
		if (image && image.fillAmount < 1)
			line += " fill " + image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture);
		if (button)
			line += button.interactable ? " (button)" : " (button, not interactable)";
		Console.WriteLine (line);
		foreach (Transform child in item)
			Show (child, indent + "  ");
	}

	/// <summary>
	/// The parts are added inside the constructor, before the parent and active flag are set, so a
	/// behaviour woken there is woken while its object is still an active root.
	/// </summary>
	static GameObject Make (string name, Transform parent, bool active = true, params Type[] parts)
	{
		GameObject made = new GameObject (name, parts);
		// The parent setter keeps the world position, so the next line is what puts the object at
		// its parent's origin.
		made.transform.parent = parent;
		made.transform.localPosition = Vector3.zero;
		// Activated last; outside scene building, turning an object off also calls
		// Player.StopInactive.
		made.SetActive (active);
		return made;
	}

	static T Make<T> (string name, Transform parent, bool active = true) where T : Component
	{
		return Make (name, parent, active, typeof (T)).GetComponent<T> ();
	}

	static GameObject Place (GameObject made, float x, float y, float z)
	{
		made.transform.localPosition = new Vector3 (x, y, z);
		return made;
	}

	/// <summary>A control button; child 0 is its marker.</summary>
	static GameObject Marked (string name, Transform parent)
	{
		GameObject button = Make (name, parent, true, typeof (Button));
		Make ("Marker", button.transform);
		return button;
	}

	static Sprite[] Sprites (params string[] names)
	{
		return names.Select (n => new Sprite { name = n }).ToArray ();
	}

	/// <summary>
	/// Wires each menus field to an object; besides the canvas, only the main menu, its rate button
	/// and the coin text start visible, every other panel inactive.
	/// </summary>
	static void MainMenuScene ()
	{
		MainMenus menus = Make<MainMenus> ("MainMenus", null);
		Transform canvas = Make ("Canvas", menus.transform).transform;
		menus.mainMenu = Make ("MainMenu", canvas);
		menus.rateUsBTN = Make ("RateButton", menus.mainMenu.transform, true, typeof (Button));
		menus.cointInHandTxt = Make<Text> ("Coins", canvas);
		menus.modeSelection = Make ("ModeSelection", canvas, false);
		menus.levelSelectionMenu = Make ("LevelSelection", canvas, false);
		menus.levels = Make ("Level", menus.levelSelectionMenu.transform, true, typeof (Image));
		Make<Text> ("Number", menus.levels.transform);
		Make ("Lock", menus.levels.transform, false);
		menus.vehicleSelectionMenu = Make ("VehicleSelection", canvas, false);
		Transform vehicles = menus.vehicleSelectionMenu.transform;
		menus.vehiclesSprites = Sprites ("Vehicle1", "Vehicle2", "Vehicle3");
		menus.vehiclesNames = new[] { "City Bus", "Coach", "Double Decker" };
		menus.vehicleImage = Make<Image> ("VehicleImage", vehicles);
		menus.vehicleImage.sprite = menus.vehiclesSprites [0];
		menus.vehicleName = Make<Text> ("VehicleName", vehicles);
		menus.vehicleName.text = menus.vehiclesNames [0];
		menus.vehicleLock = Make ("VehicleLock", vehicles, false);
		menus.coinsRequiredForBuyVehicle = Make<Text> ("Price", Make ("PricePanel", vehicles, false).transform);
		menus.selectVehicleBTN = Make ("SelectButton", vehicles, true, typeof (Button));
		menus.settingMenu = Make ("Settings", canvas, false);
		Transform settings = menus.settingMenu.transform;
		menus.musicOfOnSprites = Sprites ("MusicOff", "MusicOn");
		menus.soundOfOnSprites = Sprites ("SoundOff", "SoundOn");
		menus.musicBTN = Make ("MusicButton", settings, true, typeof (Image));
		// Index 1 of each OfOn array is the on sprite, matching SoundManager's toggle states and
		// its default of on.
		menus.musicBTN.GetComponent<Image> ().sprite = menus.musicOfOnSprites [1];
		menus.soundBTN = Make ("SoundButton", settings, true, typeof (Image));
		menus.soundBTN.GetComponent<Image> ().sprite = menus.soundOfOnSprites [1];
		menus.steeringBTN = Marked ("SteeringButton", settings);
		menus.accelerationBTN = Marked ("AccelerationButton", settings);
		menus.rightLeftBTN = Marked ("RightLeftButton", settings);
		menus.levelSprites = Sprites (Enumerable.Range (1, GameContants.Total_Levels).Select (i => "Level" + i).ToArray ());
	}

	static GameObject Dialog (string name, GameObject panel)
	{
		// Dialogs start inactive under their panel; passing RectTransform makes the constructor
		// use it in place of a plain Transform.
		return Make (name, panel.transform, false, typeof (RectTransform), typeof (DialogAnimation));
	}

	static void GamePlayScene ()
	{
		HUD hud = Make<HUD> ("HUD", null);
		hud.gameObject.tag = "HUD";
		hud.gameObject.AddComponent<RCC_MobileButtons> ();
		// A screen-space canvas: its centre is the screen's.
		hud.transform.position = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		hud.musicOfOnSprites = Sprites ("MusicOff", "MusicOn");
		hud.soundOfOnSprites = Sprites ("SoundOff", "SoundOn");
		hud.music2BTN = Make ("Music2Button", hud.transform, true, typeof (Image));
		hud.sound2BTN = Make ("Sound2Button", hud.transform, true, typeof (Image));
		hud.pauseBTN = Make ("PauseButton", hud.transform, false, typeof (Button));
		hud.startEngineBTN = Make ("StartEngineButton", hud.transform, true, typeof (Button));
		hud.vehicleControlsPanel = Make ("VehicleControls", hud.transform, false);
		hud.parkingSprite = Make<Image> ("ParkingGauge", hud.transform, false);
		hud.parkingSprite.sprite = Sprites ("Gauge") [0];
		hud.dialogPanel = Make ("DialogPanel", hud.transform, false);
		hud.levelObjectiveDialog = Dialog ("ObjectiveDialog", hud.dialogPanel);
		hud.objectiveTxt = Make<Text> ("ObjectiveText", hud.levelObjectiveDialog.transform);
		hud.levelPausedDialog = Dialog ("PausedDialog", hud.dialogPanel);
		Transform paused = hud.levelPausedDialog.transform;
		hud.musicBTN = Make ("MusicButton", paused, true, typeof (Image));
		hud.soundBTn = Make ("SoundButton", paused, true, typeof (Image));
		hud.steeringBTN = Marked ("SteeringButton", paused);
		hud.accelerationBTN = Marked ("AccelerationButton", paused);
		hud.rightLeftBTN = Marked ("RightLeftButton", paused);
		hud.levelFailedDialog = Dialog ("FailedDialog", hud.dialogPanel);
		hud.levelCompleteDialog = Dialog ("CompleteDialog", hud.dialogPanel);
		hud.rateUSDialog = Dialog ("RateUsDialog", hud.dialogPanel);
		hud.rateUsTxt = Make<Text> ("RateUsText", hud.rateUSDialog.transform);
		hud.parkingCam = Make ("ParkingCamera", null, false);

		LevelLoader loader = Make<LevelLoader> ("LevelLoader", null);
		GameObject vehicle = Make ("Vehicle", loader.transform, true, typeof (RCC_CarControllerV3), typeof (Rigidbody), typeof (VehicleController), typeof (RCC_EnterExitCar));
		vehicle.tag = "Player";
		vehicle.GetComponent<RCC_CarControllerV3> ().enabled = false;
		VehicleController bus = vehicle.GetComponent<VehicleController> ();
		bus.vehicleEneterencePaths = Make ("EntrancePaths", vehicle.transform).transform;
		bus.passengerDirection = Make ("ExitPoints", vehicle.transform).transform;
		for (int i = 0; i < 3; i++)
			Place (Make ("Entrance" + (i + 1), bus.vehicleEneterencePaths), 0.5f, 1, i - 1);
		for (int i = 0; i < 2; i++)
			Place (Make ("Exit" + (i + 1), bus.passengerDirection), 3, 0, i * 2 - 1);
		Transform corners = Make ("Corners", vehicle.transform).transform;
		for (int i = 0; i < 4; i++) {
			// i % 2 * 2 - 1 gives x = -1, 1, -1, 1 and i / 2 * 4 - 2 gives z = -2, -2, 2, 2:
			// trigger boxes at the four corners of a 2 by 4 footprint.
			BoxCollider corner = Place (Make ("Corner" + (i + 1), corners, true, typeof (BoxCollider)), i % 2 * 2 - 1, 0.5f, i / 2 * 4 - 2).GetComponent<BoxCollider> ();
			corner.gameObject.tag = "Vehicle";
			corner.isTrigger = true;
			corner.size = Vector3.one * 0.5f;
		}
		loader.currentVehicle = vehicle.transform;
		loader.vehiclePositions = Make ("StartPoints", null).transform;
		// The inactive Levels root hides every prefab from Find and show; a copy made with
		// Instantiate is a new root, so it is not hidden by this.
		Transform prefabs = Make ("Levels", null, false).transform;
		for (int i = 0; i < GameContants.Total_Levels; i++) {
			// Start i sits at (5i, 0, 0) turned 10i degrees: Start3 is at (10, 0, 0) facing 20
			// degrees.
			Place (Make ("Start" + (i + 1), loader.vehiclePositions), i * 5, 0, 0).transform.localEulerAngles = new Vector3 (0, i * 10, 0);
			// levelsArray is filled by index, so it must already hold Total_Levels entries.
			loader.levelsArray [i] = Level ("Level" + (i + 1), prefabs);
		}

		MyTrafficController walkers = Make<MyTrafficController> ("Pedestrians", null);
		walkers.currentVehicle = vehicle.transform;
		MyVehicleTrafficController cars = Make<MyVehicleTrafficController> ("Traffic", null);
		cars.currentVehicle = vehicle.transform;
		// Pedestrians start at x = 200 to 202, cars at x = -200 to -202, all at z = 200; each
		// car's Heading sits 10 units ahead along z.
		for (int i = 0; i < 3; i++) {
			Place (Make ("Pedestrian" + (i + 1), walkers.transform, true, typeof (NavMeshAgent)), 200 + i, 0, 200);
			GameObject car = Place (Make ("Car" + (i + 1), cars.transform, true, typeof (NavMeshAgent)), -200 - i, 0, 200);
			Place (Make ("Heading", car.transform), 0, 0, 10);
		}
		Make<EnterExitHandler> ("EnterExitHandler", null).playerRefrence = vehicle;
	}

	/// <summary>A level prefab: three passengers board at Lot1; two of them alight at Lot2.</summary>
	static Transform Level (string name, Transform prefabs)
	{
		Transform level = Make (name, prefabs).transform;
		Transform waiting = Make ("Passengers", level).transform;
		GameObject[] passengers = new GameObject[3];
		for (int i = 0; i < 3; i++)
			passengers [i] = Place (Make ("Passenger" + (i + 1), waiting), 5, 0, 48 + i * 2);
		ParkingController first = Lot ("Lot1", level, true, 50);
		ParkingController second = Lot ("Lot2", level, false, 100);
		first.passengersUp = passengers;
		first.passengersDown = new GameObject[0];
		first.nextParkingLot = second.gameObject;
		second.passengersUp = new GameObject[0];
		second.passengersDown = new[] { passengers [0], passengers [1] };
		return level;
	}

	static ParkingController Lot (string name, Transform level, bool active, float z)
	{
		GameObject lot = Place (Make (name, level, active, typeof (ParkingController), typeof (BoxCollider), typeof (bl_MiniMapItem)), 0, 0, z);
		lot.transform.localEulerAngles = new Vector3 (0, 90, 0);
		BoxCollider area = lot.GetComponent<BoxCollider> ();
		area.isTrigger = true;
		area.size = new Vector3 (6, 4, 8);
		foreach (string part in new[] { "Lines", "Sign", "Arrow" })
			Make (part, lot.transform);
		return lot.GetComponent<ParkingController> ();
	}

	static void LoadingScene ()
	{
		Loading loading = Make<Loading> ("Loading", null);
		loading.mStart = Make ("Spinner", loading.transform, true, typeof (Image)).transform;
	}
}
