using UnityEngine;

/// <summary>
/// Turns an object about the up axis by speed x deltaTime degrees while enabled.
/// </summary>
public class RotateStandart : IRotate
{
    private bool _isEnabled;

    public RotateStandart(bool isEnabled)
    {
        _isEnabled = isEnabled;
    }

    public void Rotate(GameObject go, float speed)
    {
        if (!_isEnabled)
            return;
        go.transform.rotation = go.transform.rotation * Quaternion.Euler(0, speed * Time.deltaTime, 0);
    }
}
