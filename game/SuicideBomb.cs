/*
 * Builds a Bomb from current radius, damage and prefab, then raises OnUseWeapon through the base;
 * nothing happens while disabled.
 */
using UnityEngine;

public class SuicideBomb : SplashWeapon
{
    public GameObject ExplodePrefab;

    public override void UseWeapon()
    {
        if (!canUseWeapon)
            return;
        Bomb b = new Bomb(DamageRadius, obj, ExplodePrefab);
        b.Shoot(damage);
        base.UseWeapon();
    }
}
