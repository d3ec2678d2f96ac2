/*
 * Each test drives the game through a Play harness that replays "key", "click", "wait" and "show"
 * commands and returns output lines. The tests cover the tutorial prompt, the tutorial task chain,
 * the multi-kill achievement, kill counting and Quest task order. RoundTests helpers start rounds,
 * stop bots and place robots. Assertions read static state such as Engine.SceneName,
 * GameController and PlayerData, and Restart followed by ToMenu checks what holds after a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void UntrainedPlayerIsAskedAndYesStartsTheTutorial()
    {
        var play = new Play();
        play.ToMenu();
        // The shop steps run before btn_play, and the tutorial question is still expected
        // afterwards.
        play.Do("key M", "click btn_shop", "click btn_next", "click btn_buy", "click btn_confirmYes", "click btn_use", "click btn_back");
        Assert.Contains("text txt_question: Do you want to learn how to play first?", play.Do("click btn_play", "show"));
        play.Do("click btn_yes", "wait 0.2");
        Assert.Equal("Game", Engine.SceneName);
        Assert.True(GameController.isTutorial);
        Assert.Equal(1, GameController.playerRobot.prefabID);
        Assert.Equal("text txt_task: Use your ability", play.Show("text txt_task"));
    }

    [Fact]
    public void TutorialTasksLeadBackToTheMenuTrained()
    {
        var play = new Play();
        play.ToMenu();
        play.Do("click btn_tutorial", "click btn_goTutorial", "key N");
        // Bots are stopped so that only the scripted placements below move the task chain forward.
        RoundTests.StopBots();
        Robot player = GameController.playerRobot;
        Assert.Equal("text txt_task: Use your ability", play.Show("text txt_task"));
        play.Do("click btn_mainAbility");
        Assert.Equal("text txt_task: Take the enemy flag", play.Show("text txt_task"));
        // Each task text changes only after its action: ability used, flag taken at (0, 38.5),
        // then flag brought to (0, -39).
        RoundTests.Place(player, 0, 38.5f);
        play.Do("wait 0.1", "click btn_getFlag");
        Assert.Equal("text txt_task: Bring the flag to your flag point", play.Show("text txt_task"));
        RoundTests.Place(player, 0, -39f);
        play.Do("wait 0.5");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.True(PlayerData.wasTrained);
        // After the restart, btn_play leads straight to Game with no question and no tutorial.
        play.Restart();
        play.ToMenu();
        play.Do("click btn_play", "wait 0.2");
        Assert.Equal("Game", Engine.SceneName);
        Assert.False(GameController.isTutorial);
    }

    [Fact]
    public void DoubleKillEarnsTheAchievementOnce()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        Robot player = GameController.playerRobot;
        RoundTests.Place(player, 0, 0);
        // The two enemies sit next to the player at (1, 0) and (0, 1), so one suicide gives a
        // double kill and exactly one achievement sound.
        RoundTests.Place(RoundTests.Bots(Team.Team_red)[0], 1, 0);
        RoundTests.Place(RoundTests.Bots(Team.Team_red)[1], 0, 1);
        Assert.Single(play.Do("click btn_suicide"), l => l.StartsWith("sound: GetAchieve"));
        Assert.True(PlayerData.Achievements.ContainsKey(1));
        // A later multi-kill of 3 must not play the achievement sound again.
        EventsContainer.CallMultiKill(player, 3);
        Assert.DoesNotContain(play.Do("wait 0.1"), l => l.StartsWith("sound: GetAchieve"));
        play.Restart();
        play.ToMenu();
        Assert.Contains("text txt_achievements: Multi kill: earned", play.Do("click btn_achievements", "show"));
    }

    [Fact]
    public void KillsWithinASecondCountAtAnyTimeOfTheRound()
    {
        var play = RoundTests.StartRound();
        RoundTests.StopBots();
        Robot player = GameController.playerRobot;
        var counts = new System.Collections.Generic.List<int>();
        EventsContainer.OnMultiKill += (killer, count) => counts.Add(count);
        var enemies = RoundTests.Bots(Team.Team_red);
        // Kills come at t=0, 5, 5.5 and 5.5. The 5-second gap gives no event, kill three gives
        // count 2 and kill four gives count 3, so counts is [2, 3].
        EventsContainer.CallKillObject(player, enemies[0]);
        play.Do("wait 5");
        EventsContainer.CallKillObject(player, enemies[1]);
        play.Do("wait 0.5");
        EventsContainer.CallKillObject(player, enemies[2]);
        EventsContainer.CallKillObject(player, enemies[3]);
        Assert.Equal(new[] { 2, 3 }, counts);
        Assert.Equal("text txt_frags: 4", play.Show("text txt_frags"));
    }

    [Fact]
    public void QuestCountsTasksInOrder()
    {
        var quest = new Quest("q");
        // Numbers follow add order: 1 to 4.
        Task[] tasks = { quest.AddNewTask("a"), quest.AddNewTask("b"), quest.AddNewTask("c"), quest.AddNewTask("d") };
        Assert.Equal(new[] { 1, 2, 3, 4 }, tasks.Select(t => t.number));
        Assert.Null(quest.GetLastCompleteTask());
        Assert.Same(tasks[0], quest.GetNextTask());

        // Task 0 is still reported as the last complete task, because task 1 is unfinished. The
        // next task is task 1.
        tasks[0].state = QuestBase.State.Complete;
        tasks[2].state = QuestBase.State.Complete;
        Assert.Same(tasks[0], quest.GetLastCompleteTask());
        Assert.Same(tasks[1], quest.GetNextTask());

        // Activating task 2 completes every earlier task, makes task 2 active and deactivates the
        // later ones.
        quest.SetTaskIsActive(tasks[2]);
        Assert.Equal(new[] { QuestBase.State.Complete, QuestBase.State.Complete, QuestBase.State.Active, QuestBase.State.Deactive },
            tasks.Select(t => t.state));
        Assert.Same(tasks[2], quest.GetActiveTask());
        Assert.Same(tasks[1], quest.GetLastCompleteTask());

        // A task that is not in this quest changes nothing, even though its number is 1.
        quest.SetTaskIsActive(new Task("x", 1));
        Assert.Same(tasks[2], quest.GetActiveTask());
    }
}
