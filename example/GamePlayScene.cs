// Does Unity's part for the GamePlay scene: builds it in code the way the inspector wires it, runs
// frames, and turns typed commands into the taps and triggers that Unity would deliver.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Everything the scene holds lives in PlayerLoop.objects, SceneManager.requested and the scripts'
/// static fields, so a rebuild only needs Build again.
/// </summary>
public static class GamePlayScene
{
    public const float Frame = 1 / 60f;

    /// <summary>Builds the scene for Constants.gameMode and currentLevel, then runs one frame.</summary>
    public static void Build()
    {
        // Drops the old scene's objects, its coroutines and any pending scene request;
        // Time.timeScale, PlayerPrefs and the Constants fields carry over into the new build.
        PlayerLoop.Clear();
        GameObject managerObject = Make("GamePlayManager");
        GamePlayManager manager = managerObject.AddComponent<GamePlayManager>();
        managerObject.AddComponent<SwitchControls>();
        GamePlayUIManager ui = Make("GamePlayUIManager").AddComponent<GamePlayUIManager>();
        // Each public GameObject or Text field declared on GamePlayUIManager itself gets a new
        // object named after the field: GameObjects start inactive, like closed panels, and Text
        // objects start active.
        foreach (FieldInfo field in typeof(GamePlayUIManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(ui, Make(field.Name, false));
            if (field.FieldType == typeof(Text)) field.SetValue(ui, Make(field.Name).AddComponent<Text>());
        }
        ui.parkingImage.AddComponent<Image>();
        ui._fadePanel.AddComponent<Image>();
        // The level-complete screen is inactive, so its scripts don't wake until something
        // activates it; its texts live on separate active objects.
        LevelCompleteScript complete = ui._LevelCompltScreen.AddComponent<LevelCompleteScript>();
        complete.coinsText = Make("coinsText").AddComponent<Text>();
        complete.totalTimeText = Make("totalTimeText").AddComponent<Text>();
        complete.completeTimeText = Make("completeTimeText").AddComponent<Text>();
        ui._LevelCompltScreen.AddComponent<Text>();
        ui._LevelCompltScreen.AddComponent<animcash>();

        manager._RccCamera = Make("_RccCamera", false);
        ui.rcc_camera = manager._RccCamera.AddComponent<RCC_Camera>();
        manager._TPCCamera = Make("_TPCCamera", false);
        manager._BikeCamera = Make("_BikeCamera", false);
        manager._AirCraftCamera = Make("_AirCraftCamera", false);
        manager._HelicopterCam = Make("_HelicopterCam");
        manager.car = Make("car", false);
        manager.plane = Make("plane", false);

        Make("timeController").AddComponent<timeController>();
        SoundController sound = Make("SoundController").AddComponent<SoundController>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
        foreach (FieldInfo field in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip { name = field.Name });
        }
        Make("GVAdsManager").AddComponent<GVAdsManager>();
        Make("GVAnalyticsManager").AddComponent<GVAnalyticsManager>();
        Make("RCC_SceneManager").AddComponent<RCC_SceneManager>().activePlayerCamera = ui.rcc_camera;

        // The modes wait inactive: OnStartGame turns on the chosen one.
        manager.modes = new[] { LevelMode(manager, ui), FreeDriveMode() };
        // This first frame runs Awake and OnEnable for every behaviour on an active object, in
        // creation order and before any Start, so the static instance fields are set by the time a
        // Start reads them.
        PlayerLoop.RunFrame(Frame);
    }

