/// <summary>
/// Exposes a settable Team, compared by Robot and Spawner as ObjectTeam.
/// </summary>
public interface ITeam
{
    Team ObjectTeam { get; set; }
}
