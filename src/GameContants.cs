/*
 * Holds shared static game state and fixed values: current level, vehicle, scene, game state,
 * coins, control mode, unlock status, counts, store and policy pages, objective texts and vehicle
 * prices.
 */
using UnityEngine;

public static class GameContants
{
	public static bool isPrefInitialized = false;

	public enum GameState
	{
		Pause,
		GamePlay
	}
	
	public enum Scenes
	{
		MainMenu,
		GamePlay,
		Loading
	}

	// The steering modes: 0 steering wheel, 1 accelerometer, 2 buttons.
	public enum VehicleControls
	{
		Steering,
		Accelerometer,
		TouchSteer
	}
	
	public enum PlayPrefNames
	{
		/// <summary>
		/// Spacing the bases 1000 apart keeps the level keys 0 to 9 clear of the vehicle keys 1000
		/// to 1009.
		/// </summary>
		UNLOCK_LEVEL = 0,//0 to 9
		UNLOCK_VEHICLE = 1000,//1000 to 1009
		COINS_IN_HAND = 2000//2000  index
	}
	
	//Initial Values For These
	public static  int currentLevel = 0;
	public static  int currentVehicle = 0;
	public static  int currentScene = (int)Scenes.MainMenu;
	public static  int currentGameState = (int)GameState.GamePlay;
	public static  int coinsInHand = 0;
    /// <summary>
    /// Values 0, 1 and 2 follow the VehicleControls order.
    /// </summary>
    public static int vehicleControls = 0;
	
	public static  int UnlockedLevel = 0; //Level which is unlocked
	
	/// <summary>
	/// One entry per vehicle, matching Total_Vehicles, and only the first starts unlocked.
	/// </summary>
	public static  bool[] UnlockedVehiclesStatus = {true, false, false, false, false};
	
	public const int Total_Levels = 10; //Can be max 10
	public const int Total_Vehicles = 5; //Can be max 5

    public const string MoreGames = "https://play.google.com/store/apps/developer?id=Example+Game+Studio";
    public const string RateUS = "market://details?id=com.example.busdriver";
    public const string PrivacyPolicy = "http://gamestudio.example/privacy-policy";
   
	public  static string[] objectivesText = {"Obj 01","Obj 02","Obj 03","Obj 04","Obj 05","Obj 06","Obj 07","Obj 08","Obj 09","Obj 10"};

	/// <summary>
	/// Display strings, one per vehicle; index 0 costs "0".
	/// </summary>
	public  static string[] vehiclePrices = {"0","1,500","2,000","2,500","3,500"};

	public const int Default_Coins_In_Hand = 1000;

	public const string rateUsText = "Do you want to rate us?";

}