    // Mode 0: one level of each kind, so that every branch of the scripts is reachable.
    static GameObject LevelMode(GamePlayManager manager, GamePlayUIManager ui)
    {
        int n = Constants.TOTAL_LEVELS;
        GameModeParameters mode = Make("Mode0", false).AddComponent<GameModeParameters>();
        mode._haveLevels = true;
        mode.levels = new GameObject[n];
        mode.characters = new GameObject[n];
        mode.vehicles = new GameObject[n];
        mode._characterPos = new Transform[n];
        mode._carPos = new Transform[n];
        mode.playTime = new int[n];
        mode.noOfPassengers = new int[n];
        mode.objectiveString = new string[n];
        LevelParams[] levels = new LevelParams[n];
        // Levels 0 to 3 get vehicle, character, bike and plane in that order; levels 4 to 9 fall
        // back to vehicle.
        SwitchControls.Type[] types = { SwitchControls.Type.vehicle, SwitchControls.Type.character, SwitchControls.Type.bike, SwitchControls.Type.plane };
        for (int i = 0; i < n; i++)
        {
            // Levels are 100 apart on x: level 3 has its car spot at (300, 0, 0), its checkpoint
            // at (300, 0, 50) and its character spot at (305, 0, 0).
            Vector3 at = new Vector3(100 * i, 0, 0);
            levels[i] = Make("Level" + i, false).AddComponent<LevelParams>();
            levels[i].playerType = i < types.Length ? types[i] : SwitchControls.Type.vehicle;
            levels[i].checkPoints = new[] { Parking("Checkpoint" + i, at + new Vector3(0, 0, 50)) };
            levels[i].standingPassengers = levels[i].sittingPassengers = new GameObject[0];
            mode.levels[i] = levels[i].gameObject;
            mode.characters[i] = Character(i);
            mode.vehicles[i] = Vehicle("Vehicle" + i, false, Vector3.zero);
            mode._characterPos[i] = Make("CharacterPos" + i, false, at + new Vector3(5, 0, 0)).transform;
            mode._carPos[i] = Make("CarPos" + i, false, at).transform;
            // Play time grows by 10 s per level: level 0 gets 60 s and level 9 gets 150 s.
            mode.playTime[i] = 60 + 10 * i;
            mode.noOfPassengers[i] = 3;
            mode.objectiveString[i] = "Level " + (i + 1) + ": park at the checkpoint";
        }

        // Level 4 pairs three cars with three parkings by index: slot 0 reuses the level's own
        // vehicle and checkpoint, and the extra cars stand at x 410 and 420 with their parkings 50
        // ahead.
        LevelParams moreCars = levels[4];
        moreCars.Morecars = true;
        moreCars.rcc_camera = ui.rcc_camera;
        moreCars.Cars = new[] { mode.vehicles[4], Vehicle("Vehicle4_1", true, new Vector3(410, 0, 0)), Vehicle("Vehicle4_2", true, new Vector3(420, 0, 0)) };
        moreCars.extraparkings = new[] { moreCars.checkPoints[0], Parking("Parking4_1", new Vector3(410, 0, 50)), Parking("Parking4_2", new Vector3(420, 0, 50)) };
        moreCars.Booltruckstand = true;
        moreCars.TRUCKStand = Make("TRUCKStand4", true, new Vector3(415, 0, 25));

        // The extraparkings list holds the checkpoint first and a second spot at (500, 0, 100).
        levels[5].ParkingPoint = true;
        levels[5].extraparkings = new[] { levels[5].checkPoints[0], Parking("Parking5_1", new Vector3(500, 0, 100)) };

        // The weather level plays its cut scene from LevelParams after 14.5 s; 7 closes with one
        // and 9 opens with one.
        foreach (int i in new[] { 6, 7, 9 })
        {
            // Only levels 7 and 9 set _haveCutScene; level 6 still gets a cut-scene object for
            // LevelParams to play.
            levels[i]._haveCutScene = i != 6;
            levels[i].OnLast = i == 7;
            levels[i]._cutScene = Make("CutScene" + i, false);
            levels[i]._cutSceneDuration = 3;
        }

        levels[8].Helicopter = true;
        // Level 8's vehicle is both the level's Helicop and the manager's helicopter; the follow
        // camera goes on _HelicopterCam, the only camera created active.
        levels[8].Helicop = manager.helicopter = mode.vehicles[8];
        levels[8].Helicam = manager._HelicopterCam.AddComponent<FollowTargetCamera>();
        // The hook is a child 5 below the helicopter and moves with it; the car to lift waits at
        // (830, 0, 20), on the pickup point.
        carpickup hook = Make("CarHook8", true, new Vector3(0, -5, 0), manager.helicopter.transform).AddComponent<carpickup>();
        hook.HeliHook = hook.gameObject;
        hook.Carpoint = Make("Car8", true, new Vector3(830, 0, 20));
        Parking("PickupPoint8", new Vector3(830, 0, 20));
        return mode.gameObject;
    }

