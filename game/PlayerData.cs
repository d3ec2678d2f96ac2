/*
 * Keeps the player's progress in static memory and mirrors it to PlayerPrefs. LoadPlayerData
 * resets everything through ClearData, registers the three stats and builds a fresh RobotData for
 * each robot in RobotsList. It then reads each saved key only if that key exists, so missing keys
 * keep the reset defaults. SavePlayerData writes the same keys and deletes the ownership keys of
 * robots and achievements the player no longer has. Setting Money refreshes the shop when one
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerData
{
	#region Constants

	public const int startMoney = 0;
	public const int startRobotId = 1;
	public const int statMaxLvl = 5;
	
	#region Statistic
	
	public const float explodeRadius_perPoint = 1.5f;
	public const float respTimeAfterDestroy_perPoint = -1f;
	public const float respTimeAfterSuicide_perPoint = -0.5f;
	
	#endregion

	#endregion

	private static int _money = 0;
	public static int imporvementsCount = 0;
    
	#region robots

	private static Robot _selectedRobot;
	public static Robot SelectedRobot
	{
		get { return _selectedRobot; }
		private set { _selectedRobot = value; }
	}

    /// <summary>
    /// Robots the player owns, keyed by prefabID.
    /// </summary>
    private static Dictionary<int, Robot> _robots = new Dictionary<int, Robot>();
    public static Dictionary<int, Robot> Robots
    {
        get { return _robots; }
    }

	/// <summary>
	/// Upgrade levels per robot, keyed by prefabID and rebuilt for every RobotsList entry on each
	/// load.
	/// </summary>
	private static Dictionary<int, RobotData> _robotData = new Dictionary<int, RobotData>();
	public static Dictionary<int, RobotData> robotData
	{
		get { return _robotData; }
		private set { _robotData = value; }
	}
	#endregion
	
	#region achievements

	private static Dictionary<int, Achievement> _achievements = new Dictionary<int, Achievement>();
	public static Dictionary<int, Achievement> Achievements
	{
		get { return _achievements; }
	}

	#endregion

	#region Statistic

	/// <summary>
	/// The ids 1 to 3 become the keys in Stats; the Adds in LoadPlayerData work on repeat loads
	/// only because ClearData empties Stats first.
	/// </summary>
	public static StatBase ExplodeRadius_stat = new StatBase(1, "Blast radius", statMaxLvl, explodeRadius_perPoint);
	public static StatBase TimeAfterDestroy_stat = new StatBase(2, "Immortal machine", statMaxLvl, respTimeAfterDestroy_perPoint);
	public static StatBase TimeAfterSuicide_stat = new StatBase(3, "Suicide prof", statMaxLvl, respTimeAfterSuicide_perPoint);
	public static Dictionary<int, StatBase> Stats = new Dictionary<int, StatBase>();

	#endregion

	#region properties

	public static bool wasTrained = false;
	public static int Money
	{
		get { return _money; }
		private set
		{
			_money = value;
			if (Shop.Instance != null)
			{
				Shop.Instance.UpdatePlayerParameters();
				Shop.Instance.UpdateSelectedObject();
			}
		}
	}
	public static int Rounds { get; private set; }
	public static int Kills { get; private set; }
	public static int Wins { get; private set; }
	public static int FlagsCaptured { get; private set; }

	#endregion

	#region add and set

	public static void AddKills(int val)
	{
		Kills += val;
	}

	public static void AddWins(int val)
	{
		Wins += val;
	}

	public static void AddRounds(int val)
	{
		Rounds += val;
	}

	public static void SetExplodeRadiusStat(int val)
	{
		ExplodeRadius_stat.CurLvl = val;
	}

	public static void SetRespawnTimeAfterDestroyStat(int val)
	{
		TimeAfterDestroy_stat.CurLvl = val;
	}

	public static void SetRespawnTimeAfterSuicideStat(int val)
	{
		TimeAfterSuicide_stat.CurLvl = val;
	}

	#endregion

	public static void ResetStats()
	{
		ExplodeRadius_stat.CurLvl = 0;
		TimeAfterDestroy_stat.CurLvl = 0;
		TimeAfterSuicide_stat.CurLvl = 0;
	}

    public static void ClearData()
	{
	    // ClearData resets fields in memory only.
	    wasTrained = false;
		imporvementsCount = 0;
		// Writes the field directly, so the shop refresh in Money's setter does not run during a
		// reset.
		_money = 0;
		Rounds = 0;
		Kills = 0;
		Wins = 0;
		FlagsCaptured = 0;
		_robots.Clear();
		foreach (KeyValuePair<int, RobotData> rD in robotData)
		{
			// Resets each robot's levels in place; the entries themselves remain.
			rD.Value.Clear();
		}
		_achievements.Clear();
		ResetStats();
		Stats.Clear();

		// After a reset the player owns and uses the start robot if RobotsList has it.
		if (RobotsList.Robots.ContainsKey(startRobotId))
		{
			AddNewRobot(RobotsList.Robots[startRobotId]);
			SelectRobot(RobotsList.Robots[startRobotId]);
		}
	}

	public static void SetMoney(int val)
	{
		Money = val;
	}

	public static void AddMoney( int val)
	{
        Debug.Log("add money: " + val);
		// With 5 money, AddMoney(-8) yields -3 and then sets 0, so the setter and the shop refresh
		// run twice.
		Money += val;
		if (_money < 0)
			Money = 0;
	}

	public static void AddFlag()
	{
	    FlagsCaptured++;
	}

	public static void SelectRobot(Robot robot)
	{
		// Selection does not check ownership; any robot can be selected.
		_selectedRobot = robot;
	}

    public static void NewRobots(List<Robot> data)
    {
        _robots.Clear();
        foreach (Robot rob in data)
        {
            // When prefabIDs repeat in the list, the first robot wins.
            if (!Robots.ContainsKey(rob.prefabID))
            {
                Robots.Add(rob.prefabID, rob);
            }
        }
    }

    public static void AddNewRobot(Robot data)
    {
        if (!Robots.ContainsKey(data.prefabID))
        {
            Robots.Add(data.prefabID, data);
        }
    }

    public static void RemoveRobot(int id)
    {
        if (Robots.ContainsKey(id))
        {
            Robots.Remove(id);
        }
    }

    public static void NewAchievemets(List<Achievement> data)
	{
		_achievements.Clear();
		foreach (Achievement achiev in data)
		{
			if (!Achievements.ContainsKey(achiev.prefabID))
			{
				Achievements.Add(achiev.prefabID, achiev);
			}
		}
	}

	public static void AddNewAchievement(Achievement data)
	{
		if (!Achievements.ContainsKey(data.prefabID))
		{
			Achievements.Add(data.prefabID, data);
		}
	}

	public static void RemoveAchievement(int id)
	{
		if (Achievements.ContainsKey(id))
		{
			Achievements.Remove(id);
		}
	}

	public static void SavePlayerData()
	{
		PlayerPrefs.SetInt("Training", wasTrained ? 1 : 0);
		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("Kills", Kills);
		PlayerPrefs.SetInt("Rounds", Rounds);
		PlayerPrefs.SetInt("Wins", Wins);
		PlayerPrefs.SetInt("FlagsCaptured", FlagsCaptured);
		PlayerPrefs.SetInt("ImporvementsCount",imporvementsCount);
		if (SelectedRobot != null)
		{
			PlayerPrefs.SetInt("SelectedRobot", SelectedRobot.prefabID);
		}
        foreach (KeyValuePair<int, Robot> rob in Robots)
        {
            // Loading checks only that this key exists; the stored value is not read back.
            PlayerPrefs.SetInt("Robot_" + rob.Value.prefabID, rob.Key);

			if (robotData.ContainsKey(rob.Key))
			{
				RobotData robData = robotData[rob.Key];
				for (int i = 0; i < robData.abilityParamLvl.Length; i++)
				{
                    Debug.Log("save ability param-"+ i+" val: "+ robData.abilityParamLvl[i]);
					PlayerPrefs.SetInt("Robot_" + rob.Value.prefabID+"_abilityParam_"+i, robData.abilityParamLvl[i]);
				}
				for (int i = 0; i < robData.statsLvl.Length; i++)
				{
					PlayerPrefs.SetInt("Robot_" + rob.Value.prefabID+"_stat_"+i, robData.statsLvl[i]);
				}
			}
        }

		foreach (KeyValuePair<int, Achievement> achiev in Achievements)
		{
			PlayerPrefs.SetInt("Achieve_" + achiev.Value.prefabID, achiev.Key);
		}

		// The keys of robots and achievements no longer held go, so loading does not bring them
		// back.
		foreach (KeyValuePair<int, Robot> rob in RobotsList.Robots)
		{
			if (!Robots.ContainsKey(rob.Key))
				PlayerPrefs.DeleteKey("Robot_" + rob.Key);
		}
		foreach (KeyValuePair<int, Achievement> achiev in AchievsManager.Achievs)
		{
			if (!Achievements.ContainsKey(achiev.Key))
				PlayerPrefs.DeleteKey("Achieve_" + achiev.Key);
		}

		#region statistic
		
		PlayerPrefs.SetInt("Stat_explodeRadius", ExplodeRadius_stat.CurLvl);
		PlayerPrefs.SetInt("Stat_respawnTimeAfterDestroy", TimeAfterDestroy_stat.CurLvl);
		PlayerPrefs.SetInt("Stat_respawnTimeAfterSuicide", TimeAfterSuicide_stat.CurLvl);
		
		#endregion

		// Writes the pending PlayerPrefs changes to storage.
		PlayerPrefs.Save();
	}

	public static void LoadPlayerData()
	{
		// Starting from ClearData makes every value absent from the prefs fall back to its
		// default, with the start robot owned and selected.
		ClearData();

		Stats.Add(ExplodeRadius_stat.Id, ExplodeRadius_stat);
		Stats.Add(TimeAfterDestroy_stat.Id, TimeAfterDestroy_stat);
		Stats.Add(TimeAfterSuicide_stat.Id, TimeAfterSuicide_stat);
        
        if (robotData == null)
		{
			robotData = new Dictionary<int, RobotData>();
		}
		foreach (KeyValuePair<int, Robot> rob in RobotsList.Robots)
		{
			if (robotData.ContainsKey(rob.Value.prefabID))
			{
				// Existing entries are replaced, so saved levels load onto fresh RobotData rather
				// than onto values left from an earlier load.
				robotData[rob.Value.prefabID] = new RobotData(rob.Value);
			}
			else
			{
				robotData.Add(rob.Value.prefabID, new RobotData(rob.Value));
			}
		}

		if (PlayerPrefs.HasKey("Training"))
		{
			wasTrained = PlayerPrefs.GetInt("Training") > 0;
		}
		if (PlayerPrefs.HasKey("Money"))
		{
			// Goes through the Money setter, so the shop refreshes when one exists.
			Money = PlayerPrefs.GetInt("Money");
		}
		if (PlayerPrefs.HasKey("Rounds"))
		{
			Rounds = PlayerPrefs.GetInt("Rounds");
		}
		if (PlayerPrefs.HasKey("Kills"))
		{
			Kills = PlayerPrefs.GetInt("Kills");
		}
		if (PlayerPrefs.HasKey("Wins"))
		{
			Wins = PlayerPrefs.GetInt("Wins");
		}
		if (PlayerPrefs.HasKey("FlagsCaptured"))
		{
			FlagsCaptured = PlayerPrefs.GetInt("FlagsCaptured");
		}
		if (PlayerPrefs.HasKey("ImporvementsCount"))
		{
			imporvementsCount = PlayerPrefs.GetInt("ImporvementsCount");
		}

		#region statistic

		if (PlayerPrefs.HasKey("Stat_explodeRadius"))
		{
			ExplodeRadius_stat.CurLvl = PlayerPrefs.GetInt("Stat_explodeRadius");
		}
		if (PlayerPrefs.HasKey("Stat_respawnTimeAfterDestroy"))
		{
			TimeAfterDestroy_stat.CurLvl = PlayerPrefs.GetInt("Stat_respawnTimeAfterDestroy");
		}
		if (PlayerPrefs.HasKey("Stat_respawnTimeAfterSuicide"))
		{
			TimeAfterSuicide_stat.CurLvl = PlayerPrefs.GetInt("Stat_respawnTimeAfterSuicide");
		}

		#endregion

		// If the saved id is missing from RobotsList, the start robot selected by ClearData stays
		// selected.
		if (PlayerPrefs.HasKey("SelectedRobot"))
		{
			int id = PlayerPrefs.GetInt("SelectedRobot");
			if(RobotsList.Robots.ContainsKey(id))
			{
				SelectedRobot = RobotsList.Robots[id];
			}
		}
		else if(RobotsList.Robots.ContainsKey(startRobotId))
		{
			Robot rob = RobotsList.Robots[startRobotId];
			// ClearData has already added this robot; AddNewRobot ignores the duplicate.
			AddNewRobot(rob);
			SelectRobot(rob);
		}
		foreach (KeyValuePair<int, Robot> rob in RobotsList.Robots)
        {
            // Ownership comes only from the key being present.
            if (PlayerPrefs.HasKey("Robot_" + rob.Key))
            {
                AddNewRobot(rob.Value);
            }
			if (robotData.ContainsKey(rob.Key))
			{
				RobotData robData = robotData[rob.Key];
			    for (int i = 0; i < robData.abilityParamLvl.Length; i++)
			    {
			        // Only indexes with a saved key are read; the others keep the values of the
			        // fresh RobotData.
			        if (PlayerPrefs.HasKey("Robot_"+rob.Key+"_abilityParam_"+i))
			        {
                        robData.abilityParamLvl[i] = PlayerPrefs.GetInt("Robot_" + rob.Key + "_abilityParam_" + i);
			        }
			    }
                for (int i = 0; i < robData.statsLvl.Length; i++)
                {
                    if (PlayerPrefs.HasKey("Robot_" + rob.Key + "_stat_" + i))
                    {
                        robData.statsLvl[i] = PlayerPrefs.GetInt("Robot_" + rob.Key + "_stat_" + i);
                    }
                }
            }
		}

		// The player owns each achievement whose key is present.
		foreach (KeyValuePair<int, Achievement> achiev in AchievsManager.Achievs)
		{
			if (PlayerPrefs.HasKey("Achieve_" + achiev.Key))
			{
				AddNewAchievement(achiev.Value);
			}
		}
	}
}
