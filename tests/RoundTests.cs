/*
 * Plays whole rounds through the console and checks the game state they leave behind. StartRound
 * enters a round from the menu with the tutorial declined, and StopBots turns off every bot's AI
 * so a test controls the board. Place teleports a robot and points its NavMeshAgent at the new
 * spot, and Bots lists the robots of one team other than the player. The tests cover setup,
 * steering, flags, bombs, respawn, the round clock, ads, pause and the day cycle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    internal static Play StartRound()
    {
        var play = new Play();
        play.ToMenu();
        play.ToRound();
        return play;
    }

    internal static Robot Player
    {
        get { return GameController.playerRobot; }
    }

    internal static List<Robot> Bots(Team team)
    {
        // members maps ids to statistics whose Member is the object, and only Robot instances are
        // kept.
        return GameController.members.Values.Select(m => m.Member).OfType<Robot>()
            .Where(r => r != Player && r.ObjectTeam == team).ToList();
    }

    internal static void StopBots()
    {
        foreach (Robot bot in Bots(Team.Team_blue).Concat(Bots(Team.Team_red)))
            bot.GetComponent<AI>().DisableAI();
    }

    internal static void Place(Robot robot, float x, float z)
    {
        robot.transform.position = new Vector3(x, 0, z);
        UnityEngine.AI.NavMeshAgent agent = robot.GetComponent<UnityEngine.AI.NavMeshAgent>();
        if (agent != null)
            agent.SetDestination(robot.transform.position);
    }

    [Fact]
    public void RoundStartsWithFlagsPlayerAndBots()
    {
        var play = StartRound();
        var shown = play.Do("show");
        Assert.Contains("text txt_roundTime: 5:00", shown);
        Assert.Contains("text txt_frags: 0", shown);
        Assert.Contains("text txt_deaths: 0", shown);
        Assert.Contains(shown, l => l.StartsWith("text txt_gameDesc"));
        Assert.Contains(play.Lines, l => l == "loop: Game_1");

        var objects = play.Do("objects");
        // The red flag stands at z 40 and the blue one at -40; the flag tests below rely on these
        // positions.
        Assert.Contains("Flag(Clone) at 0 0 -40", objects);
        Assert.Contains("Flag(Clone) at 0 0 40", objects);
        Assert.Contains(Spawner.Instance.spawnPointsBlue, p => p.position == Player.transform.position);
        Assert.Equal(Player.transform, Camera.main.transform.root);
        Assert.NotNull(Player.GetComponentInChildren<BombVisualSensor>());
        // Five a side: the player and four blue bots against five red bots.
        Assert.Equal(4, Bots(Team.Team_blue).Count);
        Assert.Equal(5, Bots(Team.Team_red).Count);
        foreach (MemberStatistic m in GameController.members.Values)
        {
            Assert.NotNull(m.Member.GetComponent<MinimapTarget>());
            Assert.True(UIGame.Instance.hpBar.ContainsKey(m.Member.Id));
        }
    }

    [Fact]
    public void StickDrivesThePlayerWithItsSavedUpgrades()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop", "click btn_robotStat_1", "click btn_confirmYes", "click btn_back");
        play.ToRound();
        Assert.Contains("  MoveSpeed: 5.33", play.Do("inspect Robot1(Clone)"));
        Vector3 start = Player.transform.position;
        Vector3 heading = Player.transform.forward;
        // One second of forward stick at 5.33 covers about 5.3 units, and the sideways half second
        // turns the robot. Unit vectors θ apart are 2·sin(θ/2) apart, so 40° to 50° gives 0.68 to
        // 0.85.
        play.Do("stick 0 1", "wait 1", "stick 1 0", "wait 0.5", "stick 0 0");
        Assert.InRange(Vector3.Distance(start, Player.transform.position), 5f, 5.7f);
        // Turned 40 to 50 degrees.
        Assert.InRange(Vector3.Distance(heading, Player.transform.forward), 0.68f, 0.85f);
    }

    [Fact]
    public void BotsTakeTheFlagHomeAndBlowUpNearEnemies()
    {
        var play = StartRound();
        var lines = play.Do("wait 60", "show");
        // A minute with the bots left alone is enough for a blast, a flag sound and a round result
        // either way.
        Assert.Contains(lines, l => l.StartsWith("sound: Suicide"));
        Assert.Contains(lines, l => l.StartsWith("sound: GetFlag") || l.StartsWith("sound: FlagTakeAway"));
        Assert.Contains(lines, l => l == "text txt_roundResult: WIN!" || l == "text txt_roundResult: DEFEAT!");
    }

    [Fact]
    public void PlayerTakesTheEnemyFlagHomeAndWins()
    {
        var play = StartRound();
        StopBots();
        // At z 38.5 the player is 1.5 units from the red flag, close enough for the take button
        // after one update.
        Place(Player, 0, 38.5f);
        Assert.Contains("button btn_getFlag", play.Do("wait 0.1", "show"));
        Assert.Contains(play.Do("click btn_getFlag"), l => l.StartsWith("sound: GetFlag"));
        Assert.Equal(Team.Team_red, Player.gettedFlag.ObjectTeam);
        // Carrying the flag cuts the speed from 5 to 4. Reaching z -39, near the blue flag, wins
        // the round, which pays 300 with no kills.
        Assert.Equal(4f, Player.move.MoveSpeed, 3);
        Place(Player, 0, -39f);
        var shown = play.Do("wait 0.2", "show");
        Assert.Contains("text txt_roundResult: WIN!", shown);
        Assert.Contains("text txt_playerMoneyAdd: Money: 300", shown);
    }

    [Fact]
    public void CarrierDropsTheFlagWhereItDies()
    {
        var play = StartRound();
        StopBots();
        Place(Player, 0, 38.5f);
        play.Do("wait 0.1", "click btn_getFlag");
        Flag flag = Player.gettedFlag;
        Robot bomber = Bots(Team.Team_red)[0], ally = Bots(Team.Team_blue)[0];
        // The player and the ally are both 6 units from the bomber, so they must take equal
        // damage.
        Place(bomber, 0, 20);
        Place(Player, 6, 20);
        Place(ally, -6, 20);
        bomber.Suicide();
        Assert.Equal(ally.shell.hitPoints - ally.shell.hitPointsLeft, Player.shell.hitPoints - Player.shell.hitPointsLeft);
        Place(Player, 5, 20);
        // Killed at x 5, the player drops the flag unparented at the death spot, raised to y 2.
        Player.shell.GetDamage(1000, bomber);
        Assert.Null(flag.owner);
        Assert.Equal(flag.transform, flag.transform.root);
        Assert.Equal(new Vector3(5, 2, 20), flag.transform.position);
        Assert.Equal("text txt_deaths: 1", play.Show("text txt_deaths"));
    }

    [Fact]
    public void BombKillsInTheInnerZoneHurtsLessFartherAndSparesAllies()
    {
        var play = StartRound();
        StopBots();
        Place(Player, 0, 0);
        Robot near = Bots(Team.Team_red)[0], far = Bots(Team.Team_red)[1], ally = Bots(Team.Team_blue)[0];
        Place(near, 2, 0);
        Place(far, 0, 7);
        Place(ally, -2, 0);
        var sensor = play.Do("wait 0.3");
        BombVisualSensor bombSensor = Player.GetComponentInChildren<BombVisualSensor>();
        Assert.True(bombSensor.projector_redZone.enabled);
        Assert.Contains(sensor, l => l.StartsWith("sound: TargetNear"));

        int farHp = far.shell.hitPointsLeft;
        far.gameObject.AddComponent<SphereCollider>();
        // The blast kills the bot at 2 units, takes 90 from the one at 7, spares the ally at 2
        // units, and counts one frag.
        play.Do("click btn_suicide");
        Assert.False(near.gameObject.activeSelf);
        Assert.Equal(farHp - 90, far.shell.hitPointsLeft);
        Assert.True(ally.gameObject.activeSelf);
        Assert.Equal(ally.shell.hitPoints, ally.shell.hitPointsLeft);
        Assert.Equal("text txt_frags: 1", play.Show("text txt_frags"));
    }

    [Fact]
    public void RedZoneShowsOnlyForEnemiesInTheInnerZone()
    {
        var play = StartRound();
        StopBots();
        Place(Player, 0, 0);
        // An enemy at 7 units lights only the yellow zone, and disabling the sensor hides that
        // too.
        Place(Bots(Team.Team_red)[0], 0, 7);
        play.Do("wait 0.3");
        BombVisualSensor sensor = Player.GetComponentInChildren<BombVisualSensor>();
        Assert.True(sensor.projector_yellowZone.enabled);
        Assert.False(sensor.projector_redZone.enabled);
        sensor.enabled = false;
        play.Do("wait 0.3");
        Assert.False(sensor.projector_yellowZone.enabled);
    }

    [Fact]
    public void ANewRoundInTheSameSceneRunsItsTime()
    {
        var play = StartRound();
        StopBots();
        GameController.Instance.Win(Team.Team_blue);
        play.Do("wait 0.1");
        // A second round in the same scene must clear endRound and reattach the camera, and the
        // main camera must survive DestroyAll.
        GameController.Instance.StartRound();
        play.Do("wait 0.1");
        Assert.False(GameController.endRound);
        Assert.Equal(Player.transform, Camera.main.transform.root);
        ObjectController.DestroyAll();
        play.Do("wait 0.1");
        Assert.NotNull(Camera.main);
    }

    [Fact]
    public void DeadPlayerWaitsAndComesBackWithFullHp()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("key M", "click btn_shop", "click btn_stat_3", "click btn_confirmYes", "click btn_back");
        play.ToRound();
        StopBots();
        Player.shell.GetDamage(50, null);
        // The expected respawn text holds a literal backslash and n, since "\\n" in C# is two
        // characters.
        var lines = play.Do("click btn_suicide", "show");
        Assert.Contains("text txt_respawnCd: Respawn in:\\n4", lines);
        Assert.DoesNotContain("button btn_suicide", lines);
        Assert.Contains(play.Do("objects"), l => l.StartsWith("Explosion(Clone)"));
        // After 4.6 s the player is back at a blue spawn point with full HP, and 5 s later the
        // explosion object is gone.
        play.Do("wait 4.6");
        Assert.True(Player.gameObject.activeSelf);
        Assert.Contains(Spawner.Instance.spawnPointsBlue, p => p.position == Player.transform.position);
        Assert.Equal(Player.shell.hitPoints, Player.shell.hitPointsLeft);
        Assert.Contains("button btn_suicide", play.Do("show"));
        Assert.DoesNotContain(play.Do("wait 5", "objects"), l => l.StartsWith("Explosion(Clone)"));
    }

    [Fact]
    public void RoundEndsByTheClockInADraw()
    {
        var play = StartRound();
        StopBots();
        // The round lasts 5:00. After 299 s, up to thirty 0.1 s steps wait for the statistic
        // panel, so at most 302 s pass.
        play.Do("wait 299");
        for (int i = 0; i < 30 && !UIGame.Instance.statisticPanel.activeSelf; i++)
            play.Do("wait 0.1");
        var shown = play.Do("show");
        Assert.Contains("text txt_roundResult: DRAW", shown);
        // A draw pays 100, all the money a fresh Play has. Restart starts disabled, and the shop
        // button shows a second later.
        Assert.Contains("text txt_playerMoneyAdd: Money: 100", shown);
        Assert.Contains("button btn_restart off", shown);
        Assert.False(Bots(Team.Team_red)[0].Movement.canMove);
        Assert.Equal(100, PlayerData.Money);
        Assert.Contains("button btn_toShop", play.Do("wait 1", "show"));
        Assert.Contains("text txt_robotName: Standart", play.Do("click btn_toShop", "wait 0.5", "show"));
    }

    [Fact]
    public void EverySecondRoundShowsAnInterstitial()
    {
        var play = StartRound();
        StopBots();
        // Play.Restart resets GameController.round, so only the second round shows the ad.
        // StopBots runs again for the new round's bots.
        Assert.DoesNotContain("ad: interstitial video", play.Do("wait 302"));
        play.Do("click btn_restart", "wait 0.5");
        StopBots();
        Assert.Contains("ad: interstitial video", play.Do("wait 302"));
    }

    [Fact]
    public void PauseStopsTheRoundUntilResumed()
    {
        var play = StartRound();
        var paused = play.Do("click btn_pause", "wait 2", "show");
        // Pause sets the time scale to 0, so the clock stays at 5:00. Key S sets 0.1 and key N
        // restores normal speed.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button btn_resume", paused);
        Assert.Contains("text txt_roundTime: 5:00", paused);
        play.Do("click btn_resume", "key S");
        Assert.Equal(0.1f, Time.timeScale);
        play.Do("key N", "click btn_pause", "click btn_menu", "wait 0.5");
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void DayPassesAndCullingIsSet()
    {
        var play = StartRound();
        Light sun = Object.FindObjectsOfType<Light>().First(l => l.type == LightType.Directional);
        Quaternion before = sun.transform.rotation;
        Color fog = RenderSettings.fogColor;
        play.Do("wait 11");
        Assert.NotEqual(before, sun.transform.rotation);
        Assert.NotEqual(fog, RenderSettings.fogColor);
        Light lamp = Object.FindObjectsOfType<Light>().First(l => l.type == LightType.Point);
        // Refreshed 10 s after noon (24 game minutes later), when the sun is at 0.967.
        Assert.Equal(3.067f, lamp.intensity, 3);
        // The main camera culls layer 10 beyond 25 units and layer 11 beyond 200.
        Assert.Equal(25f, Camera.main.layerCullDistances[10]);
        Assert.Equal(200f, Camera.main.layerCullDistances[11]);
    }
}
