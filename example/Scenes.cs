// The example host's scenes, built as Unity's scene files would lay them out: every field the
// scripts read is filled and every child they index by number stands where they look for it.
// Pictures are blank placeholders and sounds are silent clips of a set length.
using System;
using System.Linq;
using System.Reflection;
using AudienceNetwork;
using ProgressBar;
using ProgressBar.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
    public static void Register()
    {
        // Each entry maps a scene name to its builder, and Engine.LoadScene looks the builder up
        // by that name.
        Engine.Scenes["Splash"] = Splash;
        Engine.Scenes["Home"] = Home;
        Engine.Scenes["Garage"] = Garage;
        Engine.Scenes["AdViewScene"] = AdView;
        // Level1 to Level10 all share the one Level builder, so every level scene has the same
        // layout.
        for (int i = 1; i <= 10; i++)
            Engine.Scenes["Level" + i] = Level;
    }

    static GameObject Go(string name, GameObject parent, bool active, params Type[] types)
    {
        // The GameObject constructor adds the components in the order the types are given.
        var go = new GameObject(name, types);
        // Parenting with worldPositionStays false keeps the new object's local position at zero
        // under its parent.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        // The active flag is set only after parenting, so activation sees the parent's state.
        // SetActive(true) on a new object changes nothing, because objects start active.
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true, params Type[] types)
    {
        // Because a RectTransform is among the types, the constructor makes the object's transform
        // a RectTransform instead of adding a separate component. Since active has a default value
        // and the types come after it, any caller that passes types must also pass active.
        return Go(name, parent, active, types.Append(typeof(RectTransform)).ToArray());
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = Ui(name, parent, true, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, bool active = true)
    {
        Image image = Ui(name, parent, active, typeof(Image)).GetComponent<Image>();
        image.sprite = Blank(name);
        return image;
    }

    static Sprite Blank(string name)
    {
        // Each picture is a 4 by 4 texture named after its object, with a rectangle covering the
        // whole texture and the pivot at the corner (0, 0).
        return Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), Vector2.zero);
    }

    static AudioSource Click(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // 6615 samples at 22050 Hz in one channel make a clip 0.3 seconds long.
        source.clip = AudioClip.Create("Click", 6615, 1, 22050, false);
        return source;
    }

    /// <summary>Sets a field the way the inspector does, private serialized ones too.</summary>
    static void Field(object target, string name, object value)
    {
        // GetField finds only fields visible on the runtime type, so a private field declared in a
        // base class is not found. A wrong name yields null here, and SetValue then throws.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Panel(string name, GameObject parent, string title, string message = "")
    {
        // Panels start inactive, with Title as child 0 and Message as child 1.
        GameObject panel = Ui(name, parent, false);
        Txt("Title", panel, title);
        Txt("Message", panel, message);
        return panel;
    }

    /// <summary>Child 0 a title, child 1 the steering picture, child 2 the mirrored arrows picture.</summary>
    static GameObject ControlsPanel(GameObject canvas)
    {
        GameObject panel = Ui("ControlsPanel", canvas, false);
        Txt("Title", panel, "Controls");
        Img("Steering", panel);
        // A scale of -1 on x mirrors the arrows picture left to right.
        Img("Arrows", panel).transform.localScale = new Vector3(-1, 1, 1);
        return panel;
    }

    static void Splash()
    {
        Go("MainCamera", null, true, typeof(Camera));
        GameObject canvas = Ui("Canvas", null);
        // The Loading_T text sits under the canvas, but it is assigned to the splash manager,
        // which sits outside the canvas.
        Go("SplashManager", null, true, typeof(Load_Home_Scene)).GetComponent<Load_Home_Scene>().Loading_T = Txt("Loading_T", canvas, "Loading.");
        Go("JsonParsing", null, true, typeof(JsonParsing));
        Go("InterstitialAdTest", null, true, typeof(InterstitialAdTest));
    }

    static void Home()
    {
        GameObject camera = Go("MainCamera", null, true, typeof(Camera));
        GameObject showroom = Go("Showroom", null, true);
        GameObject canvas = Ui("MainCanvas", null);
        var m = Go("HomeSceneManager", null, true, typeof(HomeSceneManager)).GetComponent<HomeSceneManager>();
        Click(m.gameObject);
        m.mainCamera = camera;
        m.mainCanvas = canvas;
        // The three showroom trucks all start inactive.
        m.Trucks = Enumerable.Range(0, 3).Select(i => Go("Truck" + i, showroom, false)).ToArray();
        m.txtCoins = Txt("Coins", canvas);
        m.txtStars = Txt("Stars", canvas);
        m.MoreGame = Ui("MoreGame", canvas, true, typeof(Image), typeof(Button));
        m.OuterPanel = Ui("OuterPanel", canvas);
        m.Level_Panel = Ui("Level_Panel", canvas);
        m.Content = Ui("Content", m.Level_Panel);
        for (int i = 1; i <= 20; i++)
        {
            // Child 0 the number, 1 the play button, 2..5 the 0..3 star pictures, 6 the lock.
            GameObject row = Ui("Level" + i, m.Content);
            Txt("Number", row, "" + i);
            Ui("Play", row, true, typeof(Button));
            for (int s = 0; s < 4; s++)
                Img("Star" + s, row, false);
            Img("Lock", row, false);
        }
        m.controlPanel = ControlsPanel(canvas);
        m.OuterPanel_1 = Ui("OuterPanel_1", canvas, false);
        m.level_Lock_Warning = Panel("level_Lock_Warning", canvas, "Level Locked");
        m.Upgrade_Warning = Panel("Upgrade_Warning", canvas, "Upgrade Needed");
        m.OuterPanel_2 = Ui("OuterPanel_2", canvas, false);
        // The exit panel's children are: 0 Question, 1 Rating, 2 Thnku, 3 Yes, 4 No.
        m.Exit_Panel = Ui("Exit_Panel", canvas, false, typeof(Animator));
        Txt("Question", m.Exit_Panel, "Do you really want to exit?");
        // Child 1 holds the rating: children 2..6 are the five choices, each with its label.
        GameObject rating = Ui("Rating", m.Exit_Panel);
        Txt("Title", rating, "Rate us");
        // Stars is child 1 of Rating, which is why the five choices start at child 2.
        Ui("Stars", rating);
        string[] labels = { "Bad", "Okay", "Good", "Great", "Excellent" };
        for (int i = 0; i < 5; i++)
        {
            GameObject choice = Ui("Emoji" + (i + 1), rating, true, typeof(Image));
            // The x position is -120 + 60 * i, which gives -120, -60, 0, 60 and 120: the five
            // choices, evenly spaced around the centre.
            choice.GetComponent<RectTransform>().anchoredPosition = new Vector2(-120 + 60 * i, 0);
            Txt("Label", choice, labels[i]);
        }
        // Main_emoji is added after the choices, so it becomes child 7 and does not shift their
        // indices.
        m.Main_emoji = Img("Main_emoji", rating).gameObject;
        // There is one blank sprite per label (Bad through Excellent), in the same order as the
        // choices.
        m.emoji_list = labels.Select(Blank).ToArray();
        m.Thnku = Txt("Thnku", m.Exit_Panel, "Thank you!").gameObject;
        Txt("Yes", m.Exit_Panel, "Yes");
        Txt("No", m.Exit_Panel, "No");
        m.Intro_Panel = Panel("Intro_Panel", canvas, "Drive the truck to the finish in time");
        m.OfflineAds = Ui("OfflineAds", canvas, false);
        m.Image_ladnscap = Img("Image_ladnscap", m.OfflineAds);
        m.Image_Icon = Img("Image_Icon", m.OfflineAds);
        Txt("Download", m.OfflineAds, "Download");
        m.animObject = Ui("LoadingAnim", canvas, false);
        // The loading canvas is a separate root object that starts inactive, apart from
        // MainCanvas.
        m.loadingCanvas = Ui("LoadingCanvas", null, false);
        var bar = Ui("ProgressBar", m.loadingCanvas, true, typeof(Image), typeof(ProgressRadialBehaviour)).GetComponent<ProgressRadialBehaviour>();
        bar.ProgressSpeed = 0.5f;
        // Both fields are set through Field because they are not public. The percent text is a
        // child of the loading canvas, next to the bar.
        Field(bar, "m_AttachedText", Txt("Percent", m.loadingCanvas, "0 %"));
        // The bar is given an empty completion event rather than none.
        Field(bar, "OnCompleteMethods", new OnCompleteEvent());
    }

    static void Garage()
    {
        Go("MainCamera", null, true, typeof(Camera));
        GameObject canvas = Ui("MainCanvas", null);
        var select = Go("SelectTruct", null, true, typeof(SelectTruct)).GetComponent<SelectTruct>();
        var m = Go("GarageSceneManager", null, true, typeof(GarageSceneManager)).GetComponent<GarageSceneManager>();
        Click(m.gameObject);
        select.Prev = Ui("Prev", canvas, true, typeof(Button));
        select.Next = Ui("Next", canvas, true, typeof(Button));
        m.coinsTXT = Txt("Coins", canvas);
        m.btnSound = Img("SoundButton", canvas).gameObject;
        // Index 0 is the sound-on picture and index 1 is the sound-off picture.
        m.soundsSprites = new[] { Blank("SoundOn"), Blank("SoundOff") };
        // The chained assignment makes the garage manager and the truck selection share one
        // overlay object.
        m.OuterPanel = select.OuterPanel = Ui("OuterPanel", canvas, false);
        m.OuterPanel1 = Ui("OuterPanel1", canvas, false);
        m.upgradePanel = Ui("UpgradePanel", canvas, false);
        // Each upgrade row has Level as child 0 and Price as child 1. The rows sit under the
        // upgrade panel in the order Engine, Speed, Brake.
        Text[] row(string name)
        {
            GameObject r = Ui(name, m.upgradePanel);
            return new[] { Txt("Level", r), Txt("Price", r) };
        }
        Text[] engine = row("Engine"), speed = row("Speed"), brake = row("Brake");
        m.EngineTXT = engine[0];
        m.enginePriceText = engine[1];
        m.speedTXT = speed[0];
        m.speedPriceText = speed[1];
        m.brakeTXT = brake[0];
        m.brakePriceText = brake[1];
        // Level i costs i * 500, so engine prices run 500, 1000 and so on up to 5000. Speed runs
        // 400 to 4000 and brake runs 300 to 3000, ten entries each.
        m.EnginePowerPrize = Enumerable.Range(1, 10).Select(i => i * 500).ToArray();
        m.SpeedPowerPrize = Enumerable.Range(1, 10).Select(i => i * 400).ToArray();
        m.BrakePowerPrize = Enumerable.Range(1, 10).Select(i => i * 300).ToArray();
        m.controlPanel = ControlsPanel(canvas);
        m.Shop = Ui("Shop", canvas, false);
        m.moreCoinsPanel = Panel("MoreCoinsPanel", canvas, "Not enough coins");
        m.No_Connection_Panel = Panel("No_Connection_Panel", canvas, "No connection");
        // Unlike the other garage panels, the loader starts active.
        m.loader = Ui("Loader", canvas);
    }

    static void AdView()
    {
        GameObject target = Go("AdTruck", null, true);
        GameObject camera = Go("MainCamera", null, true, typeof(Camera), typeof(AdCamera));
        // The camera sits 10 units behind the AdTruck, which is at the origin, and 2 units above
        // it.
        camera.transform.position = new Vector3(0, 2, -10);
        var ad = camera.GetComponent<AdCamera>();
        ad.target = target;
        // The touch pad sits under a canvas made inline, so the host's pointer command on TouchPad
        // reaches the SimpleTouchPad handlers.
        ad.touchPad = Ui("TouchPad", Ui("Canvas", null), true, typeof(Image), typeof(SimpleTouchPad)).GetComponent<SimpleTouchPad>();
    }

    /// <summary>The one level layout; the truck manager is made before the camera, so it starts first.</summary>
    static void Level()
    {
        GameObject canvas = Ui("Canvas", null);
        var init = Go("LevelManager", null, true, typeof(InitiateTruckObject)).GetComponent<InitiateTruckObject>();
        Click(init.gameObject);
        GameObject spawns = Go("SpawnPoints", null, true);
        Transform[] points = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            points[i] = Go("SpawnPoint" + i, spawns, true).transform;
            // Integer division and remainder place the points: x = i % 2 * 6 and z = i / 2 * 200.
            // That puts 0 at (0, 0, 0), 1 at (6, 0, 0), 2 at (0, 0, 200) and 3 at (6, 0, 200).
            // Points 2 and 3 are also turned 90 degrees.
            points[i].position = new Vector3(i % 2 * 6, 0, i / 2 * 200);
            points[i].rotation = Quaternion.Euler(0, i / 2 * 90, 0);
        }
        init.spawnPoint = points[0];
        init.spawnPoint1 = points[1];
        init.spawnPoint2 = points[2];
        init.spawnPoint3 = points[3];

        // Child 0 the board: 0 the title, 1 the goal, 2 and 3 the coin and time targets.
        init.Objective_Panel = Ui("Objective_Panel", canvas);
        GameObject board = Ui("Board", init.Objective_Panel);
        Txt("Title", board);
        Txt("Goal", board, "Collect the coins before the time runs out");
        // Coins and Time are children 2 and 3 of the board, and each holds a Value text.
        Txt("Value", Ui("Coins", board));
        Txt("Value", Ui("Time", board));
        // Start is child 1 of the objective panel, after the board.
        Ui("Start", init.Objective_Panel, true, typeof(Button));
        init.TXTTime = Txt("Clock", canvas);

        GameObject camera = Go("MainCamera", null, true, typeof(Camera), typeof(RCCCarCamera), typeof(RCCCamManager), typeof(RCCCameraOrbit));
        // The orbit camera starts disabled. RCCCamManager still hands it the target each frame.
        camera.GetComponent<RCCCameraOrbit>().enabled = false;
        var cam = camera.GetComponent<RCCCarCamera>();
        cam.dayModeContent = Go("DayContent", null, true);
        cam.nightModeContent = Go("NightContent", null, true);
        // Index 0 is the day sky and index 1 is the night sky.
        cam.skyBoxMaterials = new[] { new Material { name = "DaySky" }, new Material { name = "NightSky" } };
        // Nothing built here holds a reference to HeadLights.
        Go("HeadLights", null, true);
        cam.btnSceneMode = Ui("SceneMode", canvas, true, typeof(Button)).GetComponent<Button>();
        cam.Outer_Panel = Ui("Outer_Panel", canvas, false);
        cam.Warnning_Panel = Panel("Warnning_Panel", canvas, "Level Locked", "Finish the level before to unlock it");
        cam.Upgrade_Warning = Panel("Upgrade_Warning", canvas, "Upgrade Needed");
        cam.Loading_Panel = Ui("Loading_Panel", canvas, false);
        cam.Padado = Ui("Padado", canvas, false);
        cam.Congras = Panel("Congras", canvas, "Congratulations", "You finished every level");
        cam.Padado2 = Ui("Padado2", canvas, false);
        // The host's pointer down and up commands on GasPedal switch RCCUIController.pressing on
        // and off.
        Ui("GasPedal", canvas, true, typeof(Image), typeof(RCCUIController));
        // The same pause, finish and bonus panels are shared by all three trucks.
        GameObject[] panels = { Panel("PausePanel", canvas, "Paused"), Panel("GameFinishPanel", canvas, "Level Complete"), Panel("BonusCoinPanel", canvas, "Bonus Coins") };
        init.truckList = Enumerable.Range(0, 3).Select(i => Truck(i, panels)).ToArray();

        var waypoints = Go("Waypoints", null, true, typeof(RCCAIWaypointsContainer)).GetComponent<RCCAIWaypointsContainer>();
        for (int i = 0; i < 4; i++)
        {
            Transform point = Go("Waypoint" + i, waypoints.gameObject, true).transform;
            // The waypoints zigzag between x = 0 and x = 10 at z = 0, 50, 100 and 150, and the
            // container's list keeps them in that order.
            point.position = new Vector3(i % 2 * 10, 0, i * 50);
            waypoints.waypoints.Add(point);
        }

        var smoke = Go("Smoke", null, true, typeof(TimedObjectDestructor)).GetComponent<TimedObjectDestructor>();
        Go("Puff", smoke.gameObject, true);
        // Both fields are private, so Field sets them: the smoke times out after 3 seconds and is
        // set to detach its Puff child.
        Field(smoke, "m_TimeOut", 3f);
        Field(smoke, "m_DetachChildren", true);
    }

    /// <summary>
    /// Trucks 0 and 1: controller and body on the root, children 0..7, child 5 a body. Truck 2: the
    /// controller and body on child 0 (children 0..6), and child 1 a body with children 0 and 1.
    /// </summary>
    static GameObject Truck(int index, GameObject[] panels)
    {
        Type[] parts = { typeof(RCCCarControllerV2), typeof(Rigidbody), typeof(RCCCarCameraConfig) };
        // Trucks 0 and 1 carry the driving parts on the root. Truck 2's root gets none and gets
        // them on its Cab child instead.
        GameObject root = Go("Truck" + index, null, true, index < 2 ? parts : new Type[0]);
        GameObject cab = index < 2 ? root : Go("Cab", root, true, parts);
        string[] wheels = { "Body", "WheelFL", "WheelFR", "WheelRL", "WheelRR" }, lights = { "LightBeamL", "LightBeamR" };
        // For trucks 0 and 1 the order is Body, four wheels, Trailer (child 5, with a Rigidbody)
        // and the two light beams, eight children in all. Truck 2's cab has no Trailer, so its
        // light beams are children 5 and 6.
        foreach (string name in wheels.Concat(index < 2 ? new[] { "Trailer" } : new string[0]).Concat(lights))
            Go(name, cab, true, name == "Trailer" ? new[] { typeof(Rigidbody) } : new Type[0]);
        if (index == 2)
        {
            // Truck 2's trailer is made after the cab, so it becomes child 1 of the root.
            GameObject trailer = Go("Trailer", root, true, typeof(Rigidbody));
            Go("Body", trailer, true);
            Go("Container", trailer, true);
        }
        var controller = cab.GetComponent<RCCCarControllerV2>();
        // Every truck's controller starts disabled.
        controller.enabled = false;
        controller.PausePanel = panels[0];
        controller.GameFinishPanel = panels[1];
        controller.BonusCoinPanel = panels[2];
        var config = cab.GetComponent<RCCCarCameraConfig>();
        // The camera distance is 8, 10 and 12 and the height is 2.5, 3 and 3.5 for trucks 0, 1 and
        // 2.
        config.distance = 8 + 2 * index;
        config.height = 2.5f + 0.5f * index;
        return Engine.Prefab(root);
    }
}
