/// <summary>
/// Names four panels: Menu, Shop, Tutorial and Achievements.
/// </summary>
public enum Panels
{
    Menu,
    Shop,
    Tutorial,
    Achievements
}
