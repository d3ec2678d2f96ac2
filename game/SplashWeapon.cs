/*
 * Adds a blast radius. Player-controlled objects gain stat level times value per level: base 22,
 * level 2 at 3 per level gives 28.
 */
using UnityEngine;

public class SplashWeapon : WeaponComponent
{
    public float base_damageRadius = 22;
    
    public float DamageRadius
    {
        get
        {
            float r = base_damageRadius;
            if (obj.control == ControlType.Player)
                r += PlayerData.ExplodeRadius_stat.CurLvl * PlayerData.ExplodeRadius_stat.ValuePerLvl;
            return r;
        } 
    }
}
