/*
 * A coroutine rescans objectsToTestDistance every frequency seconds, measuring each object's
 * distance from this sensor and showing or hiding its HP bar. It sorts the player's enemies into
 * zones around the owner's weapon DamageRadius, all keyed by object Id. Each Hit event fires only
 * when an object enters its zone. The red and yellow projectors show whether any enemy is inside
 * the full-damage or the partial-damage radius, and the scan runs only while the component is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BombVisualSensor : MonoBehaviour 
{
    [HideInInspector]
    public Robot owner;

    public ParticleSystem fullDamageSensor;
    public ParticleSystem partOfDamageSensor;

    public Projector projector_redZone;
    public Projector projector_yellowZone;

    public float frequency = 0.2f; // частота теста дистанции

    public Vector3 position = new Vector3(0, -0.57f, 0); // положение на карте

    /// <summary>
    /// Only objects listed here are scanned; the key is also the one looked up in
    /// UIGame.Instance.hpBar.
    /// </summary>
    public Dictionary<uint, ObjectBase> objectsToTestDistance = new Dictionary<uint, ObjectBase>();

    public System.Action<ObjectBase> OnObjectHitRedZone;
    public System.Action<ObjectBase> OnObjectHitYellowZone;
    public System.Action<ObjectBase> OnObjectHitNearYellowZone;

    /// <summary>
    /// Example with DamageRadius 10: red holds enemies within 3, yellow those within 10 (so every
    /// red member is also yellow), and near-yellow those beyond 10 up to 25.
    /// </summary>
    public Dictionary<uint, ObjectBase> objectsInRedZone   = new Dictionary<uint, ObjectBase>();
    public Dictionary<uint, ObjectBase> objectsInYellowZone   = new Dictionary<uint, ObjectBase>();
    public Dictionary<uint, ObjectBase> objectsNearYellowZone  = new Dictionary<uint, ObjectBase>();

    
    /// <summary>
    /// Both projectors start hidden until a scan finds an enemy in range.
    /// </summary>
    private void Awake()
    {
        projector_redZone.enabled = false;
        projector_yellowZone.enabled = false;
    }

    void OnEnable()
    {
        StartCoroutine(UpdateObjectsDistanceTimer());
    }

    /// <summary>
    /// This stops the scan and hides the HP bars of every watched object and both projectors. The
    /// zone dictionaries keep their contents.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();

        // These checks let the HP-bar cleanup be skipped when UIGame or its bar table is not
        // available.
        if (UIGame.Instance != null && UIGame.Instance.hpBar != null)
        {
            foreach (var item in objectsToTestDistance)
            {
                if (UIGame.Instance.hpBar.ContainsKey(item.Key))
                {
                    if (UIGame.Instance.hpBar[item.Key].gameObject != null)
                    {
                        UIGame.Instance.hpBar[item.Key].gameObject.SetActive(false);
                    }
                }
            }
        }

        HideFullDamageSensor();
        HidePartOfDamageSensor();
    }

    /// <summary>
    /// Returns false when the Id is already present, which is how callers raise zone events only on
    /// entry.
    /// </summary>
    bool AddObjectToRedZone(ObjectBase obj)
    {
        if(objectsInRedZone.ContainsKey(obj.Id))
            return false;

        objectsInRedZone.Add(obj.Id, obj);
        return true;
    }

    bool AddObjectToYellowZone(ObjectBase obj)
    {
        if(objectsInYellowZone.ContainsKey(obj.Id))
            return false;
        
        objectsInYellowZone.Add(obj.Id, obj);
        return true;
    }

    bool AddObjectToNearYellowZone(ObjectBase obj)
    {
        if(objectsNearYellowZone.ContainsKey(obj.Id))
            return false;
        
        objectsNearYellowZone.Add(obj.Id, obj);
        return true;
    }

    /// <summary>
    /// The Remove helpers ignore Ids that are not present, so callers can remove on every scan
    /// without tracking membership.
    /// </summary>
    bool RemoveObjectFromNearYellowZone(uint id)
    {
        if(!objectsNearYellowZone.ContainsKey(id))
            return false;

        objectsNearYellowZone.Remove(id);
        return true;
    }

    bool RemoveObjectFromRedZone(uint id)
    {
        if(!objectsInRedZone.ContainsKey(id))
            return false;
        
        objectsInRedZone.Remove(id);
        return true;
    }

    bool RemoveObjectFromYellowZone(uint id)
    {
        if(!objectsInYellowZone.ContainsKey(id))
            return false;
        
        objectsInYellowZone.Remove(id);
        return true;
    }
 

    /// <summary>
    /// Sizes the red projector to DamageRadius times Bomb.effectiveRadiusPercent; with radius 10
    /// the size is 3.
    /// </summary>
    public void ShowFullDamageSensor()
    {
        float factor = owner.weapon.DamageRadius * Bomb.effectiveRadiusPercent;

        projector_redZone.orthographicSize = factor;

        projector_redZone.enabled = true;
    }

    public void ShowPartOfDamageSensor()
    {
        float factor = owner.weapon.DamageRadius;

        projector_yellowZone.orthographicSize = factor;

        projector_yellowZone.enabled = true;
    }

    public void HideFullDamageSensor()
    {
        projector_redZone.enabled = false;
    }

    public void HidePartOfDamageSensor()
    {
        projector_yellowZone.enabled = false;
    }

    /// <summary>
    /// delay starts at frequency and drops by the frame time each frame, so the first scan comes
    /// one period after enabling; with 0.2 at 60 frames per second a scan runs about every 12
    /// frames. The two flags are cleared per scan and record whether any enemy reached the red or
    /// yellow zone.
    /// </summary>
    private IEnumerator UpdateObjectsDistanceTimer()
    {
        float delay = frequency;
        bool fullDamageTarget = false;
        bool partDamageTarget = false;
    
        while(true)
        {
            if(delay <= 0f)
            {
                fullDamageTarget = false;
                partDamageTarget = false;
                delay = frequency;

                foreach (var item in objectsToTestDistance)
                {
                    // Inactive objects are skipped before any zone update, so they keep their zone
                    // membership until they are active again.
                    ObjectBase target = item.Value;

                    // проверка активен ли компонет объекта
                    if(!target.isActiveAndEnabled)
                        continue;

                    // Distance is taken from this sensor's own transform, not from the owner's.
                    float distance = (this.transform.position - item.Value.transform.position).magnitude;

                    // отображение HP у целей
                    if(distance <= owner.weapon.DamageRadius)
                    {
                        // HP bars are handled for every watched object within DamageRadius,
                        // teammates included, because the team filter comes later.
                        if(UIGame.Instance.hpBar.ContainsKey(target.Id))
                        {
                            // определяем, перед ли нами объект
                            float factor = Camera.main.WorldToViewportPoint(target.transform.position).z;
                            // A negative viewport z means the object is behind the camera, so its
                            // bar is hidden.
                            if(factor < 0f)
                            {
                                UIGame.Instance.hpBar[target.Id].gameObject.SetActive(false);
                            }
                            else
                            {
                                UIGame.Instance.hpBar[target.Id].gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if(UIGame.Instance.hpBar.ContainsKey(target.Id))
                        {
                            UIGame.Instance.hpBar[target.Id].gameObject.SetActive(false);
                        }
                    }

                    // From here on only enemies of the player robot count; the player and its
                    // teammates never enter a zone or raise an event.
                    if(target == GameController.playerRobot || !target.isActiveAndEnabled || target.ObjectTeam == GameController.playerRobot.ObjectTeam)
                        continue;

                    // отправка объекта на уничтожение
                    if(distance <= owner.weapon.DamageRadius * Bomb.effectiveRadiusPercent)
                    {
                        fullDamageTarget = true;

                        if(AddObjectToRedZone(target))
                        {
                            if(OnObjectHitRedZone != null)
                                OnObjectHitRedZone.Invoke(target);
                        }
                    }
                    else
                    {
                        // Leaving the inner radius drops the object from red without any event;
                        // exits are not reported.
                        RemoveObjectFromRedZone(target.Id);
                    }

                    // отправка объекта на попутный урон
                    if(distance <= owner.weapon.DamageRadius)
                    {
                        partDamageTarget = true;
                        // Entering yellow clears near-yellow first, so an object is never in both
                        // at once.
                        RemoveObjectFromNearYellowZone(target.Id);

                        if(AddObjectToYellowZone(target))
                        {
                            if(OnObjectHitYellowZone != null)
                                OnObjectHitYellowZone.Invoke(target);
                        }
                    }
                    else
                    {
                        RemoveObjectFromYellowZone(target.Id);

                        // добавим если вблизи опасной зоны (+15м)
                        if(distance <= owner.weapon.DamageRadius + 15)
                        {
                            // Fires only on entry to the band from DamageRadius to DamageRadius +
                            // 15; with radius 10 that is more than 10 up to 25.
                            if(AddObjectToNearYellowZone(target))
                            {
                                if(OnObjectHitNearYellowZone != null)
                                    OnObjectHitNearYellowZone.Invoke(target);
                            }
                        }
                        else
                        {
                            RemoveObjectFromNearYellowZone(target.Id);
                        }
                    }
                }

                // The yellow projector shows whenever any enemy is inside DamageRadius, the red one
                // only while an enemy is in the full-damage zone; the sound repeats on every such
                // scan.
                if(partDamageTarget)
                {
                    // The red radius lies inside the yellow one, so fullDamageTarget can be true
                    // only when partDamageTarget is.
                    if(fullDamageTarget)
                        ShowFullDamageSensor();
                    else
                        HideFullDamageSensor();
                    ShowPartOfDamageSensor();
                    
                    // The sound plays at the main camera, so its loudness does not depend on where
                    // the robot is.
                    SoundManager.Instance.PlaySoundAtPoint("TargetNear", Camera.main.transform.position);
                }
                else
                {
                    HidePartOfDamageSensor();
                    HideFullDamageSensor();
                }
            }
            delay -= Time.deltaTime;
            yield return null;
        }
    }

}
