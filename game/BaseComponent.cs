/*
 * Base for components that need an ObjectBase on the same GameObject: each enable looks it up into
 * obj and switches the component off when none is found.
 */
using UnityEngine;

public abstract class BaseComponent : MonoBehaviour
{
    public ObjectBase obj;
    
    public virtual void EnableComponent()
    {
        this.enabled = true;
    }

    public virtual void DisableComponent()
    {
        this.enabled = false;
    }

    protected virtual void OnEnable()
    {
        obj = GetComponent<ObjectBase>();
        if (obj == null)
        {
            DisableComponent();
        }
    }
}
