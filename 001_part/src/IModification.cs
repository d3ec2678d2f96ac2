public interface IModification
{
}
