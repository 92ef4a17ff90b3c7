// The two scenes, built in code with the names, tags and hierarchy that the scripts look up.
using UnityEngine;
using UnityEngine.UI;

public partial class Host
{
    /// <summary>
    /// The GameObject constructor appends the object to GameObject.all, and the parent setter
    /// appends it to the parent's children. Creation order is therefore also the order of Start
    /// calls, of name lookups and of GetChild indexes.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Returns the added component, not the object; the new() constraint is there because
    /// AddComponent constructs T itself.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Builds a car button that starts non-interactable, with its children in a fixed order: Lock
    /// at index 0, the hidden Unlocked at 1 and Price at 2. The car picker test reads the first two
    /// by index.
    /// </summary>
    static Button LockedCar(string name, GameObject palet)
    {
        Button car = Make<Button>(name, palet);
        car.interactable = false;
        Make("Lock", car.gameObject);
        Make("Unlocked", car.gameObject, false);
        Make("Price", car.gameObject);
        return car;
    }

    void BuildMenu()
    {
        Make<AudioSource>("BGMusic");
        LevelsManager levels = Make<LevelsManager>("LevelManager");
        GameObject canvas = Make("Canvas");
        menuScript menu = canvas.AddComponent<menuScript>();
        menu.startMenu = Make("StartMenu", canvas);
        menu.play = Make<Button>("Play", menu.startMenu);
        menu.options = Make<Button>("Options", menu.startMenu);
        menu.more = Make<Button>("More", menu.startMenu);
        menu.share = Make<Button>("Share", menu.startMenu);
        // The option panel starts hidden. The Sound and Music groups each hold an Off and an On
        // indicator, both hidden, and paths such as "Sound/SoundOn" must match these names.
        menu.optionMenu = Make("OptionMenu", canvas, false);
        foreach (string setting in new[] { "Sound", "Music" })
        {
            GameObject indicators = Make(setting, menu.optionMenu);
            Make(setting + "Off", indicators, false);
            Make(setting + "On", indicators, false);
        }
        menu.LRArrows = Make<Button>("LRArrows", menu.optionMenu).gameObject;
        menu.accelerometer = Make<Button>("Accelerometer", menu.optionMenu).gameObject;
        menu.steering = Make<Button>("Steering", menu.optionMenu).gameObject;
        menu.levelsMenu = Make("LevelsMenu", canvas, false);
        levels.levelPanel = Make("Level", menu.levelsMenu);
        // Makes ten level thumbnails and ten level objects; only the first of each is active, and
        // only Level1Image is interactable. Reflection fills the fields level1 to level10, so
        // LevelsManager needs public fields with exactly those names; otherwise GetField gives
        // null and SetValue throws.
        for (int i = 1; i <= 10; i++)
        {
            Make<Button>("Level" + i + "Image", levels.levelPanel, i == 1).interactable = i == 1;
            typeof(LevelsManager).GetField("level" + i).SetValue(levels, Make("Level" + i, menu.levelsMenu, i == 1));
        }
        levels.nextBtn = Make<Button>("Next", menu.levelsMenu);
        levels.prevBtn = Make<Button>("Prev", menu.levelsMenu);
        menu.quitMenu = Make("QuitMenu", canvas, false);
        // Yes and No are stored in no field.
        Make<Button>("Yes", menu.quitMenu);
        Make<Button>("No", menu.quitMenu);
        menu.back = Make<Button>("Back", canvas).gameObject;
        // One Loading object serves both menuScript and LevelsManager, so either of them can show
        // or hide it. It starts active.
        menu.loading = levels.loadingPanel = Make("Loading", canvas);
        menu.clickSound = Make<AudioSource>("ClickSound").gameObject;

        CarsManager cars = Make<CarsManager>("CarsManager");
        // The car picker is active alongside the start menu. Its Next and Prev share their names
        // with the level menu's buttons, so only the parent tells them apart.
        cars.carsMenu = Make("CarsMenu", canvas);
        GameObject palet = Make("Palet", cars.carsMenu);
        cars.Car1Btn = Make<Button>("Car1Image", palet);
        cars.Car2Btn = LockedCar("Car2Image", palet);
        cars.Car3Btn = LockedCar("Car3Image", palet);
        cars.nextBtn = Make<Button>("Next", cars.carsMenu);
        cars.prevBtn = Make<Button>("Prev", cars.carsMenu);
        GameObject garage = Make("Garage");
        cars.car1 = Make("Car1", garage);
        cars.car2 = Make("Car2", garage, false);
        cars.car3 = Make("Car3", garage, false);
        // After a car is chosen, the level menu opens, as CarPickerBrowsesUnlocksAndChoosesACar
        // checks.
        cars.trackMenu = menu.levelsMenu;

        Make<StartAppBackPlugin>("StartAppBackPlugin");
    }

