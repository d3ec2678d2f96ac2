/// <summary>
/// Declares taking integer damage from a sender, plus a friendlyFire flag.
/// </summary>
public interface IReceiveDamage
{
    bool friendlyFire { get; }
    void GetDamage(int damage, ObjectBase sender);
}
