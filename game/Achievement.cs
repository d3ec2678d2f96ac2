using UnityEngine;

/// <summary>
/// Achievement prefab. It is earned by killing kills robots in one multi-kill.
/// </summary>
public class Achievement : MonoBehaviour
{
    public int prefabID;
    public string Name;
    public int kills;
}
