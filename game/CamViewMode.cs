/// <summary>
/// Enumerates camera view modes; Object is the only one declared.
/// </summary>
public enum CamViewMode
{
    Object
}
