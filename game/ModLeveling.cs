/*
 * A Modificator whose addition and multiply grow linearly with a level kept at zero or more and,
 * through SetLevel, at maxLevel or less.
 */
using UnityEngine;
using System;

[Serializable]
public class ModLeveling : Modificator
{
    public int level
    {
        get { return _level; }
        private set
        {
            _level = (value < 0) ? 0 : value;
        }
    }
    [UnityEngine.SerializeField] private int _level;

    public int maxLevel
    {
        get { return _maxLvl; }
        private set
        {
            _maxLvl = (value < 0) ? 0 : value;
        }
    }
    [UnityEngine.SerializeField] private int _maxLvl = 5;

    public float additionPerLvl;
    public float miltiplyPerLvl;



    public ModLeveling(string valueName, bool isEnabled) : base(valueName, isEnabled)
    {

    }

    public ModLeveling(string valueName, float addition = 0f, float multiply = 0f, bool isEnabled = true)
        : base(valueName, addition, multiply, isEnabled)
    {

    }

    /// <summary>
    /// Example: base addition 0, additionPerLvl 2 and level 3 give 6. GetMultiply works the same
    /// way, and the base CalculateValue reads these overridden getters, so the level takes effect
    /// there.
    /// </summary>
    public override float GetAddition
    {
        get
        {
            return base.GetAddition + additionPerLvl * level;
        }
    }

    public override float GetMultiply
    {
        get
        {
            return base.GetMultiply + miltiplyPerLvl * level;
        }
    }

    public override float CalculateValue(float val)
    {
        return base.CalculateValue(val);
    }

    public override int CalculateValue(int val)
    {
        return base.CalculateValue(val);
    }

    /// <summary>
    /// Caps at maxLevel here and at zero in the setter: with maxLevel 5, SetLevel(7) stores 5 and
    /// SetLevel(-2) stores 0.
    /// </summary>
    public void SetLevel(int level)
    {
        Debug.Log("set mod level to: " + level);
        level = (level > maxLevel) ? maxLevel : level;
        this.level = level;
    }

    /// <summary>
    /// Does not lower a level that is already above the new maximum.
    /// </summary>
    public void SetMaxLvl(int maxLevel)
    {
        this.maxLevel = maxLevel;
    }
}
