/*
 * Tracks a robot's flag carrying, its suicide cooldown and its exits from play. A trigger touching
 * a loose flag stores it as foundFlag and raises OnFindFlag. MoveToFlag then picks it up, if the
 * flag is close enough, and slows the robot with a MoveSpeed modificator. Touching its own team's
 * FlagPoint hands the carried flag over. Leaving play through suicide, disabling or destruction
 * drops the flag first. Modificator changes fan out to every IModifycable component on the object.
 */
using UnityEngine;

/// <summary>
/// A bomb robot. Its parts are the components on its object, looked up when read, so the shop can
/// read them on a prefab and CreatePlayer can add RobotModification after the robot exists.
/// </summary>
public class Robot : ObjectBase
{
    public int Price;
    public string Desc;
    public GameObject Model;

    /// <summary>
    /// The display model made by SpawnModelObj.
    /// </summary>
    public GameObject obj { get; private set; }

    public float SuicideCD = 10f;
    public float curSuicideCD { get; private set; }
    public float respawnTimeAfterSuicide = 5f;
    public float respawnTimeAfterDestroy = 10f;

    /// <summary>
    /// How far a found flag may be for MoveToFlag to take it.
    /// </summary>
    public float getFlagDistance = 4f;
    public Vector3 flagPosition = new Vector3(0, 2f, 0);

    public Flag gettedFlag { get; private set; }
    private Flag foundFlag;
    private Modificator flagSlow;

    public event System.Action<Flag> OnFindFlag;
    public event System.Action OnFailGetFlag;
    public event System.Action OnDestroyed;

    public MoveComponent move { get { return GetComponent<MoveComponent>(); } }
    public IMove Movement { get { return move.Movement; } }
    public IRotate Rotation { get { return move.Rotation; } }
    public ShellComponent shell { get { return GetComponent<ShellComponent>(); } }
    public SplashWeapon weapon { get { return GetComponent<SplashWeapon>(); } }
    public AbilityComponent ability { get { return GetComponent<AbilityComponent>(); } }
    public ModificatorController mc { get { return GetComponent<ModificatorController>(); } }
    public RobotModification rm { get { return GetComponent<RobotModification>(); } }

    public bool friendlyFire
    {
        get { return shell.friendlyFire; }
        set { shell.friendlyFire = value; }
    }

