/// <summary>
/// Exposes a settable current move speed, the type IMove.Move takes.
/// </summary>
public interface ISpeed
{
    float curMoveSpeed { get; set; }
}
