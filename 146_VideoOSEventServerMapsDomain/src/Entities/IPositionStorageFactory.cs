/*
 * Creates position storage empty or from a Position value.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IPositionStorageFactory
    {
        IPositionStorage newObject();

        IPositionStorage copyObject(Position position);
    }
}
