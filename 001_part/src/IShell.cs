public interface IShell
{
}
