/*
 * Moves a GameObject along a direction at an ISpeed's speed, with on/off switches.
 */
using UnityEngine;

public interface IMove
{
    bool canMove { get; }
    void Move(GameObject go, Vector3 dir, ISpeed speed);
    void EnableMove();
    void DisableMove();
}
