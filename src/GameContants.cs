/*
 * Game-wide state and constants live here as static members that scenes read and write directly:
 * current level, vehicle, scene, game state, coins, unlock progress and objective text. HUD turns
 * PlayPrefNames members into strings and uses them as PlayerPrefs keys.
 */
using UnityEngine;

public static class GameContants
{
	public enum PlayPrefNames
	{
		UNLOCK_LEVEL = 0,
		UNLOCK_VEHICLE = 1000,
		COINS_IN_HAND = 2000
	}

	public enum SceneNames
	{
		MainMenu = 0,
		GamePlay = 1,
		Loading = 2
	}

	public enum GameStates
	{
		Pause = 0,
		GamePlay = 1
	}
	public static bool isFreeRideMode = false;
	public static bool isPrefInitialized = false;
	public static int currentLevel = 4;
	public static int currentVehicle = 0;
	public static int currentScene = (int)SceneNames.MainMenu;
	//0=pause, 1=Game play
	public static int currentGameState = (int)GameStates.GamePlay;
	public static int coinsInHand = 0;
	public static int vehicleControls = 2;
	public static int UnlockedLevel = 0;
	public static bool[] UnlockedVehiclesStatus={true,false,false};
	/// <summary>
	/// HUD indexes this by currentLevel, so it needs one entry per level, Total_Levels in all.
	/// </summary>
	public static string[] objectivesText ={ "Obj 01",
		"Obj 02",
		"Obj 03",
		"Obj 04",
		"Obj 05",
		"Obj 06",
		"Obj 07",
		"Obj 08",
		"Obj 09", "Obj 10"
	};

	public static string[] vehiclePrices = {"0","2,000","2,500"};
	

	public const string MoreGames = "https://play.google.com/store/apps/developer?id=Example+Studio";
	public const string RateUS = "market://details?id=com.example.studio.cardriving";
	public const string PrivacyPolicy = "http://studio.example/privacy-policy";
	public const int Total_Levels = 10;
	public const int Total_Vehicles = 3;
	public const int Default_Coins_In_Hand=500;

	public const string rateUsText="Do you want to rate us?";

	public static void ChangeRandomLevel ()
	{
		int randLevel = -1;
		// Draws from 0 to Total_Levels - 1 until the result differs from currentLevel, so the same
		// level never comes up twice in a row. The loop can only end because Total_Levels is above
		// 1.
		do {
			randLevel = Random.Range (0, 100000) % Total_Levels;
		} while(randLevel == currentLevel);	
		currentLevel=randLevel;
	}
}
