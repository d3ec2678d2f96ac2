/*
 * A named stat bonus: when enabled, CalculateValue turns a base value into val * multiplication +
 * addition, and when disabled it gives 0, storing the result in modificator. The static helpers
 * search lists by valueName, toggle them, and add or remove them in a ModificatorController. They
 * come in a second set for List<ModLeveling> because that list type cannot be passed where a
 * List<Modificator> is expected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Modificator : IModification
{
    #region Variables
    #region PublicVariables

    /// <summary>
    /// Set only through Enable; ModifyUpdater and the helpers below flip it without removing the
    /// modificator from its controller.
    /// </summary>
    public bool isEnabled { get; private set; }

    // имя вбиваемого значения (например Health, Roll)
    public string valueName = string.Empty;

    /// <summary>
    /// Holds the last CalculateValue result, or 0 after a call on a disabled instance.
    /// </summary>
    public float modificator { get; set; }
    #endregion

    #region PrivateVariables
    #region Serialized
    [SerializeField] private float addition;

    /// <summary>
    /// Range limits only the Inspector slider; the constructor accepts any value.
    /// </summary>
    [Range( -1, 100)]
    [SerializeField] private float multiplication;
    #endregion
    
    #endregion

    #endregion

    #region Constructors
    public Modificator(string valueName, bool isEnabled = true)
    {
        this.valueName = valueName;
        Enable(isEnabled);
    }

    public Modificator(string valueName, float addition = 0f, float multiply = 0f, bool isEnabled = true)
    {
        this.valueName = valueName;
        this.addition = addition;
        multiplication = multiply;
        Enable(isEnabled);
    }
    #endregion

    #region Methods
    #region PublicMethods
    
    public static Modificator GetFirstByName(string name, List<Modificator> mods)
    {
        foreach (var item in mods)
        {
            if (item.valueName == name)
                return item;
        }

        return null;
    }

    /// <summary>
    /// Returns null rather than an empty list when nothing matches, so callers must check before
    /// iterating; EnableMods, RegisterMods and UnregisterMods accept that null.
    /// </summary>
    public static List<Modificator> GetByName(string name, List<Modificator> mods)
    {
        List<Modificator> ml = null;

        foreach (var item in mods)
        {
            if (item.valueName == name)
            {
                if (ml == null)
                    ml = new List<Modificator>();
                ml.Add(item);
            }
        }

        return ml;
    }
    
    public static void EnableMods(List<Modificator> mods, bool enable)
    {
        if (mods == null)
            return;

        foreach (var item in mods)
        {
            item.Enable(enable);
        }
    }

    /// <summary>
    /// Returns at once when either argument is null; the controller itself ignores null entries and
    /// entries with an empty valueName.
    /// </summary>
    public static void RegisterMods(List<Modificator> mods, ModificatorController mc)
    {
        if (mods == null || mc == null)
            return;
        
        foreach (var item in mods)
        {
            mc.TryAddModificator(item);
        }
    }

    public static void UnregisterMods(List<Modificator> mods, ModificatorController mc)
    {
        if (mods == null || mc == null)
            return;

        foreach (var item in mods)
        {
            mc.RemoveModificator(item);
        }
    }
    #endregion    
    
    #region Leveling
    /// <summary>
    /// Returns the match typed as Modificator, so a caller needing ModLeveling members has to cast.
    /// </summary>
    public static Modificator GetFirstByName(string name, List<ModLeveling> mods)
    {
        foreach (var item in mods)
        {
            if (item.valueName == name)
                return item;
        }

        return null;
    }

    public static List<ModLeveling> GetByName(string name, List<ModLeveling> mods)
    {
        List<ModLeveling> ml = null;

        foreach (var item in mods)
        {
            if (item.valueName == name)
            {
                if (ml == null)
                    ml = new List<ModLeveling>();
                ml.Add(item);
            }
        }

        return ml;
    }

    public static void EnableMods(List<ModLeveling> mods, bool enable)
    {
        if (mods == null)
            return;

        foreach (var item in mods)
        {
            item.Enable(enable);
        }
    }

    public static void RegisterMods(List<ModLeveling> mods, ModificatorController mc)
    {
        if (mods == null || mc == null)
            return;

        foreach (var item in mods)
        {
            mc.TryAddModificator(item);
        }
    }

    public static void UnregisterMods(List<ModLeveling> mods, ModificatorController mc)
    {
        if (mods == null || mc == null)
            return;

        foreach (var item in mods)
        {
            mc.RemoveModificator(item);
        }
    }
    #endregion

    /// <summary>
    /// Example: val 50 with multiplication 0.5 and addition 2 gives 27. With multiplication 0 the
    /// result is the addition alone, so val does not carry through.
    /// </summary>
    public virtual float CalculateValue(float val)
    {
        modificator = 0f;

        if (!isEnabled)
        {
            return modificator;
        }

        val *= GetMultiply;

        modificator = val + GetAddition;

        return modificator;
    }

    /// <summary>
    /// Works like the float version and cuts to int at the end: val 100, multiply 0.2 and
    /// addition 5 give 25.
    /// </summary>
    public virtual int CalculateValue(int val)
    {
        modificator = 0f;

        if (!isEnabled)
        {
            return (int)modificator;
        }

        modificator = val * GetMultiply + GetAddition;

        return (int)modificator;
    }

    #region Getters
    public virtual float GetAddition
    {
        get { return addition; }
    }

    public virtual float GetMultiply
    {
        get { return multiplication; }
    }
    #endregion

    public virtual void Enable(bool val)
    {
        isEnabled = val;
    }

    /// <summary>
    /// Reset this instance to default
    /// </summary>
    public virtual void Reset()
    {
        // Leaves valueName and isEnabled untouched; a ModLeveling keeps its per-level values, so
        // its getters still return level-based amounts after this.
        addition = 0f;
        multiplication = 0f;
    }

    #endregion
}
