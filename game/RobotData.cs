/// <summary>
/// Upgrade levels of one robot. statsLvl holds hit points, speed and damage, the order of
/// RobotModification's mods; abilityParamLvl holds one level a parameter of the robot's ability.
/// </summary>
public class RobotData
{
    public int[] statsLvl;
    public int[] abilityParamLvl;
    // RobotModification's points shared by the three stats.
    public int modMaxLvl = 3;

    public int GetRobotModLvl
    {
        get
        {
            int lvl = 0;
            foreach (int stat in statsLvl)
            {
                lvl += stat;
            }
            return lvl;
        }
    }

    public RobotData(Robot robot)
    {
        statsLvl = new int[3];

        abilityParamLvl = new int[robot.ability.mainAbilityPref.paramsLvl.Length];
    }

    public void Clear()
    {
        for (int i = 0; i < statsLvl.Length; i++)
        {
            statsLvl[i] = 0;
        }
        for (int i = 0; i < abilityParamLvl.Length; i++)
        {
            abilityParamLvl[i] = 0;
        }
    }

    /// <summary>
    /// The stat's level once modification level lvl is bought. Past modMaxLvl it stays as it is.
    /// </summary>
    public int calculateStatValue(int id, int lvl)
    {
        if (lvl <= modMaxLvl)
        {
            return statsLvl[id] + 1;
        }
        return statsLvl[id];
    }

    public static string GetRobotStatName(int id)
    {
        switch (id)
        {
            case 0:
                return "Hit points";
            case 1:
                return "Speed";
            case 2:
                return "Damage";
            default:
                return string.Empty;
        }
    }
}
