/*
 * Creates bounds storages, either empty or as a copy of a Bounds' positions and flag.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class BoundsStorageFactory : IBoundsStorageFactory
    {

        public IBoundsStorage newObject()
        {
            return new BoundsStorage();
        }

        public IBoundsStorage copyObject(Bounds bounds)
        {
            return new BoundsStorage(bounds);
        }
    }
}
