/// <summary>
/// Names three sides an object may take: friend, enemy, neutral.
/// </summary>
public enum ObjectSide
{
    Friend,
    Enemy,
    Neutral
}
