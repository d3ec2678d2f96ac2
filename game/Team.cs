/// <summary>
/// Two sides an object can belong to: blue or red.
/// </summary>
public enum Team
{
    Team_blue,
    Team_red
}
