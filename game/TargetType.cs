/// <summary>
/// The three kinds of target: robot, flag point and flag.
/// </summary>
public enum TargetType
{
    Robot,
    FlagPoint,
    Flag
}
