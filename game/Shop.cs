/*
 * Runs the robot shop screen. It tracks which robot from RobotsList is shown, renders its model
 * and UI state through UIShop, and sells robots, robot stat upgrades, player stats and ability
 * parameters. Purchases go through a shared confirm panel: an OpenConfirm method checks the choice
 * and the money, fills the question text and wires the yes/no buttons, and CloseConfirmPanel
 * clears those listeners again. Each Buy method charges through PlayerData, saves, and refreshes
 * the affected UI. When money is short, the panel offers a rewarded video instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Set by the first Shop to wake and cleared in OnDestroy; other code reaches the shop through
    /// it.
    /// </summary>
    public static Shop Instance;
    /// <summary>
    /// Static, so the robot being viewed is shared by every caller; only OpenShop and the
    /// next/previous navigation change it.
    /// </summary>
    public static Robot SelectedObject
    {
        get;
        private set;
    }
    /// <summary>
    /// The spawned preview instance; it is destroyed and replaced on each selection change and
    /// destroyed when the shop closes.
    /// </summary>
    public GameObject SelectedObjectModel
    {
        get;
        private set;
    }
    public bool isOpened
    {
        get;
        private set;
    }
    public Transform ModelSpawnPoint;
    public string upgradeRangeQuestion = "Do you really want to increase the range of explosion";
    public string upgradeTimeAfterDeathQuestion = "Do you really want to decrease death period after being killed";
    public string upgradeTimeAfterSuicideQuestion = "Do you really want to decrease death period after suicide";

    /// <summary>
    /// With the default of 2, an interstitial ad is due after every second purchased improvement.
    /// </summary>
    [SerializeField] int showIntersitialPerASquires = 2;
    [SerializeField] int advancedStat_price = 300;
    [SerializeField] int robotStat_price = 500;
    [SerializeField] int robotStat_Baseprice = 500;
    [SerializeField] float robotPosOffsetX = 5.73f;
    [SerializeField] float robotPosOffsetY = 0.7f;
    [SerializeField] float offsetFactor = 1.04f;
    [SerializeField] int advancedStat_priceFactor = 2;

    /// <summary>
    /// True when the improvement count is a multiple of showIntersitialPerASquires, e.g. counts 2,
    /// 4 and 6 with the default; the Buy methods call it right after incrementing the count.
    /// </summary>
    public bool ShowIntersitial()
    {
        return PlayerData.imporvementsCount % showIntersitialPerASquires == 0;
    }

    public static bool AlreadyPurchased(int id)
    {
        return PlayerData.Robots.ContainsKey(id);
    }

    /// <summary>
    /// Strict comparison, so a price exactly equal to the balance counts as affordable.
    /// </summary>
    public static bool NotHaveMoney(int price)
    {
        return price > PlayerData.Money;
    }

    /// <summary>
    /// Linear in the target level: with the default 300, buying level 3 costs 900.
    /// </summary>
    public int GetAdvancedStatPrice(int lvl)
    {
        return advancedStat_price * lvl;
    }
    /// <summary>
    /// A base charge plus a per-level charge: with the defaults, level 2 costs 500 + 500 * 2 =
    /// 1500.
    /// </summary>
    public int GetRobotStatPrice(int lvl)
    {
        return robotStat_Baseprice + robotStat_price * lvl;
    }

    /// <summary>
    /// True only when the selected robot is found at the last index; a selection missing from the
    /// list yields false.
    /// </summary>
    bool LastObjectIndex()
    {
        bool result = false;
        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)
            {
                int nIndex = i + 1;
                if (nIndex == RobotsList.list.Count)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// True only when the selected robot sits at index 0.
    /// </summary>
    bool FirstObjectIndex()
    {
        bool result = false;
        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject && i == 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the index after the selected robot, or 0 if it is not in the list. NextObject calls
    /// it only after LastObjectIndex returns false, so the result stays inside the list.
    /// </summary>
    int GetNextObjectIndex()
    {
        int result = 0;
        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)
            {
                result = i;
                result++;
                break;
            }

        }
        return result;
    }

    /// <summary>
    /// Returns the index before the selected robot, clamped at 0; also returns 0 when the robot is
    /// not found.
    /// </summary>
    int GetPrevObjectIndex()
    {
        int result = 0;
        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)
            {
                result = i;
                if (result > 0) result--;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Linear search by prefabID; returns the first match, or null when no robot has that id.
    /// </summary>
    public Robot GetObjectById(int id)
    {
        Robot result = null;
        foreach (Robot item in RobotsList.list)
        {
            if (item.prefabID == id)
            {
                result = item;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// A later Shop keeps the existing Instance, but every Shop subscribes CloseShop, so returning
    /// to the menu closes the shop.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        EventsContainer.OnReturnToMenu += CloseShop;
    }

    /// <summary>
    /// Unsubscribing here stops the static event from calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        EventsContainer.OnReturnToMenu -= CloseShop;
    }

    /// <summary>
    /// Releasing the M key adds 5000 money.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.M))
        {
            PlayerData.AddMoney(5000);
        }
    }

    /// <summary>
    /// Always starts on the robot with prefabID 1. If no robot has that id, SelectedObject is null
    /// and UpdateSelectedObject returns early.
    /// </summary>
    public void OpenShop()
    {
        isOpened = true;
        SelectedObject = GetObjectById(1);

        UpdateSelectedObject();
        UpdatePlayerParameters();
    }

    /// <summary>
    /// Only destroys the preview and hides the buy hint; the static selection stays until OpenShop
    /// resets it.
    /// </summary>
    public void CloseShop()
    {
        if (SelectedObjectModel != null)
        {
            GameObject.Destroy(SelectedObjectModel);
        }
        UIShop.Instance.img_needBuy.gameObject.SetActive(false);
        isOpened = false;
    }

    public void OpenConfirmBuyObject()
    {
        if (SelectedObject == null)
        {
            return;
        }

        // An unaffordable robot leads to the rewarded-video offer instead of the purchase
        // question.
        if (NotHaveMoney(SelectedObject.Price))
        {
            OpenConfirmShowByReward();
            return;
        }

        string coloredTitle =
            "<color=#fef65b>" + SelectedObject.Name + "</color>\n";
        string coloredNumber =
            "<color=#fef65b>" + SelectedObject.Price + "</color>";

        UIShop.Instance.txt_confirmQuestion.text =
            coloredTitle + 
            "Do you really want to asquire a new robot for " +
            coloredNumber + "?";

        // Listeners run in the order they are added, so the purchase happens before the panel
        // closes and clears them.
        UIShop.Instance.btn_confirmYes.onClick.AddListener(BuyObject);
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// id indexes the robot's statsLvl array. The price shown is the one BuyRobotStat charges: it
    /// is based on the robot's overall modification level plus one, not on the chosen stat's own
    /// level.
    /// </summary>
    public void OpenConfirmUpRobotStat(int id)
    {
        if (SelectedObject == null)
        {
            return;
        }

        if(!PlayerData.robotData.ContainsKey(SelectedObject.prefabID))
        {
            return;
        }

        RobotData data = PlayerData.robotData[SelectedObject.prefabID];

        if (data.statsLvl.Length <= id) return;

        if (NotHaveMoney(GetRobotStatPrice(data.GetRobotModLvl + 1)))
        {
            OpenConfirmShowByReward();
            return;
        }

        string txtQuestion = "upgrade";
        string coloredTitle =
            "<color=#fef65b>" + RobotData.GetRobotStatName(id) + "</color>\n";
        string coloredNumber =
            "<color=#fef65b>" + GetRobotStatPrice(data.GetRobotModLvl + 1) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text =
            coloredTitle  + txtQuestion +
            " for " + coloredNumber + "?";

        // The delegate captures id, so the yes button buys exactly the stat the question named.
        UIShop.Instance.btn_confirmYes.onClick.AddListener(delegate { BuyRobotStat(id); });
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// id is a PlayerData.Stats key, in the same 1 to 3 range that BuyPlayerStat accepts.
    /// </summary>
    public void OpenConfirmUpStat(int id)
    {
        if (!PlayerData.Stats.ContainsKey(id))
        {
            return;
        }

        StatBase stat = PlayerData.Stats[id];

        if (NotHaveMoney(GetAdvancedStatPrice(stat.CurLvl + 1)))
        {
            print("player money: " + PlayerData.Money
                + "; stat lvl: " + stat.CurLvl + "; stat id: "
                + id + "; cost: " + GetAdvancedStatPrice(stat.CurLvl + 1));
            OpenConfirmShowByReward();
            return;
        }

        // The question is picked by comparing the stat object with PlayerData's three stat
        // references. A stat that matches none leaves the text empty, so only " for <price>?"
        // follows the title.
        string txtQuestion = string.Empty;
        if (stat == PlayerData.ExplodeRadius_stat)
        { txtQuestion = upgradeRangeQuestion; }
        if (stat == PlayerData.TimeAfterSuicide_stat)
        { txtQuestion = upgradeTimeAfterSuicideQuestion; }
        if (stat == PlayerData.TimeAfterDestroy_stat)
        { txtQuestion = upgradeTimeAfterDeathQuestion; }

        string coloredTitle =
            "<color=#fef65b>" + stat.Name + "</color>\n";
        string coloredNumber =
            "<color=#fef65b>" + GetAdvancedStatPrice(stat.CurLvl + 1) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text =
            coloredTitle + txtQuestion  +
             " for " + coloredNumber + "?";

        UIShop.Instance.btn_confirmYes.onClick.AddListener(delegate { BuyPlayerStat(id); });
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// id indexes both the robot's abilityParamLvl array and the ability's txt_buyParameter texts,
    /// so the two must line up.
    /// </summary>
    public void OpenConfirmUpAbility(int id)
    {
        if (SelectedObject == null || !PlayerData.robotData.ContainsKey(SelectedObject.prefabID))
        {
            return;
        }

        RobotData data = PlayerData.robotData[SelectedObject.prefabID];

        ActiveAbility ability = SelectedObject.ability.mainAbilityPref;

        // The price uses the next parameter level; e.g. going from level 2 to 3 costs 900 with the
        // default price.
        if (NotHaveMoney(GetAdvancedStatPrice(data.abilityParamLvl[id] + 1)))
        {
            print("player money: " + PlayerData.Money
                + "; stat lvl: " + data.abilityParamLvl[id] + "; stat id: "
                + id + "; cost: " + GetAdvancedStatPrice(data.abilityParamLvl[id] + 1));
            OpenConfirmShowByReward();
            return;
        }

        string txtQuestion = ability.txt_buyParameter[id];
        string coloredTitle =
            "<color=#fef65b>" + ability.name + "</color>\n";
        string coloredNumber =
            "<color=#fef65b>" + GetAdvancedStatPrice(data.abilityParamLvl[id] + 1) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text =
            coloredTitle + txtQuestion +
             " for " + coloredNumber + "?";

        UIShop.Instance.btn_confirmYes.onClick.AddListener(delegate { BuyRobotAbilityParam(id); });
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// Shown in place of any purchase the player can't afford. Accepting runs Menu's rewarded
    /// video, and the amount shown comes from RewardController.
    /// </summary>
    public void OpenConfirmShowByReward()
    {
        string coloredTitle =
            "<color=#fef65b>" + "Out of money</color>\n";
        string coloredNumber = "<color=#fef65b>" +
            RewardController.GetReward(false) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text =
            coloredTitle + "You don't have enough money. " +
            "Do you want to earn " + coloredNumber + " by viewing a rewarded video?";

        UIShop.Instance.btn_confirmYes.onClick.AddListener(delegate { Menu.Instance.ShowRewarded(); });
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// Resets the shared panel for the next OpenConfirm call. Without removing all listeners, a
    /// later yes would also repeat the earlier purchase.
    /// </summary>
    public void CloseConfirmPanel()
    {
        UIShop.Instance.confirmPanel.SetActive(false);
        UIShop.Instance.btn_confirmNo.onClick.RemoveAllListeners();
        UIShop.Instance.btn_confirmYes.onClick.RemoveAllListeners();
        UIShop.Instance.txt_confirmQuestion.text = string.Empty;

        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// Checks ownership and money again at purchase time, then charges, records the robot, saves
    /// and redraws, in that order.
    /// </summary>
    public void BuyObject()
    {
        if (SelectedObject == null)
        {
            return;
        }

        //проверяет владеешь ли ты роботом
        if (AlreadyPurchased(SelectedObject.prefabID))
        {
            return;
        }

        //проверяет хватает ли денег
        if (NotHaveMoney(SelectedObject.Price))
        {
            return;
        }

        //отнимает деньги
        PlayerData.AddMoney(-SelectedObject.Price);
        //добавляет робота
        PlayerData.AddNewRobot(SelectedObject);
        //сохраняет данные
        PlayerData.SavePlayerData();

        UpdateSelectedObject();

        SoundManager.Instance.PlaySoundAtPoint("BuyRobot", Camera.main.transform.position);
    }

    /// <summary>
    /// id selects the stat: 1 is explosion radius, 2 is respawn time after destruction, 3 is
    /// respawn time after suicide. Any other id logs and returns before anything is saved.
    /// </summary>
    public void BuyPlayerStat(int id)
    {
        int lvl = 0;
        int price = 0;

        switch (id)
        {
            // Each case prices the next level, e.g. radius level 2 to 3 costs 900, and charges and
            // applies it only when affordable.
            case 1:
                lvl = PlayerData.ExplodeRadius_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(lvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetExplodeRadiusStat(lvl);
                }
                break;
            case 2:
                lvl = PlayerData.TimeAfterDestroy_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(lvl);
                if (!NotHaveMoney(price))
                {                     
                    PlayerData.AddMoney(-price);
                    PlayerData.SetRespawnTimeAfterDestroyStat(lvl);
                }
                break;
            case 3:
                lvl = PlayerData.TimeAfterSuicide_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(lvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetRespawnTimeAfterSuicideStat(lvl);
                }
                break;
            default:
                print("error buy stat: incurrect id: " + id);
                return;
        }

        // The count feeds ShowIntersitial, so it has to rise before the ad check below.
        PlayerData.imporvementsCount++;
        PlayerData.SavePlayerData();
        UpdatePlayerParameters();

        EventsContainer.CallAsquireImporvement();
        SoundManager.Instance.PlaySoundAtPoint("BuyResearch", Camera.main.transform.position);

        if(ShowIntersitial())
            AdsManager.Instance.ShowVideo();
    }

    public void BuyRobotStat(int id)
    {
        int lvl = 0;
        int price = 0;

        if(!PlayerData.robotData.ContainsKey(SelectedObject.prefabID))
        {
            print("error buy robot stat: invalid robot id - " + SelectedObject.prefabID);
            return;
        }

        RobotData data = PlayerData.robotData[SelectedObject.prefabID];

        if(data.statsLvl.Length <= id)
        {
            print("error buy robot stat: invalid stat id - " + id);
            return;
        }

        // All robot stats share one price ladder driven by GetRobotModLvl; e.g. modification level
        // 1 gives lvl 2 and a price of 1500.
        lvl = data.GetRobotModLvl + 1;
        price = GetRobotStatPrice(lvl);

        //проверка денег
        if (!NotHaveMoney(price))
        {
            PlayerData.AddMoney(-price);
            // The stored entry becomes whatever calculateStatValue returns for this stat at the
            // new level, rather than a simple increment.
            data.statsLvl[id] = data.calculateStatValue(id, lvl);
            PlayerData.imporvementsCount++;
            PlayerData.SavePlayerData();
        }

        // Redraws the bars, then UpdateSelectedObject redraws the whole view, including the
        // stat-up buttons whose state depends on the new modification level.
        UpdateRobotStats();
        UpdateSelectedObject();
        SoundManager.Instance.PlaySoundAtPoint("BuyResearch", Camera.main.transform.position);

        if (ShowIntersitial())
            AdsManager.Instance.ShowVideo();
    }

    /// <summary>
    /// Raises one ability parameter by a level, capped at Ability.parameterMaxLvl. At level 4 the
    /// step to 5 costs 1500 with the default price; at level 5 nothing is bought.
    /// </summary>
    public void BuyRobotAbilityParam(int id)
    {
        if (!PlayerData.robotData.ContainsKey(SelectedObject.prefabID))
        {
            Debug.Log("robot id not found in robot data: " + id);
            return;
        }
        RobotData data = PlayerData.robotData[SelectedObject.prefabID];

        if (data.abilityParamLvl.Length <= id)
        {
            Debug.Log("incorrect ability id: " + id);
            return;
        }

        int curLvl = data.abilityParamLvl[id];
        int price = GetAdvancedStatPrice(curLvl + 1);

        //проверка денег
        if (!NotHaveMoney(price) && curLvl < Ability.parameterMaxLvl)
        {
            PlayerData.AddMoney(-price);
            data.abilityParamLvl[id]++;
            PlayerData.imporvementsCount++;
            PlayerData.SavePlayerData();

            UpdateRobotAbilities();
            EventsContainer.CallAsquireImporvement();
            SoundManager.Instance.PlaySoundAtPoint("BuyResearch", Camera.main.transform.position);

            if (ShowIntersitial())
                AdsManager.Instance.ShowVideo();
        }
    }

    /// <summary>
    /// statsLvl is read by fixed index (0 hit points, 1 speed, 2 damage). These levels decide the
    /// bonus points, while the bar fill comes from the robot's component values.
    /// </summary>
    public void UpdateRobotStats()
    {
        if (SelectedObject == null) return;

        int hpLvl = 0;
        int spdLvl = 0;
        int dmgLvl = 0;

        Dictionary<int, RobotData> list = PlayerData.robotData;
        if (!list.ContainsKey(SelectedObject.prefabID))
        {
            return;
        }

        RobotData playerRobot = list[SelectedObject.prefabID];

        hpLvl = playerRobot.statsLvl[0];
        spdLvl = playerRobot.statsLvl[1];
        dmgLvl = playerRobot.statsLvl[2];

        int robotMod = playerRobot.GetRobotModLvl;

        print("robot modification lvl: " + robotMod + "; hp mod: " + hpLvl
            + ", speed mod: " + spdLvl + ", damage mod: " + dmgLvl);

        // Appends the modification suffix to the name that UpdateSelectedObject has just written,
        // e.g. "Name M-2"; at level 0 the plain name stays.
        if (robotMod > 0)
        {
            UIShop.Instance.txt_robotName.text =
            SelectedObject.Name + " M-" + robotMod;
        }

        // Each bar's fill fraction is the value over its component's maximum; for example, 400 hit
        // points fill half of the 800 scale.
        float hpPercent = SelectedObject.shell.hitPoints / ShellComponent.maxHitPoints;
        float spdPercent = SelectedObject.move.MoveSpeed / MoveComponent.maxMoveSpeed;
        float dmgPercent = SelectedObject.weapon.damage / WeaponComponent.maxDamage;

        // Each call receives the fill fraction, the bonus level, the bar's images and its full,
        // bonus and empty point sprites.
        UIShop.Instance.SetPointsLevel(
            hpPercent,
            hpLvl,
            UIShop.Instance.img_hpPoints,
            UIShop.Instance.sprite_hpPoint,
            UIShop.Instance.sprite_hpPointBONUS,
            UIShop.Instance.sprite_hpEmptyPoint);

        UIShop.Instance.SetPointsLevel(
            spdPercent,
            spdLvl,
            UIShop.Instance.img_speedPoints,
            UIShop.Instance.sprite_speedPoint,
            UIShop.Instance.sprite_speedPointBONUS,
            UIShop.Instance.sprite_speedEmptyPoint);

        UIShop.Instance.SetPointsLevel(
            dmgPercent,
            dmgLvl,
            UIShop.Instance.img_powerPoints,
            UIShop.Instance.sprite_powerPoint,
            UIShop.Instance.sprite_powerPointBONUS,
            UIShop.Instance.sprite_powerEmptyPoint);
    }

    /// <summary>
    /// Expects the selected robot to have a robotData entry. Each button's sprite is set before the
    /// length check, so the first button past the robot's parameter count still gets its art.
    /// </summary>
    public void UpdateRobotAbilities()
    {
        UIRobotAdvancedParameter[] buttons = UIShop.Instance.ui_robotAbilities;
        ActiveAbility ability = SelectedObject.ability.mainAbilityPref;
        RobotData playerRobot = PlayerData.robotData[SelectedObject.prefabID];

        for (int i = 0; i < buttons.Length; i++)
        {
            Button button = buttons[i].btn_buy;
            button.image.overrideSprite = ability.sprite_parameter[i];

            if (playerRobot.abilityParamLvl.Length <= i) break;

            // A maxed parameter locks its button and tints it cyan, the same rule
            // UpdatePlayerParameters uses.
            if (playerRobot.abilityParamLvl[i] == Ability.parameterMaxLvl)
            {
                button.interactable = false;
                button.targetGraphic.color = Color.cyan;
            }
            else
            {
                button.interactable = true;

                // An unaffordable parameter, or a robot the player doesn't own, leaves the button
                // clickable but tinted with the disabled color.
                if (NotHaveMoney(GetAdvancedStatPrice(playerRobot.abilityParamLvl[i] + 1)) 
                    || !PlayerData.Robots.ContainsKey(SelectedObject.prefabID))                
                {
                    button.targetGraphic.color = button.colors.disabledColor;
                }
                else
                {
                    button.targetGraphic.color = button.colors.normalColor;
                }
            }

            buttons[i].SetLevel(playerRobot.abilityParamLvl[i]);
        }
    }

    /// <summary>
    /// Moves one step forward unless already at the end; the click sound plays either way.
    /// </summary>
    public void NextObject()
    {
        if (SelectedObject == null)
        {
            return;
        }

        if (!LastObjectIndex())
        {
            int index = GetNextObjectIndex();
            Robot newObj = RobotsList.list[index];
            SelectedObject = newObj;
            UpdateSelectedObject();
        }
        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// Mirror of NextObject: moves one step back unless already at the first robot.
    /// </summary>
    public void PrevObject()
    {
        if (SelectedObject == null)
        {
            return;
        }

        if (!FirstObjectIndex())
        {
            int index = GetPrevObjectIndex();
            Robot newObj = RobotsList.list[index];
            SelectedObject = newObj;
            UpdateSelectedObject();
        }
        SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
    }

    /// <summary>
    /// Button i shows the stat with key i + 1, matching the ids BuyPlayerStat uses; a missing key
    /// leaves its button untouched.
    /// </summary>
    public void UpdatePlayerParameters()
    {
        UIRobotAdvancedParameter[] buttons = UIShop.Instance.ui_robotAdvancedParams;

        for (int i = 0; i < buttons.Length; i++)
        {
            int statId = i + 1;
            if (!PlayerData.Stats.ContainsKey(statId))
            {
                continue;
            }

            UIRobotAdvancedParameter ui_param = buttons[i];
            StatBase stat = PlayerData.Stats[statId];

            Button button = ui_param.btn_buy;

            if (stat.CurLvl == stat.MaxLvl)
            {
                button.interactable = false;
                button.targetGraphic.color = Color.cyan;
            }
            else if (NotHaveMoney(GetAdvancedStatPrice(stat.CurLvl + 1)))
            {
                button.targetGraphic.color = button.colors.disabledColor;
            }
            else
            {
                button.targetGraphic.color = button.colors.normalColor;
            }
            ui_param.SetLevel(stat.CurLvl);
        }
    }

    /// <summary>
    /// The chosen robot becomes the active one, so its use button is disabled, just as
    /// UpdateSelectedObject does for the active robot.
    /// </summary>
    public void UseRobot()
    {
        if (SelectedObject == null) return;

        PlayerData.SelectRobot(SelectedObject);
        PlayerData.SavePlayerData();
        UIShop.Instance.btn_use.interactable = false;
        SoundManager.Instance.PlaySoundAtPoint("UseRobot", Camera.main.transform.position);
    }

    public void UpdateSelectedObject()
    {
        if (SelectedObject == null) return;

        // Stat-up buttons start off and are turned on again only for an owned robot still below
        // its maximum modification level.
        UIShop.Instance.EnableRobotStatUpButtons(false);

        if (FirstObjectIndex())
        {
            UIShop.Instance.btn_prev.gameObject.SetActive(false);
        }
        else
        {
            UIShop.Instance.btn_prev.gameObject.SetActive(true);
        }

        if (LastObjectIndex())
        {
            UIShop.Instance.btn_next.gameObject.SetActive(false);
        }
        else
        {
            UIShop.Instance.btn_next.gameObject.SetActive(true);
        }

        if (AlreadyPurchased(SelectedObject.prefabID))
        {
            UIShop.Instance.btn_buy.gameObject.SetActive(false);
            UIShop.Instance.img_needBuy.gameObject.SetActive(false);

            if (SelectedObject == PlayerData.SelectedRobot)
            {
                UIShop.Instance.btn_use.interactable = false;
            }
            else
            {
                UIShop.Instance.btn_use.interactable = true;
            }

            UIShop.Instance.btn_use.gameObject.SetActive(true);

            RobotData data = PlayerData.robotData[SelectedObject.prefabID];
            if (data.GetRobotModLvl < data.modMaxLvl)
            {
                UIShop.Instance.EnableRobotStatUpButtons(true);
            }
        }
        else
        {
            // An unowned robot keeps a clickable buy button even when it is too expensive; only
            // the tint changes, so a press can still lead to the reward offer.
            Button buyButton = UIShop.Instance.btn_buy;
            buyButton.interactable = true;
            if (NotHaveMoney(SelectedObject.Price))
            {
                buyButton.targetGraphic.color = buyButton.colors.disabledColor;
            }
            else
            {
                buyButton.targetGraphic.color = buyButton.colors.normalColor;
            }

            UIShop.Instance.btn_use.gameObject.SetActive(false);
            UIShop.Instance.btn_buy.gameObject.SetActive(true);
            UIShop.Instance.img_needBuy.gameObject.SetActive(true);
        }

        // The name is written before UpdateRobotStats, which may append the modification suffix to
        // it.
        UIShop.Instance.txt_robotName.text = SelectedObject.Name;
        UIShop.Instance.txt_robotPrice.text = "Price: " + SelectedObject.Price;
        UIShop.Instance.txt_robotDesc.text = SelectedObject.Desc;
        //update stats status
        UpdateRobotStats();
        //update ability status
        UpdateRobotAbilities();

        SpawnSelectedModel(SelectedObject.Model);
    }

    /// <summary>
    /// Replaces the preview: the old model is destroyed, the selected robot spawns its own model at
    /// ModelSpawnPoint, and that instance is stored.
    /// </summary>
    public void SpawnSelectedModel(GameObject obj)
    {
        if (SelectedObjectModel != null)
        {
            GameObject.Destroy(SelectedObjectModel);
        }

        SelectedObject.SpawnModelObj(ModelSpawnPoint);
        SelectedObjectModel = SelectedObject.obj;

        // SetParent keeps the world transform by default, which changes localScale under a scaled
        // parent; restoring the saved value keeps the prefab's own scale relative to the spawn
        // point.
        Vector3 prefScl = SelectedObjectModel.transform.localScale;
        SelectedObjectModel.transform.SetParent(ModelSpawnPoint);
        SelectedObjectModel.transform.localScale = prefScl;
    }
}
