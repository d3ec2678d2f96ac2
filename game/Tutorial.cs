/*
 * Runs the in-game tutorial as a three-task quest. When GameController raises
 * OnTutorialModeEnabled, StartTutorial builds the quest, activates the first task, starts the
 * round, shows the task text and subscribes to the ability, flag pick-up and flag-point events.
 * Each handler checks that the player did the act and passes its task to CompleteTask, which
 * advances only when that task is the active one. After the last task the trained flag is saved
 * and the menu scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-scene tutorial: a quest of three tasks done in order, then back to the menu.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public Text txt_task;

    private Quest quest;
    private Task useAbilityTask;
    private Task takeFlagTask;
    private Task bringFlagTask;

    void Awake()
    {
        // Needs a GameController in the scene at Awake; without one FindObjectOfType returns null
        // and this subscription throws.
        FindObjectOfType<GameController>().OnTutorialModeEnabled += StartTutorial;
    }

    void Start()
    {
        if (!GameController.isTutorial)
        {
            txt_task.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        EventsContainer.OnPickUpFlag -= CheckPickUpFlag;
        EventsContainer.OnSetFlagToFlagPoint -= CheckSetFlagToFlagPoint;
    }

    void StartTutorial()
    {
        quest = new Quest("Tutorial");
        useAbilityTask = quest.AddNewTask("UseAbility");
        useAbilityTask.text = "Use your ability";
        takeFlagTask = quest.AddNewTask("TakeFlag");
        takeFlagTask.text = "Take the enemy flag";
        bringFlagTask = quest.AddNewTask("BringFlag");
        bringFlagTask.text = "Bring the flag to your flag point";
        quest.SetTaskIsActive(useAbilityTask);

        GameController.Instance.StartRound();
        ShowActiveTask();

        // Subscribed after StartRound, which creates the player and places the flags.
        GameController.playerRobot.ability.OnUseAbility += CheckUseAbility;
        EventsContainer.OnPickUpFlag += CheckPickUpFlag;
        EventsContainer.OnSetFlagToFlagPoint += CheckSetFlagToFlagPoint;
    }

    void CheckUseAbility()
    {
        CompleteTask(useAbilityTask);
    }

    void CheckPickUpFlag(ObjectBase obj, Flag flag)
    {
        Robot player = GameController.playerRobot;
        // Only the player taking a flag of the other team counts; picking up a flag of the
        // player's own team is ignored.
        if (obj != player || flag.ObjectTeam == player.ObjectTeam) return;

        CompleteTask(takeFlagTask);
    }

    void CheckSetFlagToFlagPoint(FlagPoint flagPoint, ObjectBase owner)
    {
        if (owner == null || owner != GameController.playerRobot) return;

        CompleteTask(bringFlagTask);
    }

    void CompleteTask(Task task)
    {
        // Events for a task that is not yet active are dropped, not remembered, so taking the flag
        // before using the ability does not count later.
        if (quest.GetActiveTask() != task) return;

        task.state = QuestBase.State.Complete;

        Task next = quest.GetNextTask();
        if (next != null)
        {
            quest.SetTaskIsActive(next);
            ShowActiveTask();
        }
        else
        {
            FinishTutorial();
        }
    }

    void ShowActiveTask()
    {
        Task task = quest.GetActiveTask();
        if (task != null)
        {
            txt_task.text = task.text;
        }
    }

    void FinishTutorial()
    {
        // The trained flag is saved and Menu.StartPanel is set before the scene load begins.
        PlayerData.wasTrained = true;
        PlayerData.SavePlayerData();
        Menu.StartPanel = Panels.Menu;
        ScenesManager.LoadSceneAsync(ScenesManager.menuSceneIndex);
    }
}
