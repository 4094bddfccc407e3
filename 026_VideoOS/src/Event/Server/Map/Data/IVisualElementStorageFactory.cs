using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Describes the methodes needed to maintain the creation of a VisualElementStorage
    /// </summary>
    public interface IVisualElementStorageFactory
    {
        /// <summary>
        /// Creates a new empty VisualElementStorage
        /// </summary>
        /// <param name="visualElementStorageDatabase"> Database that will contain the newly created object.</param>
        IVisualElementStorage newObject(IVisualElementStorageDatabase visualElementStorageDatabase);

        /// <summary>
        /// Creates a new copy of an existing VisualElementStorage object.
        /// </summary>
        /// <param name="visualElementStorageDatabase"> Database that will contain the newly created object.</param>
        /// <param name="visualElement">VisualElement to be copied.</param>
        IVisualElementStorage copyObject(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement);
    }
}
