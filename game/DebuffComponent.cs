/*
 * A MonoBehaviour whose Start and Update have empty bodies, so attaching it adds no behavior.
 */
using UnityEngine;

public class DebuffComponent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
    }
}
