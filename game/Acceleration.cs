/// <summary>
/// The robots' ability: while it is on, its MoveSpeed mods are on.
/// </summary>
public class Acceleration : ActiveAbility
{
    public override void EnableAbility()
    {
        EnableAblilityParams();
        EventsContainer.CallAcceleration(component.obj as Robot);
    }

    public override void DisableAbility()
    {
        DisableAbilityParams();
    }
}
