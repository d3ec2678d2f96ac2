/*
 * Creates one copy of an ability prefab as a child and keeps a flag that decides whether it may be
 * used. Each use raises OnUseAbility and, for a player-controlled object, starts the ability's
 * creation bar. Awake builds the ability, and Start switches the component off when there is none.
 * EnableComponent and DisableComponent switch both the component and the ability.
 */
using UnityEngine;
using System;

public class AbilityComponent : BaseComponent
{
    public ActiveAbility mainAbilityPref;
    public ActiveAbility mainAbility { get; private set; }

    public bool canUseAbility { get; private set; }

    public event System.Action OnUseAbility;

    
    

    void Awake()
    {
        UpdateMainAbility();
    }

    /// <summary>
    /// Builds only when no ability exists yet and a prefab is set, so calls from Awake and
    /// EnableComponent create at most one child. The copy sits at this object's origin and is given
    /// this component before use is allowed.
    /// </summary>
    public void UpdateMainAbility()
    {
        if (mainAbility == null && mainAbilityPref != null)
        {
            GameObject gmo = Instantiate<GameObject>(mainAbilityPref.gameObject);
            gmo.transform.SetParent(transform);
            gmo.name = "_mainAbility";
            gmo.transform.localPosition = Vector3.zero;
            mainAbility = gmo.GetComponent<ActiveAbility>();
            mainAbility.SetComponent(this);
            canUseAbility = true;
            EnableAbility();
        }
    }

    void Start()
    {
        if (mainAbility == null)
        {
            DisableComponent();
        }
    }

    /// <summary>
    /// Only canUseAbility is checked here, so DisableAbility blocks use, while DisableComponent
    /// alone leaves the flag as it is.
    /// </summary>
    public void UseMainAbility()
    {
        if (!canUseAbility)
            return;

        mainAbility.UseAbility(this);

        if (OnUseAbility != null)
            OnUseAbility();

        if (obj.control == ControlType.Player)
            GameController.Instance.EnableAbilityCreateBar(mainAbility.timeCreate);
    }

    public void EnableAbility()
    {
        canUseAbility = true;
    }

    public void DisableAbility()
    {
        canUseAbility = false;
    }

    public override void EnableComponent()
    {
        base.EnableComponent();

        UpdateMainAbility();
        EnableAbility();
        mainAbility.UpdateAbilityState();
        
        EventsContainer.CallUpdateAbilityState(mainAbility);
    }

    public override void DisableComponent()
    {
        base.DisableComponent();

        if (mainAbility != null)
        {
            mainAbility.DisableAbility();
        }
    }
}
