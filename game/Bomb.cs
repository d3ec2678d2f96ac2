using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Area weapon centred on the owner. Shoot spawns the explosion prefab, pushes every rigidbody root
/// in range and damages each damage receiver, skipping the owner and, unless the receiver allows
/// friendly fire, the owner's team.
/// </summary>
public class Bomb : IWeapon 
{
    private float _damageRadius;
    private ObjectBase _owner;
    private GameObject _explodePref;

    /// <summary>
    /// BombVisualSensor also uses this value to size the red zone, and AI to self-destruct without
    /// a roll, so changing it moves the full-damage area, its indicator and the bots' sure range.
    /// </summary>
    public const float effectiveRadiusPercent = 0.3f; // процент зоны действия от полной area радиуса
    private float _explosionForceFactor = 1.5f;

    public Bomb(float dmgRadius, ObjectBase owner, GameObject explodePref)
    {
        _damageRadius = dmgRadius;
        _owner = owner;
        _explodePref = explodePref;
    }

    /// <summary>
    /// Inside the inner zone the factor is a flat 500; outside it, the factor falls with distance,
    /// 1 - distance / maxRadius. Example with maxRadius 10: at distance 2 the factor is 500, and at
    /// 6 it is 0.4.
    /// </summary>
    private float GetDamageFactor(float distance, float maxRadius)
    {
        float f = 0.0f;

        float effectiveRadius = maxRadius * effectiveRadiusPercent;
        if(distance <= effectiveRadius)
        {
            f = 500.0f;
        }
        else
        {
            f = 1.0f - distance / maxRadius;
        }

        return f;
    }

    public void Shoot(int damage)
    {
        GameObject expl = GameObject.Instantiate(_explodePref, _owner.transform.position, _owner.transform.rotation);
        Collider[] colliders = Physics.OverlapSphere(_owner.transform.position, _damageRadius);
        // Each root is pushed and damaged once, however many of its colliders are in range.
        var hitRoots = new HashSet<Transform>();

        for (int i = 0; i < colliders.Length; i++)
        {
            // не наносить урон себе
            if (colliders[i].transform.root.GetComponent<ObjectBase>() == _owner)
                continue;

            if (!hitRoots.Add(colliders[i].transform.root))
                continue;

            // получить интерфейс для нанесения урона
            IReceiveDamage damageResiver = colliders[i].transform.root.GetComponent<IReceiveDamage>();

            // произвести взрывной толчок
            Rigidbody rb = colliders[i].transform.root.GetComponent<Rigidbody>();
            if(rb != null)
            {
                // The push comes before the team check, so allies are pushed even when friendly
                // fire spares them from damage.
                rb.AddExplosionForce(damage * _explosionForceFactor, expl.transform.position, _damageRadius);
            }

            if (damageResiver != null)
            {
                ITeam target = colliders[i].transform.root.GetComponent<ITeam>();
                ITeam owner = _owner.GetComponent<ITeam>();

                // рассчет расстояния от цента до объекта
                float distance = (_owner.transform.position - colliders[i].transform.position).magnitude;

                float dmg = damage * GetDamageFactor(distance, _damageRadius);

                // если Получивший и Нападающий дружественны, а дружественный огонь запрещён - не наносить урон
                if (target != null && owner != null &&
                    target.ObjectTeam == owner.ObjectTeam && !damageResiver.friendlyFire)
                    continue;

                // The cast truncates toward zero, so a damage of 0.6 becomes 0.
                damageResiver.GetDamage((int)dmg, _owner);
            }
        }
    }
}
