/*
 * Gives a Robot three leveled modificators, Hp, MoveSpeed and Damage, each raising the multiply by
 * one fifteenth per level, and registers them in the robot's ModificatorController. With Hp 150 at
 * level 3 the bonus is 150 * 0.2 = 30. Init must run before RegisterModification because it sets
 * robot.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Robot))]
public class RobotModification : MonoBehaviour
{
    public Robot robot { get; private set; }
    public bool isEnabled { get; private set; }



    public const int segments = 15;

    public List<ModLeveling> mods = new List<ModLeveling>();

    [SerializeField] private string _name = "M - ";
    [SerializeField] private int _maxLevel = 3;

    public int MaxLevel
    {
        // Reading this also raises a stored value below 1 to 1; PointsLeft reads the field
        // directly.
        get { return _maxLevel = (_maxLevel<1) ? 1 : _maxLevel; }
    }

    /// <summary>
    /// Example: levels 1, 1 and 0 give Level 2; with _maxLevel 3, PointsLeft is 1 and Name is "M -
    /// 2".
    /// </summary>
    public int Level
    {
        get
        {
            int lvl = 0;

            foreach (var item in mods)
            {
                lvl += item.level;
            }

            return lvl;
        }
    }

    public int PointsLeft
    {
        get
        {
            return _maxLevel - Level;
        }
    }

    public string Name
    {
        get { return _name + Level; }
    }

    /// <summary>
    /// Splits max into the same 15 steps; max 30 gives 2 per step.
    /// </summary>
    public float GetSegmentValue(float max)
    {
        return max / RobotModification.segments;
    }

    private float multiply
    {
        get
        {
            return 1.0f / RobotModification.segments;
        }
    }

    public void Init()
    {
        robot = GetComponent<Robot>();
        // Replaces any list set in the Inspector with fresh instances at level 0.
        mods = new List<ModLeveling>();
        mods.Add(new ModLeveling("Hp", 0, 0));

        mods.Add(new ModLeveling("MoveSpeed", 0, 0));
        mods.Add(new ModLeveling("Damage", 0, 0));

        foreach (var item in mods)
        {
            item.miltiplyPerLvl = multiply;
        }

        Modificator.EnableMods(mods, true);
    }

    public void RegisterModification()
    {
        Modificator.EnableMods(mods, true);
        Modificator.RegisterMods(mods, robot.mc);
    }

    public void UnregisterModificators()
    {
        Modificator.UnregisterMods(mods, robot.mc);
    }
}
