// The start's match scenes (GameSceneBig and GameScene), LauncherFast, LiveLauncher and Test: the root objects
// and what Unity's scene files would hold. Everything the scripts only Find stays a blank placeholder.
using ExitGames.Demos.DemoAnimator;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using cn.bmob.api;

public static partial class GameScenes
{
    public static void Register()
    {
        Host.RegisterScene("GameSceneBig", BuildMatch);
        Host.RegisterScene("GameScene", BuildMatch);
        Host.RegisterScene("LauncherFast", BuildLauncherFast);
        Host.RegisterScene("LiveLauncher", BuildLiveLauncher);
        Host.RegisterScene("Test", BuildTest);
        RegisterPrefabs();
    }

    static void BuildMatch()
    {
        // The ServiceManager object also carries a BmobUnity component, the same pairing the
        // Launcher scene builds.
        Build.Add<ServiceManager>("ServiceManager").gameObject.AddComponent<BmobUnity>();
        Build.Add<LivePool>("LivePool");
        Build.Add<LiveLocalPool>("LiveLocalPool");

        // Spawn points: the modes read the parent's GetComponentsInChildren<Transform>() (the parent is [0]),
        // the team mode uses [1] and [28] for its sides, so 28 points on a line through the centre.
        GameObject points = Build.Go("CreatePlayerPoints");
        // Each point's x is i * 4 - 58. Point1 is at -54 and Point28 at 54, 4 apart. Point14 (-2)
        // and Point15 (2) sit on either side of the centre.
        for (int i = 1; i <= 28; i++)
        {
            Build.Go("Point" + i, points).transform.localPosition = new Vector3(i * 4 - 58, 0, 0);
        }
        // The manager's PhotonView gets the fixed viewID 1. The poison circle takes 2, and
        // BuildTest uses 3 and 4, so no two scene views here share an ID.
        LiveGameManager manager = Build.Add<LiveGameManager>("GameManager");
        View(manager.gameObject, 1);
        // The manager is handed the parent object, not the points, so it can gather them all with
        // GetComponentsInChildren.
        manager.createPlayerParent = points.transform;
        manager.miniMap = Build.Add<bl_MiniMap>("MiniMap");

        // The map: houses with their prop points, one two-floor house, a river.
        GameObject scene = Build.Go("Scene");
        // House parents each house under Scene, places it in world coordinates and gives it four
        // prop points and a ceiling.
        House<LiveHouse>(scene, "House1", new Vector3(20, 0, 20));
        House<LiveHouse>(scene, "House2", new Vector3(-30, 0, 15));
        House<LiveHouse>(scene, "House3", new Vector3(10, 0, -35));
        House<LiveHouse>(scene, "House4", new Vector3(40, 0, -10));
        LiveHouseBest best = House<LiveHouseBest>(scene, "HouseBest", new Vector3(-20, 0, -25));
        // HouseBest already has its Ceiling child from House. The two floor meshes are added as
        // further children of the same object.
        best.ceilingArray = new[] { Mesh("Floor1", best.gameObject), Mesh("Floor2", best.gameObject) };
        best.floorHeight = new[] { 3f };   // stand-in value
        GameObject river = Mesh("River", scene);
        river.tag = "RiverGround";
        // The scrolling component goes on the river mesh object itself, next to the MeshRenderer
        // that Mesh gave it.
        ScrollingUVs flow = river.AddComponent<ScrollingUVs>();
        flow.SpeedX = 0.2f;   // stand-in values
        flow.Direction = 1;

        // The poison circle: the outer (current) circle shrinks toward the inner (next safe) one.
        GameObject poison = Build.Go("PoisonCircle");
        View(poison, 2);
        PoisonCircleControl circles = poison.AddComponent<PoisonCircleControl>();
        // Both circles are built inactive. Circle sets the active state last, after the colour.
        circles.maxCircle = Circle("MaxCircle", poison, Color.red, false);   // shown when the first shrink is announced
        circles.minCircle = Circle("MinCircle", poison, Color.white, false);
        // circleR and speedvalues both hold five entries, one per position.
        circles.circleR = new[] { 300, 180, 100, 50, 20 };                    // stand-in values
        circles.speedvalues = new[] { 0.02f, 0.03f, 0.04f, 0.05f, 0.06f };
        circles.waitTimeMax = 60;

        // Unity's Camera.main looks a camera up by the MainCamera tag, so the tag is set on the
        // same object as the Camera.
        GameObject camera = Build.Go("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<LiveCameraControl>();

        // The canvas is built after the manager because BuildMatchCanvas stores the game-over UI
        // into the manager's _liveGameOverUI field.
        BuildMatchCanvas(manager);

        // Easy Touch: the move stick, the two attack sticks (AttackJoystick2 is the touch-to-fire one);
        // the LeftBtn and RightBtn buttons are read by name (ETCInput.PressButton).
        ETCInput.AddJoystick("MoveJoystick", "Horizontal", "Vertical");
        ETCInput.AddJoystick("AttackJoystick", "HorizontalAttack1", "VerticalAttack1");
        ETCInput.AddJoystick("AttackJoystick2", "HorizontalAttack", "VerticalAttack");
    }

    /// <summary>
    /// All paths here are relative to Canvas. Build.Go reuses any object already made under the
    /// same path, so later calls can reach into parts built earlier.
    /// </summary>
    static void BuildMatchCanvas(LiveGameManager manager)
    {
        // LivePropsUI sits on the Canvas: quick bar (Tool/ListTool), weapon slots (Weapons/ListTool), bag (Packge).
        GameObject canvas = Build.Go("Canvas");
        canvas.AddComponent<LivePropsUI>();
        // The six quick-bar slots are neither bag slots nor weapon slots, so none of them gets a
        // Toggle.
        foreach (string slot in new[] { "Food", "Medicine", "Weapons", "Weapons1", "Weapons2", "Weapons3" })
        {
            Slot("Tool/ListTool/" + slot, canvas, false, false);
        }
        // The two weapon-slot views are marked isWeapon but not isPackge.
        Slot("Weapons/ListTool/Weapon1", canvas, false, true);
        Slot("Weapons/ListTool/Weapon2", canvas, false, true);
        // There are eight bag items, PropItem (0) to PropItem (7). i >= 6 marks only the last two,
        // PropItem (6) and PropItem (7), as weapon slots. Every bag item gets a Toggle from Slot.
        for (int i = 0; i < 8; i++)
        {
            Slot("Packge/PropItem (" + i + ")", canvas, true, i >= 6);
        }
        // The whole path is built down to Btn1, and its parent "Child" is taken. Btn2 and Btn3
        // then become siblings of Btn1 under Tool/mic/Child.
        GameObject mic = Build.Go("Tool/mic/Child/Btn1", canvas).transform.parent.gameObject;
        Build.Go("Btn2", mic);
        Build.Go("Btn3", mic);

        GameObject hud = Build.Go("HUD", canvas);
        LiveSceneUI sceneUi = hud.AddComponent<LiveSceneUI>();
        // The score list is set to an empty array, so it holds zero Text entries.
        sceneUi.scoreArray = new Text[0];
        sceneUi.pingVlaue = Build.Add<Text>("Ping", hud);
        sceneUi.kill_LiveText = Build.Add<Text>("KillLive", hud);
        sceneUi.killText = Build.Add<Text>("KillMessage", hud);
        sceneUi.tipMessageText = Build.Add<Text>("Tip", hud);
        sceneUi.tipMessageText.text = "小心毒圈";   // stand-in values: the scrolling tip and its spacing
        sceneUi.tipMessageText.gameObject.AddComponent<TextSpacing>()._textSpacing = 2;
        sceneUi.joystickAttackOpenBtn = Build.Go("JoystickAttackOpen", hud);
        sceneUi.joystickAttackCloseBtn = Build.Go("JoystickAttackClose", hud);
        // LeaveBtn is a child of HUD and calls the HUD's LeaveRoomButton.
        Btn("LeaveBtn", hud, sceneUi.LeaveRoomButton);
        // This builds GameOverUI early, as the parent of FastJoinBtn. The Build.Go call for
        // GameOverUI below finds this same object rather than making a second one.
        Btn("GameOverUI/FastJoinBtn", canvas, sceneUi.FastJoinRandomRoom);

        GameObject setting = Build.Go("Setting", canvas);
        LiveSettingUI settingUi = setting.AddComponent<LiveSettingUI>();
        settingUi.settingUI = Build.Go("SettingUI", setting);
        // The slider's float is dropped. Both setting handlers are called without arguments.
        settingUi.attackJoystickAreaSlider = Sld("SettingUI/AreaSlider", setting, 0, 1, v => settingUi.AreaSliderOnChange());
        settingUi.attackJoystickRotationSlider = Sld("SettingUI/RotationSlider", setting, 1, 10, v => settingUi.RotationSliderOnChange());   // stand-in range
        Btn("SettingBtn", setting, settingUi.SetShowHide);

        // The error text and its LiveErrorMessageUI share one object, as in the Launcher scene.
        Build.Add<Text>("ErrorMessage", canvas).gameObject.AddComponent<LiveErrorMessageUI>();
        Build.Add<LiveConfirmBoxUI>("ConfirmBox", canvas);
        sceneUi.OverUI = Build.Go("GameOverUI", canvas);
        // The game-over component is added to the object stored in sceneUi.OverUI, so the HUD and
        // the manager point at the same panel.
        manager._liveGameOverUI = sceneUi.OverUI.AddComponent<LiveGameOverUI>();

        // Panels that the scene holds hidden until the scripts show them.
        foreach (string hidden in new[] { "Packge", "Tool/mic/Child", "Setting/SettingUI", "ConfirmBox/Mask", "ConfirmBox/Background", "GameOverUI" })
        {
            // Hiding runs after every panel is built. Build.Go finds each existing object, and
            // creates any part of a path still missing (such as ConfirmBox/Mask) as an empty
            // child.
            Build.Go(hidden, canvas).SetActive(false);
        }
    }

    static void BuildLauncherFast()
    {
        // With no parent, "Canvas/Loader" starts from the root object Canvas, so the loader and
        // the error text share one root Canvas.
        Build.Add<LiveFastJoin>("LiveFastJoin").loaderAnime = Build.Add<LoaderAnime>("Canvas/Loader");
        Build.Add<Text>("Canvas/ErrorMessage").gameObject.AddComponent<LiveErrorMessageUI>();
    }

    static void BuildLiveLauncher()
    {
        LiveLauncher launcher = Build.Add<LiveLauncher>("LiveLauncher");
        launcher.testIp = Build.Add<InputField>("Canvas/IpInput");
        launcher.loaderAnime = Build.Add<LoaderAnime>("Canvas/Loader");
        // A null parent makes Btn build the button from the root, like the other paths in this
        // launcher.
        Btn("Canvas/ConnectBtn", null, launcher.Connect);

        // The server list order is LiveLauncherUI's (cn, asia, jp, us, none), the modes GameMode's.
        LiveLauncherUI ui = Build.Add<LiveLauncherUI>("Canvas/LiveLauncherUI");
        // Drop appends the options in the order given, so the dropdown's index 0 is "cn" and index
        // 4 is "none".
        ui.dropServer = Drop("Canvas/LiveLauncherUI/ServerDropdown", ui.OnServerValueChanged, "cn", "asia", "jp", "us", "none");
        ui.dropMode = Drop("Canvas/LiveLauncherUI/ModeDropdown", ui.OnModeValueChanged, "Live", "Time", "Team");
    }

    static void BuildTest()
    {
        Build.Add<TestReConn>("TestReConn");
        Build.Add<TestBmob>("TestBmob").gameObject.AddComponent<BmobUnity>();
        Build.Add<Button>("Canvas/LongPress").gameObject.AddComponent<TestLongPress>();
        // View returns the PhotonView with viewID 3, and the test component is added to the same
        // object.
        View(Build.Go("TestMasterControl"), 3).gameObject.AddComponent<TestMasterControl>();

        GameObject ai = Build.Go("TestAI");
        View(ai, 4);
        // The AI gets a solid (non-trigger) collider of radius 0.5.
        Col(ai, 0.5f, false);
        ai.AddComponent<Animator>();
        ai.AddComponent<LiveAnimation>();
        // The NavMeshAgent is added and handed to TestAI in the same statement, so both sit on one
        // object.
        ai.AddComponent<TestAI>()._nav = ai.AddComponent<NavMeshAgent>();

        TestNav nav = Build.Add<TestNav>("TestNav");
        nav.nma = nav.gameObject.AddComponent<NavMeshAgent>();
        nav.p = new Vector3(5, 0, 5);   // stand-in value
        TestAudio audio = Build.Add<TestAudio>("TestAudio");
        audio._as = audio.gameObject.AddComponent<AudioSource>();
        audio.ac = Clip("TestClip");
        // The physical test object's collider is a trigger of radius 1. TestPhysical is added to
        // the collider's object.
        Col(Build.Go("TestPhysical"), 1, true).gameObject.AddComponent<TestPhysical>();

        // Lag panel: stand-in slider ranges (ms, ms, %).
        MyPhotonLagSimulation lag = Build.Add<MyPhotonLagSimulation>("Canvas/Lag");
        lag.toggle = Build.Add<Toggle>("Canvas/Lag/Toggle");
        lag.stateText = Build.Add<Text>("Canvas/Lag/State");
        lag.t1 = Build.Add<Text>("Canvas/Lag/LagText");
        lag.t2 = Build.Add<Text>("Canvas/Lag/JitterText");
        lag.t3 = Build.Add<Text>("Canvas/Lag/LossText");
        // All three lag sliders pass a null listener, so Sld skips AddListener for them.
        lag.s1 = Sld("Canvas/Lag/LagSlider", null, 0, 500, null);
        lag.s2 = Sld("Canvas/Lag/JitterSlider", null, 0, 100, null);
        lag.s3 = Sld("Canvas/Lag/LossSlider", null, 0, 10, null);

        // An offline circle that shrinks by itself (stand-in values).
        GameObject offline = Build.Go("OfflineCircle");
        CreateCircle shrink = offline.AddComponent<CreateCircle>();
        // Unlike the match circles, these two are built active (true).
        shrink.maxCircle = Circle("MaxCircle", offline, Color.red, true);
        shrink.minCircle = Circle("MinCircle", offline, Color.white, true);
        // Three radii paired with three speeds.
        shrink.circleR = new[] { 50, 30, 10 };
        shrink.speedvalue = new[] { 0.2f, 0.3f, 0.5f };
        shrink.waitTimeMax = 3;
    }

    /// <summary>
    /// This adds a PhotonView with a fixed viewID and returns the view, so callers can chain onto
    /// its gameObject.
    /// </summary>
    static PhotonView View(GameObject go, int viewId)
    {
        PhotonView view = go.AddComponent<PhotonView>();
        view.viewID = viewId;
        return view;
    }

    /// <summary>
    /// The constraint lets the same builder return LiveHouseBest for the two-floor house. The
    /// position is set in world space before the components are added.
    /// </summary>
    static T House<T>(GameObject scene, string name, Vector3 position) where T : LiveHouse
    {
        GameObject go = Build.Go(name, scene);
        go.transform.position = position;
        T house = go.AddComponent<T>();
        Col(go, 8, true).gameObject.layer = 12;   // stand-in size; layer 12 is skipped by the weapons' rays
        house.ceiling = Mesh("Ceiling", go);
        house.createPropPoints = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // i % 2 picks x and i / 2 picks z, each mapped to -3 or 3. PropPoint0 lands at
            // (-3,0,-3), 1 at (3,0,-3), 2 at (-3,0,3) and 3 at (3,0,3): the four corners of a 6 by
            // 6 square around the house.
            house.createPropPoints[i] = Point("PropPoint" + i, go, new Vector3(i % 2 * 6 - 3, 0, i / 2 * 6 - 3), 0);
        }
        return house;
    }

