/*
 * Stores modificators keyed by each one's GetHashCode, so adding an instance already present does
 * nothing, and removal works with either the instance or that key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ModificatorsList
{
    public Dictionary<int, Modificator> Modificators
    {
        get { return _mods; }
        private set { _mods = value; }
    }

    private Dictionary<int, Modificator> _mods = new Dictionary<int, Modificator>();

    public ModificatorsList() { }

    public ModificatorsList(Modificator firstMod)
    {
        if (firstMod != null)
            TryAddModificator(firstMod);
    }

    public void TryAddModificator(Modificator mod)
    {
        int hash = mod.GetHashCode();

        if (_mods.ContainsKey(hash))
            return;

        _mods.Add(hash, mod);
    }

    public void RemoveModificator(Modificator mod)
    {
        int hash = mod.GetHashCode();

        if (!_mods.ContainsKey(hash))
            return;

        _mods.Remove(hash);
    }

    /// <summary>
    /// Expects the same GetHashCode key; an unknown key is only logged.
    /// </summary>
    public void RemoveModificator(int id)
    {
        if (!_mods.ContainsKey(id))
        {
            Debug.Log("modificator №" + id + " not found");
            return;
        }

        _mods.Remove(id);
    }
}
