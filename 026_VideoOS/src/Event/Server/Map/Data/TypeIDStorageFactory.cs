/*
 * Creates TypeIdStorage objects, either empty or filled with the fields of a web service TypeID.
 */
namespace VideoOS.Event.Server.Map.Data
{
    public class TypeIDStorageFactory : ITypeIdStorageFactory
    {
        public ITypeIdStorage newObject()
        {
            return new TypeIdStorage();
        }

        public ITypeIdStorage copyObject(WebService.Map.TypeID typeId)
        {
            return new TypeIdStorage(typeId);
        }
    }
}
