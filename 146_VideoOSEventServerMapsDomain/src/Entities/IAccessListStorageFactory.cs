/*
 * Creates empty access lists.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IAccessListStorageFactory
    {
        IAccessListStorage newObject();
    }
}
