/*
 * Base weapon: damage is base plus modifier bonus, and canUseWeapon follows the component's enable
 * state, starting true in Awake. UseWeapon here only raises OnUseWeapon; derived weapons such as
 * SuicideBomb check canUseWeapon and fire before calling it.
 */
using UnityEngine;

public class WeaponComponent : BaseComponent, IDamage, IModifycable
{
    [Range(1, maxDamage)]
    public int base_damage = 1;

    public const float maxDamage = 900;

    public IWeapon weapon;

    public int damage { get { return base_damage + bonus_damage; } }
    public int bonus_damage { get; set; }

    public System.Action<WeaponComponent> OnUseWeapon;

    public bool canUseWeapon
    {
        get;
        private set;
    }

    void Awake()
    {
        // The bonus starts at zero and is fetched only when EnableComponent or an update method
        // runs.
        bonus_damage = 0;
        EnableWeapon();
    }

    public virtual void UseWeapon()
    {
        // The event fires regardless of canUseWeapon; any gating is left to the override.
        if (OnUseWeapon != null)
            OnUseWeapon(this);
    }

    public void EnableWeapon()
    {
        canUseWeapon = true;
    }
    public void DisableWeapon()
    {
        canUseWeapon = false;
    }

    public override void EnableComponent()
    {
        base.EnableComponent();
        EnableWeapon();

        ModificatorController c = obj.GetComponent<ModificatorController>();
        UpdateModifyValues(c);
    }

    public override void DisableComponent()
    {
        base.DisableComponent();
        DisableWeapon();
    }

    public void UpdateModifyValues(ModificatorController controller)
    {
        // Only "Damage" modifiers apply; the bonus is recomputed from base_damage, not added to
        // the old bonus.
        bonus_damage = ModifyUpdater.GetModificator(base_damage, "Damage", controller);
    }
    public void UpdateModifyValueByName(string name, ModificatorController controller)
    {
        switch (name)
        {
            case "Damage":
                bonus_damage = ModifyUpdater.GetModificator(base_damage, name, controller);
                break;
        }
    }
}