    /// <summary>
    /// Each call gives its object a new Material of its own with the Mobile/Diffuse shader, so the
    /// meshes do not share a material.
    /// </summary>
    static GameObject Mesh(string name, GameObject parent)
    {
        GameObject go = Build.Go(name, parent);
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Mobile/Diffuse"));
        return go;
    }

    static HeGizmosCircle Circle(string name, GameObject parent, Color color, bool active)
    {
        HeGizmosCircle circle = Build.Add<HeGizmosCircle>(name, parent);
        circle.color = color;
        circle.gameObject.SetActive(active);
        return circle;
    }

    /// <summary>
    /// Each slot starts with propId empty. Only bag slots (bag true) get a Toggle.
    /// </summary>
    static void Slot(string path, GameObject canvas, bool bag, bool weapon)
    {
        LivePropIconView view = Build.Add<LivePropIconView>(path, canvas);
        view.propId = string.Empty;
        view.isPackge = bag;
        view.isWeapon = weapon;
        if (bag)
        {
            view.gameObject.AddComponent<Toggle>();
        }
    }

    static Button Btn(string path, GameObject parent, UnityAction onClick)
    {
        Button button = Build.Add<Button>(path, parent);
        // The listener is added before the button is returned, so the caller sees a button that is
        // already wired.
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// minValue is set before maxValue. No starting value is set, and a null onChange leaves
    /// onValueChanged with no added listener.
    /// </summary>
    static Slider Sld(string path, GameObject parent, float min, float max, UnityAction<float> onChange)
    {
        Slider slider = Build.Add<Slider>(path, parent);
        slider.minValue = min;
        slider.maxValue = max;
        if (onChange != null)
        {
            slider.onValueChanged.AddListener(onChange);
        }
        return slider;
    }

    /// <summary>
    /// The dropdown is always built from the root, because Drop takes no parent. The listener drops
    /// the chosen index and calls onChange.
    /// </summary>
    static Dropdown Drop(string path, UnityAction onChange, params string[] options)
    {
        Dropdown dropdown = Build.Add<Dropdown>(path);
        foreach (string option in options)
        {
            dropdown.options.Add(new Dropdown.OptionData(option));
        }
        dropdown.onValueChanged.AddListener(v => onChange());
        return dropdown;
    }
}
