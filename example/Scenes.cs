// The game's three scenes, built in code as the editor would have saved them: every object, field
// and array that the scripts read, wired as the inspector would, with blank sprites and clips.
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each public method fills one scene from nothing: objects are made through Make, scripts are
/// added, and every field those scripts read is assigned. Nothing is returned, because each new
/// object registers itself with Engine.objects as it is constructed. While Engine.Frame runs a
/// builder it suppresses Refresh, so Awake and OnEnable wait until the builder returns, and fields
/// set after AddComponent are already in place when they run.
/// </summary>
public static class Scenes
{
    public static void MainMenu()
    {
        // Both AudioSources sit on the SoundManager's own object, so they are told apart only by
        // the field each is stored in.
        var sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.musicAudioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.soundAudioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.mainMenuMusic = Asset<AudioClip>("menu music");
        sound.gamePlayMusic = Asset<AudioClip>("gameplay music");
        sound.buttonSound = Asset<AudioClip>("button");
        sound.levelCompleteSound = Asset<AudioClip>("level complete");
        sound.levelFailSound = Asset<AudioClip>("level fail");
        sound.doorOpenSound = Asset<AudioClip>("door open");
        sound.doorCloseSound = Asset<AudioClip>("door close");
        Make("AdsManager").AddComponent<AdsManager>();

        // Ui with a null parent makes a root object with a RectTransform. MainMenus lives on that
        // canvas and every menu below is its child, so hiding the canvas hides them all through
        // activeInHierarchy.
        var canvas = Ui("Canvas", null);
        var menus = canvas.AddComponent<MainMenus>();
        menus.cointInHandTxt = Ui("Coins", canvas).AddComponent<Text>();
        menus.mainMenu = Ui("MainMenu", canvas);
        // Only the main menu starts active. The level, vehicle and settings menus are created
        // hidden, so scripts on or under them do not wake until the menu is shown.
        menus.levelSelectionMenu = Ui("LevelSelection", canvas, false);
        menus.vehicleSelectionMenu = Ui("VehicleSelection", canvas, false);
        menus.settingMenu = Ui("Settings", canvas, false);
        // menus.levels is a single card: an Image with a LevelNumber image and a hidden LevelLock
        // as children, and neither child has a field of its own.
        menus.levels = Ui("LevelCard", canvas);
        menus.levels.AddComponent<Image>();
        Ui("LevelNumber", menus.levels).AddComponent<Image>();
        Ui("LevelLock", menus.levels, false);
        // The counts match the rest of the scenes: ten level and number sprites for the ten levels
        // and spawn points in GamePlay, and five bus sprites for the five names below and the five
        // buses. Sprites numbers from 1, so this gives level1 to level10.
        menus.levelSprites = Sprites("level", 10);
        menus.levelNumberSprites = Sprites("number", 10);
        menus.vehiclesSprites = Sprites("bus", 5);
        menus.vehiclesNames = new[] { "City Bus", "School Bus", "Coach", "Double Decker", "Airport Bus" };
        menus.vehicleImage = Ui("BusPicture", menus.vehicleSelectionMenu).AddComponent<Image>();
        // The picture and name are preset to index 0, so the vehicle screen first shows the City
        // Bus.
        menus.vehicleImage.sprite = menus.vehiclesSprites[0];
        menus.vehicleName = Ui("BusName", menus.vehicleSelectionMenu).AddComponent<Text>();
        menus.vehicleName.text = menus.vehiclesNames[0];
        menus.vehicleLock = Ui("BusLock", menus.vehicleSelectionMenu);
        // The inner Ui call builds PricePanel, hidden, under the vehicle menu, and the outer call
        // puts Price under it. The price text therefore exists but stays inactive in the hierarchy
        // until the panel is shown.
        menus.coinsRequiredForBuyVehicle = Ui("Price", Ui("PricePanel", menus.vehicleSelectionMenu, false)).AddComponent<Text>();
        // OffOn gives [off, on], and both buttons below start with index 1, the on sprite.
        menus.musicOfOnSprites = OffOn("music");
        menus.soundOfOnSprites = OffOn("sound");
        menus.musicBTN = Button("Music", menus.settingMenu, menus.musicOfOnSprites[1]);
        menus.soundBTN = Button("Sound", menus.settingMenu, menus.soundOfOnSprites[1]);
        // The three control-scheme buttons get an Image with no sprite.
        menus.steeringBTN = Button("SteeringWheel", menus.settingMenu);
        menus.accelerationBTN = Button("Tilt", menus.settingMenu);
        menus.rightLeftBTN = Button("Arrows", menus.settingMenu);
    }

