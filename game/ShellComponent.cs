/*
 * Tracks an object's hit points and percentage resistance, both as base plus modifier bonus.
 * GetDamage takes off the resisted share. It then subtracts the rest from hitPointsLeft, or, when
 * that would reach zero, raises the global kill event and tells the owning object to destroy
 * itself with respawn set.
 */
using UnityEngine;

public class ShellComponent : BaseComponent, IShell, IReceiveDamage, IModifycable
{
    [Range(1, maxHitPoints)]
    public int base_hitPoints = 1;
    [Range(0, 100)]
    public float base_resistance;

    public const float maxHitPoints = 800f;

    public int hitPoints { get { return base_hitPoints + bonus_hitPoints; } }
    public int bonus_hitPoints { get; set; }
    public int hitPointsLeft { get; set; }
    public bool friendlyFire { get; set; }
    /// <summary>
    /// Capped at 100, so resistance can at most absorb all damage; there is no lower cap.
    /// </summary>
    public float resistance { get { return base_resistance + resistanceBonus > 100 ? 100 : base_resistance + resistanceBonus; } }
    public float resistanceBonus { get; set; }

    public float resistenceBase { get { return base_resistance; } }

    public float CalculateAbsorbDamage(float damage)
    {
        // Damage 50 with resistance 30 gives 50 * 0.3 = 15 absorbed, leaving 35.
        var absorbedShare = resistance / 100;
        var absDamage = damage * absorbedShare;
        return absDamage;
    }

    void Start()
    {
        // Uses whatever Hp bonus is set by then; a later Hp bonus change alone does not refill
        // hitPointsLeft.
        hitPointsLeft = hitPoints;
    }

    public void GetDamage(int damage, ObjectBase sender)
    {
        var dmg = damage - CalculateAbsorbDamage(damage);
        if (dmg < 0)
            dmg = 0;
        // The remainder is truncated, so 35.6 counts as 35. A hit equal to the remaining points
        // kills, and on a kill hitPointsLeft is left as it was.
        if (hitPointsLeft <= (int)dmg)
        {
            EventsContainer.CallKillObject(sender, obj);
            obj.DestroyObject(true, false);
        }
        else
        {
            hitPointsLeft -= (int)dmg;
        }
    }

    public override void EnableComponent()
    {
        base.EnableComponent();

        ModificatorController c = obj.GetComponent<ModificatorController>();
        UpdateModifyValues(c);
        // A robot that comes back starts with full HP.
        hitPointsLeft = hitPoints;
    }

    public override void DisableComponent()
    {
        base.DisableComponent();
    }
    public void UpdateModifyValues(ModificatorController controller)
    {
        // Hp bonus first, then resistance; the prints show resistance before and after the new
        // bonus.
        bonus_hitPoints = ModifyUpdater.GetModificator(base_hitPoints, "Hp", controller);
        print("resistance before: " + resistance);
        resistanceBonus = ModifyUpdater.GetModificator(base_resistance, "Resistance", controller);
        print("resistance after: " + resistance);
    }

    public void UpdateModifyValueByName(string name, ModificatorController controller)
    {
        switch (name)
        {
            case "Hp":
                bonus_hitPoints = ModifyUpdater.GetModificator(base_hitPoints, name, controller);
                break;
            case "Resistance":
                resistanceBonus = ModifyUpdater.GetModificator(base_resistance, name, controller);
                break;
        }
    }
}
