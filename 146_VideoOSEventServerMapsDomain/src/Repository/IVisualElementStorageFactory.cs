/*
 * Creates element storages tied to a database, either empty or filled from a VisualElement.
 */
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementStorageFactory
    {
        IVisualElementStorage newObject(IVisualElementStorageDatabase visualElementStorageDatabase);

        IVisualElementStorage copyObject(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElement visualElement);
    }
}