    public static void Loading()
    {
        var loading = Ui("Loading", null).AddComponent<Loading>();
        // mStart is the Spinner's transform, a child of the Loading root.
        loading.mStart = Ui("Spinner", loading.gameObject).transform;
    }

    public static void GamePlay()
    {
        var hudObject = Ui("HUD", null);
        // The tag lets FindGameObjectWithTag find this object; that lookup returns only active
        // objects, and the HUD object starts active.
        hudObject.tag = "HUD";
        var hud = hudObject.AddComponent<HUD>();
        hudObject.AddComponent<RCC_MobileButtons>();
        var getOut = hudObject.AddComponent<EnterExitHandler>();
        // The dialog panel starts hidden, and so does every dialog that Dialog puts in it. Dialog
        // reads hud.dialogPanel, so this line must come before the five Dialog calls.
        hud.dialogPanel = Ui("Dialogs", hudObject, false);
        hud.levelObjectiveDialog = Dialog("Objective", hud);
        hud.objectiveTxt = Ui("ObjectiveText", hud.levelObjectiveDialog).AddComponent<Text>();
        hud.levelPausedDialog = Dialog("Paused", hud);
        hud.levelFailedDialog = Dialog("Failed", hud);
        hud.levelCompleteDialog = Dialog("Complete", hud);
        hud.rateUSDialog = Dialog("RateUs", hud);
        hud.rateUsTxt = Ui("RateUsText", hud.rateUSDialog).AddComponent<Text>();
        // At start only the start-engine button shows; the pause button, vehicle controls and
        // parking fill stay hidden until shown.
        hud.pauseBTN = Ui("PauseButton", hudObject, false);
        hud.startEngineBTN = Ui("StartEngineButton", hudObject);
        hud.vehicleControlsPanel = Ui("Controls", hudObject, false);
        hud.musicOfOnSprites = OffOn("music");
        hud.soundOfOnSprites = OffOn("sound");
        hud.musicBTN = Button("Music", hud.levelPausedDialog);
        hud.soundBTn = Button("Sound", hud.levelPausedDialog);
        // A second music and sound pair sits directly on the HUD rather than in the pause dialog.
        // Unlike the menu's buttons, none of these four gets a sprite.
        hud.music2BTN = Button("Music2", hudObject);
        hud.sound2BTN = Button("Sound2", hudObject);
        hud.steeringBTN = Button("SteeringWheel", hud.levelPausedDialog);
        hud.accelerationBTN = Button("Tilt", hud.levelPausedDialog);
        hud.rightLeftBTN = Button("Arrows", hud.levelPausedDialog);
        hud.parkingSprite = Ui("ParkingFill", hudObject, false).AddComponent<Image>();
        // Driver is a hidden root object outside the HUD. Because it is inactive, the
        // RCC_EnterExitCar added next neither wakes nor enables until the object is activated.
        getOut.playerRefrence = Make("Driver", active: false);
        getOut.playerRefrence.AddComponent<RCC_EnterExitCar>();

        var loader = Make("LevelLoader").AddComponent<LevelLoader>();
        // Five buses, Bus1 to Bus5, are built hidden under the LevelLoader and all share the same
        // HUD, as many as the main menu's five bus sprites and names.
        loader.currentVehicle = Enumerable.Range(1, 5).Select(i => Bus("Bus" + i, loader.transform, hud)).ToArray();
        loader.vehiclePositions = Make("SpawnPoints").transform;
        // There are ten spawn points, one per level, stepping 10 along x and 10 degrees in
        // heading. For example, Spawn4 (i = 3) sits at (30, 0, -40) turned 30 degrees about y.
        for (int i = 0; i < 10; i++)
        {
            var spawn = Make("Spawn" + (i + 1), loader.vehiclePositions.gameObject, new Vector3(i * 10, 0, -40)).transform;
            spawn.localEulerAngles = new Vector3(0, i * 10, 0);
        }
        loader.miniMapController = Make("MiniMap").AddComponent<bl_MiniMap>();
        loader.mTrafficController = Make("FootPathTraffic").AddComponent<MyTrafficController>();
        // Each pedestrian gets a NavMeshAgent. One stands far off at (300, 0.05, 300) and the
        // other at (5, 0.05, -40), five units from Spawn1.
        Make("Pedestrian1", loader.mTrafficController.gameObject, new Vector3(300, 0.05f, 300)).AddComponent<NavMeshAgent>();
        Make("Pedestrian2", loader.mTrafficController.gameObject, new Vector3(5, 0.05f, -40)).AddComponent<NavMeshAgent>();
        var traffic = Make("VehicleTraffic").AddComponent<MyVehicleTrafficController>();
        // currentVehicle is given the LevelLoader's own transform, the parent of all five buses,
        // not a single bus.
        traffic.currentVehicle = loader.transform;
        for (int i = 1; i <= 2; i++)
        {
            // Destination is a child, so its position is local. TrafficCar1 sits at (200, 0, 0)
            // and its Destination ends up at (400, 0, 10) in the world; TrafficCar2 at (400, 0, 0)
            // gets (800, 0, 10).
            var car = Make("TrafficCar" + i, traffic.gameObject, new Vector3(200 * i, 0, 0));
            car.AddComponent<NavMeshAgent>();
            Make("Destination", car, new Vector3(200 * i, 0, 10));
        }
        // Level receives 1 to 10, and each result is a prefab already taken out of the scene by
        // Engine.Prefab, so these ten levels exist only to be copied.
        loader.levelsArray = Enumerable.Range(1, 10).Select(Level).ToArray();
    }