    /// <summary>
    /// The subscriptions push every modificator change to this object's IModifycable components;
    /// Awake throws if no ModificatorController is attached, since mc is looked up on each read.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mc.OnUpdateModificators += UpdateModifyValues;
        mc.OnUpdateModificatorsByName += UpdateModifyValueByName;
    }

    void Start()
    {
        // This applies the current values once, so components start right even if no change event
        // ever fires.
        UpdateModifyValues();
    }

    public override void UpdateMe()
    {
        // The countdown can end slightly below zero, for example 0.01 - 0.016 = -0.006, and
        // Suicide treats that as ready.
        if (curSuicideCD > 0f)
            curSuicideCD -= Time.deltaTime;
    }

    void UpdateModifyValues()
    {
        foreach (IModifycable item in GetComponents<IModifycable>())
        {
            item.UpdateModifyValues(mc);
        }
    }

    void UpdateModifyValueByName(string name, ModificatorController controller)
    {
        foreach (IModifycable item in GetComponents<IModifycable>())
        {
            item.UpdateModifyValueByName(name, controller);
        }
    }

    public void SpawnModelObj(Transform point)
    {
        obj = Instantiate(Model, point.position, point.rotation);
    }

    void OnTriggerEnter(Collider col)
    {
        // Using the root lets a collider on a child of a flag or point count; a root without
        // ObjectBase gives null, and both casts below then fail.
        ObjectBase other = col.transform.root.GetComponent<ObjectBase>();

        Flag flag = other as Flag;
        if (flag != null)
        {
            // A team's own flag lying on its own point is not to be taken.
            bool onOwnPoint = flag.ObjectTeam == ObjectTeam
                && Vector3.Distance(flag.transform.position, flag.flagPoint.transform.position) < 0.01f;
            // Only a flag with no owner is found, and only while this robot carries none.
            if (flag.owner == null && gettedFlag == null && !onOwnPoint)
            {
                foundFlag = flag;
                if (OnFindFlag != null)
                    OnFindFlag(flag);
            }
            // Returning here keeps a flag from also being checked as a point.
            return;
        }

        FlagPoint point = other as FlagPoint;
        if (point != null && point.ObjectTeam == ObjectTeam && gettedFlag != null)
        {
            // Releasing first clears the carry state and the slow before the point takes the flag;
            // unlike DropFlag, no drop event is raised.
            Flag carried = ReleaseFlag();
            point.AddFlag(carried, this);
        }
    }

    public void MoveToFlag()
    {
        Flag flag = foundFlag;
        // This fails if nothing was found, if someone took the flag meanwhile, if this robot
        // already carries one, or if the flag is too far: with getFlagDistance 4, a distance of 5
        // fails.
        if (flag == null || flag.owner != null || gettedFlag != null
            || Vector3.Distance(transform.position, flag.transform.position) > getFlagDistance)
        {
            if (OnFailGetFlag != null)
                OnFailGetFlag();
            return;
        }

        gettedFlag = flag;
        flag.OnPickUp(this);
        flag.DisableTrigger();
        flag.DisableCollider();
        // Parenting makes the flag follow the robot at the local offset flagPosition.
        flag.transform.SetParent(transform);
        flag.transform.localPosition = flagPosition;

        // The third argument is speedFactor - 1, so a speedFactor of 0.7 gives -0.3; the instance
        // is kept so ReleaseFlag removes exactly this one.
        flagSlow = new Modificator("MoveSpeed", 0f, flag.speedFactor - 1f);
        mc.TryAddModificator(flagSlow);

        EventsContainer.CallPickUpFlag(this, flag);
    }

    Flag ReleaseFlag()
    {
        // gettedFlag must be non-null here, which both callers ensure.
        Flag flag = gettedFlag;
        gettedFlag = null;
        foundFlag = null;
        mc.RemoveModificator(flagSlow);
        flag.EnableCollider();
        flag.OnDrop();
        return flag;
    }

    void DropFlag()
    {
        if (gettedFlag == null)
            return;
        Flag flag = ReleaseFlag();
        EventsContainer.CallDropFlag(this, flag);
    }

    public void Suicide()
    {
        if (curSuicideCD > 0f)
            return;

        weapon.UseWeapon();
        EventsContainer.CallSuicide(this);
        curSuicideCD = SuicideCD;
        // A suicide always asks for a respawn, using the suicide delay.
        Leave(true, RespawnTime(respawnTimeAfterSuicide, PlayerData.TimeAfterSuicide_stat));
    }

    public override void DestroyObject(bool respawn, bool destroyObj)
    {
        if (destroyObj)
        {
            // Destruction still drops the flag, but the robot does not respawn.
            DropFlag();
            ObjectController.DestroyObject(this);
            if (OnDestroyed != null)
                OnDestroyed();
            return;
        }
        Leave(respawn, RespawnTime(respawnTimeAfterDestroy, PlayerData.TimeAfterDestroy_stat));
    }

    /// <summary>
    /// The player's bought stat shortens the time: its ValuePerLvl is negative.
    /// </summary>
    float RespawnTime(float time, StatBase stat)
    {
        // Only the player's time is adjusted: 10 + 2 × -1.5 gives 7, while AI robots keep 10.
        if (control == ControlType.Player)
            time += stat.CurLvl * stat.ValuePerLvl;
        return time;
    }

    void Leave(bool respawn, float time)
    {
        // The flag is released and its drop announced before the robot is disabled.
        DropFlag();
        ObjectController.DisableObject(this, respawn, time);
        if (OnDestroyed != null)
            OnDestroyed();
    }
}