    // Mode 1: free drive, without levels.
    static GameObject FreeDriveMode()
    {
        GameModeParameters mode = Make("Mode1", false).AddComponent<GameModeParameters>();
        GameObject vehicle = Vehicle("FreeVehicle", false, Vector3.zero);
        // Three inactive passengers stand at x 0, 10 and 20 with z 20, for
        // StandingPassengerEnabling to show.
        vehicle.AddComponent<PassengersHandler>().standingPassengers = Enumerable.Range(0, 3).Select(i => Make("Passenger" + i, false, new Vector3(10 * i, 0, 20))).ToArray();
        mode.levels = new GameObject[0];
        // The free mode has no character, so characters[0] and _characterPos[0] stay null.
        mode.characters = new GameObject[1];
        mode.vehicles = new[] { vehicle };
        mode._characterPos = new Transform[1];
        mode._carPos = new[] { Make("FreeVehiclePos", false, new Vector3(0, 0, -10)).transform };
        mode.playTime = new[] { 120 };
        mode.noOfPassengers = new[] { 3 };
        mode.objectiveString = new[] { "Pick up the passengers" };
        return mode.gameObject;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position counts from the parent when one is
    /// given; components added to an inactive object wake only when it is activated.
    /// </summary>
    static GameObject Make(string name, bool active = true, Vector3 position = default, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = position;
        o.SetActive(active);
        return o;
    }

    static GameObject Parking(string name, Vector3 position)
    {
        // The Parking tag lets VehicleTriggerHandler count this object, the Collider lets enter
        // and exit commands name it, and its map marker is a child at the same spot.
        GameObject parking = Make(name, true, position);
        parking.tag = Constants.tagParking;
        parking.AddComponent<Collider>();
        parking.AddComponent<MapMarker>().marker = Make(name + "Marker", true, Vector3.zero, parking.transform);
        return parking;
    }

    static GameObject Vehicle(string name, bool active, Vector3 position)
    {
        GameObject vehicle = Make(name, active, position);
        VehicleTriggerHandler handler = vehicle.AddComponent<VehicleTriggerHandler>();
        handler.Arrow = Make(name + "Arrow", true, new Vector3(0, 3, 0), vehicle.transform);
        handler.Arrow.AddComponent<ArrowPointing>();
        vehicle.AddComponent<RCC_CarControllerV3>();
        return vehicle;
    }

    static GameObject Character(int level)
    {
        GameObject character = Make("Character" + level, false);
        character.AddComponent<CharacterTriggerHandler>();
        // Each public Transform field of GenericIks gets an inactive child, spaced 1 apart on x at
        // height 1: the first at local (0, 1, 0), the next at (1, 1, 0). The Animator makes
        // PlayerLoop send OnAnimatorIK to this object's behaviours.
        GenericIks iks = character.AddComponent<GenericIks>();
        iks.animator = character.AddComponent<Animator>();
        int k = 0;
        foreach (FieldInfo field in typeof(GenericIks).GetFields().Where(f => f.FieldType == typeof(Transform)))
        {
            field.SetValue(iks, Make(field.Name + level, false, new Vector3(k++, 1, 0), character.transform).transform);
        }
        return character;
    }

    /// <summary>Runs one typed line; false once the run ends because the main menu was asked for.</summary>
    public static bool Command(string line)
    {
        // Empty parts are dropped, so extra spaces are harmless and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // The forms 'enter A B' and 'exit A B' need exactly three words, and then the target is
        // the second word, not the first.
        bool trigger = words.Length == 3 && (words[0] == "enter" || words[0] == "exit");
        GameObject target = GameObject.Find(trigger ? words[1] : words[0]);
        if (words[0] == "show" && words.Length == 1)
        {
            Show();
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // For example, 'wait 0.5' runs Math.Round(0.5 / Frame) = 30 frames and stops early
            // once a scene load is requested; zero or negative seconds run no frames.
            for (int i = 0; i < Math.Round(seconds / Frame) && SceneManager.requested == null; i++)
            {
                PlayerLoop.RunFrame(Frame);
            }
        }
        else if (target && trigger)
        {
            // The trigger goes to every component on the target and carries the Collider of the
            // third object, which must be active.
            Collider other = GameObject.Find(words[2])?.GetComponent<Collider>();
            if (other) target.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other);
            else Console.WriteLine("error: no active object " + words[2] + " with a Collider");
        }
        else if (target && words.Length <= 3 && words.Length >= 2)
        {
            object arg = null;
            // A third word is passed as an int if it parses, else as true or false, else the line
            // is rejected: 'X M 5' passes 5 and 'X M True' passes true.
            if (words.Length == 3 && int.TryParse(words[2], out int number)) arg = number;
            else if (words.Length == 3 && bool.TryParse(words[2], out bool flag)) arg = flag;
            else if (words.Length == 3) Console.WriteLine("error: " + words[2] + " is neither an int nor true/false");
            if (words.Length == 2 || arg != null) target.SendMessage(words[1], arg);
        }
        else
        {
            Console.WriteLine("error: no active object or command in '" + line + "'");
        }
        // A request made during this command decides what follows: GamePlay rebuilds the scene,
        // and any other scene ends Program's loop.
        if (SceneManager.requested == "GamePlay")
        {
            Build();
        }
        else if (SceneManager.requested != null)
        {
            Console.WriteLine(SceneManager.requested + " is not part of this code; the run ends.");
            return false;
        }
        return true;
    }

    static void Show()
    {
        // Positions are listed only for active objects, but texts for every object holding a Text,
        // inactive ones included; prefs print in key order because the store is sorted.
        foreach (GameObject o in PlayerLoop.objects)
        {
            if (o.activeSelf) Console.WriteLine(o.name + " " + o.transform.position);
            Text text = o.GetComponent<Text>();
            if (text) Console.WriteLine("  " + o.name + " text: " + text.text);
        }
        Console.WriteLine("Time.timeScale " + Time.timeScale);
        foreach (var pref in PlayerPrefs.values)
        {
            Console.WriteLine("PlayerPrefs " + pref.Key + " = " + pref.Value);
        }
    }
}
