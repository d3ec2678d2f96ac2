/*
 * Drives the menu scene through the console: loading, the shop's robot list, buying robots and
 * upgrades through confirm dialogs, ads, and saved progress. Each Play has its own PlayerPrefs
 * file, so money starts at 0, and Restart reuses that file, which is how persistence is checked.
 * Key M adds 5000 for purchases. When money is short, the confirm dialog asks "Out of money" and
 * yes plays a rewarded video instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingScreenLeadsToTheMenu()
    {
        var play = new Play();
        // The loading scene first shows an OnGUI button labelled LOAD GAME. "gui" presses it, and
        // a press-any-key prompt follows.
        Assert.Contains("gui LOAD GAME", play.Do("wait 1", "show"));
        var loading = play.Do("gui LOAD GAME", "wait 1", "show");
        Assert.Contains("gui PRS ANY KEY", loading);
        Assert.Contains("gui box 1152", loading);
        // Space leads to the Menu scene with its looping music, and no error line may be printed
        // along the way.
        var menu = play.Do("key Space", "wait 1", "show");
        Assert.Contains("scene Menu", menu);
        Assert.Contains("button btn_play", menu);
        Assert.Contains("text txt_money: 0", menu);
        Assert.Contains(menu, l => l.StartsWith("loop: Menu_"));
        Assert.DoesNotContain(play.Lines, l => l.StartsWith("error:"));
    }

    [Fact]
    public void MenuShowsSavedMoneyAfterARestart()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("click btn_reward");
        play.Restart();
        play.ToMenu();
        // The 100 from the one video was saved to the prefs file, so it survives the restart.
        Assert.Equal("text txt_money: 100", play.Show("text txt_money"));
        Assert.Contains("button btn_play", play.Do("show"));
    }

    [Fact]
    public void RewardedVideoAddsTheReward()
    {
        var play = new Play();
        play.ToMenu();
        Assert.Contains("ad: rewarded video", play.Do("click btn_reward"));
        // Money starts at 0, so after one video it equals the reward exactly.
        Assert.Equal(GameController.rewardForVideo, PlayerData.Money);
    }

    [Fact]
    public void ShopStepsThroughTheRobots()
    {
        var play = new Play();
        play.ToMenu();
        // Three robots are listed: the Standart, whose use button is off while it is selected; a
        // Runner priced at 1000; and the Bomber last, with no next button.
        var first = play.Do("click btn_shop", "show");
        Assert.Contains("text txt_robotName: Standart", first);
        Assert.Contains("button btn_use off", first);
        Assert.DoesNotContain("button btn_prev", first);
        var second = play.Do("click btn_next", "show");
        Assert.Contains("text txt_robotPrice: Price: 1000", second);
        Assert.Contains("button btn_buy", second);
        Assert.Contains("button btn_prev", second);
        var last = play.Do("click btn_next", "show");
        Assert.Contains("text txt_robotName: Bomber", last);
        Assert.DoesNotContain("button btn_next", last);
        Assert.Contains(play.Do("inspect img_needBuy"), l => l == "Image");
    }

    [Fact]
    public void BuyingARobotAsksTakesTheMoneyAndSaves()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("click btn_shop", "click btn_next", "click btn_buy");
        // With 0 money, buying asks "Out of money", and yes earns 100 from a video instead of the
        // robot.
        Assert.Contains("Out of money", play.Show("text txt_confirmQuestion"));
        Assert.Contains("ad: rewarded video", play.Do("click btn_confirmYes"));
        Assert.Equal(100, PlayerData.Money);

        play.Do("key M", "click btn_buy", "click btn_confirmNo");
        // No leaves the 5100 untouched. The next ask names Runner at 1000, and yes plays the
        // purchase sound and takes the 1000.
        Assert.Equal(5100, PlayerData.Money);
        var ask = play.Do("click btn_buy", "show");
        Assert.Contains(ask, l => l.Contains("Runner") && l.Contains("1000") && l.StartsWith("text txt_confirmQuestion"));
        Assert.Contains("sound: BuyRobot at 0 1 -10", play.Do("click btn_confirmYes"));
        Assert.Equal(4100, PlayerData.Money);
        play.Restart();
        play.ToMenu();
        // After the restart the bought robot's use button is enabled, so ownership was saved.
        Assert.Contains("button btn_use", play.Do("click btn_shop", "click btn_next", "show"));
    }

    [Fact]
    public void UsedRobotStaysSelectedAfterARestart()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop", "click btn_next", "click btn_buy", "click btn_confirmYes");
        Assert.Contains("sound: UseRobot at 0 1 -10", play.Do("click btn_use"));
        play.Restart();
        play.ToMenu();
        // prefabID 2 is the Runner. Its use button is off because it is still the selected robot.
        Assert.Equal(2, PlayerData.SelectedRobot.prefabID);
        Assert.Contains("button btn_use off", play.Do("click btn_shop", "click btn_next", "show"));
    }

    [Fact]
    public void RobotUpgradesChargeWhatTheyAskUpToTheMaximum()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop");
        foreach (int step in new[] { 1, 2, 3 })
        {
            // Each bought robot level raises the price by 500, whichever stat is clicked: 1000,
            // 1500 and 2000 for steps 1 to 3.
            int price = 500 + 500 * step;
            if (step == 2)
            {
                // Money for the first level's price but not for this one's opens the rewarded-video offer.
                PlayerData.AddMoney(1200 - PlayerData.Money);
                play.Do("click btn_robotStat_1");
                Assert.Contains("Out of money", play.Show("text txt_confirmQuestion"));
                play.Do("click btn_confirmNo", "key M");
            }
            int before = PlayerData.Money;
            play.Do("click btn_robotStat_" + (step - 1));
            // The price sits between markup tags in the question, hence the > and < around it.
            Assert.Contains(">" + price + "<", play.Show("text txt_confirmQuestion"));
            play.Do("click btn_confirmYes");
            Assert.Equal(before - price, PlayerData.Money);
            Assert.Equal("text txt_robotName: Standart M-" + step, play.Show("text txt_robotName"));
        }
        Assert.Equal(new[] { 1, 1, 1 }, PlayerData.robotData[1].statsLvl);
        Assert.DoesNotContain("button btn_robotStat_0", play.Do("show"));
    }

    [Fact]
    public void PlayerUpgradeLocksAtLevelFive()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "key M", "click btn_shop");
        // Two presses of M give 10000. Level n costs 300·n, so five levels cost 300·(1+2+3+4+5) =
        // 4500, after which the button is off with Lvl 5 printed just after it.
        for (int i = 0; i < 5; i++)
            play.Do("click btn_stat_1", "click btn_confirmYes");
        Assert.Equal(5, PlayerData.ExplodeRadius_stat.CurLvl);
        Assert.Equal(10000 - 300 * 15, PlayerData.Money);
        var shown = play.Do("show");
        Assert.Contains("button btn_stat_1 off", shown);
        Assert.Equal("text txt_level: Lvl 5", shown[shown.IndexOf("button btn_stat_1 off") + 1]);
        Assert.Equal(Color.cyan, UIShop.Instance.ui_robotAdvancedParams[0].btn_buy.targetGraphic.color);
    }

    [Fact]
    public void AbilityUpgradesStopAtFive()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "key M", "key M", "click btn_shop");
        // Six attempts with 15000: the sixth finds level 5 already reached and the button off, so
        // the levels stay at 0 and 5.
        for (int i = 0; i < 6; i++)
            play.Do("click btn_ability_1", "click btn_confirmYes");
        Assert.Equal(new[] { 0, 5 }, PlayerData.robotData[1].abilityParamLvl);
        Assert.Contains("button btn_ability_1 off", play.Do("show"));
    }

    [Fact]
    public void EverySecondImprovementShowsAnInterstitial()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop");
        // Improvements of three kinds are bought, and the ad comes on the second and fourth, so
        // one counter spans player stats, robot stats and abilities.
        var ads = new[] { "btn_stat_1", "btn_robotStat_0", "btn_ability_0", "btn_stat_2" }
            .Select(b => play.Do("click " + b, "click btn_confirmYes").Count(l => l == "ad: interstitial video"))
            .ToArray();
        Assert.Equal(new[] { 0, 1, 0, 1 }, ads);
    }

    [Fact]
    public void KeysMAndRChangeProgressInMemory()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("click btn_shop", "key M");
        // One press of M from 0 gives 5000, R brings it back to 0, and after the restart it still
        // reads 0.
        Assert.Equal(5000, PlayerData.Money);
        play.Do("key R");
        Assert.Equal(0, PlayerData.Money);
        play.Restart();
        play.ToMenu();
        Assert.Equal(0, PlayerData.Money);
    }

    [Fact]
    public void ResetClearsProgressForGood()
    {
        var play = new Play();
        play.ToMenu();
        // Buys, uses and upgrades the Runner, upgrades a player stat and saves an achievement, so
        // every field checked below has something to clear.
        play.Do("key M", "click btn_shop", "click btn_next", "click btn_buy", "click btn_confirmYes", "click btn_use",
            "click btn_robotStat_0", "click btn_confirmYes", "click btn_stat_1", "click btn_confirmYes", "click btn_back");
        PlayerData.AddNewAchievement(AchievsManager.Achievs[1]);
        PlayerData.SavePlayerData();
        play.Do("click btn_reset");
        play.Restart();
        play.ToMenu();
        Assert.Equal(0, PlayerData.Money);
        Assert.Equal(new[] { 1 }, PlayerData.Robots.Keys.ToArray());
        Assert.Equal(1, PlayerData.SelectedRobot.prefabID);
        Assert.Equal(0, PlayerData.robotData[2].GetRobotModLvl);
        Assert.Equal(0, PlayerData.ExplodeRadius_stat.CurLvl);
        Assert.Equal(0, PlayerData.imporvementsCount);
        Assert.Empty(PlayerData.Achievements);
    }

    [Fact]
    public void PanelsOpenAndGoBack()
    {
        var play = new Play();
        play.ToMenu();
        // The achievements panel replaces the menu buttons, back restores them, and the tutorial
        // panel offers btn_goTutorial.
        var achievements = play.Do("click btn_achievements", "show");
        Assert.Contains("text txt_achievements: Multi kill: not earned", achievements);
        Assert.DoesNotContain("button btn_play", achievements);
        Assert.Contains("button btn_play", play.Do("click btn_back", "show"));
        Assert.Contains("button btn_goTutorial", play.Do("click btn_tutorial", "show"));
        Assert.Contains("button btn_play", play.Do("click btn_back", "show"));
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("click btn_exit");
        // Exit only sets Engine.QuitRequested, and the test reads that flag.
        Assert.True(Engine.QuitRequested);
    }
}
