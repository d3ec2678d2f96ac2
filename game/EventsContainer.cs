/*
 * Holds the game's global events as static C# events with a matching Call method for each, so any
 * class can subscribe and any class can raise them. A C# event can only be invoked inside its
 * declaring class, which is why raising goes through these wrappers. Each wrapper checks for
 * subscribers first, so raising an event nobody listens to does nothing. Being static, handlers
 * stay attached unless CleanData drops them.
 */
using UnityEngine;

public static class EventsContainer
{
    /// <summary>
    /// Raised through CallReturnToMenu; CleanData leaves its subscribers in place.
    /// </summary>
    public delegate void ReturnToMenu();
    public static event ReturnToMenu OnReturnToMenu;

    public delegate void Suicide(Robot robot);
    public static event Suicide OnSuicide;

    public delegate void Acceleration(Robot robot);
    public static event Acceleration OnAcceleration;

    /// <summary>
    /// ShellComponent raises this with the attacker as killer just before calling the victim's
    /// DestroyObject.
    /// </summary>
    public delegate void KillObject(ObjectBase killer, ObjectBase victim);
    public static event KillObject OnKillObject;

    public delegate void CreateObject(ObjectBase obj);
    public static event CreateObject OnCreateObject;

    public delegate void EnableObject(ObjectBase obj);
    public static event EnableObject OnEnableObject;

    public delegate void DisableObject(ObjectBase obj);
    /// <summary>
    /// Like OnReturnToMenu, this is not cleared by CleanData.
    /// </summary>
    public static event DisableObject OnDisableObject;

    public delegate void AddToRespawnObject(ObjectToRespawn toResp);
    public static event AddToRespawnObject OnAddObjectToRespawn;

    public delegate void ObjectsCreated();
    public static event ObjectsCreated OnObjectsCreated;

    public delegate void PickUpFlag(ObjectBase obj, Flag flag);
    public static event PickUpFlag OnPickUpFlag;

    public delegate void DropFlag(ObjectBase obj, Flag flag);
    public static event DropFlag OnDropFlag;

    /// <summary>
    /// FlagPoint.AddFlag raises this after moving a flag onto the point, passing whoever placed it.
    /// </summary>
    public delegate void SetFlagToFlagPoint(FlagPoint flagPoint, ObjectBase owner);
    public static event SetFlagToFlagPoint OnSetFlagToFlagPoint;

    public delegate void AsquireImporvement();
    public static event AsquireImporvement OnAsquireImporvement;

    public delegate void MultiKill(ObjectBase killer, int killsCount);
    public static event MultiKill OnMultiKill;

    public delegate void GetAchieve();
    public static event GetAchieve OnGetAchieve;

    public delegate void UpdateObjectTeamVisible(ITeam team, IVisible visible);
    public static event UpdateObjectTeamVisible OnUpdateObjectTeamVisible;

    public delegate void StartCreatingAbility(ActiveAbility ability);
    public static event StartCreatingAbility OnStartCreatingAbility;

    public delegate void StartCooldownAbility(ActiveAbility ability);
    public static event StartCooldownAbility OnStartCooldownAbility;

    public delegate void UpdateAbilityState(ActiveAbility ability);
    public static event UpdateAbilityState OnUpdateAbilityState;

    /// <summary>
    /// Drops the subscribers of every event except OnReturnToMenu and OnDisableObject, so handlers
    /// added before this call are no longer reached through the cleared events.
    /// </summary>
    public static void CleanData()
    {
        OnSuicide = null;
        OnAcceleration = null;
        OnKillObject = null;
        OnCreateObject = null;
        OnEnableObject = null;
        OnAddObjectToRespawn = null;
        OnObjectsCreated = null;
        OnPickUpFlag = null;
        OnDropFlag = null;
        OnSetFlagToFlagPoint = null;
        OnAsquireImporvement = null;
        OnMultiKill = null;
        OnGetAchieve = null;
        OnUpdateObjectTeamVisible = null;
        OnStartCreatingAbility = null;
        OnStartCooldownAbility = null;
        OnUpdateAbilityState = null;
    }

