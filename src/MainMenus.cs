using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu flow: mode, then level, then vehicle; the back key walks the same chain in reverse,
/// and settings closes before any other menu.
/// </summary>
public class MainMenus : MonoBehaviour
{
    // Declaring Variables for containg Mainmenus
	public GameObject mainMenu;
	public GameObject levelSelectionMenu;
	public GameObject vehicleSelectionMenu;
	public GameObject settingMenu;
    public GameObject modeSelection;    
	public GameObject levels;
	public GameObject vehicleLock;
	public Image vehicleImage;
	public Text vehicleName;
	public Text cointInHandTxt;
	public Text coinsRequiredForBuyVehicle;

	//Declading variables for containg sounds buttons
	public GameObject musicBTN;
	public GameObject soundBTN;
	public GameObject steeringBTN;
	public GameObject accelerationBTN;
	public GameObject rightLeftBTN;

	public GameObject rateUsBTN;
	public GameObject selectVehicleBTN;			// Declaring Button

	//Declading variables for containg sprites of buttons
	public Sprite[] soundOfOnSprites;
	public Sprite[] musicOfOnSprites;
	public Sprite[] vehiclesSprites = new Sprite[GameContants.Total_Vehicles];
	public String[] vehiclesNames = new String[10];
	public Sprite[] levelSprites = new Sprite[GameContants.Total_Levels];

