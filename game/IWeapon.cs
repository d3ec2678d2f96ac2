/// <summary>
/// Declares firing with a given integer damage amount.
/// </summary>
public interface IWeapon
{
    void Shoot(int damage);
}
