/// <summary>
/// Tells player from AI control; Robot checks Player for respawn stats.
/// </summary>
public enum ControlType
{
    Player,
    AI
}
