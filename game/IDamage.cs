/// <summary>
/// Exposes a read-only integer amount of damage dealt by implementers.
/// </summary>
public interface IDamage
{
    int damage { get; }
}
