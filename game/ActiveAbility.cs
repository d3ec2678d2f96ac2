using UnityEngine;
using System.Collections;

/// <summary>
/// An ability used on demand: it is created for timeCreate, stays on for timeActive, then cools
/// down for timeCooldown before it is ready again. Every change of state is announced.
/// </summary>
public abstract class ActiveAbility : Ability
{
    public enum State
    {
        Creating,
        Enabled,
        Cooldown,
        Ready
    }

    public State state { get; private set; }

    public float timeCreate = 1f;
    public float timeActive = 4f;
    public float timeCooldown = 10f;
    public float curTimeCooldown { get; private set; }

    /// <summary>
    /// One question and one sprite a parameter, shown by the shop.
    /// </summary>
    public string[] txt_buyParameter;
    public Sprite[] sprite_parameter;

    /// <summary>
    /// False while the timer runs; the timer stops with the object when the robot leaves.
    /// </summary>
    private bool running;

    void Awake()
    {
        state = State.Ready;
    }

    void OnDisable()
    {
        running = false;
    }

    public void UseAbility(AbilityComponent component)
    {
        // A robot that is away (its object inactive) cannot use it.
        if (state != State.Ready || !gameObject.activeInHierarchy)
            return;

        SetComponent(component);
        component.DisableAbility();
        StartCoroutine(AbilityTimer());
    }

    /// <summary>
    /// After the robot was away the timer is gone: the ability is switched off and ready.
    /// </summary>
    public void UpdateAbilityState()
    {
        if (running || state == State.Ready)
            return;

        if (state == State.Enabled)
            DisableAbility();
        curTimeCooldown = 0f;
        SetState(State.Ready);
    }

    /// <summary>
    /// Stores the bought levels; parameter i sets the level of mods[i].
    /// </summary>
    public void UpdateParameterLvl(int[] lvls)
    {
        for (int i = 0; i < lvls.Length; i++)
        {
            parameterLvl[i] = lvls[i];
            mods[i].SetLevel(lvls[i]);
        }
    }

    void SetState(State newState)
    {
        state = newState;
        EventsContainer.CallUpdateAbilityState(this);
    }

    IEnumerator AbilityTimer()
    {
        running = true;

        SetState(State.Creating);
        EventsContainer.CallStartCreatingAbility(this);
        float t = timeCreate;
        while (t > 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        SetState(State.Enabled);
        EnableAbility();
        t = timeActive;
        while (t > 0f)
        {
            t -= Time.deltaTime;
            yield return null;
        }

        DisableAbility();
        curTimeCooldown = timeCooldown;
        SetState(State.Cooldown);
        EventsContainer.CallStartCooldownAbility(this);
        while (curTimeCooldown > 0f)
        {
            curTimeCooldown -= Time.deltaTime;
            yield return null;
        }

        curTimeCooldown = 0f;
        running = false;
        SetState(State.Ready);
        component.EnableAbility();
    }
}
