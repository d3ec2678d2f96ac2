/*
 * Static helpers switch modificators on or off for one name or for all names. They work either in
 * one ModificatorController or in every active controller found in the scene, then raise that
 * controller's update events. GetModificator sums the outputs of all enabled modificators
 * registered under a name, giving the combined bonus for a base value. Toggling changes isEnabled
 * only, and registrations stay in the dictionaries.
 */
using UnityEngine;

public class ModifyUpdater
{    
    /// <summary>
    /// A null controller or an unknown name returns before any event is raised.
    /// </summary>
    public static void EnableAllModsInMcByValueName(string valueName, ModificatorController mc)
    {
        if (mc == null || !mc.MDictionary.ContainsKey(valueName))
            return;

        ModificatorsList ml = mc.MDictionary[valueName];

        foreach (var item in ml.Modificators)
        {
            item.Value.Enable(true);
        }

        // Per-name helpers on one controller raise only OnUpdateModificatorsByName, while the
        // all-names helpers below raise only OnUpdateModificators.
        if (mc.OnUpdateModificatorsByName != null)
            mc.OnUpdateModificatorsByName(valueName, mc);

    }

    /// <summary>
    /// Turned-off modificators stay registered and keep their list entries; GetModificator simply
    /// skips them.
    /// </summary>
    public static void DisableAllModsInMcByValueName(string valueName, ModificatorController mc)
    {
        if (mc == null || !mc.MDictionary.ContainsKey(valueName))
            return;

        ModificatorsList ml = mc.MDictionary[valueName];

        foreach (var item in ml.Modificators)
        {
            item.Value.Enable(false);
        }

        if (mc.OnUpdateModificatorsByName != null)
            mc.OnUpdateModificatorsByName(valueName, mc);
    }

    /// <summary>
    /// Raises OnUpdateModificators once after all lists are toggled, even when the dictionary is
    /// empty.
    /// </summary>
    public static void EnableAllModsInMc(ModificatorController mc)
    {
        if (mc == null)
            return;

        foreach (var item1 in mc.MDictionary)
        {
            foreach (var item in item1.Value.Modificators)
            {
                item.Value.Enable(true);
            }
        }

        if (mc.OnUpdateModificators != null)
            mc.OnUpdateModificators();
    }

    public static void DisableAllModsInMc(ModificatorController mc)
    {
        if (mc == null)
            return;

        foreach (var item1 in mc.MDictionary)
        {
            foreach (var item in item1.Value.Modificators)
            {
                item.Value.Enable(false);
            }
        }

        if (mc.OnUpdateModificators != null)
            mc.OnUpdateModificators();
    }

    /// <summary>
    /// GameObject.FindObjectsOfType skips inactive objects, so controllers on them keep their
    /// state; the whole scene is searched on each call.
    /// </summary>
    public static void EnableAllModsByValueName(string valueName)
    {
        ModificatorController[] mcs = GameObject.FindObjectsOfType<ModificatorController>();

        foreach (ModificatorController mc in mcs)
        {
            if (mc.MDictionary.ContainsKey(valueName))
            {
                ModificatorsList ml = mc.MDictionary[valueName];

                foreach (var item in ml.Modificators)
                {
                    item.Value.Enable(true);
                }

                // OnUpdateModificators fires only on controllers that hold the name, but
                // OnUpdateModificatorsByName below fires on every controller found, even one
                // without that name.
                if (mc.OnUpdateModificators != null)
                    mc.OnUpdateModificators();
            }

            if (mc.OnUpdateModificatorsByName != null)
                mc.OnUpdateModificatorsByName(valueName, mc);
        }
    }

    public static void DisableAllModsByValueName(string valueName)
    {
        ModificatorController[] mcs = GameObject.FindObjectsOfType<ModificatorController>();

        foreach (ModificatorController mc in mcs)
        {
            if (mc.MDictionary.ContainsKey(valueName))
            {
                ModificatorsList ml = mc.MDictionary[valueName];

                foreach (var item in ml.Modificators)
                {
                    item.Value.Enable(false);
                }

                if (mc.OnUpdateModificators != null)
                    mc.OnUpdateModificators();
            }

            if (mc.OnUpdateModificatorsByName != null)
                mc.OnUpdateModificatorsByName(valueName, mc);
        }
    }

    /// <summary>
    /// Toggles every modificator in every active controller and raises OnUpdateModificators once
    /// per controller.
    /// </summary>
    public static void EnableAllMods()
    {
        ModificatorController[] mcs = GameObject.FindObjectsOfType<ModificatorController>();

        foreach (ModificatorController mc in mcs)
        {
            foreach (var item1 in mc.MDictionary)
            {
                foreach (var item in item1.Value.Modificators)
                {
                    item.Value.Enable(true);
                }
            }

            if (mc.OnUpdateModificators != null)
                mc.OnUpdateModificators();
        }
    }

    public static void DisableAllMods()
    {
        ModificatorController[] mcs = GameObject.FindObjectsOfType<ModificatorController>();

        foreach (ModificatorController mc in mcs)
        {
            foreach (var item1 in mc.MDictionary)
            {
                foreach (var item in item1.Value.Modificators)
                {
                    item.Value.Enable(false);
                }
            }

            if (mc.OnUpdateModificators != null)
                mc.OnUpdateModificators();
        }
    }

    /// <summary>
    /// Each enabled entry adds its CalculateValue(baseVal) to the sum. Example: base 100 with two
    /// entries of multiplication 0.1 and addition 0 gives 10 + 10 = 20, not 120. A null controller
    /// is logged and yields 0, as do an empty dictionary and an unknown name.
    /// </summary>
    public static float GetModificator(float baseVal, string nameVal, ModificatorController mc)
    {
        float f = 0f;

        if (mc == null)
        {
            Debug.Log("Error update parameter: obj is null");
            return f;
        }

        if(mc.MDictionary == null || mc.MDictionary.Count == 0)
            return f;

        if (mc.MDictionary.ContainsKey(nameVal))
        {
            ModificatorsList ml = mc.MDictionary[nameVal];

            // проверить и отчистить мусор
            foreach (var item in ml.Modificators)
            {
                Modificator mod = item.Value;

                if (mod == null)
                {
                    mc.RemoveModificator(item.Key);
                }
                // применяем модификаторы

                else
                {
                    if(mod.isEnabled)
                        f += mod.CalculateValue(baseVal);
                }
            }
        }

        return f;
    }

    /// <summary>
    /// Same as the float version without the log message; each entry is cut to int before summing,
    /// so two entries worth 2.5 each give 4, not 5.
    /// </summary>
    public static int GetModificator(int baseVal, string nameVal, ModificatorController mc)
    {
        int f = 0;

        if (mc == null)
            return f;

        if (mc.MDictionary == null || mc.MDictionary.Count == 0)
            return f;

        if (mc.MDictionary.ContainsKey(nameVal))
        {
            ModificatorsList ml = mc.MDictionary[nameVal];

            // проверить и отчистить мусор
            foreach (var item in ml.Modificators)
            {
                Modificator mod = item.Value;

                if (mod == null)
                {
                    mc.RemoveModificator(item.Key);
                }
                // применяем модификаторы

                else
                {
                    if (mod.isEnabled)
                        f += mod.CalculateValue(baseVal);
                }
            }
        }

        return f;
    }
}