    static Transform Bus(string name, Transform loader, HUD hud)
    {
        // The bus is hidden and tagged Player. While it is inactive, no script on it or its
        // children wakes, and its car controller additionally starts disabled.
        var bus = Make(name, loader.gameObject, active: false);
        bus.tag = "Player";
        bus.AddComponent<RCC_CarControllerV3>().enabled = false;
        bus.AddComponent<Rigidbody>();
        var controller = bus.AddComponent<VehicleController>();
        controller.mHUD = hud;
        var body = Make("Body", bus);
        // Four colliders tagged Vehicle sit under Body, all at the bus's origin.
        for (int i = 1; i <= 4; i++)
        {
            var collider = Make("Collider" + i, body);
            collider.tag = "Vehicle";
            collider.AddComponent<BoxCollider>();
        }
        // Each of the two doors gets its own Animator. The four animator controllers come in the
        // order front open, back open, front close, back close.
        controller.doors = new[] { "FrontDoor", "BackDoor" }.Select(d => { var door = Make(d, bus); door.AddComponent<Animator>(); return door; }).ToArray();
        controller.doorOpenCloseAnimatior = new[] { "front door open", "back door open", "front door close", "back door close" }.Select(Asset<RuntimeAnimatorController>).ToArray();
        controller.vehicleEneterencePaths = Make("SeatPaths", bus).transform;
        // The three seat paths share the door waypoint at local (1.5, 0, 2) and end at seats 1.5
        // apart along z; Seat2's path ends at (-0.5, 0, -3).
        for (int i = 1; i <= 3; i++)
        {
            var seat = Make("Seat" + i, controller.vehicleEneterencePaths.gameObject);
            seat.AddComponent<PathManager>().waypoints = new[] { Make("Door", seat, new Vector3(1.5f, 0, 2)).transform, Make("Seat", seat, new Vector3(-0.5f, 0, -1.5f * i)).transform };
        }
        // The parking camera starts hidden, and the main camera sits 3 up and 8 behind the bus's
        // origin.
        controller.parkingCamera = Make("ParkingCamera", bus, active: false);
        controller.mCamera = Make("Main Camera", bus, new Vector3(0, 3, -8)).transform;
        return bus.transform;
    }

    /// <summary>A level prefab: two bus stops in a chain, Water, UnderGroundTurnel and two traffic cars on a path.</summary>
    static Transform Level(int number)
    {
        // Stop2 is built first so that Stop1 can be handed it as its next stop. Stop makes a stop
        // active only when it has a next one, so Stop1 starts active and the last stop, Stop2,
        // starts hidden. Stop1 is also turned 90 degrees.
        var level = Make("Level" + number);
        var last = Stop("Stop2", level, new Vector3(0, 0, 150), null);
        Stop("Stop1", level, new Vector3(0, 0, 50), last).transform.localEulerAngles = new Vector3(0, 90, 0);
        // The water lies 60 to one side and the tunnel 60 to the other, each a bare BoxCollider.
        Make("Water", level, new Vector3(60, 0, 0)).AddComponent<BoxCollider>();
        Make("UnderGroundTurnel", level, new Vector3(-60, 0, 0)).AddComponent<BoxCollider>();
        var path = Make("CarPath", level).AddComponent<PathManager>();
        // The path has three waypoints along x = 20, at z 0, 100 and 200.
        path.waypoints = Enumerable.Range(0, 3).Select(i => Make("Waypoint" + (i + 1), path.gameObject, new Vector3(20, 0, 100 * i)).transform).ToArray();
        for (int i = 1; i <= 2; i++)
        {
            var car = Make("Car" + i, level);
            car.tag = "VehicleTraffic";
            car.AddComponent<BoxCollider>();
            var move = car.AddComponent<splineMove>();
            move.pathContainer = path;
            // Car1 starts at waypoint 0 and Car2 at waypoint 1, 100 apart, and both begin moving
            // on their own because onStart is set.
            move.startPoint = i - 1;
            move.onStart = true;
            var traffic = car.AddComponent<VehicleWithSWS>();
            traffic.breakLights = new[] { "BrakeLightLeft", "BrakeLightRight" }.Select(l => Make(l, car).AddComponent<Light>()).ToArray();
            traffic.wheels = new[] { "FrontWheels", "BackWheels" }.Select(w => { var wheels = Make(w, car); wheels.AddComponent<Animator>(); return wheels.transform; }).ToArray();
        }
        // Prefab removes the level and every descendant from Engine.objects before the builder
        // returns, so the scene load never wakes their scripts; they run only in copies made by
        // Instantiate.
        Engine.Prefab(level);
        return level.transform;
    }

