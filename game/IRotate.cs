/*
 * RotateStandart implements this, turning about the up axis by speed times deltaTime.
 */
using UnityEngine;

public interface IRotate
{
    void Rotate(GameObject go, float speed);
}