    /// <summary>
    /// Subscribers run in the order they were added; an exception thrown by one stops the rest from
    /// running.
    /// </summary>
    public static void CallUpdateAbilityState(ActiveAbility ability)
    {
        if (OnUpdateAbilityState != null)
            OnUpdateAbilityState(ability);
    }

    public static void CallStartCreatingAbility(ActiveAbility ability)
    {
        if (OnStartCreatingAbility != null)
            OnStartCreatingAbility(ability);
    }

    public static void CallStartCooldownAbility(ActiveAbility ability)
    {
        if (OnStartCooldownAbility != null)
            OnStartCooldownAbility(ability);
    }

    public static void CallUpdateObjectTeamVisible(ITeam team, IVisible visible)
    {
        if (OnUpdateObjectTeamVisible != null)
            OnUpdateObjectTeamVisible(team, visible);
    }

    public static void CallGetAchieve()
    {
        if (OnGetAchieve != null)
            OnGetAchieve();
    }

    public static void CallAcceleration(Robot robot)
    {
        if (OnAcceleration != null)
            OnAcceleration(robot);
    }

    /// <summary>
    /// No check on killsCount here: whatever number the caller passes reaches subscribers.
    /// </summary>
    public static void CallMultiKill(ObjectBase killer, int killsCount)
    {
        if (OnMultiKill != null)
            OnMultiKill(killer, killsCount);
    }

    public static void CallAsquireImporvement()
    {
        if (OnAsquireImporvement != null)
            OnAsquireImporvement();
    }

    public static void CallSuicide(Robot robot)
    {
        if (OnSuicide != null)
            OnSuicide(robot);
    }

    /// <summary>
    /// Because ShellComponent raises this before DestroyObject runs, handlers see the victim before
    /// its destruction or respawn handling.
    /// </summary>
    public static void CallKillObject(ObjectBase killer, ObjectBase victim)
    {
        if (OnKillObject != null)
            OnKillObject(killer, victim);
    }
    public static void CallObjectsCreated()
    {
        if (OnObjectsCreated != null)
            OnObjectsCreated();
    }

    public static void CallDisableObject(ObjectBase obj)
    {
        if (OnDisableObject != null)
            OnDisableObject(obj);
    }

    public static void CallReturnToMenu()
    {
        if (OnReturnToMenu != null)
            OnReturnToMenu();
    }
    public static void CallCreateObject(ObjectBase obj)
    {
        if (OnCreateObject != null)
            OnCreateObject(obj);
    }
    public static void CallEnableObject(ObjectBase obj)
    {
        if (OnEnableObject != null)
            OnEnableObject(obj);
    }
    public static void CallAddObjectToRespawn(ObjectToRespawn toResp)
    {
        if (OnAddObjectToRespawn != null)
            OnAddObjectToRespawn(toResp);
    }

    /// <summary>
    /// This only notifies subscribers; it does not invoke the flag's own OnPickUp action, which is
    /// what sets the owner.
    /// </summary>
    public static void CallPickUpFlag(ObjectBase obj, Flag flag)
    {
        if (OnPickUpFlag != null)
            OnPickUpFlag(obj, flag);
    }
    /// <summary>
    /// Likewise separate from the flag's own OnDrop action, which does the resetting.
    /// </summary>
    public static void CallDropFlag(ObjectBase obj, Flag flag)
    {
        if (OnDropFlag != null)
            OnDropFlag(obj, flag);
    }

    public static void CallSetFlagToFlagPoint(FlagPoint flagPoint, ObjectBase owner)
    {
        if (OnSetFlagToFlagPoint != null)
            OnSetFlagToFlagPoint(flagPoint, owner);
    }
}
