/*
 * A capture point whose team comes from an Inspector field. AddFlag files a flag by team, moves it
 * onto the point and raises the global set-flag event.
 */
using UnityEngine;

public class FlagPoint : ObjectBase
{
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

    public Flag flag { get; private set; }
    public Flag flagEnemy { get; private set; }


    public void AddFlag(Flag flg, ObjectBase owner)
    {
        // A flag of this point's team fills flag and any other fills flagEnemy, replacing the
        // previous one; parent and owner stay unchanged.
        if (flg.ObjectTeam == ObjectTeam)
            flag = flg;
        else
            flagEnemy = flg;
        flg.flagPoint = this;
        flg.gameObject.transform.position = transform.position;
        print("Flag " + ObjectTeam + " position: " + transform.position);

        EventsContainer.CallSetFlagToFlagPoint(this, owner);
    }

    public override void DestroyObject(bool respawn, bool destroyObj)
    {
        Destroy(gameObject);
    }
}
