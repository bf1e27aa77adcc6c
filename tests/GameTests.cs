/*
 * Drives the bus game end to end through Host, which boots the program against a fresh prefs file,
 * runs text commands such as click, key, wait, enter and exit, and finds scene objects by name.
 * Every test starts from a clean boot made in the constructor. Do sends the commands and fails the
 * test if their output reports an exception or error. Saved writes progress and reboots, so the
 * game reads it as it would on a real restart. Assertions then read UI pictures, texts, active
 * flags and the game's static state.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using SWS;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics and one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game offers a player, driven through the host example's scenes.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, so each test instance boots with no saved progress
    /// and sees the game's defaults.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    /// <summary>
    /// xUnit builds a new instance for every test, so every test begins from its own fresh boot.
    /// </summary>
    public GameTests() => Host.Boot(prefs);
    /// <summary>
    /// Removes the prefs file so no progress carries over into later tests.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    static string Do(params string[] commands)
    {
        // Runs the commands in order and joins their outputs, so a later assertion can search the
        // text of the whole sequence.
        var output = string.Concat(commands.Select(Host.Run));
        // Any exception text in the combined output fails the test, even when the caller only
        // checks state afterwards.
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>
    /// Throws if the named object lacks the component, so a renamed or removed UI element fails
    /// loudly.
    /// </summary>
    static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    static bool Active(string name) => Host.Find(name).activeInHierarchy;
    /// <summary>
    /// Pictures are compared by sprite name, e.g. "level4" or "music off", rather than by
    /// reference.
    /// </summary>
    static string Picture(string name) => Get<Image>(name).sprite.name;
    /// <summary>
    /// Reads the menu's coin label, so it reflects what the game displays and not the stored value.
    /// </summary>
    static string Coins => Get<Text>("Coins").text;

    /// <summary>Saves progress as the game does, then restarts the program.</summary>
    void Saved(params (string key, int value)[] values)
    {
        // Keys and values must match what the game itself saves, e.g. UNLOCK_LEVEL or
        // UNLOCK_VEHICLE2.
        foreach (var (key, value) in values) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        // The reboot is what makes the values visible, because the game reads saved progress only
        // at start.
        Host.Boot(prefs);
    }

    /// <summary>
    /// Accepts the current level card and bus, then waits 0.1 s so the loading screen can bring up
    /// the gameplay scene.
    /// </summary>
    static void Drive() => Do("click PlayGame", "click SelectLevel", "click SelectVehicle", "wait 0.1");

    [Fact]
    public void MenuStartShowsSavedProgressReadOncePerRun()
    {
        // With no saved progress the game starts at 1000 coins, shows the first level card, and
        // uses the steering wheel; a chosen control's button is marked by alpha 0.
        Assert.Equal("1000", Coins);
        Assert.Equal("level1", Picture("LevelCard"));
        Assert.Equal("number1", Picture("LevelNumber"));
        Assert.Equal("menu music", SoundManager.Instance.musicAudioSource.clip.name);
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal(0, Get<Image>("SteeringWheel").color.a);

        // The card shows the level after the saved count: UNLOCK_LEVEL 3 gives level4 and number4.
        Saved(("COINS_IN_HAND", 300), ("UNLOCK_LEVEL", 3), ("UNLOCK_VEHICLE2", 1));
        Assert.Equal("300", Coins);
        Assert.Equal("level4", Picture("LevelCard"));
        Assert.Equal("number4", Picture("LevelNumber"));
        // UNLOCK_VEHICLE2 set to 1 unlocks index 2 only; index 1 stays locked.
        Assert.True(GameContants.UnlockedVehiclesStatus[2]);
        Assert.False(GameContants.UnlockedVehiclesStatus[1]);

        // This value is set without a reboot; coins still reading 300 after a round trip through
        // play shows prefs are read once per run.
        PlayerPrefs.SetInt("COINS_IN_HAND", 5);
        Drive();
        Do("click showHomeScreen", "wait 0.1");
        Assert.Equal("300", Coins);
    }

    [Fact]
    public void LevelChoiceWrapsShowsLocksAndFallsBackToTheUnlockedLevel()
    {
        // UNLOCK_LEVEL 1 makes the opening card level2.
        Saved(("UNLOCK_LEVEL", 1));
        Do("click PlayGame");
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("MainMenu"));
        // Two steps back go from level2 to level1 and then wrap around to level10, which is
        // locked.
        Do("click PrevLevel", "click PrevLevel");
        Assert.Equal("level10", Picture("LevelCard"));
        Assert.Equal("number10", Picture("LevelNumber"));
        Assert.True(Active("LevelLock"));
        Do("click NextLevel");
        Assert.Equal("level1", Picture("LevelCard"));
        Assert.False(Active("LevelLock"));
        // Two steps forward from level1 reach level3, beyond the unlocked one.
        Do("click NextLevel", "click NextLevel");
        Assert.True(Active("LevelLock"));

        // Selecting a locked card still moves on, but currentLevel becomes 1, the saved unlocked
        // value, not the card shown.
        Do("click SelectLevel");
        Assert.Equal(1, GameContants.currentLevel);
        Assert.True(Active("VehicleSelection"));
        Assert.False(Active("BusLock"));
        // Choosing the locked second bus, backing out and selecting again shows that the bus
        // choice is remembered and still locked.
        Do("click NextVehicle", "key Escape", "click SelectLevel");
        Assert.True(Active("BusLock"));
    }

    [Fact]
    public void BusChoiceBuysWhenCoinsSufficeAndTheBusStaysBoughtAfterARestart()
    {
        // 2000 coins is enough for the second bus at 1500 but not for the fifth at 3500.
        Saved(("COINS_IN_HAND", 2000));
        Do("click PlayGame", "click SelectLevel", "click NextVehicle");
        Assert.Equal("bus2", Picture("BusPicture"));
        Assert.Equal("School Bus", Get<Text>("BusName").text);
        Assert.True(Active("BusLock"));
        Assert.Equal("1500", Get<Text>("Price").text);
        // Two steps back from bus2 pass bus1 and wrap to bus5.
        Do("click PreviousVehicle", "click PreviousVehicle");
        Assert.Equal("bus5", Picture("BusPicture"));
        Assert.Equal("3500", Get<Text>("Price").text);

        // An unaffordable bus is neither bought nor left behind: coins stay at 2000 and the player
        // remains on the vehicle screen.
        Do("click SelectVehicle");
        Assert.Equal("2000", Coins);
        Assert.True(Active("BusLock"));
        Assert.True(Active("VehicleSelection"));

        // Two steps forward from bus5 wrap to bus1 and then bus2; buying it costs 2000 − 1500 =
        // 500 coins.
        Do("click NextVehicle", "click NextVehicle", "click SelectVehicle");
        Assert.Equal("500", Coins);
        Assert.False(Active("BusLock"));
        Assert.False(Active("PricePanel"));

        // The reboot proves both the coin balance and the unlock were saved.
        Host.Boot(prefs);
        Assert.Equal("500", Coins);
        Do("click PlayGame", "click SelectLevel", "click NextVehicle");
        Assert.False(Active("BusLock"));
        Do("click SelectVehicle", "wait 0.1");
        // The chosen bus is renamed Player in play, so its original name is checked through the
        // renamed object.
        Assert.Equal("Bus2", Host.Find("Player").name);
    }

    [Fact]
    public void SettingsSwitchMusicSoundAndSteeringInTheMenuAndInPlay()
    {
        Do("click showSettingMenu");
        Assert.True(Active("Settings"));
        // Only a true argument toggles; a false argument leaves the current state, so the picture
        // stays "music off" after the next call.
        Do("click MusicOnOffBTN true");
        Assert.Equal("music off", Picture("Music"));
        Assert.Equal(0, SoundManager.Instance.musicAudioSource.volume);
        Do("click MusicOnOffBTN false");
        Assert.Equal("music off", Picture("Music"));
        // True twice turns the sound off and back on; the closing false changes nothing, leaving
        // it on at full volume.
        Do("click SoundOnOffBTN true", "click SoundOnOffBTN true", "click SoundOnOffBTN false");
        Assert.Equal("sound on", Picture("Sound"));
        Assert.Equal(1, SoundManager.Instance.soundAudioSource.volume);

        // Index 1 selects tilt steering, 2 arrows and 0 the wheel; the chosen button fades to
        // alpha 0 while the others return to 1.
        Do("click ChangeVehicleControls 1");
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal(new[] { 1f, 0f, 1f }, new[] { "SteeringWheel", "Tilt", "Arrows" }.Select(b => Get<Image>(b).color.a));
        Do("click ChangeVehicleControls 2");
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { "SteeringWheel", "Tilt", "Arrows" }.Select(b => Get<Image>(b).color.a));
        Do("click closeSettingMenu");
        Assert.False(Active("Settings"));

        // Menu settings carry into play: the in-game pictures and the faded Arrows button match
        // the choices made above.
        Drive();
        Assert.Equal("music off", Picture("Music2"));
        Assert.Equal("sound on", Picture("Sound2"));
        Assert.Equal(0, Get<Image>("Arrows").color.a);
        // Toggling music in play also updates the menu's Music picture, and control index 0
        // restores the wheel.
        Do("click MusicOnOffBTN true", "click ChangeVehicleControls 0");
        Assert.Equal("music on", Picture("Music2"));
        Assert.Equal("music on", Picture("Music"));
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal(0, Get<Image>("SteeringWheel").color.a);
    }

    [Fact]
    public void BackKeyClosesSettingsStepsBackThroughThePanelsAndQuits()
    {
        // Escape closes an open settings panel before it does anything else, and the program does
        // not quit.
        Do("click showSettingMenu", "key Escape");
        Assert.False(Active("Settings"));
        Assert.True(Active("MainMenu"));
        Assert.False(Application.quit);
        // Backing out of level selection to the main menu also makes an interstitial attempt, seen
        // as Chartboost output.
        Assert.Contains("Chartboost", Do("click PlayGame", "key Escape"));
        Assert.True(Active("MainMenu"));
        Assert.False(Active("LevelSelection"));
        // Escape on the vehicle screen steps back one panel to level selection.
        Do("click PlayGame", "click SelectLevel", "key Escape");
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("VehicleSelection"));
        // The first Escape returns to the main menu; the second, on the main menu, quits.
        Do("key Escape", "key Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void LinksOpenTheAddressesGameContantsHolds()
    {
        var output = Do("click MoreGames", "click RateUs", "click PrivacyPolicy");
        // Each button must open exactly the address that GameContants holds for it.
        Assert.Contains("OpenURL " + GameContants.MoreGames, output);
        Assert.Contains("OpenURL " + GameContants.RateUS, output);
        Assert.Contains("OpenURL " + GameContants.PrivacyPolicy, output);
    }

    [Fact]
    public void LoadingScreenShowsAnInterstitialAndLoadsTheSceneWhileItsSpinnerTurns()
    {
        // Selecting a bus moves to the gameplay scene index before the scene itself is loaded.
        Do("click PlayGame", "click SelectLevel", "click SelectVehicle");
        Assert.Equal((int)GameContants.Scenes.GamePlay, GameContants.currentScene);
        var spinner = Host.Find("Spinner").transform;
        // One frame of the loading screen is enough to make an interstitial attempt, turn the
        // spinner and load the HUD.
        Assert.Contains("Chartboost has no interstitial", Do("wait 0"));
        // The z angle 10 is compared to three decimal places.
        Assert.Equal(10, spinner.localEulerAngles.z, 3);
        Assert.NotNull(GameObject.FindGameObjectWithTag("HUD"));
    }

    [Fact]
    public void LevelStartSwitchesOnTheChosenBusAtTheLevelsSpawnPoint()
    {
        // UNLOCK_LEVEL 3 selects level4 and UNLOCK_VEHICLE1 makes the second bus free to pick.
        Saved(("UNLOCK_LEVEL", 3), ("UNLOCK_VEHICLE1", 1));
        Do("click PlayGame", "click SelectLevel", "click NextVehicle", "click SelectVehicle", "wait 0.1");
        var bus = Host.Find("Player");
        Assert.Equal("Bus2", bus.name);
        Assert.False(Host.Find("Bus1").activeSelf);
        // Traffic and the minimap must be pointed at the active bus, or they would follow the
        // wrong vehicle.
        Assert.Same(bus.transform, Get<MyTrafficController>("FootPathTraffic").currentVehicle);
        Assert.Same(bus, Get<bl_MiniMap>("MiniMap").Target);
        // The level loader moves to the spawn point of the chosen level and turns the bus to its
        // spawn angle; the next level uses Spawn5 and 40.
        Assert.Equal(Host.Find("Spawn4").transform.position, Host.Find("LevelLoader").transform.position);
        Assert.Equal(30, bus.transform.localEulerAngles.y);
        Assert.True(Active("Level4(Clone)"));
        Assert.Equal("gameplay music", SoundManager.Instance.musicAudioSource.clip.name);

        Do("click showNextLevel", "wait 0.1");
        Assert.Equal(Host.Find("Spawn5").transform.position, Host.Find("LevelLoader").transform.position);
        Assert.Equal(40, Host.Find("Player").transform.localEulerAngles.y);
        Assert.True(Active("Level5(Clone)"));
    }

    [Fact]
    public void HudStartsTheEnginePausesResumesAndSlidesItsDialogs()
    {
        Drive();
        // Starting the engine enables the car controller and swaps the start button for pause and
        // the driving controls.
        Do("click StartVehicleEngine");
        Assert.True(Get<RCC_CarControllerV3>("Player").enabled);
        Assert.True(Active("PauseButton"));
        Assert.False(Active("StartEngineButton"));
        Assert.True(Active("Controls"));
        // Opening the pause dialog with no delay also makes an interstitial attempt.
        Assert.Contains("interstitial", Do("click showLevelPausedDialogWithDelay 0"));
        Assert.True(Active("Paused"));
        Do("click gameResumed");
        Assert.False(Active("Dialogs"));

        // With a delay of 1 the objective is still hidden at 0.9 s and shows once 1 s has passed.
        Do("click showLevelObjectiveDialogWithDelay 1", "wait 0.9");
        Assert.False(Active("Objective"));
        Do("wait 0.1");
        var objective = Host.Find("Objective");
        Assert.True(objective.activeInHierarchy);
        // The objective text follows the level number, so level1 reads "Obj 01" and level10 "Obj
        // 10".
        Assert.Equal("Obj 01", Get<Text>("ObjectiveText").text);
        Assert.NotNull(objective.GetComponent<iTween>());
        // The iTween component stays attached while the dialog slides in and is gone once it has
        // settled at the origin.
        Do("wait 2");
        Assert.Null(objective.GetComponent<iTween>());
        Assert.Equal(new Vector3(0, 0, 0), objective.transform.position);
        // The exit slide keeps the dialog active for at least 1 s; it is hidden by 1.3 s.
        Do("click exitAnimation", "wait 1");
        Assert.True(objective.activeSelf);
        Do("wait 0.3");
        Assert.False(objective.activeSelf);
        // The dialog leaves along one of four directions, ending at one of the four offsets
        // listed.
        Assert.Contains(objective.transform.position, new[] { new Vector3(2560, 0, 0), new Vector3(-2560, 0, 0), new Vector3(0, 1440, 0), new Vector3(0, -1440, 0) });

        // CloseCurrentDialog and RateUs both take the dialog's name, and both close that dialog.
        Do("click showLevelPausedDialogWithDelay 0", "click CloseCurrentDialog Paused");
        Assert.False(Active("Paused"));
        Do("click showLevelPausedDialogWithDelay 0");
        Assert.Contains("OpenURL " + GameContants.RateUS, Do("click RateUs Paused"));
        Assert.False(Active("Paused"));

        // UNLOCK_LEVEL 9 makes Drive pick level10, the last one.
        Saved(("UNLOCK_LEVEL", 9));
        Drive();
        Do("click showLevelObjectiveDialogWithDelay 0");
        Assert.Equal("Obj 10", Get<Text>("ObjectiveText").text);
    }

    [Fact]
    public void BusStopHoldsOpensTheDoorsLetsPassengersInAndOutAndOpensTheNextStop()
    {
        Drive();
        // Entering a stop's trigger starts a hold bar that grows while the bus stays inside.
        Do("click StartVehicleEngine", "enter Stop1 Player", "wait 0.5");
        var fill = Get<Image>("ParkingFill");
        float early = fill.fillAmount;
        Assert.True(fill.gameObject.activeSelf);
        Do("wait 0.2");
        Assert.True(fill.fillAmount > early);

        // After about 5.1 s in total the bus is parked: turned to 270, the stop's marker, collider
        // and first child removed or hidden, doors opened, handbrake on, body frozen and parking
        // camera active.
        Do("wait 4.4");
        var bus = Host.Find("Player");
        var stop = Host.Find("Stop1");
        var doors = bus.GetComponent<VehicleController>().doors;
        Assert.Equal(270, bus.transform.eulerAngles.y, 3);
        Assert.Null(stop.GetComponent<bl_MiniMapItem>());
        Assert.Null(stop.GetComponent<BoxCollider>());
        Assert.False(stop.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("front door open", doors[0].GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal("door open", SoundManager.Instance.soundAudioSource.clip.name);
        Assert.True(Get<RCC_MobileButtons>("HUD").handBrake);
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Active("Controls"));
        Assert.True(Active("ParkingCamera"));
        Assert.False(fill.gameObject.activeSelf);

        // A further 15 s covers boarding and alighting before the bus is released.
        Do("wait 15");
        var seats = bus.GetComponent<VehicleController>().vehicleEneterencePaths.Cast<Transform>()
            .Select(p => p.GetComponent<PathManager>().waypoints.Last().position).ToList();
        var boarded = new[] { "Stop1Boarding1", "Stop1Boarding2" }.Select(p => Host.Find(p).transform).ToList();
        // Boarded passengers are parented three levels below the bus, inside its entrance paths.
        Assert.All(boarded, p => Assert.Same(bus.transform, p.parent.parent.parent));
        // Each boarded passenger ends within 0.01 of the last waypoint of an entrance path, and
        // the two end at different seats.
        Assert.All(boarded, p => Assert.Contains(seats, s => Vector3.Distance(s, p.position) < 0.01f));
        Assert.NotEqual(boarded[0].position, boarded[1].position);
        var alighted = Host.Find("Stop1Alighting1").transform;
        Assert.Same(bus.transform.parent, alighted.parent);
        // The alighting passenger starts at the first waypoint of the first entrance path and is
        // moved under the bus's parent.
        Assert.Equal(0, Vector3.Distance(bus.GetComponent<VehicleController>().vehicleEneterencePaths.GetChild(0).GetChild(0).position, alighted.position), 3);
        Assert.Equal("front door close", doors[0].GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.False(Get<RCC_MobileButtons>("HUD").handBrake);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Active("Controls"));
        // When the stop is done it is switched off and Stop2 is switched on, with no dialog shown.
        Assert.False(stop.activeSelf);
        Assert.True(Active("Stop2"));
        Assert.False(Active("Dialogs"));
    }

    [Fact]
    public void BusLeavingTheStopBeforeTheHoldEndsEmptiesTheBar()
    {
        Drive();
        // Leaving after 0.5 s hides the bar; after 2 s the stop keeps its minimap item and no
        // handbrake is applied.
        Do("click StartVehicleEngine", "enter Stop1 Player", "wait 0.5", "exit Stop1 Player");
        Assert.False(Active("ParkingFill"));
        Do("wait 2");
        Assert.NotNull(Get<bl_MiniMapItem>("Stop1"));
        Assert.False(Get<RCC_MobileButtons>("HUD").handBrake);
    }

    [Fact]
    public void LevelEndRewardsTheFirstClearAndGoesOnThroughTheLoadingScreen()
    {
        Drive();
        // Stop1 is completed within 20 s, and Stop2, the last stop here, starts the end of the
        // level.
        Do("click StartVehicleEngine", "enter Stop1 Player", "wait 20", "enter Stop2 Player", "wait 5.5");
        var door = Host.Find("Player").GetComponent<VehicleController>().doors[0].GetComponent<Animator>();
        while (door.runtimeAnimatorController.name.EndsWith("open")) Do("wait 0.1");
        Do("wait 0");
        Assert.True(SoundManager.Instance.musicAudioSource.mute);
        Assert.Equal("level complete", SoundManager.Instance.soundAudioSource.clip.name);
        Assert.False(Active("Dialogs"));
        // The completion sound plays at once, but the Complete dialog shows 5 s later.
        Do("wait 5");
        Assert.True(Active("Complete"));
        Assert.False(Active("RateUs"));
        // The first clear of level1 adds 500 coins, from 1000 to 1500, and it is saved, since the
        // card reads level2 after a reboot.
        Assert.Equal(1500, GameContants.coinsInHand);
        Host.Boot(prefs);
        Assert.Equal("1500", Coins);
        Assert.Equal("level2", Picture("LevelCard"));

        Drive();
        Do("click showNextLevel", "wait 0.1");
        Assert.True(Active("Level3(Clone)"));
        // Restart reloads the level that is currently being played rather than returning to the
        // first level.
        Do("click gameRestart", "wait 0.1");
        Assert.True(Active("Level3(Clone)"));
        Do("click showHomeScreen", "wait 0.1");
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void LevelEndGivesNothingOnAReplayAsksForARatingAfterLevelThreeAndGoesHomeAfterTheLast()
    {
        Saved(("UNLOCK_LEVEL", 3));
        // With UNLOCK_LEVEL 3 the card opens on level4; one step back replays level3, which must
        // not add coins or raise the unlock.
        Do("click PlayGame", "click PrevLevel", "click SelectLevel", "click SelectVehicle", "wait 0.1", "click showLevelCompleteDialogWithDelay 0");
        Assert.Equal(1000, GameContants.coinsInHand);
        Assert.Equal(3, GameContants.UnlockedLevel);
        Assert.True(Active("RateUs"));
        Assert.True(Active("Complete"));
        // Finishing level3 shows the rating prompt along with the completion dialog, using the
        // text held in GameContants.
        Assert.Equal(GameContants.rateUsText, Get<Text>("RateUsText").text);

        // Finishing level10, the last level, adds no coins and no unlock, and "next" leads back to
        // the main menu.
        Saved(("UNLOCK_LEVEL", 9));
        Drive();
        Do("click showLevelCompleteDialogWithDelay 0");
        Assert.Equal(1000, GameContants.coinsInHand);
        Assert.Equal(9, GameContants.UnlockedLevel);
        Do("click showNextLevel", "wait 0.1");
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void WaterFailsTheLevelAfterADelayExceptInsideTheTunnel()
    {
        Drive();
        var bus = Host.Find("Player").GetComponent<VehicleController>();
        // Water inside the tunnel trigger is ignored: after 2 s no dialog has shown and the camera
        // is still on the bus.
        Do("click StartVehicleEngine", "enter UnderGroundTurnel Player", "enter Water Player", "wait 2");
        Assert.False(Active("Dialogs"));
        Assert.Same(bus.transform, bus.mCamera.parent);

        // Outside the tunnel the camera is moved off the bus at once, but the fail dialog and its
        // interstitial wait a full second.
        Do("exit UnderGroundTurnel Player", "exit Water Player", "enter Water Player", "wait 0.9");
        Assert.False(Active("Failed"));
        Assert.Same(bus.transform.parent, bus.mCamera.parent);
        Assert.Contains("interstitial", Do("wait 0.1"));
        Assert.True(Active("Failed"));
    }

    [Fact]
    public void GetOutBringsTheDriverOutOnlyWithMobileControls()
    {
        Drive();
        var driver = Host.Find("Driver");
        // With keyboard controls GetOutFromCar leaves the driver hidden; only mobile controls
        // bring the driver out.
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        Do("click GetOutFromCar");
        Assert.False(driver.activeSelf);
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        Do("click GetOutFromCar");
        Assert.True(driver.activeSelf);
        Assert.False(driver.GetComponent<RCC_EnterExitCar>().opened);
    }

    [Fact]
    public void TrafficCarsStopBehindVehiclesGoAgainLaterAndJumpBackBehindTraffic()
    {
        Drive();
        var car = Host.Find("Car1").transform;
        var lights = car.GetComponent<VehicleWithSWS>().breakLights;
        // Traffic cars move along their splines at speed 15; Car2 starts about 100 further along z
        // than Car1.
        Assert.Equal(15, car.GetComponent<splineMove>().speed);
        Assert.InRange(car.position.z, 0.1f, 5);
        Assert.InRange(Host.Find("Car2").transform.position.z, 100.1f, 105);
        // A non-vehicle entering a car's trigger does not brake it, so its brake lights stay off.
        Do("enter Car1 Water", "wait 0.1");
        Assert.False(lights[0].enabled);

        Do("click StartVehicleEngine", "enter Car1 Player", "wait 0.1");
        var stopped = car.position;
        Assert.True(lights[0].enabled && lights[1].enabled);
        // Leaving for 1 s and coming back keeps the car stopped with lights on, even after 15 s.
        Do("exit Car1 Player", "wait 1", "enter Car1 Player", "wait 15");
        Assert.Equal(stopped, car.position);
        Assert.True(lights[0].enabled);
        // Once the vehicle is gone the lights go off at once, but the car is still held 4.8 s
        // later.
        Do("exit Car1 Player", "wait 4.8");
        Assert.Equal(stopped, car.position);
        Assert.False(lights[0].enabled || lights[1].enabled);
        // The car moves on again within about 15 s of the vehicle leaving.
        Do("wait 10.3");
        Assert.True(car.position.z > stopped.z);

        // When it is blocked by another traffic car, after 5 s the car jumps back to z between 0
        // and 1, behind the traffic.
        Do("enter Car1 Car2", "wait 4.9");
        Assert.True(car.position.z > stopped.z);
        Do("wait 0.1");
        Assert.InRange(car.position.z, 0, 1);
    }

    [Fact]
    public void PedestriansAndTrafficFarFromTheBusArePlacedAroundIt()
    {
        // UNLOCK_LEVEL 3 loads level4, whose pedestrian and traffic car start far from the bus.
        Saved(("UNLOCK_LEVEL", 3));
        Drive();
        var bus = Host.Find("Player").transform;
        var far = Host.Find("Pedestrian1").transform;
        var near = Host.Find("Pedestrian2").transform;
        // A far pedestrian is placed 10 to 29 units from the bus on both axes, at height 0.05,
        // turned 45 degrees from the bus.
        Assert.InRange(Math.Abs(far.position.x - bus.position.x), 9.9f, 29.1f);
        Assert.InRange(Math.Abs(far.position.z - bus.position.z), 9.9f, 29.1f);
        Assert.Equal(0.05f, far.position.y);
        Assert.Equal(bus.localEulerAngles.y + 45, far.localEulerAngles.y);
        var car = Host.Find("TrafficCar1").transform;
        Assert.InRange(Math.Abs(car.position.x - bus.position.x), 9.9f, 19.1f);
        // The far traffic car is placed 10 to 19 units from the bus in x, with y between -100 and
        // -99.9 as asserted.
        Assert.InRange(car.position.y, -100, -99.9f);

        var before = far.position;
        var parked = car.position;
        Do("wait 1");
        // In one second the car moves 0.5 units at a constant height.
        Assert.Equal(0.5f, Vector3.Distance(parked, car.position), 1);
        Assert.Equal(parked.y, car.position.y);
        var walked = far.position - before;
        // The pedestrian walks at a heading of 75 degrees, measured by atan2 of x over z; the near
        // pedestrian is left at x 5.
        Assert.Equal(75, Math.Atan2(walked.x, walked.z) * 180 / Math.PI, 1);
        Assert.Equal(5, near.position.x);
    }

    [Fact]
    public void AdsShowABannerAndRotateInterstitialsFallingThroughNetworksWithNoAdReady()
    {
        var ads = AdsManager.Instance;
        // The banner is shown at start with an ad request attached.
        Assert.True(ads.bannerView.shown);
        Assert.NotNull(ads.bannerView.request);
        // With no ad network ready, the counter falls through to Chartboost and shows nothing.
        var output = Do("click showInterstitialAdsInCounter");
        Assert.Contains("Chartboost", output);
        Assert.DoesNotContain("shows", output);

        var shown = ads.interstitial;
        // Once the AdMob interstitial is loaded it is shown and destroyed; the next call goes back
        // to Chartboost.
        shown.loaded = true;
        output = Do("click showInterstitialAdsInCounter");
        Assert.Contains("AdMob shows an interstitial", output);
        Assert.True(shown.destroyed);
        Assert.DoesNotContain("Chartboost", output);
        Assert.Contains("Chartboost", Do("click showInterstitialAdsInCounter"));

        // With Unity Ads ready it shows a video instead, and a fresh AdMob interstitial request
        // has been made.
        Advertisement.ready = true;
        output = Do("click showInterstitialAdsInCounter");
        Assert.Contains("Unity Ads shows a video", output);
        Assert.DoesNotContain("Chartboost", output);
        Assert.NotNull(ads.interstitial.request);
    }

    [Fact]
    public void OneSoundManagerPlaysMenuAndGameplayMusicAndFailMutesItUntilTheNextMusic()
    {
        var sound = SoundManager.Instance;
        // Menu buttons play a "button" sound through the shared sound source.
        Do("click PlayGame");
        Assert.Equal("button", sound.soundAudioSource.clip.name);
        Do("click SelectLevel", "click SelectVehicle", "wait 0.1");
        Assert.Same(sound, SoundManager.Instance);
        Assert.Equal("gameplay music", sound.musicAudioSource.clip.name);
        // Failing by water mutes the music and plays "level fail".
        Do("click StartVehicleEngine", "enter Water Player", "wait 0.1");
        Assert.True(sound.musicAudioSource.mute);
        Assert.Equal("level fail", sound.soundAudioSource.clip.name);

        // Returning home unmutes the music and switches to the menu music, with the same single
        // SoundManager still in place.
        Do("click showHomeScreen", "wait 0.1");
        Assert.False(sound.musicAudioSource.mute);
        Assert.Equal("menu music", sound.musicAudioSource.clip.name);
        Assert.Same(sound, SoundManager.Instance);
        Assert.Single(Engine.objects, g => g.GetComponent<SoundManager>() != null);
    }
}
