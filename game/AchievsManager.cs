/*
 * Awake builds a static map of achievement prefabs keyed by prefabID, keeping the first of any
 * repeated ID, then listens for multi-kills until destroyed. On each multi-kill, any achievement
 * whose kill threshold is met and is not yet owned is added to PlayerData, saved and announced.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the achievement prefabs by prefabID and grants them on multi-kills, which GameController
/// raises for the player alone.
/// </summary>
public class AchievsManager : MonoBehaviour
{
    public static Dictionary<int, Achievement> Achievs = new Dictionary<int, Achievement>();

    public List<Achievement> achievs;

    void Awake()
    {
        Achievs.Clear();
        foreach (Achievement achiev in achievs)
        {
            if (!Achievs.ContainsKey(achiev.prefabID))
            {
                Achievs.Add(achiev.prefabID, achiev);
            }
        }
        EventsContainer.OnMultiKill += CheckMultiKill;
    }

    void OnDestroy()
    {
        EventsContainer.OnMultiKill -= CheckMultiKill;
    }

    void CheckMultiKill(ObjectBase killer, int killsCount)
    {
        foreach (Achievement achiev in Achievs.Values)
        {
            // The threshold is inclusive, so a 3-kill streak earns both a 2-kill and a 3-kill
            // achievement in one pass.
            if (achiev.kills <= killsCount && !PlayerData.Achievements.ContainsKey(achiev.prefabID))
            {
                PlayerData.AddNewAchievement(achiev);
                PlayerData.SavePlayerData();
                EventsContainer.CallGetAchieve();
            }
        }
    }
}
