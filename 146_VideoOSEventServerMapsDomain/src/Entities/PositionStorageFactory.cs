/*
 * Creates position storages, either with all four values at 0 or copied from a Position.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class PositionStorageFactory : IPositionStorageFactory
    {

        public IPositionStorage newObject()
        {
            return new PositionStorage();
        }

        public IPositionStorage copyObject(Position position)
        {
            return new PositionStorage(position);
        }
    }
}
