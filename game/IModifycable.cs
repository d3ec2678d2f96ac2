/// <summary>
/// Robot calls these on its implementing components when its ModificatorController signals updates.
/// </summary>
public interface IModifycable
{
    void UpdateModifyValues(ModificatorController controller);
    void UpdateModifyValueByName(string name, ModificatorController controller);
}
