public enum CamViewMode
{
    Object
}
