using UnityEngine;

/// <summary>
/// A patrol point of one team; AI robots walk between them.
/// </summary>
public class Waypoint : ObjectBase
{
    /// <summary>
    /// Backed by a serialized field, so the team is set in the scene, as for FlagPoint.
    /// </summary>
    public override Team ObjectTeam
    {
        get
        {
            return objectTeam;
        }
        set
        {
            objectTeam = value;
        }
    }

    [SerializeField]
    private Team objectTeam;

    public override void DestroyObject(bool respawn, bool destroyObj)
    {
        Destroy(gameObject);
    }
}
