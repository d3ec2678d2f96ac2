using UnityEngine;

/// <summary>
/// A player improvement bought in the shop. The effect of a level is CurLvl x ValuePerLvl.
/// </summary>
public class StatBase
{
    public int Id { get; private set; }
    public string Name { get; private set; }
    public int MaxLvl { get; private set; }
    public float ValuePerLvl { get; private set; }

    private int _curLvl;
    public int CurLvl
    {
        get { return _curLvl; }
        set { _curLvl = Mathf.Clamp(value, 0, MaxLvl); }
    }

    public StatBase(int id, string name, int maxLvl, float valuePerLvl)
    {
        Id = id;
        Name = name;
        MaxLvl = maxLvl;
        ValuePerLvl = valuePerLvl;
    }
}
