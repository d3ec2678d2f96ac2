/*
 * Builds the world the game runs in: Start resets the engine, makes the prefab objects while
 * Engine.MakingPrefabs is true, registers a builder for each of scenes 0, 1 and 2, and loads scene
 * 0. Prefabs stay in static fields so every later scene build hands the same instances to its
 * managers, controllers and UI. Each builder adds components, sets the fields an inspector would
 * hold and wires buttons to game methods as persistent listeners; the Child, Txt, Img and Btn
 * helpers make each object under a parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part of loading: makes the prefabs (plain objects, blank art) and builds the three
/// scenes as their inspectors would set them up. Objects are named after the fields that hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The clips are added to SoundManager.sounds in this order, so a clip's list index is its
    /// position here; the theme names work the same way.
    /// </summary>
    static readonly string[] SoundNames =
    {
        "Click", "TargetNear", "GetAchieve", "FlagTakeAway", "GetFlag", "Suicide", "AbilityAcceleration",
        "Win", "Defeat", "Draw", "BuyRobot", "BuyResearch", "UseRobot"
    };
    static readonly string[] ThemeNames = { "Menu_1", "Menu_2", "Game_1" };

    /// <summary>
    /// Filled by MakePrefabs and read by Managers and the scene builders; they stay null until
    /// Start has run.
    /// </summary>
    static List<Robot> robots;
    static Achievement multiKill;
    static Flag flag;
    static BombVisualSensor bombSensor;
    static HpBar hpBar;

    /// <summary>
    /// A new world with the prefabs and scenes registered, scene 0 loaded.
    /// </summary>
    public static void Start()
    {
        // Reset comes first so a repeated Start gives a fresh world; MakingPrefabs is true only
        // while the prefabs are made and is false again before any scene is registered or loaded.
        Engine.Reset();
        Engine.MakingPrefabs = true;
        MakePrefabs();
        Engine.MakingPrefabs = false;
        // The Loading scene's builder sets LeveName to "Menu", the name registered for index 1
        // here.
        Engine.RegisterScene(0, "Loading", BuildLoading);
        Engine.RegisterScene(1, "Menu", BuildMenu);
        Engine.RegisterScene(2, "Game", BuildGame);
        Engine.LoadScene(0);
    }

    static Sprite Art(string name)
    {
        // A blank sprite that carries only its name.
        return new Sprite(name);
    }

    static void MakePrefabs()
    {
        // One explosion object shared by all three robots as their bomb's ExplodePrefab.
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<CrashModelDestroyer>();
        explosion.AddComponent<Rigidbody>();
        explosion.AddComponent<SphereCollider>().radius = 1f;

        GameObject accel = new GameObject("Acceleration");
        Acceleration acceleration = accel.AddComponent<Acceleration>();
        acceleration.name = "Acceleration";
        acceleration.icon = Art("accelerationIcon");
        // The two mods, the two buy texts and the two parameter sprites are listed in the same
        // order, power first, then boost.
        ModLeveling power = new ModLeveling("MoveSpeed", 0f, 0.5f);
        power.miltiplyPerLvl = 0.1f;
        ModLeveling boost = new ModLeveling("MoveSpeed", 1f, 0f);
        boost.additionPerLvl = 0.5f;
        acceleration.mods = new List<ModLeveling> { power, boost };
        acceleration.txt_buyParameter = new[] { "Increase the acceleration power", "Increase the acceleration boost" };
        acceleration.sprite_parameter = new[] { Art("accelerationPower"), Art("accelerationBoost") };

        // Arguments after the description are price, hit points, move speed, bomb damage and blast
        // radius: Runner costs 1000 and has 200 hit points, speed 7, damage 250 and radius 9,
        // while Standart costs 0.
        robots = new List<Robot>
        {
            MakeRobot(1, "Standart", "A balanced bomb robot.", 0, 300, 5f, 300, 10f, explosion, acceleration),
            MakeRobot(2, "Runner", "Fast and light, with a small blast.", 1000, 200, 7f, 250, 9f, explosion, acceleration),
            MakeRobot(3, "Bomber", "Slow and tough, with a big blast.", 2000, 400, 4f, 500, 12f, explosion, acceleration)
        };

        GameObject flagObj = new GameObject("Flag");
        flag = flagObj.AddComponent<Flag>();
        // The mesh collider is on the flag itself; a child trigger of radius 1.5 and a child
        // particle system sit under it.
        flagObj.AddComponent<MeshCollider>();
        GameObject flagTrigger = Child("trigger", flagObj.transform);
        CapsuleCollider trigger = flagTrigger.AddComponent<CapsuleCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;
        Child("fx", flagObj.transform).AddComponent<ParticleSystem>();

        GameObject sensorObj = new GameObject("BombSensor");
        bombSensor = sensorObj.AddComponent<BombVisualSensor>();
        bombSensor.projector_redZone = Child("projector_redZone", sensorObj.transform).AddComponent<Projector>();
        bombSensor.projector_yellowZone = Child("projector_yellowZone", sensorObj.transform).AddComponent<Projector>();
        bombSensor.fullDamageSensor = Child("fullDamageSensor", sensorObj.transform).AddComponent<ParticleSystem>();
        bombSensor.partOfDamageSensor = Child("partOfDamageSensor", sensorObj.transform).AddComponent<ParticleSystem>();

        // Created with a RectTransform, as a UI element, holding the Image and the HpBar component
        // that UIGame copies for each object.
        GameObject bar = new GameObject("HpBar", typeof(RectTransform));
        bar.AddComponent<Image>();
        hpBar = bar.AddComponent<HpBar>();

        GameObject achiev = new GameObject("MultiKill");
        multiKill = achiev.AddComponent<Achievement>();
        // prefabID 1 is the key UIMenu looks up in PlayerData.Achievements to show this one as
        // earned.
        multiKill.prefabID = 1;
        multiKill.Name = "Multi kill";
        multiKill.kills = 2;
    }

    static Robot MakeRobot(int id, string name, string desc, int price, int hp, float speed, int damage, float radius,
        GameObject explosion, Acceleration acceleration)
    {
        // The root is named Robot plus the id, such as Robot2 for Runner; every robot gets
        // base_rotateSpeed 90 and an empty Model child.
        GameObject go = new GameObject("Robot" + id);
        Robot robot = go.AddComponent<Robot>();
        robot.prefabID = id;
        robot.Name = name;
        robot.Desc = desc;
        robot.Price = price;
        MoveComponent move = go.AddComponent<MoveComponent>();
        move.base_moveSpeed = speed;
        move.base_rotateSpeed = 90f;
        go.AddComponent<ShellComponent>().base_hitPoints = hp;
        SuicideBomb bomb = go.AddComponent<SuicideBomb>();
        bomb.base_damage = damage;
        bomb.base_damageRadius = radius;
        bomb.ExplodePrefab = explosion;
        // All robots share the one Acceleration prefab as their main ability.
        go.AddComponent<AbilityComponent>().mainAbilityPref = acceleration;
        go.AddComponent<ModificatorController>();
        go.AddComponent<CapsuleCollider>().radius = 1f;
        go.AddComponent<Rigidbody>();
        robot.Model = Child("Model", go.transform);
        return robot;
    }

    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps local values, so a new child sits at its parent's origin; a
        // null parent leaves it a root. Passing active as false makes the panels that start
        // hidden.
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<Image>();
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        GameObject go = Child(name, parent);
        Image image = go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.image = image;
        b.targetGraphic = image;
        // Without onClick the button gets no listener from here, as with the game's ability and
        // suicide buttons.
        if (onClick != null)
            b.onClick.AddPersistentListener(onClick);
        return b;
    }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject cam = new GameObject("Main Camera");
        // Tagged MainCamera so a lookup by that tag finds this camera.
        cam.tag = "MainCamera";
        cam.transform.position = position;
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>
    /// The objects both the menu and the game scene hold.
    /// </summary>
    static void Managers()
    {
        // Each call makes a new set of managers, one set per scene; the clips are blank, made from
        // the names above.
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.sounds = new List<AudioClip>();
        foreach (string n in SoundNames)
            sound.sounds.Add(new AudioClip(n));
        sound.themes = new List<AudioClip>();
        foreach (string n in ThemeNames)
            sound.themes.Add(new AudioClip(n));
        new GameObject("AdsManager").AddComponent<AdsManager>();
        // RobotsList gets a copy of the static list, so changes to it in a scene leave the prefab
        // list untouched.
        new GameObject("RobotsList").AddComponent<RobotsList>().robots = new List<Robot>(robots);
        new GameObject("AchievsManager").AddComponent<AchievsManager>().achievs = new List<Achievement> { multiKill };
    }

    static void BuildLoading()
    {
        MainCamera(Vector3.zero);
        // The loading scene holds only a camera and this loader.
        AsynchronicLoadingz loading = new GameObject("AsynchronicLoadingz").AddComponent<AsynchronicLoadingz>();
        loading.LeveName = "Menu";
        loading.SKIN = new GUIStyle();
    }

    static void BuildMenu()
    {
        // Menu and Shop are made before the UI so the button listeners below can point at them.
        MainCamera(new Vector3(0, 1, -10)).AddComponent<AudioSource>();
        Managers();
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        menu.tutorialQuestion = "Do you want to learn how to play first?";
        Shop shop = new GameObject("Shop").AddComponent<Shop>();
        shop.ModelSpawnPoint = Child("ModelSpawnPoint", shop.transform).transform;

        UIMenu ui = new GameObject("UIMenu").AddComponent<UIMenu>();
        Transform root = ui.transform;
        ui.txt_money = Txt("txt_money", root);

        ui.menu = Child("menu", root);
        Transform m = ui.menu.transform;
        Btn("btn_play", m, menu.StartGame);
        // The shop button calls Shop.OpenShop first, then switches the visible panel with
        // UIMenu.OpenShop.
        Btn("btn_shop", m, () => { shop.OpenShop(); ui.OpenShop(); });
        Btn("btn_tutorial", m, ui.OpenTutorial);
        Btn("btn_achievements", m, ui.OpenAchievements);
        Btn("btn_reward", m, menu.ShowRewarded);
        Btn("btn_reset", m, menu.ResetPlayerData);
        Btn("btn_exit", m, menu.ExitGame);

        ui.shop = Child("shop", root);
        BuildShop(ui.shop, shop, menu);

        ui.tutorial = Child("tutorial", root);
        Btn("btn_goTutorial", ui.tutorial.transform, menu.GoTutorial);
        // Three panels each get their own btn_back, all calling menu.ReturnToMenu.
        Btn("btn_back", ui.tutorial.transform, menu.ReturnToMenu);

        ui.achievements = Child("achievements", root);
        ui.txt_achievements = Txt("txt_achievements", ui.achievements.transform);
        Btn("btn_back", ui.achievements.transform, menu.ReturnToMenu);

        // Starts inactive; its yes and no buttons call ClickYes and ClickNo, which hide it again.
        GameObject confirm = Child("confirmPanel", root, false);
        UIConfirmPanel panel = confirm.AddComponent<UIConfirmPanel>();
        panel.txt_question = Txt("txt_question", confirm.transform);
        panel.btn_yes = Btn("btn_yes", confirm.transform, panel.ClickYes);
        panel.btn_no = Btn("btn_no", confirm.transform, panel.ClickNo);
        ui.confirmPanel = panel;
    }

    static void BuildShop(GameObject panel, Shop shop, Menu menu)
    {
        Transform s = panel.transform;
        // UIShop sits on the shop panel object itself, not on a child.
        UIShop ui = panel.AddComponent<UIShop>();
        ui.txt_robotName = Txt("txt_robotName", s);
        ui.txt_robotPrice = Txt("txt_robotPrice", s);
        ui.txt_robotDesc = Txt("txt_robotDesc", s);
        ui.btn_prev = Btn("btn_prev", s, shop.PrevObject);
        ui.btn_next = Btn("btn_next", s, shop.NextObject);
        ui.btn_buy = Btn("btn_buy", s, shop.OpenConfirmBuyObject);
        ui.btn_use = Btn("btn_use", s, shop.UseRobot);
        ui.img_needBuy = Img("img_needBuy", s);

        ui.btn_robotStats = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is copied so each lambda keeps its own index 0, 1 or 2; capturing
            // i itself would give every button 3.
            int id = i;
            ui.btn_robotStats[i] = Btn("btn_robotStat_" + i, s, () => shop.OpenConfirmUpRobotStat(id));
        }

        ui.img_hpPoints = Points("img_hpPoints", s);
        ui.img_speedPoints = Points("img_speedPoints", s);
        ui.img_powerPoints = Points("img_powerPoints", s);
        ui.sprite_hpPoint = Art("hpPoint");
        ui.sprite_hpPointBONUS = Art("hpPointBONUS");
        ui.sprite_hpEmptyPoint = Art("hpEmptyPoint");
        ui.sprite_speedPoint = Art("speedPoint");
        ui.sprite_speedPointBONUS = Art("speedPointBONUS");
        ui.sprite_speedEmptyPoint = Art("speedEmptyPoint");
        ui.sprite_powerPoint = Art("powerPoint");
        ui.sprite_powerPointBONUS = Art("powerPointBONUS");
        ui.sprite_powerEmptyPoint = Art("powerEmptyPoint");

        ui.ui_robotAdvancedParams = new UIRobotAdvancedParameter[3];
        for (int i = 0; i < 3; i++)
        {
            // Stat ids run 1 to 3 here, while robot stats and abilities start at 0.
            int id = i + 1;
            ui.ui_robotAdvancedParams[i] = Parameter("stat_" + id, "btn_stat_" + id, s, () => shop.OpenConfirmUpStat(id));
        }
        ui.ui_robotAbilities = new UIRobotAdvancedParameter[2];
        for (int i = 0; i < 2; i++)
        {
            int id = i;
            ui.ui_robotAbilities[i] = Parameter("ability_" + id, "btn_ability_" + id, s, () => shop.OpenConfirmUpAbility(id));
        }

        // The confirm panel starts hidden, and its yes and no buttons get no listener here.
        ui.confirmPanel = Child("confirmPanel", s, false);
        ui.txt_confirmQuestion = Txt("txt_confirmQuestion", ui.confirmPanel.transform);
        ui.btn_confirmYes = Btn("btn_confirmYes", ui.confirmPanel.transform);
        ui.btn_confirmNo = Btn("btn_confirmNo", ui.confirmPanel.transform);

        Btn("btn_back", s, menu.ReturnToMenu);
    }

    static Image[] Points(string name, Transform parent)
    {
        Transform group = Child(name, parent).transform;
        // Ten images a bar, so UIShop.SetPointsLevel works in tenths: percent 0.3 gives three
        // point images.
        Image[] images = new Image[10];
        for (int i = 0; i < images.Length; i++)
            images[i] = Img(name + "_" + i, group);
        return images;
    }

    static UIRobotAdvancedParameter Parameter(string name, string button, Transform parent, UnityAction onClick)
    {
        GameObject go = Child(name, parent);
        UIRobotAdvancedParameter p = go.AddComponent<UIRobotAdvancedParameter>();
        p.btn_buy = Btn(button, go.transform, onClick);
        p.txt_level = Txt("txt_level", go.transform);
        return p;
    }

    static void BuildGame()
    {
        // The game camera sits high and back, at y 30 and z -60; the two point lamps go to x -20
        // and x 20.
        MainCamera(new Vector3(0, 30, -60)).AddComponent<AudioSource>();

        GameObject sun = new GameObject("Sun");
        Light sunLight = sun.AddComponent<Light>();
        sunLight.type = LightType.Directional;
        sunLight.intensity = 1f;
        sun.AddComponent<DayNightCycle>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject lamp = new GameObject("Lamp" + i);
            lamp.transform.position = new Vector3(i == 1 ? -20 : 20, 5, 0);
            lamp.AddComponent<Light>().type = LightType.Point;
        }
        new GameObject("CullingController").AddComponent<CullingController>();
        Managers();

        GameObject gc = new GameObject("GameController");
        GameController controller = gc.AddComponent<GameController>();
        // The controller receives the flag and bomb-sensor prefabs made by MakePrefabs, plus an
        // empty centr child.
        controller.flagPrefab = flag;
        controller.bombSensorPref = bombSensor;
        controller.centr = Child("centr", gc.transform).transform;

        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        // Blue spawns at z -34 near its flag point at z -40, red at z 34 near its own at z 40.
        spawner.spawnPointsBlue = SpawnPoints("spawnBlue", spawner.transform, -34f);
        spawner.spawnPointsRed = SpawnPoints("spawnRed", spawner.transform, 34f);

        Point<FlagPoint>("FlagPointBlue", Team.Team_blue, new Vector3(0, 0, -40), 3f);
        Point<FlagPoint>("FlagPointRed", Team.Team_red, new Vector3(0, 0, 40), 3f);
        // Each team has two waypoints on its own half, at x -15 and x 15.
        Point<Waypoint>("WaypointBlue1", Team.Team_blue, new Vector3(-15, 0, -15), 2f);
        Point<Waypoint>("WaypointBlue2", Team.Team_blue, new Vector3(15, 0, -15), 2f);
        Point<Waypoint>("WaypointRed1", Team.Team_red, new Vector3(-15, 0, 15), 2f);
        Point<Waypoint>("WaypointRed2", Team.Team_red, new Vector3(15, 0, 15), 2f);

        GameObject camPoint = new GameObject("CamObjectModePoint");
        // A fixed point 6 up and 8 back, pitched 25 degrees about the x axis.
        camPoint.transform.position = new Vector3(0, 6, -8);
        camPoint.transform.rotation = Quaternion.Euler(25, 0, 0);

        new GameObject("MoveController").AddComponent<MoveController>();

        MiniMap map = new GameObject("MiniMap").AddComponent<MiniMap>();
        map.sprite_player = Art("mapPlayer");
        map.sprite_robot = Art("mapRobot");
        map.sprite_flag = Art("mapFlag");
        map.sprite_flagPoint = Art("mapFlagPoint");
        map.col_player = Color.white;
        map.col_friend = Color.green;
        map.col_enemy = Color.red;
        map.col_neutral = Color.gray;

        Tutorial tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
        // The task text is made in every game; Tutorial.Start hides it when the round is not a
        // tutorial.
        tutorial.txt_task = Txt("txt_task", tutorial.transform);

        BuildGameUI(controller);
    }

    static Transform[] SpawnPoints(string name, Transform parent, float z)
    {
        Transform[] points = new Transform[5];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Child(name + i, parent).transform;
            // Five points 6 apart: x is -12, -6, 0, 6 and 12.
            points[i].position = new Vector3(-12 + 6 * i, 0, z);
        }
        return points;
    }

    static void Point<T>(string name, Team team, Vector3 position, float radius) where T : ObjectBase
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        // The team goes through the ObjectTeam setter, which for Waypoint writes its serialized
        // field; a sphere trigger of the given radius marks the area.
        go.AddComponent<T>().ObjectTeam = team;
        SphereCollider trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = radius;
    }

    static void BuildGameUI(GameController controller)
    {
        UIGame ui = new GameObject("UIGame").AddComponent<UIGame>();
        Transform root = ui.transform;

        ui.playerUI = Child("playerUI", root);
        Transform p = ui.playerUI.transform;
        // Ability, suicide and flag buttons get no listener here; pause, resume, menu, restart and
        // shop do.
        ui.btn_mainAbility = Btn("btn_mainAbility", p);
        ui.btn_suicide = Btn("btn_suicide", p);
        ui.btn_getFlag = Btn("btn_getFlag", p);
        // Starts hidden, as do the ability build bar, spectator view, game description, pause and
        // statistics panels below.
        ui.btn_getFlag.gameObject.SetActive(false);
        ui.img_ability = Img("img_ability", p);
        ui.img_abilityBack = Img("img_abilityBack", p);
        ui.img_suicide = Img("img_suicide", p);
        ui.txt_abilityCd = Txt("txt_abilityCd", p);
        ui.txt_suicideCd = Txt("txt_suicideCd", p);
        ui.abilityCreateBar = Child("abilityCreateBar", p, false);
        ui.img_creatingAbility = Img("img_creatingAbility", ui.abilityCreateBar.transform);
        ui.btn_pause = Btn("btn_pause", p, controller.Pause);

        ui.spectatorUI = Child("spectatorUI", root, false);
        ui.txt_respawnCd = Txt("txt_respawnCd", ui.spectatorUI.transform);

        ui.txt_roundTime = Txt("txt_roundTime", root);
        ui.txt_frags = Txt("txt_frags", root);
        ui.txt_deaths = Txt("txt_deaths", root);
        ui.gameDescObj = Child("gameDescObj", root, false);
        Txt("txt_gameDesc", ui.gameDescObj.transform,
            "Take the enemy flag to your flag point. Blow yourself up near enemies to destroy them.");

        ui.pausePanel = Child("pausePanel", root, false);
        Btn("btn_resume", ui.pausePanel.transform, controller.ReturnToGame);
        Btn("btn_menu", ui.pausePanel.transform, controller.ToMenuTEST);

        ui.statisticPanel = Child("statisticPanel", root, false);
        Transform st = ui.statisticPanel.transform;
        ui.txt_roundResult = Txt("txt_roundResult", st);
        ui.txt_playerKills = Txt("txt_playerKills", st);
        ui.txt_playerDeaths = Txt("txt_playerDeaths", st);
        ui.txt_playerMoneyAdd = Txt("txt_playerMoneyAdd", st);
        ui.btn_restart = Btn("btn_restart", st, controller.RestartGameTEST);
        ui.btn_toShop = Btn("btn_toShop", st, controller.GoToShop);

        // The HpBar prefab that UIGame.AddNewHpBar copies; each copy goes under the hpBars child.
        ui.hpBarPref = hpBar;
        ui.hpBarsParent = Child("hpBars", root).transform;
    }
}
