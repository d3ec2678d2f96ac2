/*
 * Pairs a Modificator with a Level that SetLevel keeps at zero or more; Reset clears the
 * modificator's values and sets Level to 0.
 */
using UnityEngine;

[System.Serializable]
public class ModParameter
{
    public Modificator mod;
    public int Level { get; private set; }    

    public ModParameter(Modificator mod, int level = 0)
    {
        Level = level;
        this.mod = mod;  
    }

    public void SetLevel(int level)
    {
        Level = level <= 0 ? 0 : level;
    }

    public void Reset()
    {
        if(mod != null)
            mod.Reset();

        Level = 0;
    }
}
