/*
 * Creates VisualElementStorage objects with the default nested factories, either empty or copied
 * from a web service VisualElement. Copying writes any display XML to the given database at once.
 */
namespace VideoOS.Event.Server.Map.Data
{
    public class VisualElementStorageFactory : IVisualElementStorageFactory
    {
        public IVisualElementStorage newObject(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            return new VisualElementStorage(visualElementStorageDatabase);
        }

        public IVisualElementStorage copyObject(IVisualElementStorageDatabase visualElementStorageDatabase, WebService.Map.VisualElement visualElement)
        {
            return new VisualElementStorage(visualElementStorageDatabase, visualElement);
        }
    }
}