	void Start ()
	{
        mainMenu.SetActive (true);		

		// Prefs are read only on the first menu load per app run; later returns to the menu skip
		// the reload and show an interstitial instead.
		if (!GameContants.isPrefInitialized) {
			GameContants.isPrefInitialized=true;

			/* Getting Unlock Level from meory and chanding current level to Unlock Level */
			GameContants.UnlockedLevel = PlayerPrefs.GetInt (GameContants.PlayPrefNames.UNLOCK_LEVEL + "",0);					

			/* Getting Vehicle Lock Stats from PlayPrefs and updating in Gamecontants memory*/
			for(int i=1;i<GameContants.Total_Vehicles;i++)
				GameContants.UnlockedVehiclesStatus[i] =  PlayerPrefs.GetInt (GameContants.PlayPrefNames.UNLOCK_VEHICLE + "" + i,0)==0?false:true;
			
			Debug.Log ("CL:" + GameContants.UnlockedLevel);

			// A player with no saved coins starts with 500.
			GameContants.coinsInHand = PlayerPrefs.GetInt(GameContants.PlayPrefNames.COINS_IN_HAND + "",GameContants.Default_Coins_In_Hand);

			
			PlayerPrefs.Save ();		
		}		
		else
			{		//Displaying Ads on Level Selection Menu
		
				AdsManager.Instance.showChartBoostInterstitial ();				
			}
		
		/* Initializing Current level as UnLocked level */
		GameContants.currentLevel = GameContants.UnlockedLevel;
		levels.transform.GetChild (0).GetComponent<Text> ().text=(GameContants.currentLevel+1)+"";
		// The saved unlocked level indexes levelSprites directly, so it must stay within 0 to
		// levelSprites.Length - 1.
		levels.GetComponent<Image>().sprite= levelSprites[GameContants.UnlockedLevel];
		cointInHandTxt.text = GameContants.coinsInHand + "";
		SoundManager.Instance.PlayMusic (0);		
		transform.GetChild (0).gameObject.SetActive (true);

		ChangeVehicleControls (GameContants.vehicleControls);			
		if (PlayerPrefs.GetInt ("RateUs", 0) == 1) 
			rateUsBTN.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			BackKeyPressed ();
		}			
	}

	public void PlayGame ()
	{       SoundManager.Instance.PlaySound (0);
		modeSelection.SetActive (true);
		mainMenu.SetActive(false);    
	}
	/// <summary>
	/// Responsiable for mode selection using digit provided.
	/// It Checkes for 0 means Free Ride else Goto Level Selection.
	/// </summary>
	/// <param name="modeID">Mode identifier.</param>
    public void ModeSelection(int modeID)
    {
        
        if (modeID == 0)
        {            
            GameContants.isFreeRideMode = true;
            GameContants.currentScene = (int)GameContants.SceneNames.GamePlay;
            
			SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);   

        }
        else
        {   GameContants.isFreeRideMode = false;
			levelSelectionMenu.SetActive (true);    
			modeSelection.SetActive(false);
        }
    }

	/// <summary>
	/// Loads the Next Level from Unlock Status of Level.
	/// After loading the next level update the Level sprites in Prefab.
	/// </summary>
	public void NextLevel ()
	{
		SoundManager.Instance.PlaySound (0);	
		// Levels wrap from the last index back to 0, so levelSprites needs Total_Levels sprites.
		if (GameContants.currentLevel + 1 < GameContants.Total_Levels) {//loading the next level
			GameContants.currentLevel++;
		} else {			//rolling back to 1st Level 		
			GameContants.currentLevel = 0;
		}
		showLevel ();
	}

	public void PrevLevel ()
	{
		SoundManager.Instance.PlaySound (0);
		if (GameContants.currentLevel - 1 >= 0) {
			GameContants.currentLevel--;
		} else {
			GameContants.currentLevel = GameContants.Total_Levels - 1;
		}
		showLevel ();
	}
	public void SelectLevel ()
	{
		SoundManager.Instance.PlaySound (0);

		// A locked level can be browsed but not chosen; picking one silently falls back to the
		// highest unlocked level.
		if (GameContants.currentLevel > GameContants.UnlockedLevel) {
			GameContants.currentLevel = GameContants.UnlockedLevel;
		}

		if (!GameContants.UnlockedVehiclesStatus [GameContants.currentVehicle])
			vehicleLock.SetActive (true);//Displaying Lock  
		else
			vehicleLock.SetActive (false);  
		

		vehicleSelectionMenu.SetActive (true);
		levelSelectionMenu.SetActive (false);
	}

	/// <summary>
	/// Child 1 of levels is the lock overlay and child 0 the number label, so the child order in
	/// the prefab matters.
	/// </summary>
	private void showLevel ()
	{
		SoundManager.Instance.PlaySound (0);
		levels.transform.GetChild(1).gameObject.SetActive(false);
		levels.GetComponent<Image>().sprite=levelSprites[GameContants.currentLevel];

		if (GameContants.currentLevel > GameContants.UnlockedLevel)
			levels.transform.GetChild(1).gameObject.SetActive(true);
	
		// The label is one-based: index 0 shows "1".
		levels.transform.GetChild (0).GetComponent<Text> ().text = (GameContants.currentLevel + 1) + "";
	}

	/// <summary>
	/// Used for vehicle selection.First it Checkes For Vehicle Unlcok Status if Unlock Load the Game
	/// or goto unlock it.Unlock Process is Checks for No Of Coins use for unlock Verahcle,
	/// If No Of Coin Availble then the vehicle will get unlock and save to memory
	/// else UI still showing Lock sprite.
	/// </summary>
	public void SelectVehicle ()
	{
		SoundManager.Instance.PlaySound (0);	
		if (GameContants.UnlockedVehiclesStatus [GameContants.currentVehicle]) {	//if vehicle is unclock.
			GameContants.currentScene = (int)GameContants.SceneNames.GamePlay;
			SceneManager.LoadScene((int)GameContants.SceneNames.Loading);
		} else {		//if vehicle is not unclock

			//for unlocking the vehicle
			int vehicleCost = int.Parse (GameContants.vehiclePrices [GameContants.currentVehicle].Replace (",", ""));
			// Buying only spends coins when the balance covers the full price; otherwise nothing
			// changes and the lock stays.
			if (vehicleCost <= GameContants.coinsInHand) {	//Checking Availble no of coins, it should be greater or equal to Coin Required to unlock.
				
				GameContants.coinsInHand -= vehicleCost;
				// The new balance and the vehicle's unlocked state are saved at once.
				PlayerPrefs.SetInt (GameContants.PlayPrefNames.COINS_IN_HAND + "", GameContants.coinsInHand);
				PlayerPrefs.SetInt (GameContants.PlayPrefNames.UNLOCK_VEHICLE + "" + GameContants.currentVehicle, 1);
				PlayerPrefs.Save ();
			
				// (vehicleIndex)updating the unclok status of vehilce
				GameContants.UnlockedVehiclesStatus [GameContants.currentVehicle] = true;
				// After a purchase the coins label shows the remaining balance.
				cointInHandTxt.text = GameContants.coinsInHand + "";			

				vehicleLock.SetActive (false);			//unlocking in Gui

				coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive (false);
				selectVehicleBTN.GetComponent <Button>().interactable=true;
			}
		}
	}

	public void MoreGames ()
	{		
		SoundManager.Instance.PlaySound (0);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
	}

	public void PrivacyPolicy ()
	{
		SoundManager.Instance.PlaySound (0);
		Application.OpenURL(GameContants.PrivacyPolicy);
	}

	public void RateUs ()
	{
		SoundManager.Instance.PlaySound (0);
		
		Application.OpenURL("market://details?id=com.example.studio.blockytruckdriversimulatorurbantransport");// Rate in Market
		PlayerPrefs.SetInt ("RateUs", 1);
		PlayerPrefs.Save ();
		rateUsBTN.SetActive (false);
	}
	
	public void ExistGame ()
	{	SoundManager.Instance.PlaySound (0);
		BackKeyPressed ();
	}
	/// <summary>
	/// Only the topmost open panel is closed per press; from the main menu it quits the app.
	/// </summary>
	public void BackKeyPressed ()
	{
		SoundManager.Instance.PlaySound (0);
		if (settingMenu.activeSelf) {
			settingMenu.SetActive (false);
		} else if (mainMenu.activeSelf) {
			Application.Quit ();
		} else if (modeSelection.activeSelf) {			
			AdsManager.Instance.showChartBoostInterstitial ();
			mainMenu.SetActive (true);
			modeSelection.SetActive (false);
		} else if (levelSelectionMenu.activeSelf) {      
			modeSelection.SetActive (true);      
			levelSelectionMenu.SetActive (false);            
		} else if (vehicleSelectionMenu.activeSelf) {
			levelSelectionMenu.SetActive (true);
			vehicleSelectionMenu.SetActive (false);
		}
	}


	public void NextVehicle ()
	{
		GameContants.currentVehicle++;
		// Wrapping uses the sprite count, so vehiclesNames, vehiclePrices and
		// UnlockedVehiclesStatus need at least that many entries.
		if (GameContants.currentVehicle >= vehiclesSprites.Length) {
			GameContants.currentVehicle = 0;
		}
		
		vehicleImage.sprite = vehiclesSprites [GameContants.currentVehicle];
		vehicleName.text = vehiclesNames [GameContants.currentVehicle];
		
		// A locked vehicle shows its price and disables the select button; an unlocked one hides
		// the price and re-enables it.
		if (!GameContants.UnlockedVehiclesStatus [GameContants.currentVehicle]) {
			vehicleLock.SetActive (true);//Displaying Lock   
			coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
			coinsRequiredForBuyVehicle.text=int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",",""))+"";
			selectVehicleBTN.GetComponent<Button>().interactable=false;
		} else {
			vehicleLock.SetActive (false);   
			coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
			selectVehicleBTN.GetComponent<Button>().interactable=true;
		}
	}

	public void PreviousVehicle ()
	{
		GameContants.currentVehicle--;
		if (GameContants.currentVehicle < 0) {
			
			GameContants.currentVehicle = vehiclesSprites.Length-1;
		}	
		vehicleImage.sprite = vehiclesSprites [GameContants.currentVehicle];
		vehicleName.text = vehiclesNames [GameContants.currentVehicle];
		
		if (!GameContants.UnlockedVehiclesStatus [GameContants.currentVehicle]) {
			vehicleLock.SetActive (true);//Displaying Lock   
			coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
			coinsRequiredForBuyVehicle.text=int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",",""))+"";
			selectVehicleBTN.GetComponent<Button>().interactable=false;
		} else {
			vehicleLock.SetActive (false);   
			coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
			selectVehicleBTN.GetComponent<Button>().interactable=true;
		}
	}

	public void MusicOnOffBTN (bool isToggleRequrired)
	{
		SoundManager.Instance.PlaySound (0);		
		// ToggleMusicVolum returns the new sprite index; passing false passes -1 so the button
		// just reflects the current state.
		int spriteIndex = isToggleRequrired ? SoundManager.Instance.ToggleMusicVolum () : -1;
		
		if (spriteIndex >= 0) {			
			musicBTN.GetComponent<Image> ().sprite = musicOfOnSprites [spriteIndex];
		} else {			
			// Sprite 1 means on and sprite 0 means off.
			musicBTN.GetComponent<Image> ().sprite = musicOfOnSprites [SoundManager.Instance.isMusicOnOff () ? 1 : 0];			
		}		
	}

	public void SoundOnOffBTN (bool isToggleRequrired)
	{
		SoundManager.Instance.PlaySound (0);
		
		int spriteIndex = isToggleRequrired ? SoundManager.Instance.ToggleSoundVolum () : -1;
		
		if (spriteIndex >= 0) {
			soundBTN.GetComponent<Image> ().sprite = soundOfOnSprites [spriteIndex];
		} else {			
			soundBTN.GetComponent<Image> ().sprite = soundOfOnSprites [SoundManager.Instance.isSoundOnOff () ? 1 : 0];			
		}		
	}

	public void ChangeVehicleControls (int controlID)
	{		
		SoundManager.Instance.PlaySound (0);		
		GameContants.vehicleControls = controlID;
		// Child 0 of each control button is its selected marker; exactly one marker is hidden, the
		// one for the chosen mode.
		switch (controlID) {
			
			case 0 ://Auto Steering and Acceleration
				steeringBTN.transform.GetChild (0).gameObject.SetActive (false);
				accelerationBTN.transform.GetChild (0).gameObject.SetActive (true);
				rightLeftBTN.transform.GetChild (0).gameObject.SetActive (true);
				break;
			case 1: //Auto Acceleration and Brakes
				steeringBTN.transform.GetChild (0).gameObject.SetActive (true);
				accelerationBTN.transform.GetChild (0).gameObject.SetActive (false);
				rightLeftBTN.transform.GetChild (0).gameObject.SetActive (true);
				break;
			case 2: //Auto Steering and Brakes
				steeringBTN.transform.GetChild (0).gameObject.SetActive (true);
				accelerationBTN.transform.GetChild (0).gameObject.SetActive (true);
				rightLeftBTN.transform.GetChild (0).gameObject.SetActive (false);
				break;
        }
        
    }

    public void showSettingMenu()
    {     
		SoundManager.Instance.PlaySound (0);
        settingMenu.SetActive(true);
    }

    public void closeSettingMenu()
    {
		SoundManager.Instance.PlaySound (0);
        settingMenu.SetActive(false);
    }
}
