/*
 * Holds the game scene's UI widgets, which the scene builder assigns, and exposes the first
 * instance through a static. It shows and hides the player and spectator panels on request and
 * keeps one HP bar for each object id, created on demand from a prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The round's screen: the player's controls, the respawn view, the round clock and results, and
/// one HP bar a robot.
/// </summary>
public class UIGame : MonoBehaviour
{
    public static UIGame Instance;

    public GameObject playerUI;
    public Button btn_mainAbility;
    public Button btn_suicide;
    public Button btn_getFlag;
    public Button btn_pause;
    public Image img_ability;
    public Image img_abilityBack;
    public Image img_suicide;
    public Text txt_abilityCd;
    public Text txt_suicideCd;
    public GameObject abilityCreateBar;
    public Image img_creatingAbility;

    public GameObject spectatorUI;
    public Text txt_respawnCd;

    public Text txt_roundTime;
    public Text txt_frags;
    public Text txt_deaths;
    public GameObject gameDescObj;
    public GameObject pausePanel;

    public GameObject statisticPanel;
    public Text txt_roundResult;
    public Text txt_playerKills;
    public Text txt_playerDeaths;
    public Text txt_playerMoneyAdd;
    public Button btn_restart;
    public Button btn_toShop;

    public HpBar hpBarPref;
    public Transform hpBarsParent;
    /// <summary>
    /// Keyed by object id; within this class only AddNewHpBar adds entries.
    /// </summary>
    public Dictionary<uint, HpBar> hpBar = new Dictionary<uint, HpBar>();

    void Awake()
    {
        // Only the first instance registers; OnDestroy clears the static so the next scene's
        // UIGame can take it in its Awake.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Makes a hidden bar for the object id, once.
    /// </summary>
    public void AddNewHpBar(uint id)
    {
        // A repeated id keeps its existing bar, so calling this again for one object makes no
        // second copy.
        if (hpBar.ContainsKey(id))
            return;

        HpBar bar = Instantiate(hpBarPref);
        // Parented under hpBarsParent and hidden until something shows it.
        bar.transform.SetParent(hpBarsParent);
        bar.gameObject.SetActive(false);
        hpBar.Add(id, bar);
    }

    public void EnablePlayerUI()
    {
        playerUI.SetActive(true);
    }

    public void DisablePlayerUI()
    {
        playerUI.SetActive(false);
    }

    public void EnableSpectatorUI()
    {
        spectatorUI.SetActive(true);
    }

    public void DisableSpectatorUI()
    {
        spectatorUI.SetActive(false);
    }
}
