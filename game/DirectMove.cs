/*
 * Moves an object straight along a direction at the speed holder's current move speed per second,
 * unless movement is switched off.
 */
using UnityEngine;

public class DirectMove : IMove
{
    public DirectMove(bool enableMove = true)
    {
        _canMove = enableMove;
    }

    private bool _canMove;

    public void Move(GameObject go, Vector3 dir, ISpeed speed)
    {
        if (!canMove)
            return;
        // This writes back to the shared speed, so a negative speed halves on every call: -4, then
        // -2, then -1.
        if (speed.curMoveSpeed < 0f)
            speed.curMoveSpeed /= 2f;
        // Normalizing makes the length of dir irrelevant.
        go.transform.position += dir.normalized * speed.curMoveSpeed * Time.deltaTime;
    }

    public void EnableMove()
    {
        _canMove = true;
    }
    public void DisableMove()
    {
        _canMove = false;
    }

    public bool canMove { get { return _canMove; } }
}
