using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    /// <summary>
    /// Factory class for creating objects of type IVisualElementStorage
    /// </summary>
    public class VisualElementStorageFactory : IVisualElementStorageFactory
    {
        /// <summary>
        /// Creates a new instance of type IVisualElementStorage
        /// </summary>
        public IVisualElementStorage newObject(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            // The created element gets the default factories and the current local time as its
            // timestamp.
            return new VisualElementStorage(visualElementStorageDatabase);
        }

        /// <summary>
        /// Creates an instance of type IVisualElementStorage and the elements
        /// from visualElement argument will be copied to the created object 
        /// </summary>
        public IVisualElementStorage copyObject(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement)
        {
            // The content is copied from visualElement, including its timestamp; the access list
            // starts empty.
            return new VisualElementStorage(visualElementStorageDatabase, visualElement);
        }
    }
}
