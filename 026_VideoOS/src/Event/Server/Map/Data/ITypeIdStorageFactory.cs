using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Describes the methodes needed to maintain the creation of a TypeIdStorage
    /// </summary>
    public interface ITypeIdStorageFactory
    {
        /// <summary>
        /// Creates a new empty TypeIdStorage
        /// </summary>
        ITypeIdStorage newObject();
        /// <summary>
        /// Creates a new copy of an existing TypeIdStorage object.
        /// </summary>
        /// <param name="typeID"> TypeId to be copied.</param>
        ITypeIdStorage copyObject(TypeID typeID);
    }
}
