/*
 * Switches the menu scene between four panels, fills the achievements list and exposes the first
 * instance through a static; an EventsContainer.OnReturnToMenu event brings back the main panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The menu scene's panels. One panel shows at a time; txt_money is seen over all of them.
/// </summary>
public class UIMenu : MonoBehaviour
{
    public static UIMenu Instance;

    public Text txt_money;
    public UIConfirmPanel confirmPanel;
    public GameObject menu;
    public GameObject shop;
    public GameObject tutorial;
    public GameObject achievements;
    public Text txt_achievements;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // OnReturnToMenu is not cleared by EventsContainer.CleanData, so OnDestroy must remove this.
        EventsContainer.OnReturnToMenu += OpenMenu;
    }

    void OnDestroy()
    {
        Instance = null;
        EventsContainer.OnReturnToMenu -= OpenMenu;
    }

    void OpenMenu()
    {
        ShowPanel(menu);
    }

    public void OpenShop()
    {
        ShowPanel(shop);
    }

    public void OpenTutorial()
    {
        ShowPanel(tutorial);
    }

    public void OpenAchievements()
    {
        ShowPanel(achievements);

        List<string> lines = new List<string>();
        foreach (Achievement achiev in AchievsManager.Achievs.Values)
        {
            // An achievement counts as earned when its prefabID is a key in
            // PlayerData.Achievements; one named Multi kill prints as "Multi kill: not earned"
            // until then.
            bool earned = PlayerData.Achievements.ContainsKey(achiev.prefabID);
            lines.Add(achiev.Name + ": " + (earned ? "earned" : "not earned"));
        }
        // Lines are joined with newlines; with no achievements the text is empty.
        txt_achievements.text = string.Join("\n", lines.ToArray());
    }

    void ShowPanel(GameObject panel)
    {
        // Each panel is on only if it is the one passed, so one shows at a time and passing any
        // other object hides all four.
        menu.SetActive(panel == menu);
        shop.SetActive(panel == shop);
        tutorial.SetActive(panel == tutorial);
        achievements.SetActive(panel == achievements);
    }
}
