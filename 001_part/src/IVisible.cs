public interface IVisible
{
}
