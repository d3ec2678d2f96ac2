/*
 * Runs a 24-hour clock in game seconds, advanced each frame by ChangeTime, that tilts the first
 * directional light found in Awake and sets its intensity and the fog colour from the hour. Start
 * sets noon before the first step. A coroutine then copies a value derived from the sun's
 * intensity onto every point light in the scene, once at start and about every ten seconds after.
 */
using UnityEngine;
using System;
using System.Collections;

public class DayNightCycle : MonoBehaviour
{
    TimeSpan currentTime;
    Transform sunTransform;
    Light sun;

    public float time;
    public int days;
    public float intensity;

    public Skybox day, night;

    float angle;

    public float minIntensity = 3f;
    public float maxIntensity = 5f;

    public Color fogDay = Color.gray;
    public Color fogNight = Color.black;

    public const float dayLength = 360f;

    [SerializeField]
    float dayTime = 600f;
    [SerializeField]
    float angleLimit = 187f;

    bool isDay = true;

    /// <summary>
    /// Reads the sun's intensity, which ChangeTime sets from the clock. Sun 1 gives minIntensity
    /// and sun 0 gives maxIntensity.
    /// </summary>
    public float GetLightIntensity()
    {
        var i = minIntensity + (1f - sun.intensity) * (maxIntensity - minIntensity);
        print("sun intensity: " + sun.intensity + "; light intensity: " + i);
        return i;
    }

    public float Speed
    {
        get
        {
            // Game seconds per real second: with dayTime 600, 86400 / 600 = 144, so a full day
            // takes 600 real seconds.
            return (24f * 3600f) / dayTime;
        }
    }

    public void ChangeTime()
    {
        time += Time.deltaTime * Speed;
        // Past midnight the clock restarts at exactly 0 and the day counter goes up; any overshoot
        // is dropped.
        if (time > 86400)
        {
            days++;
            time = 0;
        }
        currentTime = TimeSpan.FromSeconds(time);

        // Maps the clock to a pitch: 0:00 gives -140, noon gives 40, and each hour adds 15
        // degrees.
        var rotAngle = -50f + (time - 6f * 3600f) / 86400f * dayLength;

        // From about 21:48 (time 78480) the angle passes 187, so rotation, intensity and fog stay
        // frozen until the clock wraps.
        if (rotAngle > angleLimit)
            return;
        sunTransform.rotation = Quaternion.Euler(new Vector3(rotAngle, 0, 0));

        if (time < (12f * 3600f))
        {
            // Rises linearly as time / 43200, from 0 at midnight to 1 at noon; 6:00 gives 0.5.
            intensity = 1f - ((12f * 3600f) - time) / (12f * 3600f);
        }
        else
        {
            // Falls as 2 - time / 43200 after noon: 18:00 gives 0.5 and midnight gives 0.
            intensity = 1f - ((12f * 3600f) - time) / (12f * 3600f) * -1f;
        }
        sun.intensity = intensity;

        // Squaring darkens the fog faster: intensity 0.5 gives a blend of 0.25 toward fogDay.
        RenderSettings.fogColor = Color.Lerp(fogNight, fogDay, intensity * intensity);
    }

    void Awake()
    {
        // Only the first directional light returned is used; with none, the component disables
        // itself so Update stops.
        Light[] lights = FindObjectsOfType<Light>();
        foreach (var l in lights)
        {
            if (l.type == LightType.Directional)
            {
                sun = l;
                sunTransform = sun.transform;
                break;
            }
        }
        if (sun == null)
        {
            print("directional light is not found");
            enabled = false;
        }
    }

    void Start()
    {
        SetTimeIsDay();
        ChangeTime();
        StartCoroutine(UpdateLightIntensityTimer());
    }

    public void SetTimeIsDay()
    {
        isDay = true;
        time = 12 * 3600;
    }

    public void SetTimeIsNight()
    {
        isDay = false;
        time = 0;
    }

    void Update()
    {
        if (angle < angleLimit)
        {
            ChangeTime();
        }
    }

    void UpdateLightIntensity()
    {
        Light[] lights = FindObjectsOfType<Light>();
        foreach (var l in lights)
        {
            if (l.type == LightType.Point)
            {
                l.intensity = GetLightIntensity();
            }
        }
    }

    IEnumerator UpdateLightIntensityTimer()
    {
        // One refresh runs at once; later ones run when t drops below zero, a little over ten
        // scaled seconds apart.
        float t = 10f;
        UpdateLightIntensity();
        while (true)
        {
            if (t < 0f)
            {
                UpdateLightIntensity();
                t = 10f;
            }
            t -= Time.deltaTime;
            yield return null;
        }
    }
}
