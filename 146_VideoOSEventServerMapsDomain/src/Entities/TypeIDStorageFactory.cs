/*
 * Creates TypeIdStorage objects, either empty or holding a copy of a TypeID's three values.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class TypeIDStorageFactory : ITypeIdStorageFactory
    {

        public ITypeIdStorage NewObject()
        {
            return new TypeIdStorage();
        }

        public ITypeIdStorage CopyObject(TypeID typeId)
        {
            return new TypeIdStorage(typeId);
        }
    }
}
