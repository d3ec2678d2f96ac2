/*
 * Base component for a robot ability. It holds a level, per-parameter levels and a list of
 * leveling mods, and each subclass decides how the ability turns on and off. The protected helpers
 * act only after SetComponent has linked an AbilityComponent whose obj carries a
 * ModificatorController; otherwise they change nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Ability : MonoBehaviour
{
    /// <summary>
    /// Shared cap on a parameter level; the shop refuses to raise an ability parameter past it.
    /// </summary>
    public static int parameterMaxLvl = 5;

    public int level = 1;
    public AbilityComponent component { get; protected set; }
    public string name;
    public Sprite icon;
    public List<ModLeveling> mods;

    public int updatingParamsCount = 2;
    [SerializeField]
    protected int[] parameterLvl = new int[2];
    public int[] paramsLvl
    {
        get
        {
            return parameterLvl;
        }        
    }

    public void SetComponent(AbilityComponent component)
    {
        this.component = component;
    }

    /// <summary>
    /// Each mod is switched on before it is handed to the controller. The disable path reverses
    /// this: each mod is removed from the controller before it is switched off.
    /// </summary>
    protected virtual void EnableAblilityParams()
    {
        if (component != null && component.obj != null)
        {
            ModificatorController modController = component.obj.GetComponent<ModificatorController>();
            if (modController != null)
            {
                foreach (ModLeveling mod in mods)
                {
                    mod.Enable(true);
                    modController.TryAddModificator(mod);
                }
            }
        }
    }

    protected virtual void DisableAbilityParams()
    {
        if (component != null && component.obj != null)
        {
            ModificatorController modController = component.obj.GetComponent<ModificatorController>();
            if (modController != null)
            {
                foreach (ModLeveling mod in mods)
                {
                    Debug.Log("remove mod " + mod.valueName);
                    modController.RemoveModificator(mod);
                    mod.Enable(false);
                }
            }
        }
    }
    public abstract void EnableAbility();
    public abstract void DisableAbility();
}
