using System;
using UnityEngine;

/// <summary>
/// Reward for a rewarded video. The time of the last show is kept in PlayerPrefs as DateTime ticks.
/// </summary>
public static class RewardController
{
    private const string lastShowTimeKey = "LastShowTime";

    private static DateTime lastShowTime = DateTime.MinValue;

    public static int GetReward(bool show)
    {
        if (show)
        {
            lastShowTime = DateTime.UtcNow;
        }
        return GameController.rewardForVideo;
    }

    public static void LoadLastShowTime()
    {
        if (!PlayerPrefs.HasKey(lastShowTimeKey)) return;

        lastShowTime = new DateTime(long.Parse(PlayerPrefs.GetString(lastShowTimeKey)), DateTimeKind.Utc);
    }

    public static void SaveLastShowTime()
    {
        PlayerPrefs.SetString(lastShowTimeKey, lastShowTime.Ticks.ToString());
        PlayerPrefs.Save();
    }
}
