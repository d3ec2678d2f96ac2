/*
 * Runs one match scene: it spawns the player, the bots and the flags, times each round, scores it
 * and shows the results. It also keeps the player's HUD in step with the player's robot. Awake
 * subscribes handlers to EventsContainer events, and those handlers update the kill and death
 * counts, sounds and UI as the game reports them. Static fields hold the current player robot, the
 * per-object statistics and the round counter, and OnDestroy resets some of them. StartRound must
 * run with endRound true, and it creates the player before the bots, because CreateBot refuses to
 * run while playerRobot is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : OverridableMonoBehaviour
{
    public static GameController Instance;

    /// <summary>
    /// Counts the rounds started. OnDestroy does not reset it, so it keeps counting across scene
    /// reloads, and ShowIntersitial relies on that.
    /// </summary>
    public static int round = 0;
    public static int pointsTeamRed = 0;
    public static int pointsTeamBlue = 0;
    public static Team playerTeam = Team.Team_blue;
    public static bool friendlyFire = false;
    public static bool isTutorial = false;

    public Flag flagPrefab;

    /// <summary>
    /// Used both ways in CalculateIncome: added on a draw and subtracted on a loss.
    /// </summary>
    public const int rewardForVideo = 100;
    public static float screenHeight { get; private set; }

    public static float screenWidth { get; private set; }

    public static Robot playerRobot;
    public static ObjectToRespawn playerToRespawn;

    /// <summary>
    /// Kill and death statistics, keyed by object Id. CreatePlayer and CreateBot add entries.
    /// StartRound does not clear this map; only OnDestroy does.
    /// </summary>
    public static Dictionary<uint, MemberStatistic> members { get { return _members;} }
    private static Dictionary<uint, MemberStatistic> _members = new Dictionary<uint, MemberStatistic>();

    public GameObject[] coastPoints { get; private set;}

    public FlagPoint[] flagPoints { get; private set; }

    /// <summary>
    /// Awake sets this to true so the guard in StartRound lets the first round begin. StartRound
    /// clears it and EndRound sets it again.
    /// </summary>
    public static bool endRound { get; private set; }

    public BombVisualSensor bombSensorPref;

    public Transform centr;

    /// <summary>
    /// Set only by Win. RoundTimer checks it every frame to end the round early, and
    /// CalculateIncome and EndRound read it to tell a decided round from a draw.
    /// </summary>
    private static bool win = false;
    private static Team winner;

    /// <summary>
    /// Round length in minutes. RoundTimer multiplies it by 60.
    /// </summary>
    public int roundTime = 5;
    
    /// <summary>
    /// On the player's team this count includes the player, so StartRound creates one bot fewer
    /// there.
    /// </summary>
    public int robotsCountPerTeam = 5;

    /// <summary>
    /// Для определения отображения кружочка в лобовине робота при первк дистанции до камеры
    /// </summary>
    public CamViewMode viewMode { get; private set; }

    #region ACHIEVES
    
    /// <summary>
    /// Для проверки достижения "Multi kill"
    /// </summary>
    private List<float> playerKillsTime = new List<float>();

    #endregion ACHIEVES

    public Action OnTutorialModeEnabled;
    public Action<Robot> OnPlayerCreated;
    public Action OnBotsCreated;

    #region AD

    [SerializeField]
    private int showIntersitialsPerRounds = 2;

    #endregion AD

    [SerializeField]
    private int showDescTime = 5;
    [SerializeField]
    private int showDescRounds = 5;

    /// <summary>
    /// Finds the player's entry by a linear scan comparing member Id with playerRobot.Id. Returns
    /// null if the player has no entry, and callers dereference the result directly.
    /// </summary>
    public MemberStatistic GetPlayerStatistic()
    {
        MemberStatistic m = null;

        foreach (var entry in members)
        {
            if(entry.Value.Member.Id == playerRobot.Id)
            {
                m = entry.Value;
                break;
            }
        }

        return m;
    }

    /// <summary>
    /// A round the player's team won gives 300, a lost round costs rewardForVideo, and a draw gives
    /// rewardForVideo. Each of the player's kills adds 20. Example: a win with 3 kills gives 300 +
    /// 60 = 360, and a loss with 1 kill gives -100 + 20 = -80.
    /// </summary>
    public int CalculateIncome()
    {
        int income = 0;

        if(win)
        {
            if(winner == playerRobot.ObjectTeam)
            {
                income += 300;
            }
            else
            {
                income -= rewardForVideo;
            }
        }
        else
        {
            income += rewardForVideo;
        }

        if(members.ContainsKey(playerRobot.Id))
        {
            income += members[playerRobot.Id].kills * 20;
        }

        return income;
    }

    public bool ShowIntersitial()
    {
        // With the default of 2, the interstitial plays after rounds 2, 4, 6 and so on.
        return round % showIntersitialsPerRounds == 0;
    }

    private void Awake()
    {
        // Only the first instance claims the singleton, but every instance still subscribes its
        // handlers below.
        if(Instance == null)
        {
            Instance = this;
        }

        playerTeam = Team.Team_blue;

        EventsContainer.OnEnableObject += CheckEnabledObject;
        EventsContainer.OnDisableObject += CheckRemovedObject;
        EventsContainer.OnAddObjectToRespawn += CheckAddedToRespawnObject;
        EventsContainer.OnKillObject += CheckKillObjectEvent;
        EventsContainer.OnSetFlagToFlagPoint += CheckSetFlagEvent;
        EventsContainer.OnSuicide += CheckSuicideEvent;
        EventsContainer.OnAcceleration += CheckAccelerationEvent;
        EventsContainer.OnPickUpFlag += CheckPickUpFlagEvent;
        EventsContainer.OnGetAchieve += CheckGetAchieveEvent;
        EventsContainer.OnUpdateAbilityState += CheckUpdateAbilityStateEvent;

        coastPoints = GameObject.FindGameObjectsWithTag("CoastPoint");
        flagPoints = FindObjectsOfType<FlagPoint>();

        screenHeight = Screen.height;
        screenWidth = Screen.width;

        // Starting with endRound true lets the first StartRound call pass its guard.
        endRound = true;
    }

    private void Start()
    {
        RewardController.LoadLastShowTime();

        SoundManager.Instance.PlayLoopSound(SoundManager.Instance.randomEnumTheme("Game"), Camera.main.GetComponent<AudioSource>(), 1);

        // The static isTutorial was set before this scene loaded. Tutorial mode skips the normal
        // round and notifies listeners instead.
        if(!isTutorial) StartRound();
        else
        {
            if(OnTutorialModeEnabled != null) OnTutorialModeEnabled();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the data held by the static EventsContainer before the static references below
        // are reset, so the next scene starts from fresh state.
        EventsContainer.CleanData();

        OnTutorialModeEnabled = null;

        Instance = null;
        playerRobot = null;
        members.Clear();

        win = false;
    }

    void OnApplicationQuit()
    {
        RewardController.SaveLastShowTime();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        RewardController.SaveLastShowTime();
    }

    public override void UpdateMe()
    {
        UpdatePlayerUI();

        // Keyboard shortcuts: S slows time to a tenth, and N restores normal speed.
        if(Input.GetKeyDown(KeyCode.S))
        {
            Time.timeScale = 0.1f;
        }

        if(Input.GetKeyDown(KeyCode.N))
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Метод вызывается при нажатии на кнопку обучения в интерфейсе главного меню. Загружает сцену игры и включает режим обучения.
    /// </summary>
    public void EnableTutorial(bool enable)
    {
        // isTutorial is static, so it survives the scene load that follows and is read in Start.
        isTutorial = enable;
        ScenesManager.LoadSceneAsync(ScenesManager.gameSceneIndex);
    }

    /// <summary>
    /// Метод вызывается из сцены главного меню
    /// </summary>
    public static void EnableTutorialMode(bool enable)
    {
        isTutorial = enable;
    }

    public void Pause()
    {
        // A time scale of zero also freezes the Time.deltaTime-driven coroutines (round timer,
        // description timer, delay timers), so the round clock stops while paused.
        Time.timeScale = 0.0f;

        UIGame.Instance.DisablePlayerUI();
        UIGame.Instance.pausePanel.SetActive(true);
    }

    public void ReturnToGame()
    {
        UIGame.Instance.pausePanel.SetActive(false);

        // The player UI comes back only if the player's robot object is active at that moment.
        if(playerRobot.gameObject.activeSelf)
        {
            UIGame.Instance.EnablePlayerUI();
        }

        Time.timeScale = 1;
    }

    /// <summary>
    /// RoundTimer sees win on its next frame and calls EndRound.
    /// </summary>
    public void Win(Team team)
    {
        winner = team;
        win = true;
    }

    public void SetViewMode(CamViewMode mode)
    {
        viewMode = mode;
    }

    public void EnableFriendlyFire()
    {
        friendlyFire = true;
    }

    public void DisableFriendlyFire()
    {
        friendlyFire = false;
    }

    public void EnableGameDesc()
    {
        UIGame.Instance.gameDescObj.SetActive(true);
        StartCoroutine(ShowDescTimer());
    }

    public void DisableGameDesc()
    {
        UIGame.Instance.gameDescObj.SetActive(false);
    }

    public void SelectTeam(Team team)
    {
        playerTeam = team;
    }

    public void CheckGetAchieveEvent()
    {
        SoundManager.Instance.PlaySoundAtPoint("GetAchieve", Camera.main.transform.position);
    }

    /// <summary>
    /// A teammate or the player taking an enemy flag plays "GetFlag". An enemy taking a flag of the
    /// player's team plays "FlagTakeAway". Every other pickup is silent.
    /// </summary>
    public void CheckPickUpFlagEvent(ObjectBase obj, Flag flag)
    {
        if(flag.ObjectTeam == playerRobot.ObjectTeam)
        {
            if(obj.ObjectTeam != playerRobot.ObjectTeam)
            {
                SoundManager.Instance.PlaySoundAtPoint("FlagTakeAway", Camera.main.transform.position);
            }
        }
        else
        {
            if(obj.ObjectTeam == playerRobot.ObjectTeam)
            {
                SoundManager.Instance.PlaySoundAtPoint("GetFlag", Camera.main.transform.position);
            }
        }
    }

    public void CheckSuicideEvent(ObjectBase obj)
    {
        var pos = obj.transform.position;

        if(obj == playerRobot)
        {
            // For the player's own robot the sound is placed at the camera, raised by 1.5 units.
            pos = Camera.main.transform.position + Vector3.up * 1.5f;
        }

        SoundManager.Instance.PlaySoundAtPoint("Suicide", pos);
    }

    public void CheckAccelerationEvent(ObjectBase obj)
    {
        var pos = obj.transform.position;

        if(obj == playerRobot)
        {
            pos = Camera.main.transform.position;
        }

        SoundManager.Instance.PlaySoundAtPoint("AbilityAcceleration", pos);
    }

    public void CheckUpdateAbilityStateEvent(ActiveAbility ability)
    {
        // Only state changes of the player's own ability reach the UI.
        if(ability.component.obj != playerRobot) return;
        
        switch (ability.state)
        {
            case ActiveAbility.State.Creating:
                UIGame.Instance.btn_mainAbility.interactable = false;
                UIGame.Instance.txt_abilityCd.enabled = false;
            break;
            case ActiveAbility.State.Enabled:
                UIGame.Instance.btn_mainAbility.interactable = false;
                UIGame.Instance.txt_abilityCd.enabled = false;
            break;
            case ActiveAbility.State.Cooldown:
                // The button stays non-interactable through the cooldown; only the countdown text
                // is shown again.
                UIGame.Instance.txt_abilityCd.enabled = true;
            break;
            case ActiveAbility.State.Ready:
                if(ability.component.obj != playerRobot) return;
                UIGame.Instance.btn_mainAbility.interactable = true;
                UIGame.Instance.txt_abilityCd.enabled = true;
            break;
            default:
            break;
        }
    }

    public void CheckKillObjectEvent(ObjectBase killer, ObjectBase victim)
    {
        var killPos = killer.transform.position;
        var vicPos = victim.transform.position;

        if(killer == playerRobot)
        {
            killPos = Camera.main.transform.position + Vector3.up * 1.5f;
        }

        if(victim == playerRobot)
        {
            vicPos = Camera.main.transform.position + Vector3.up * 1.5f;
        }

        // Kills and deaths are counted only for objects that have an entry in members.
        if(members.ContainsKey(killer.Id))
        {
            members[killer.Id].kills++;
        }

        if(members.ContainsKey(victim.Id))
        {
            members[victim.Id].deaths++;
        }

        // The HUD always shows the player's totals, whichever pair of objects was involved.
        var stat = GetPlayerStatistic();

        UIGame.Instance.txt_frags.text = stat.kills.ToString();
        UIGame.Instance.txt_deaths.text = stat.deaths.ToString();

        if(killer == playerRobot)
        {
            // add starts at 1 for this kill and rises by one for each earlier recorded kill less
            // than one real-time second ago. Example: earlier kills at 10.0 and 10.5, this one at
            // 10.8, gives add = 3, and CallMultiKill receives 3.
            int add = 1;
            foreach (var time in playerKillsTime)
            {
                float difference = Time.realtimeSinceStartup - time;
                if(difference <= 1) add++;
            }

            // Every kill is recorded, so a streak can start at any kill of the round.
            playerKillsTime.Add(Time.realtimeSinceStartup);

            if(add > 1)
            {
                EventsContainer.CallMultiKill(killer, add);
            }
        }
    }

    public void CheckSetFlagEvent(FlagPoint flagPoint, ObjectBase owner)
    {
        // A point that holds an enemy flag wins the round for the point's own team.
        if(flagPoint.flagEnemy != null) Win(flagPoint.ObjectTeam);

        if(owner != null)
        {
            if(owner == playerRobot)
            {
                // A flag delivered by the player is added to the saved total and saved at once.
                PlayerData.AddFlag();
                PlayerData.SavePlayerData();
            }
        }
    }

    public void CheckEnabledObject(ObjectBase obj)
    {
        // Runs when the player's robot becomes active again. It restores the camera, the view mode
        // and the player UI.
        if(obj == playerRobot)
        {
            SetViewMode(CamViewMode.Object);
            AttachCameraToObject(obj.gameObject);
            UIGame.Instance.DisableSpectatorUI();
            UIGame.Instance.EnablePlayerUI();
            UIGame.Instance.btn_mainAbility.interactable = true;
        }
    }
    
    public void AttachBombSensorToRobot(Robot robot)
    {
        var sensorObj = Instantiate(bombSensorPref.gameObject);
        var sensor = sensorObj.GetComponent<BombVisualSensor>();
        sensorObj.transform.SetParent(robot.transform);
        // The prefab's own position value is used as the local offset under the robot. The owner
        // is set so the sensor knows which robot carries it.
        sensorObj.transform.localPosition = sensor.position;
        sensor.owner = robot;
    }
    
    public void CheckAddedToRespawnObject(ObjectToRespawn toResp)
    {
        // Keeping the player's respawn entry lets UpdatePlayerUI show the time left.
        if(toResp.Obj == playerRobot)
        {
            playerToRespawn = toResp;
        }
    }

    public void UpdatePlayerUI()
    {
        if(playerRobot == null || UIGame.Instance == null) return;

        // The fill is the share of the cooldown already elapsed. Example: 3 s left of a 10 s
        // cooldown gives 1 - 0.3 = 0.7.
        var suicideFill = 1 - playerRobot.curSuicideCD / playerRobot.SuicideCD;
        var abilityFill = 1 - playerRobot.ability.mainAbility.curTimeCooldown / playerRobot.ability.mainAbility.timeCooldown;

        if(UIGame.Instance.img_ability.sprite != playerRobot.ability.mainAbility.icon)
        {
            UIGame.Instance.img_ability.overrideSprite = playerRobot.ability.mainAbility.icon;
            UIGame.Instance.img_abilityBack.overrideSprite = playerRobot.ability.mainAbility.icon;
        }

        // Lerp with factor deltaTime × 8 eases the bar toward the target each frame instead of
        // jumping there.
        UIGame.Instance.img_suicide.fillAmount = Mathf.Lerp(UIGame.Instance.img_suicide.fillAmount, suicideFill, Time.deltaTime * 8);

        if(playerRobot.ability.mainAbility.curTimeCooldown > 0f)
        {
            UIGame.Instance.img_ability.fillAmount = Mathf.Lerp(UIGame.Instance.img_ability.fillAmount, abilityFill, Time.deltaTime * 8);
        }
        else
        {
            UIGame.Instance.img_ability.fillAmount = 1;
        }

        if(playerRobot.ability.mainAbility.curTimeCooldown > 0f)
        {
            // The cast truncates, so 2.7 s shows as "2".
            UIGame.Instance.txt_abilityCd.text = ((int)playerRobot.ability.mainAbility.curTimeCooldown).ToString();
        }
        else
        {
            UIGame.Instance.txt_abilityCd.text = string.Empty;
        }

        if(playerRobot.curSuicideCD > 0f)
        {
            UIGame.Instance.txt_suicideCd.text = ((int)playerRobot.curSuicideCD).ToString();
        }
        else
        {
            UIGame.Instance.txt_suicideCd.text = string.Empty;
        }

        if(playerToRespawn != null)
        {
            UIGame.Instance.txt_respawnCd.text = "Respawn in:\n" + ((int)playerToRespawn.TimeLeft).ToString();
        }

        /// HpBars
        foreach (var elem in UIGame.Instance.hpBar)
        {
            // Only visible bars whose object is still registered in ObjectController are moved and
            // filled.
            if(elem.Value.gameObject.activeSelf)
            {
                if(!ObjectController.Objects.ContainsKey(elem.Key)) continue;

                var robot = (Robot)ObjectController.Objects[elem.Key];

                var hpBar = elem.Value;

                // The bar is placed at the screen position of a point 2.1 units above the robot.
                hpBar.rect.position = Camera.main.WorldToScreenPoint(ObjectController.Objects[elem.Key].transform.position + Vector3.up * 2.1f);
                // The float cast avoids integer division. Example: 30 of 120 hit points gives a
                // fill of 0.25.
                hpBar.img.fillAmount = (float)robot.shell.hitPointsLeft / robot.shell.hitPoints;
            }
        }
    }

    public void LoockAtCentr(Transform t)
    {
        t.LookAt(centr);

        // Keeps only the yaw from LookAt, so the object faces the centre while staying upright.
        t.eulerAngles = new Vector3(0, t.eulerAngles.y, 0);
    }

    public void StartRound()
    {
        // Calls made during a running round are ignored.
        if(!endRound) return;

        ObjectController.DestroyAll();

        UIGame.Instance.txt_frags.text = "0";
        UIGame.Instance.txt_deaths.text = "0";

        CreateFlags();

        // The player must exist before the bots, because CreateBot returns early while playerRobot
        // is null.
        CreatePlayer(playerTeam);

        round += 1;
        PlayerData.AddRounds(1);

        // Rounds was just incremented, so with showDescRounds of 5 the description appears in the
        // first four saved rounds.
        if(PlayerData.Rounds < showDescRounds)
        {
            EnableGameDesc();
        }

        endRound = false;
        win = false;

        // Creates robotsCountPerTeam - 1 allied bots, because the player fills the remaining slot.
        // With 5 per team that is 4 bots plus the player, against 5 enemy bots.
        for(int i = robotsCountPerTeam - 1, botNumber = 0; botNumber < i; botNumber++)
        {
            int randPrefabIndex = UnityEngine.Random.Range(0, RobotsList.list.Count);
            var prefab = RobotsList.list[randPrefabIndex];

            CreateBot(prefab, playerTeam);
        }

        Team enemyTeam;

        if(playerTeam == Team.Team_blue) enemyTeam = Team.Team_red;
        else enemyTeam = Team.Team_blue;


        for(int i = 0; i < robotsCountPerTeam; i++)
        {
            int randPrefabIndex = UnityEngine.Random.Range(0, RobotsList.list.Count);
            var prefab = RobotsList.list[randPrefabIndex];

            CreateBot(prefab, enemyTeam);
        }

        // Registers every member with the player's sensor, which AttachBombSensorToRobot attached
        // during CreatePlayer. The ContainsKey check skips Ids that are already registered.
        var bombSensor = playerRobot.GetComponentInChildren<BombVisualSensor>();

        foreach (var member in members)
        {
            if(!bombSensor.objectsToTestDistance.ContainsKey(member.Value.Member.Id))
            {
                bombSensor.objectsToTestDistance.Add(member.Value.Member.Id, member.Value.Member);
            }
        }

        if(OnBotsCreated != null) OnBotsCreated();

        StartCoroutine(RoundTimer());
    }

    public void EndRound()
    {
        UIGame.Instance.DisablePlayerUI();

        endRound = true;

        // In tutorial mode the round ends without freezing robots, scoring or saving.
        if(isTutorial) return;

        // robot freeze
        foreach (var member in members)
        {
            // The exact type check skips members whose runtime type is a subclass of Robot.
            if(member.Value.Member.GetType() == typeof(Robot))
            {
                var robot = (Robot)member.Value.Member;

                robot.Movement.DisableMove();
                robot.move.Stay();

                if(robot.control == ControlType.AI)
                {
                    AI ai = robot.GetComponent<AI>();
                    ai.DisableAI();
                }
            }
        }

        // round statistic
        var income = CalculateIncome();

        var playerMemberStat = GetPlayerStatistic();

        UIGame.Instance.txt_playerKills.text = "Kills: " + playerMemberStat.kills;
        UIGame.Instance.txt_playerDeaths.text = "Deaths: " + playerMemberStat.deaths;
        UIGame.Instance.txt_playerMoneyAdd.text = "Money: " + income;

        if(win)
        {
            if(winner == playerRobot.ObjectTeam)
            {
                UIGame.Instance.txt_roundResult.text = "WIN!";
                UIGame.Instance.txt_roundResult.color = Color.green;
                SoundManager.Instance.PlaySoundAtPoint("Win", Camera.main.transform.position);
                PlayerData.AddWins(1);
            }
            else
            {
                UIGame.Instance.txt_roundResult.text = "DEFEAT!";
                UIGame.Instance.txt_roundResult.color = Color.red;
                SoundManager.Instance.PlaySoundAtPoint("Defeat", Camera.main.transform.position);
            }
        }
        else
        {
            UIGame.Instance.txt_roundResult.text = "DRAW";
            UIGame.Instance.txt_roundResult.color = Color.blue;
            SoundManager.Instance.PlaySoundAtPoint("Draw", Camera.main.transform.position);
        }

        // The restart and shop buttons stay locked until RestartDelayTimer re-enables them about a
        // second later.
        UIGame.Instance.btn_restart.interactable = false;
        UIGame.Instance.btn_toShop.interactable = false;
        UIGame.Instance.statisticPanel.SetActive(true);

        if(ShowIntersitial())
        {
            StartCoroutine(ShowIntersitialDelayTimer());
        }

        StartCoroutine(RestartDelayTimer());

        PlayerData.AddMoney(income);
        PlayerData.AddKills(playerMemberStat.kills);
        PlayerData.SavePlayerData();
    }

    public void GoToShop()
    {
        // Menu.StartPanel is static, so the menu scene reads it after loading and opens the shop.
        Menu.StartPanel = Panels.Shop;
        ScenesManager.LoadSceneAsync(ScenesManager.menuSceneIndex);
    }

    public void RestartGameTEST()
    {
        ScenesManager.LoadSceneAsync(ScenesManager.gameSceneIndex);
    }

    public void ToMenuTEST()
    {
        // ReturnToGame restores the time scale to 1 and hides the pause panel before the scene
        // changes.
        ReturnToGame();
        UIGame.Instance.DisablePlayerUI();
        Menu.StartPanel = Panels.Menu;
        ScenesManager.LoadSceneAsync(ScenesManager.menuSceneIndex);
    }

    public void CheckRemovedObject(ObjectBase obj)
    {
        // When the player's robot is disabled, the HUD switches to spectator mode.
        if(obj == playerRobot)
        {
            UIGame.Instance.DisablePlayerUI();
            UIGame.Instance.EnableSpectatorUI();
        }
    }

    public void AttachUIToPlayer()
    {
        if(playerRobot == null && UIGame.Instance == null) return;

        // Each listener is cleared before it is added, so repeated CreatePlayer calls never stack
        // handlers. The lambdas read the static playerRobot when clicked, so they act on the
        // current robot.
        UIGame.Instance.btn_mainAbility.onClick.RemoveAllListeners();
        UIGame.Instance.btn_mainAbility.onClick.AddListener(() => playerRobot.ability.UseMainAbility());
        UIGame.Instance.btn_suicide.onClick.RemoveAllListeners();
        UIGame.Instance.btn_suicide.onClick.AddListener(() => playerRobot.Suicide());
        UIGame.Instance.btn_getFlag.onClick.RemoveAllListeners();
        UIGame.Instance.btn_getFlag.onClick.AddListener(() => playerRobot.MoveToFlag());
    }

    public void AttachCameraToObject(GameObject obj)
    {
        // The world position and rotation of the scene object "CamObjectModePoint" become the
        // camera's local offset under the new parent. If the object is missing, Find returns null
        // and the next access throws.
        var pos = GameObject.Find("CamObjectModePoint").transform;
        Camera.main.transform.SetParent(obj.transform);
        Camera.main.transform.localPosition = pos.position;
        Camera.main.transform.localRotation = pos.rotation;
    }

    public void CreateFlags()
    {
        foreach (var point in flagPoints)
        {
            // Each flag point gets a new flag of the point's team, with no owner. The flag and the
            // point are then both announced as created.
            var flagObj = Instantiate(flagPrefab.gameObject);
            var flag = flagObj.GetComponent<Flag>();
            flag.ObjectTeam = point.ObjectTeam;
            point.AddFlag(flag, null);
            EventsContainer.CallCreateObject(flag);
            EventsContainer.CallCreateObject(point);
        }
    }

    public void CreatePlayer(Team team)
    {
        // Destroys any previous player robot first, so only one player robot exists at a time.
        if(playerRobot != null)
        {
            ObjectController.DestroyObject(playerRobot);
        }

        var point = Spawner.GetRandomSpawnPointFromTeam(team);
        // Marks the spawn point as temporarily busy right after choosing it. Every bot spawned in
        // CreateBot does the same.
        Spawner.Instance.SetPointIsTemporalyBusy(point);

        Robot newPlayerRobot = (Robot)ObjectController.CreateObject(PlayerData.SelectedRobot, point.transform.position, point.transform.rotation);

        LoockAtCentr(newPlayerRobot.transform);

        newPlayerRobot.SetControlType(ControlType.Player);
        newPlayerRobot.SetObjectSide(ObjectSide.Friend);
        newPlayerRobot.ObjectTeam = team;
        newPlayerRobot.friendlyFire = friendlyFire;
        newPlayerRobot.ability.UpdateMainAbility();

        // The saved upgrade data is looked up by the robot's prefab ID.
        RobotData rData = PlayerData.robotData[newPlayerRobot.prefabID];
        
        newPlayerRobot.ability.mainAbility.UpdateParameterLvl(rData.abilityParamLvl);

        // modificator attaching
        var modController = newPlayerRobot.mc == null ? newPlayerRobot.gameObject.AddComponent<ModificatorController>() : newPlayerRobot.mc;
        var robotModifier = newPlayerRobot.rm == null ? newPlayerRobot.gameObject.AddComponent<RobotModification>() : newPlayerRobot.rm;

        robotModifier.Init();

        // Levels are applied by index only while a matching mod exists. Example: 4 saved levels
        // and 3 mods means the fourth level is ignored.
        for (int i = 0; i < rData.statsLvl.Length; i++)
        {
            if(robotModifier.mods.Count > i){
                robotModifier.mods[i].SetLevel(rData.statsLvl[i]);
            }
        }

        robotModifier.RegisterModification();

        // playerRobot must be assigned before the attach calls below, because the UI listeners
        // read it.
        playerRobot = newPlayerRobot;

        AttachCameraToObject(newPlayerRobot.gameObject);
        AttachBombSensorToRobot(newPlayerRobot);
        AttachUIToPlayer();

        UIGame.Instance.DisableSpectatorUI();
        UIGame.Instance.EnablePlayerUI();

        newPlayerRobot.OnFindFlag += OnPlayerFindFlag;

        if(MoveController.Instance != null) MoveController.Instance.Target = newPlayerRobot;

        EventsContainer.CallCreateObject(newPlayerRobot);

        if(!members.ContainsKey(newPlayerRobot.Id))
        {
            members.Add(newPlayerRobot.Id, new MemberStatistic(newPlayerRobot));
        }

        if(OnPlayerCreated != null) OnPlayerCreated(playerRobot);
        
        UIGame.Instance.AddNewHpBar(newPlayerRobot.Id);
    }
    private void OnPlayerFindFlag(Flag flag)
    {
        print("on player find flag");
        // The button stays visible until the flag gets an owner or is destroyed;
        // PlayerCanGetFlagCoroutune then hides it.
        UIGame.Instance.btn_getFlag.gameObject.SetActive(true);
        StartCoroutine(PlayerCanGetFlagCoroutune(flag));
    }

    public void CreateBot(Robot robotPref, Team team)
    {
        if(playerRobot == null) 
        {
            print("error create bot. need create player before");
            return;
        }

        var point = Spawner.GetRandomSpawnPointFromTeam(team);
        Spawner.Instance.SetPointIsTemporalyBusy(point);
        Robot newBotRobot = (Robot)ObjectController.CreateObject(robotPref, point.transform.position, point.transform.rotation);

        LoockAtCentr(newBotRobot.transform);

        newBotRobot.SetControlType(ControlType.AI);
        newBotRobot.ObjectTeam = team;

        // Adding the AI component is what drives the bot; EndRound later finds it to switch it
        // off.
        newBotRobot.gameObject.AddComponent<AI>();

        EventsContainer.CallCreateObject(newBotRobot);

        if(!members.ContainsKey(newBotRobot.Id))
        {
            members.Add(newBotRobot.Id, new MemberStatistic(newBotRobot));
        }

        UIGame.Instance.AddNewHpBar(newBotRobot.Id);
    }

    public void ActiveGetFlagButton()
    {
        UIGame.Instance.btn_getFlag.interactable = true;
    }

    public void DeactiveGetFlagButton()
    {
        UIGame.Instance.btn_getFlag.interactable = false;
    }
    
    public void EnableAbilityCreateBar(float time)
    {
        StartCoroutine(AbilityCreateTimer(time));
    }

    IEnumerator PlayerCanGetFlagCoroutune(Flag flag)
    {
        // Polls once per frame. A destroyed flag also ends the wait.
        while(flag != null && flag.owner == null)
        {
            yield return null;
        }

        UIGame.Instance.btn_getFlag.gameObject.SetActive(false);
        
        yield return null;
    }

    IEnumerator AbilityCreateTimer(float time)
    {
        float t = time;
        UIGame.Instance.abilityCreateBar.SetActive(true);
        UIGame.Instance.img_creatingAbility.fillAmount = 0f;

        // Stops early if the player's robot becomes inactive. Example: time 2 s after 0.5 s gives
        // a fill of 1 - 1.5/2 = 0.25. If time is 0 or less, the bar is shown and hidden in the
        // same frame.
        while(t > 0f && playerRobot.gameObject.activeSelf)
        {
            t -= Time.deltaTime;
            UIGame.Instance.img_creatingAbility.fillAmount = 1f - t / time;
            yield return null;
        }

        UIGame.Instance.abilityCreateBar.SetActive(false);
    }

    IEnumerator RoundTimer()
    {
        // Example: roundTime 5 gives 300 seconds, shown first as "5:00" and then as "4:59" a
        // second later.
        float time = roundTime * 60;

        float second = 0;

        while(time > 0 && !win)
        {
            // The label changes once per second of scaled time, and time drops by one at each
            // change. After "0:01" time reaches 0 and the loop exits on the next frame, so "0:00"
            // is never shown.
            if(second <= 0)
            {
                second = 1;
                string timeStr = string.Format("{0}:{1:00}", Mathf.Floor(time / 60), time % 60);

                UIGame.Instance.txt_roundTime.text = timeStr;

                time -= 1;
            }

            second -= Time.deltaTime;

            yield return null;
        }

        EndRound();

        yield return null;
    }

    IEnumerator ShowIntersitialDelayTimer()
    {
        var t = 1f;

        // Waits one second of scaled time before asking AdsManager to show the video.
        while (t > 0)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        AdsManager.Instance.ShowVideo();

        yield return null;
    }

    IEnumerator ShowDescTimer()
    {
        float t = showDescTime;

        while (t > 0)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        DisableGameDesc();
    }

    /// <summary>
    /// Waits one scaled second, then unlocks the buttons that EndRound locked.
    /// </summary>
    IEnumerator RestartDelayTimer()
    {
        var t = 1f;

        while (t > 0)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        UIGame.Instance.btn_restart.interactable = true;
        UIGame.Instance.btn_toShop.interactable = true;
        yield return null;
    }
}