    void BuildCity()
    {
        CityLevelsManager city = Make<CityLevelsManager>("CityLevelsManager");
        // The player car has a collider, so Touch accepts it. It also carries StartPointTrigger,
        // so trigger and collision messages reach that script.
        player = city.player = Make("PlayerCar");
        player.AddComponent<Collider>();
        RCC_CarControllerV3 controller = player.AddComponent<RCC_CarControllerV3>();
        // This is the base that the damage test measures against: one police hit leaves 177, which
        // gives a damage bar scale of 177/180.
        controller.maxspeed = 180;
        controller.allAudioSources = Make("AllAudioSources", player);
        Make<AudioSource>("EngineSound", controller.allAudioSources);
        Make<AudioSource>("SkidSound", controller.allAudioSources);
        StartPointTrigger trigger = player.AddComponent<StartPointTrigger>();
        trigger.car = player;
        trigger.health = 1;

        // Markers are made in the order sp1, ep1, sp2 … ep10, all hidden, tagged and with
        // colliders. For level i they sit at x = 100 * i, the start at z 0 and the end at z 500;
        // sp8, for example, is at (800, 0, 0). Reflection needs the fields sp1 to ep10 on
        // CityLevelsManager.
        for (int i = 1; i <= 10; i++)
        {
            foreach (string point in new[] { "sp", "ep" })
            {
                GameObject marker = Make(point + i, null, false);
                marker.tag = point == "sp" ? "StartPoint" : "EndPoint";
                marker.AddComponent<Collider>();
                marker.transform.position = new Vector3(100 * i, 0, point == "sp" ? 0 : 500);
                // This rotation differs from identity, so a test can tell that the car took the
                // start point's rotation.
                marker.transform.rotation = new Quaternion(0, 1, 0, 0);
                typeof(CityLevelsManager).GetField(point + i).SetValue(city, marker);
            }
        }
        trigger.startPoint = city.sp1;
        trigger.endPoint = city.ep1;
        for (int i = 0; i < 3; i++)
        {
            // Writing into trigger.pcars needs that array to exist already with at least three
            // slots. Only pcar1 starts active, and CityLevelsManager gets the same three objects.
            GameObject police = trigger.pcars[i] = Make("pcar" + (i + 1), null, i == 0);
            police.tag = "Police";
            police.AddComponent<AudioSource>();
            police.AddComponent<Collider>();
        }
        city.pcar1 = trigger.pcars[0];
        city.pcar2 = trigger.pcars[1];
        city.pcar3 = trigger.pcars[2];
        city.tcar4 = Make("tcar4", null, false);
        city.tcar5 = Make("tcar5", null, false);
        city.tcar6 = Make("tcar6", null, false);
        city.tcar7 = Make("tcar7", null, false);
        // The wall stays active with a collider in every level, so "hit Wall" always finds it.
        GameObject wall = Make("Wall");
        wall.tag = "Wall";
        wall.AddComponent<Collider>();
        trigger.sceneCamera = Make("SceneCamera", null, false);
        trigger.clickSound = Make<AudioSource>("ClickSound").gameObject;

        GameObject canvas = trigger.UI = Make("Canvas");
        canvas.AddComponent<RCC_MobileButtons>();
        PauseManager pause = canvas.AddComponent<PauseManager>();
        pause.player = player;
        city.levelno = Make<Text>("LevelNo", canvas).gameObject;
        Make<Text>("Counter", canvas).text = "00";
        trigger.damageBar = Make("DamageBar", canvas);
        pause.minimap = trigger.minimap = Make("Minimap", canvas);
        trigger.crash = Make("Crash", canvas, false);
        trigger.busted = Make("Busted", canvas, false);
        pause.instructionPanel = Make("InstructionPanel", canvas, false);
        pause.PauseMenu = Make("PauseMenu", canvas, false);
        pause.pausePanel = Make("PausePanel", pause.PauseMenu, false);
        // FailCompleteCanvas, TimeUp and LevelComplete all start hidden, so a result panel counts
        // as shown only when both it and its parent are active.
        trigger.failCompleteCanvas = Make("FailCompleteCanvas", canvas, false);
        trigger.timeup = Make("TimeUp", trigger.failCompleteCanvas, false);
        trigger.levelComplete = Make("LevelComplete", trigger.failCompleteCanvas, false);
        // This manager sits on the hidden LevelComplete object, so it gets no Start or Update
        // until that object is shown. Press can still call it before then.
        LevelCompleteManager complete = trigger.levelComplete.AddComponent<LevelCompleteManager>();
        // One Loading panel is shared by the pause menu, the start-point trigger and the
        // level-complete screen.
        pause.loadingPanel = trigger.loadingPanel = complete.loadingPanel = Make("Loading", canvas, false);
    }
}
