/*
 * Creates a new, empty AccessListStorage each time newObject is called.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class AccessListStorageFactory : IAccessListStorageFactory
    {

        public IAccessListStorage newObject()
        {
            return new AccessListStorage();
        }
    }
}
