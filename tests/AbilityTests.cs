/*
 * Exercises the main ability through the console-driven Play. Clicking btn_mainAbility takes it
 * from Creating to Enabled, which lifts MoveSpeed from the base 5 to 8.5, then on to Cooldown and
 * back to Ready. Most tests freeze the bots with RoundTests.StopBots so only the player's ability
 * acts, and "wait" commands advance time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests
{
    static Robot Player
    {
        get { return GameController.playerRobot; }
    }

    [Fact]
    public void PlayerAbilityCreatesRunsAndCoolsDown()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        var creating = play.Do("click btn_mainAbility", "wait 0.5", "show");
        Assert.Contains("button btn_mainAbility off", creating);
        // Half a second after the click the creation fill line starts with 0.5. After another 0.6
        // s the ability is on, with its sound playing and speed at 8.5.
        Assert.Contains(creating, l => l.StartsWith("fill img_creatingAbility 0.5"));
        Assert.Contains(play.Do("wait 0.6"), l => l.StartsWith("sound: AbilityAcceleration"));
        Assert.Equal(8.5f, Player.move.MoveSpeed, 3);
        var cooling = play.Do("wait 4", "show");
        // About 4 s into the boost the speed is back to base and the cooldown counter reads 9. Ten
        // seconds more bring back the plain, enabled button line.
        Assert.Equal(5f, Player.move.MoveSpeed, 3);
        Assert.Contains("text txt_abilityCd: 9", cooling);
        Assert.Contains(cooling, l => l.StartsWith("fill img_ability "));
        Assert.Contains("button btn_mainAbility", play.Do("wait 10", "show"));
    }

    [Fact]
    public void BotsUseTheirAbilityToo()
    {
        var play = RoundTests.StartRound();
        // 900 steps of 0.03 s make the 27 s named in the failure message.
        for (int frame = 0; frame < 900; frame++)
        {
            play.Do("wait 0.03");
            Robot bot = GameController.members.Values.Select(m => m.Member).OfType<Robot>()
                .FirstOrDefault(r => r != Player && r.ability.mainAbility.state == ActiveAbility.State.Enabled);
            if (bot == null)
                continue;
            Assert.True(bot.move.MoveSpeed > bot.move.base_moveSpeed);
            // The boosted speed must also reach the AI's NavMeshAgent.
            Assert.Equal(bot.move.MoveSpeed, bot.GetComponent<AI>().agent.speed, 3);
            return;
        }
        Assert.Fail("no bot used its ability in 27 s");
    }

    [Fact]
    public void BoughtLevelsMakeTheAbilityStronger()
    {
        var play = new Play();
        play.ToMenu();
        // Key M adds money, and each btn_ability_0 click confirmed with yes buys one level. Two
        // levels lift the boosted speed from 8.5 to 9.5.
        play.Do("key M", "click btn_shop", "click btn_ability_0", "click btn_confirmYes",
            "click btn_ability_0", "click btn_confirmYes", "click btn_back");
        play.ToRound();
        play.Do("click btn_mainAbility", "wait 1.1");
        Assert.Equal(9.5f, Player.move.MoveSpeed, 3);
    }

    [Fact]
    public void RobotThatDiesWhileTheAbilityRunsComesBackWithItReady()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        // Dying 1.5 s into the boost and waiting out the respawn must not leave the robot in
        // Cooldown or still boosted.
        play.Do("click btn_mainAbility", "wait 1.5", "click btn_suicide", "wait 5.5");
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(ActiveAbility.State.Ready, Player.ability.mainAbility.state);
        Assert.Equal(5f, Player.move.MoveSpeed, 3);
        Assert.Contains("button btn_mainAbility", play.Do("show"));
    }

    [Fact]
    public void AbilityGoesThroughItsStatesOnceAUse()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        var states = new List<ActiveAbility.State>();
        EventsContainer.OnUpdateAbilityState += a => { if (a == Player.ability.mainAbility) states.Add(a.state); };
        play.Do("click btn_mainAbility");
        // Extra uses while the ability is still creating must not restart the cycle, so each state
        // is expected exactly once.
        Player.ability.mainAbility.UseAbility(Player.ability);
        Player.ability.UseMainAbility();
        play.Do("wait 16");
        Assert.Equal(new[] { ActiveAbility.State.Creating, ActiveAbility.State.Enabled, ActiveAbility.State.Cooldown, ActiveAbility.State.Ready }, states);
        Assert.True(Player.ability.canUseAbility);
    }

    [Fact]
    public void AbilityModsGoOnAndOffWithTheController()
    {
        RoundTests.StartRound();
        ActiveAbility ability = Player.ability.mainAbility;
        // Enabling and disabling directly, outside the button flow, must add each mod to the
        // MoveSpeed controller and then remove it again.
        ability.EnableAbility();
        Dictionary<int, Modificator> speedMods = Player.mc.MDictionary["MoveSpeed"].Modificators;
        Assert.All(ability.mods, m => Assert.Contains(m, speedMods.Values));
        Assert.All(ability.mods, m => Assert.True(m.isEnabled));
        ability.DisableAbility();
        Assert.All(ability.mods, m => Assert.DoesNotContain(m, speedMods.Values));
        Assert.All(ability.mods, m => Assert.False(m.isEnabled));
        Assert.Equal(Player.move.base_moveSpeed, Player.move.MoveSpeed);
    }
}
