/*
 * A team flag that can be carried. Awake finds its child mesh collider, capsule trigger and
 * particle effect. It also hooks its own OnPickUp and OnDrop actions: picking up records the
 * carrier, and dropping clears the carrier, unparents the flag, restores unit scale and re-enables
 * the trigger, in that order. Start tints the particles by team.
 */
using UnityEngine;

public class Flag : ObjectBase
{
    public MeshCollider col { get; set; }
    public CapsuleCollider trigger { get; set; }
    public ParticleSystem fx { get; private set; }

    public FlagPoint flagPoint;

    public ObjectBase owner;

    public System.Action<ObjectBase> OnPickUp;
    public System.Action OnDrop;

    public float speedFactor = 0.8f;

    void Awake()
    {
        col = GetComponentInChildren<MeshCollider>();
        trigger = GetComponentInChildren<CapsuleCollider>();
        fx = GetComponentInChildren<ParticleSystem>();
        OnPickUp += SetOwner;
        OnDrop += ResetOwner;
        OnDrop += ResetParent;
        OnDrop += ResetScale;
        OnDrop += EnableTrigger;
    }

    void Start()
    {
        UpdateFxColor();
    }

    public void EnableTrigger()
    {
        trigger.enabled = true;
    }
    public void DisableTrigger()
    {
        trigger.enabled = false;
    }

    public void EnableCollider()
    {
        col.enabled = true;
    }

    public void DisableCollider()
    {
        col.enabled = false;
    }

    public void ResetLocalPosition()
    {
        transform.localPosition = Vector3.zero;
    }

    public void ResetParent()
    {
        transform.SetParent(null);
    }

    public void ResetScale()
    {
        transform.localScale = Vector3.one;
    }

    void SetOwner(ObjectBase obj)
    {
        owner = obj;
    }
    void ResetOwner()
    {
        owner = null;
    }

    /// <summary>
    /// Green when the flag's team matches the player robot's, red otherwise, both at 0.6 alpha; it
    /// runs once at Start, so a later team change needs another call.
    /// </summary>
    public void UpdateFxColor()
    {
        // main returns a module struct whose setters write straight to the particle system, so no
        // reassignment is needed.
        var main = fx.main;
        if (ObjectTeam == GameController.playerRobot.ObjectTeam)
            main.startColor = new Color(Color.green.r, Color.green.g, Color.green.b, 0.6f);
        else
            main.startColor = new Color(Color.red.r, Color.red.g, Color.red.b, 0.6f);
        
    }

    /// <summary>
    /// Both arguments are ignored: the flag is always destroyed.
    /// </summary>
    public override void DestroyObject(bool respawn, bool destroyObj)
    {
        Destroy(gameObject);
    }
}
