/*
 * When enabled, waits toGroundAfter seconds of scaled frame time. It then makes every child
 * rigidbody nearly weightless and turns off every child collider so the model stops colliding. It
 * destroys the object destroyAfter seconds later. Each re-enable starts a fresh timer.
 */
using UnityEngine;
using System.Collections;

public class CrashModelDestroyer : MonoBehaviour
{
    public float destroyAfter = 4f;
    public float toGroundAfter = 5f;

    void OnEnable()
    {
        StartCoroutine(ToGroundTimer());
    }

    void MoveToGround()
    {
        Collider[] cols = GetComponentsInChildren<Collider>();
        Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
        foreach (var r in rigs)
        {
            r.mass = 0.01f;
        }
        foreach (var c in cols)
        {
            c.enabled = false;
        }
    }

    IEnumerator ToGroundTimer()
    {
        var time = toGroundAfter;
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        MoveToGround();
        Destroy(gameObject, destroyAfter);
        yield return null;
    }
}
