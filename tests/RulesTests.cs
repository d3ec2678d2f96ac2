/*
 * Calls game rules directly rather than through buttons: prices, PlayerData save and load, point
 * rows, bomb and shell damage, modificators, ids, respawn and income. Menu starts a fresh Play at
 * the menu so the singletons exist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    static Play Menu()
    {
        var play = new Play();
        play.ToMenu();
        return play;
    }

    [Fact]
    public void ShopPricesAndAffordability()
    {
        Menu();
        // Advanced stat level n costs 300·n, giving 900 for level 3. 1500 matches the shop's price
        // for the second robot upgrade.
        Assert.Equal(900, Shop.Instance.GetAdvancedStatPrice(3));
        Assert.Equal(1500, Shop.Instance.GetRobotStatPrice(2));
        PlayerData.SetMoney(300);
        // Exactly enough money counts as enough: 300 covers 300 but not 301.
        Assert.False(Shop.NotHaveMoney(300));
        Assert.True(Shop.NotHaveMoney(301));
    }

    [Fact]
    public void PlayerDataSurvivesSaveAndLoadAndMoneyStopsAtZero()
    {
        Menu();
        PlayerData.SetMoney(700);
        PlayerData.AddNewRobot(RobotsList.Robots[3]);
        PlayerData.SelectRobot(RobotsList.Robots[3]);
        PlayerData.robotData[3].statsLvl[2] = 1;
        PlayerData.robotData[3].abilityParamLvl[1] = 4;
        PlayerData.SetRespawnTimeAfterDestroyStat(2);
        PlayerData.AddNewAchievement(AchievsManager.Achievs[1]);
        PlayerData.wasTrained = true;
        PlayerData.SavePlayerData();
        // A save and load round trip must keep all of these fields, and removals must persist too.
        PlayerData.LoadPlayerData();
        Assert.Equal(700, PlayerData.Money);
        Assert.Equal(new[] { 1, 3 }, PlayerData.Robots.Keys.OrderBy(k => k).ToArray());
        Assert.Equal(3, PlayerData.SelectedRobot.prefabID);
        Assert.Equal(new[] { 0, 0, 1 }, PlayerData.robotData[3].statsLvl);
        Assert.Equal(new[] { 0, 4 }, PlayerData.robotData[3].abilityParamLvl);
        Assert.Equal(2, PlayerData.TimeAfterDestroy_stat.CurLvl);
        Assert.True(PlayerData.Achievements.ContainsKey(1));
        Assert.True(PlayerData.wasTrained);
        PlayerData.RemoveRobot(3);
        PlayerData.RemoveAchievement(1);
        PlayerData.SavePlayerData();
        PlayerData.LoadPlayerData();
        Assert.Equal(new[] { 1 }, PlayerData.Robots.Keys.ToArray());
        Assert.Empty(PlayerData.Achievements);
        // 700 − 1000 stops at 0.
        PlayerData.AddMoney(-1000);
        Assert.Equal(0, PlayerData.Money);
    }

    [Fact]
    public void PointsShowBaseThenBonusThenEmpty()
    {
        Menu();
        Image[] images = UIShop.Instance.img_hpPoints;
        Sprite point = new Sprite("p"), bonus = new Sprite("b"), empty = new Sprite("e");
        // With ten images, 0.375 gives 3.75, so 3 points, then the 2 bonus points, then 5 empty.
        // With 0.9 only one slot is left after 9 points, so just one of the 3 bonus points shows.
        UIShop.Instance.SetPointsLevel(0.375f, 2, images, point, bonus, empty);
        Assert.Equal("p p p b b e e e e e", string.Join(" ", images.Select(i => i.sprite.name)));
        UIShop.Instance.SetPointsLevel(0.9f, 3, images, point, bonus, empty);
        Assert.Equal("p p p p p p p p p b", string.Join(" ", images.Select(i => i.sprite.name)));
    }

    [Fact]
    public void BombHurtsAlliesOnlyWithFriendlyFire()
    {
        RoundTests.StartRound();
        RoundTests.StopBots();
        Robot player = GameController.playerRobot, ally = RoundTests.Bots(Team.Team_blue)[0];
        RoundTests.Place(player, 0, 0);
        RoundTests.Place(ally, 0, 5);
        ally.friendlyFire = true;
        // The ally 5 units away loses 50 of the 100 while its own friendlyFire is true. When it is
        // false, the second bomb changes nothing.
        new Bomb(10, player, ((SuicideBomb)player.weapon).ExplodePrefab).Shoot(100);
        Assert.Equal(ally.shell.hitPoints - 50, ally.shell.hitPointsLeft);
        ally.friendlyFire = false;
        new Bomb(10, player, ((SuicideBomb)player.weapon).ExplodePrefab).Shoot(100);
        Assert.Equal(ally.shell.hitPoints - 50, ally.shell.hitPointsLeft);
        ally.friendlyFire = true;
        player.weapon.DisableComponent();
        player.weapon.UseWeapon();
        Assert.True(ally.gameObject.activeSelf);
    }

    [Fact]
    public void ShellAbsorbsItsResistanceAndKillsAtZero()
    {
        RoundTests.StartRound();
        Robot player = GameController.playerRobot, enemy = RoundTests.Bots(Team.Team_red)[0];
        enemy.shell.base_resistance = 25;
        // A resistance of 25 absorbs a quarter of a hit: 10 of 40, so 30 is taken.
        Assert.Equal(10f, enemy.shell.CalculateAbsorbDamage(40));
        int hp = enemy.shell.hitPointsLeft;
        enemy.shell.GetDamage(40, player);
        Assert.Equal(hp - 30, enemy.shell.hitPointsLeft);
        ObjectBase killed = null;
        EventsContainer.OnKillObject += (killer, victim) => killed = victim;
        enemy.shell.GetDamage(1000, player);
        Assert.Same(enemy, killed);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void ModificatorValues()
    {
        var mod = new Modificator("Hp", 5f, 0.2f);
        // 5 + 0.2 × 100 = 25 for both overloads. A disabled mod adds 0, and after Reset it adds 0
        // even when enabled again.
        Assert.Equal(25, mod.CalculateValue(100));
        Assert.Equal(25f, mod.CalculateValue(100f), 3);
        mod.Enable(false);
        Assert.Equal(0, mod.CalculateValue(100));
        mod.Reset();
        mod.Enable(true);
        Assert.Equal(0, mod.CalculateValue(100));

        var lvl = new ModLeveling("Hp", 0f, 0f);
        lvl.miltiplyPerLvl = 1f / RobotModification.segments;
        // Level 0 adds nothing, level 3 adds 60 of 300, and asking for level 9 stops at 5.
        Assert.Equal(0, lvl.CalculateValue(300));
        lvl.SetLevel(3);
        Assert.Equal(60, lvl.CalculateValue(300));
        lvl.SetLevel(9);
        Assert.Equal(5, lvl.level);
    }

    [Fact]
    public void UpgradedHitPointsAndDamageFollowTheLevels()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop", "click btn_robotStat_2", "click btn_confirmYes", "click btn_back");
        play.ToRound();
        Assert.Equal(300, GameController.playerRobot.shell.hitPoints);
        Assert.Equal(320, GameController.playerRobot.weapon.damage);
    }

    [Fact]
    public void ObjectIdsReuseTheSmallestFreeOne()
    {
        RoundTests.StartRound();
        // Right after the start the ids run from 1 to Count. A destroyed bot's id becomes the
        // smallest free one and is handed out again.
        Assert.Equal((uint)(ObjectController.Objects.Count + 1), ObjectController.GetNewID());
        Robot bot = RoundTests.Bots(Team.Team_red)[0];
        uint id = bot.Id;
        ObjectController.DestroyObject(bot);
        Assert.Equal(id, ObjectController.GetNewID());
    }

    [Fact]
    public void SpawnerCountsDownThenBringsTheObjectBack()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        Robot bot = RoundTests.Bots(Team.Team_red)[0];
        ObjectToRespawn queued = null;
        EventsContainer.OnAddObjectToRespawn += r => queued = r;
        // The bot is queued for 2 s, counting down with game time, and it is back at a red spawn
        // point after 2.1 s.
        ObjectController.DisableObject(bot, true, 2f);
        Assert.Equal(2f, queued.TimeLeft);
        play.Do("wait 1");
        Assert.InRange(queued.TimeLeft, 0.9f, 1.1f);
        Assert.False(bot.gameObject.activeSelf);
        play.Do("wait 1.1");
        Assert.True(bot.gameObject.activeSelf);
        Assert.Contains(Spawner.Instance.spawnPointsRed, p => p.position == bot.transform.position);
    }

    [Fact]
    public void IncomeFollowsTheResultAndKills()
    {
        RoundTests.StartRound();
        RoundTests.StopBots();
        Robot player = GameController.playerRobot;
        GameController.members[player.Id].kills = 2;
        // The player is blue with 2 kills: no result gives 140, a red win −60 and a blue win 340.
        // A kill-free win paid 300 in RoundTests, so each kill adds 20.
        Assert.Equal(140, GameController.Instance.CalculateIncome());
        GameController.Instance.Win(Team.Team_red);
        Assert.Equal(-60, GameController.Instance.CalculateIncome());
        GameController.Instance.Win(Team.Team_blue);
        Assert.Equal(340, GameController.Instance.CalculateIncome());
    }
}
