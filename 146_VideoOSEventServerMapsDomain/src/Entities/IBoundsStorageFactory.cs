/*
 * Creates bounds storage empty or from a Bounds value.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IBoundsStorageFactory
    {
        IBoundsStorage newObject();

        IBoundsStorage copyObject(Bounds bounds);
    }
}
