/*
 * Runs the in-game HUD: the objective, pause, failed, complete and rate-us dialogs, scene changes
 * through the Loading scene, and the vehicle, parking, sound and control-scheme buttons. Each
 * dialog opener sets GameContants.currentGameState to Pause, then a coroutine waits, hides the
 * other dialogs and shows one; gameResumed undoes this. Progress lives in GameContants statics,
 * and level rewards and the rate-us flag go to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUD : MonoBehaviour
{

	public enum Dialogs
	{
		Objective = 0,
		Paused = 1,
		Failed=2,
		Complete=3,
		RateUs=4
	}


	public RCC_CarControllerV3 currentVehicle;
	public Dialogs currentDialog;
	public GameObject dialogPanel;
	public GameObject levelCompleteDialog;
	public GameObject levelFailedDialog;
	public GameObject levelPausedDialog;
	public GameObject levelObjectiveDialog;
	public GameObject rateUSDialog;

	public Text objectiveTxt;
	public Text rateUsTxt;

	public GameObject pauseBTN;
	public GameObject startEngineBTN;
	public GameObject doorOpenBTN;
	public GameObject doorCloseBTN;
	public GameObject vehicleControlsPanel;
	public GameObject parkingCam;
	public GameObject musicBTN;
	public GameObject music2BTN;
	public GameObject soundBTn;
	public GameObject sound2BTN;
	public GameObject steeringBTN;
	public GameObject accelerationBTN;
	public GameObject rightLeftBTN;
	public Image parkingSprite;
	public Sprite[] musicOfOnSprites;
	public Sprite[] soundOfOnSprites;


	// Use this for initialization
	void Start ()
	{
		// Falls back to the object tagged Player when no vehicle was assigned in the Inspector.
		if (currentVehicle == null) {
			currentVehicle = GameObject.FindGameObjectWithTag ("Player").GetComponent<RCC_CarControllerV3> ();
		}

		SoundManager.Instance.PlayMusic (1);
		// Reapplies the stored control scheme. Passing false below only refreshes the music and
		// sound sprites from the current settings, without toggling them.
		ChangeVehicleControls (GameContants.vehicleControls);
		MusicOnOffBTN (false);
		SoundOnOffBTN (false);
		showLevelObjectiveDialogWithDelay (0);
	}

	// Update is called once per frame
	void Update ()
	{
	}



	public void showLevelObjectiveDialogWithDelay (float delay)
	{
		// The state becomes Pause at once, before the delay elapses, so any code checking
		// currentGameState sees Pause during the wait too.
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay (delay, Dialogs.Objective));
	}

	public void showLevelPausedDialogWithDelay (float delay)
	{

		SoundManager.Instance.PlaySound (0);
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay (delay, Dialogs.Paused));
	}

	public void showLevelFailedDialogWithDelay (float delay)
	{
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay (delay, Dialogs.Failed));
	}

	public void showLevelCompleteDialogWithDelay (float delay)
	{
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay (delay, Dialogs.Complete));
	}

	public void showLevelRateUsDialogWithDelay (float delay)
	{
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay (delay, Dialogs.RateUs));
	}


	IEnumerator showDialogWithDelay (float delay, Dialogs ID)
	{
		// The ad call runs before the wait, so a long delay does not hold it back. After the wait,
		// the shared dialogPanel backdrop is turned on before the chosen dialog.
		AdsManager.Instance.showInterstitialAdsInCounter ();
		yield return new WaitForSeconds (delay);
		dialogPanel.SetActive(true);
		switch (ID) {
		case Dialogs.Objective:
			showLevelObjectiveDialog();
			break;
		case Dialogs.Paused:
			showLevelPausedDialog();
			break;
		case Dialogs.Failed:
			showLevelFailedDialog();
			break;
		case Dialogs.Complete:
			showLevelCompleteDialog();
			break;
		case Dialogs.RateUs:
			showLevelRateUsDialog();
			break;
		default:
			break;
		}
	}

	public void showLevelObjectiveDialog ()
	{
		levelFailedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelPausedDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		// Indexes objectivesText by currentLevel, so currentLevel must stay within 0 to
		// Total_Levels - 1.
		objectiveTxt.text = GameContants.objectivesText [GameContants.currentLevel];	
		levelObjectiveDialog.SetActive (true);
	}

	public void showLevelPausedDialog ()
	{
		levelFailedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelPausedDialog.SetActive (true);
	}

	public void showLevelFailedDialog ()
	{
		levelPausedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelFailedDialog.SetActive (true);
	}

	public void showLevelCompleteDialog ()
	{
		levelPausedDialog.SetActive (false);
		levelFailedDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		// Rewards only a first clear of the highest unlocked level, and never the last level.
		// Example: with UnlockedLevel 3, clearing level 3 raises it to 4 and adds 500 coins;
		// replaying level 1 adds nothing; level 9 fails the second test.
		if (GameContants.currentLevel >= GameContants.UnlockedLevel && GameContants.currentLevel < (GameContants.Total_Levels - 1)) {
			GameContants.UnlockedLevel++;
			GameContants.coinsInHand+=GameContants.Default_Coins_In_Hand;

			// The keys are the enum member names, such as COINS_IN_HAND, because joining an enum
			// to a string uses its name, not its number.
			PlayerPrefs.SetInt (""+GameContants.PlayPrefNames.COINS_IN_HAND, GameContants.coinsInHand);
			PlayerPrefs.SetInt (""+GameContants.PlayPrefNames.UNLOCK_LEVEL, GameContants.UnlockedLevel);
			PlayerPrefs.Save ();
		}
		levelCompleteDialog.SetActive (true);
		// Shows on top of the complete dialog, which stays active. It appears only after level
		// index 2, and only until RateUs has stored 1.
		if (GameContants.currentLevel == 2 && PlayerPrefs.GetInt ("RateUs", 0) == 0) {			
			showLevelRateUsDialog();
		}
	}

	public void showLevelRateUsDialog(){
		rateUsTxt.text=GameContants.rateUsText;
		rateUSDialog.SetActive (true);
	}

	/// <summary>
	/// Closes every dialog and the backdrop. It is the only method here that sets the state back to
	/// GamePlay.
	/// </summary>
	public void gameResumed ()
	{
		SoundManager.Instance.PlaySound (0);
		GameContants.currentGameState = (int)GameContants.GameStates.GamePlay;
		levelPausedDialog.SetActive (false);
		levelFailedDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		dialogPanel.SetActive(false);
	}

	public void gameRestart ()
	{
		SoundManager.Instance.PlaySound (0);
		// Loading loads the scene index held in GameContants.currentScene. That value is not
		// changed here, so the same scene loads again.
		SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
	}

	public void showHomeScreen ()
	{
		SoundManager.Instance.PlaySound (0);
		GameContants.currentScene = (int)GameContants.SceneNames.MainMenu;
		SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
	}

	public void showNextLevel ()
	{
		SoundManager.Instance.PlaySound (0);
		// Moves up while a higher level exists; after the last level (index 9) the player goes to
		// the main menu instead.
		if (GameContants.currentLevel < (GameContants.Total_Levels - 1)) {
			GameContants.currentLevel++;
		} else {
			GameContants.currentScene = (int)GameContants.SceneNames.MainMenu;
		}	
		SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
	}

	public void CloseCurrentDialog (GameObject currentDialog)
	{
		SoundManager.Instance.PlaySound (0);
		currentDialog.SetActive (false);
	}

	public void RateUs (GameObject currentDialog)
	{
		SoundManager.Instance.PlaySound (0);
		CloseCurrentDialog (currentDialog);
		Application.OpenURL (GameContants.RateUS);
		// Storing 1 under RateUs stops showLevelCompleteDialog from offering the prompt again.
		PlayerPrefs.SetInt ("RateUs", 1);
		PlayerPrefs.Save ();
	}

	public void FilledParkingSprite (float val, float maxVal)
	{
		// The fill is the fraction val / maxVal, so 1.5 of 3 gives 0.5. Zero or negative values
		// hide the sprite.
		if (val > 0) {
			parkingSprite.gameObject.SetActive (true);
			parkingSprite.fillAmount = val / maxVal;
		} else {
			parkingSprite.gameObject.SetActive (false);
		}
	}

	public void showDoorOpenBTN ()
	{
		parkingSprite.gameObject.SetActive (false);
		// A kinematic body plus the handbrake holds the car still while the parking camera shows;
		// showDoorCloseBTN undoes each of these steps.
		currentVehicle.GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<RCC_MobileButtons> ().handBrakePressed ();

		vehicleControlsPanel.SetActive (false);
		parkingCam.SetActive (true);
	}

	public void showDoorCloseBTN ()
	{		
		GetComponent<RCC_MobileButtons> ().handBrakeReleased ();
		vehicleControlsPanel.SetActive (true);
		parkingCam.SetActive (false);
		currentVehicle.GetComponent<Rigidbody> ().isKinematic = false;
	}

	public void StartVehicleEngine ()
	{
		SoundManager.Instance.PlaySound (0);
		currentVehicle.enabled = true;
		// Within this class, pauseBTN is made visible only here.
		pauseBTN.SetActive (true);
		startEngineBTN.SetActive (false);
		vehicleControlsPanel.SetActive (true);
	}

	public void MusicOnOffBTN (bool isToggleRequrired)
	{
		SoundManager.Instance.PlaySound (0);
		// When toggling, the sprite index is whatever ToggleMusicVolum returns; otherwise -1
		// forces the else branch, which picks sprite 1 when music is on and 0 when off. Both
		// buttons always get the same sprite, and the click sound plays even on the refresh from
		// Start.
		int spriteIndex=isToggleRequrired?SoundManager.Instance.ToggleMusicVolum ():-1;
		if (spriteIndex >= 0) {
			musicBTN.GetComponent<Image> ().sprite = musicOfOnSprites [spriteIndex];
			music2BTN.GetComponent<Image> ().sprite = musicOfOnSprites [spriteIndex];
		} else {
			musicBTN.GetComponent<Image> ().sprite = musicOfOnSprites [SoundManager.Instance.isMusicOnOff () ? 1 : 0];
			music2BTN.GetComponent<Image> ().sprite = musicOfOnSprites [SoundManager.Instance.isMusicOnOff () ? 1 : 0];
		}
	}

	public void SoundOnOffBTN (bool isToggleRequrired)
	{
		SoundManager.Instance.PlaySound (0);
		// Works like MusicOnOffBTN, for the two sound buttons.
		int spriteIndex=isToggleRequrired?SoundManager.Instance.ToggleSoundVolum ():-1;
		if (spriteIndex >= 0) {
			soundBTn.GetComponent<Image> ().sprite = soundOfOnSprites [spriteIndex];
			sound2BTN.GetComponent<Image> ().sprite = soundOfOnSprites [spriteIndex];
		} else {
			soundBTn.GetComponent<Image> ().sprite = soundOfOnSprites [SoundManager.Instance.isSoundOnOff () ? 1 : 0];
			sound2BTN.GetComponent<Image> ().sprite = soundOfOnSprites [SoundManager.Instance.isSoundOnOff () ? 1 : 0];
		}
	}

	public void ChangeVehicleControls (int controlID)
	{
		SoundManager.Instance.PlaySound (0);
		// The choice is stored globally before the switch, so Start in a later scene reapplies the
		// same scheme. An unknown ID is stored but changes no settings.
		GameContants.vehicleControls = controlID;
		switch (controlID) {
		// Scheme 0 steers with the wheel, 1 with the accelerometer, and 2 with neither. Each
		// button's first child is hidden only on the button of the selected scheme.
		case 0:

			RCC_Settings.Instance.useSteeringWheelForSteering = true;
			RCC_Settings.Instance.useAccelerometerForSteering = false;

			steeringBTN.transform.GetChild (0).gameObject.SetActive (false);
			accelerationBTN.transform.GetChild (0).gameObject.SetActive (true);
			rightLeftBTN.transform.GetChild (0).gameObject.SetActive (true);
			break;
		case 1:

			RCC_Settings.Instance.useAccelerometerForSteering = true;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;

			steeringBTN.transform.GetChild (0).gameObject.SetActive (true);
			accelerationBTN.transform.GetChild (0).gameObject.SetActive (false);
			rightLeftBTN.transform.GetChild (0).gameObject.SetActive (true);
			break;
		case 2:

			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;

			steeringBTN.transform.GetChild (0).gameObject.SetActive (true);
			accelerationBTN.transform.GetChild (0).gameObject.SetActive (true);
			rightLeftBTN.transform.GetChild (0).gameObject.SetActive (false);
			break;
		default:
			break;
		}
	}
}
