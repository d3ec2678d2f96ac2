/*
 * Runs the menu scene. Start plays a menu loop sound, turns tutorial mode off, loads saved player
 * data and reward timing, then opens the panel chosen by the static StartPanel. The UI buttons
 * call in here to show a rewarded ad, wipe saved progress, or start a game, which may first ask
 * through the confirm panel whether to play the tutorial. The reward show time is saved on quit
 * and on disable.
 */
using UnityEngine;

public class Menu : OverridableMonoBehaviour
{
	public static Menu Instance;
	/// <summary>
	/// Being static, a value set before this scene starts picks the panel that Start opens; it
	/// defaults to the main menu.
	/// </summary>
	public static Panels StartPanel = Panels.Menu;
	
	public string tutorialQuestion;
	public int tutorialRounds = 3;

	protected override void Awake()
	{
		base.Awake();
		// Only the first Menu becomes Instance; later ones leave it unchanged.
		if (Instance == null)
		{
			Instance = this;
		}
	}

	// Use this for initialization
	void Start()
	{
		SoundManager.Instance.PlayLoopSound(SoundManager.Instance.randomEnumTheme("Menu"), Camera.main.GetComponent<AudioSource>(), 1);
		GameController.EnableTutorialMode(false);
		PlayerData.LoadPlayerData();
		RewardController.LoadLastShowTime();
		switch (StartPanel)
		{
			case Panels.Menu:
				ReturnToMenu();
				break;
			case Panels.Shop:
				Shop.Instance.OpenShop();
				UIMenu.Instance.OpenShop();
				break;
			case Panels.Tutorial:
				UIMenu.Instance.OpenTutorial();
				break;
			case Panels.Achievements:
				UIMenu.Instance.OpenAchievements();
				break;
			default:
				break;
		}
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

	public void ShowRewarded()
	{
		AdsManager.Instance.ShowRewardedVideo(AddReward);
	}
	void AddReward()
	{
		int rew = RewardController.GetReward(true);
		PlayerData.AddMoney(rew);
		PlayerData.SavePlayerData();
	}

	public void ResetPlayerData()
	{
		// Deletes every saved key, resets the in-memory values, then writes them back, so the
		// saved state becomes ClearData's defaults.
		PlayerPrefs.DeleteAll();
		PlayerData.ClearData();
		PlayerData.SavePlayerData();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Instance = null;
	}

	public override void UpdateMe()
	{
		UIMenu.Instance.txt_money.text = PlayerData.Money.ToString();
		// This clears memory only; saved prefs keep the old values until the next SavePlayerData
		// writes the cleared ones.
		if (Input.GetKeyUp(KeyCode.R))
			PlayerData.ClearData();
	}

	public void ReturnToMenu()
	{
		EventsContainer.CallReturnToMenu();
		SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
	}

	public void StartGame()
	{
		print("rounds count: " + PlayerData.Rounds);
		// With tutorialRounds 3, an untrained player on round 3 is still asked, and one on round 4
		// goes straight to the game.
		if (!PlayerData.wasTrained && PlayerData.Rounds <= tutorialRounds)
		{
			UIConfirmPanel confirmUi = UIMenu.Instance.confirmPanel;
			confirmUi.txt_question.text = tutorialQuestion;
			// Yes turns tutorial mode on, selects RobotsList entry 1, then loads the game; No only
			// loads the game.
			confirmUi.OnClickYes += StartTutorial;
			confirmUi.OnClickYes += () => PlayerData.SelectRobot(RobotsList.Robots[1]);//tutorial robot
			confirmUi.OnClickYes += GO;
			confirmUi.OnClickNo += GO;
			confirmUi.Open();
		}
		else
		{
			GO();
		}
	}
	
	void GO()
	{
		ScenesManager.LoadSceneAsync(ScenesManager.gameSceneIndex);
		SoundManager.Instance.PlaySoundAtPoint("Click", Camera.main.transform.position);
	}
	
	public void StartTutorial()
	{
		GameController.EnableTutorialMode(true);
	}
	
	public void GoTutorial()
	{
		StartTutorial();
		GO();
	}

	public void ExitGame()
	{
		Application.Quit();
	}
}
