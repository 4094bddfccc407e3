/*
 * Builds a map item for an FQID from configuration: it loads the DRARIVELItem on the master site
 * by object id and requires a GIS point. It then wraps that point as positioning information for
 * MapItem.
 */
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    /// <summary>
    ///     Factory class for creating map items based on configuration data
    /// </summary>
    public class MapItemFromConfigurationFactory : IMapItemFromFqidFactory
    {
        public IMapItem Create(FQID id)
        {
            id.ValidateNotNull(nameof(id));

            var item = new DRARIVELItem(EnvironmentManager.Instance.MasterSite.ServerId, id.ObjectId);
            item.GisPoint.ValidateNotNull(nameof(item.GisPoint));

            var position = new PositioningInformation(item.GisPoint, 0, 0, 0);
            // The name is read through the IConfigurationItem interface cast.
            return new MapItem(id, ((IConfigurationItem) item).Name, position, item.Enabled);
        }
    }
}
