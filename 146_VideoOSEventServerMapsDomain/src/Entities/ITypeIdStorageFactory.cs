/*
 * Creates type-id storage empty or from a TypeID.
 */
namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface ITypeIdStorageFactory
    {
        ITypeIdStorage NewObject();

        ITypeIdStorage CopyObject(TypeID typeId);
    }
}
