/*
 * Groups modificators by valueName, with one ModificatorsList per name. It raises
 * OnUpdateModificatorsByName with the name after an add or a removal by instance, so listeners can
 * recompute that one value. Clearing everything raises OnUpdateModificators instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModificatorController : MonoBehaviour
{
    #region Variables
    #region PublicVariables
    public System.Action OnUpdateModificators;
    public System.Action<string, ModificatorController> OnUpdateModificatorsByName;
    #endregion

    #region PrivateVariables
    private Dictionary<string, ModificatorsList> _mDict = new Dictionary<string, ModificatorsList>();
    #endregion


    #endregion

    #region Properties
    public Dictionary<string, ModificatorsList> MDictionary
    {
        get
        {
            return _mDict;
        }
        private set
        {
            _mDict = value;
        }
    }
    #endregion

    #region Methods
    #region PublicMethods
    public void TryAddModificator(Modificator mod)
    {
        if (mod == null)
            return;

        // A modificator without a name cannot be grouped, so it is logged and dropped.
        if (mod.valueName == string.Empty)
        {
            print("error add modificator: value name is empty");
            return;
        }

        // The first modificator for a name creates its list; later ones join it, and an instance
        // already present is skipped.
        if (MDictionary.ContainsKey(mod.valueName)) MDictionary[mod.valueName].TryAddModificator(mod);
        else MDictionary.Add(mod.valueName, new ModificatorsList(mod));

        if (OnUpdateModificatorsByName != null)
			OnUpdateModificatorsByName(mod.valueName, this);
    }
   

    public void RemoveModificator(Modificator mod)
    {
        if (!MDictionary.ContainsKey(mod.valueName))
            return;

        ModificatorsList ml = MDictionary[mod.valueName];
        // The list for a name stays in the dictionary even after its last entry is removed.
        ml.RemoveModificator(mod);

		if (OnUpdateModificatorsByName != null)
			OnUpdateModificatorsByName(mod.valueName, this);
    }

    /// <summary>
    /// Checks every list because the key carries no name; unlike the other removals it raises no
    /// event.
    /// </summary>
    public void RemoveModificator(int id)
    {
        foreach (var item in MDictionary)
        {
            if (item.Value.Modificators.ContainsKey(id))
            {
                item.Value.RemoveModificator(id);
            }
        }
    }

	public void RemoveAllModificators()
	{
		MDictionary.Clear ();
        if (OnUpdateModificators != null)
			OnUpdateModificators();
	}
    #endregion


    #endregion
}
