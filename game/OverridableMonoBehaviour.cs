using UnityEngine;

/// <summary>
/// Base for behaviours whose lifecycle methods subclasses override. UpdateMe runs once a frame
/// while the behaviour is enabled, from Update, so it does not rest on Awake or OnDestroy.
/// </summary>
public abstract class OverridableMonoBehaviour : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    void Update()
    {
        UpdateMe();
    }

    public virtual void UpdateMe()
    {
    }
}