    /// <summary>A stop with its trigger, minimap item and markers, two passengers waiting beside it and one to alight.</summary>
    static GameObject Stop(string name, GameObject level, Vector3 at, GameObject next)
    {
        // A stop is active only when next is set, so in a chain only stops that point onward start
        // visible. nextParkingLot stays null on the last stop.
        var stop = Make(name, level, at, next != null);
        var parking = stop.AddComponent<ParkingController>();
        stop.AddComponent<BoxCollider>();
        stop.AddComponent<bl_MiniMapItem>();
        parking.nextParkingLot = next;
        for (int i = 1; i <= 3; i++) Make("Marker" + i, stop);
        // Passengers are children of the level, not of the stop, so at is level-local. For Stop1
        // at (0, 0, 50), the two boarders wait at (4, 0, 51) and (4, 0, 52), and the alighting one
        // starts at the stop itself.
        parking.passengersUp = Enumerable.Range(1, 2).Select(i => Passenger(name + "Boarding" + i, level, at + new Vector3(4, 0, i), parking, true)).ToArray();
        parking.passengersDown = new[] { Passenger(name + "Alighting1", level, at, parking, false) };
        return stop;
    }

    /// <summary>The end of the walk is hooked to the stop's counter, as the editor's waypoint events are.</summary>
    static GameObject Passenger(string name, GameObject level, Vector3 at, ParkingController stop, bool boarding)
    {
        // Boarding passengers start visible with splineMove disabled; alighting ones start hidden
        // with it enabled, so an alighting passenger's movement can only begin once its object is
        // shown.
        var passenger = Make(name, level, at, boarding);
        passenger.AddComponent<Animator>();
        passenger.AddComponent<CapsuleCollider>();
        var move = passenger.AddComponent<splineMove>();
        move.speed = 2;
        move.enabled = !boarding;
        var end = new UnityEvent();
        // The listener is stored by target and method name. When Instantiate copies a level,
        // Engine.Remap points it at the copied stop, so each copy counts on its own stop.
        end.AddPersistentListener(stop, boarding ? "IncreaseUpCounter" : "IncreaseDownCounter");
        // A boarding passenger's listener is at index 1 with index 0 left null; an alighting
        // passenger's listener is at index 0.
        move.events = boarding ? new[] { null, end } : new[] { end };
        return passenger;
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 at = default, bool active = true, bool ui = false)
    {
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The parent is set before the position, so at is local to the parent, and setting
        // localPosition replaces the position the parent setter preserved.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = at;
        // The new object holds only its transform at this point, so SetActive just records the
        // flag; scripts added later are woken or not by AddComponent according to it.
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true) => Make(name, parent, default, active, true);

    static GameObject Dialog(string name, HUD hud)
    {
        var dialog = Ui(name, hud.dialogPanel, false);
        dialog.AddComponent<DialogAnimation>();
        return dialog;
    }

    static GameObject Button(string name, GameObject parent, Sprite sprite = null)
    {
        var button = Ui(name, parent);
        button.AddComponent<Image>().sprite = sprite;
        return button;
    }

    /// <summary>
    /// Each asset is a blank object that carries only the given name.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new() => new T { name = name };
    static Sprite[] OffOn(string name) => new[] { Asset<Sprite>(name + " off"), Asset<Sprite>(name + " on") };
    /// <summary>
    /// Names count from 1, so Sprites("bus", 5) gives bus1 to bus5.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Asset<Sprite>(name + (i + 1))).ToArray();
}
