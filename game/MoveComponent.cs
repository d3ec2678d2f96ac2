/*
 * Holds an object's move and rotate speeds as base plus modifier bonus, along with the strategies
 * that apply them. Awake seeds the current speeds and falls back to an enabled DirectMove and
 * RotateStandart when none were assigned. Enabling the component pulls the move bonus from the
 * object's ModificatorController.
 */
using UnityEngine;

public class MoveComponent : BaseComponent, ISpeed, IModifycable
{
    [Range(1, maxMoveSpeed)]
    public float base_moveSpeed;
    public float base_rotateSpeed;
    public const float maxMoveSpeed = 10f;
    public float MoveSpeed { get { return base_moveSpeed + MoveSpeedBonus; } }
    public float RotateSpeed { get { return base_rotateSpeed + RotateSpeedBonus; } }

    public float MoveSpeedBase { get { return base_moveSpeed; } }
    public float RotateSpeedBase { get { return base_rotateSpeed; } }
    public float MoveSpeedBonus { get; set; }
    public float RotateSpeedBonus { get; set; }

    public float curMoveSpeed { get; set; }
    public float curRotateSpeed { get; set; }

    public IMove Movement;
    public IRotate Rotation;

    private void Awake()
    {
        // Runs before any bonus is set, so curMoveSpeed starts at base_moveSpeed; rotation uses
        // the base directly.
        curMoveSpeed = MoveSpeed;
        curRotateSpeed = base_rotateSpeed;
        if(Movement == null)
        {
            Movement = new DirectMove();
        }
        if(Rotation == null)
        {
            Rotation = new RotateStandart(true);
        }
    }

    public void Stay()
    {
        // Only the current speed drops to zero; MoveSpeed is untouched and still holds the value
        // to return to.
        curMoveSpeed = 0;
    }

    public override void EnableComponent()
    {
        base.EnableComponent();
        ModificatorController c = obj.GetComponent<ModificatorController>();
        UpdateModifyValues(c);
    }
    public override void DisableComponent()
    {
        base.DisableComponent();
    }

    public void UpdateModifyValues(ModificatorController controller)
    {
        if (controller == null)
            return;
        // A null controller leaves the old bonus; curMoveSpeed is not touched here, so it keeps
        // its previous value.
        MoveSpeedBonus = ModifyUpdater.GetModificator(base_moveSpeed, "MoveSpeed", controller);
    }

    public void UpdateModifyValueByName(string name, ModificatorController controller)
    {
        if (controller == null)
            return;
        // Only "MoveSpeed" is handled; every other name, rotation included, is ignored.
        switch (name)
        {
            case "MoveSpeed":
                MoveSpeedBonus = ModifyUpdater.GetModificator(base_moveSpeed, "MoveSpeed", controller);
                break;
            default: break;
        }
    }
}
