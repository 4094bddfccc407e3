/*
 * Single access point to the GIS map server's shared services: audit and file logging, user
 * validation, authorization, item status, server capabilities, the event bus, and factories for
 * buildings, levels, layers, maps and map items. It also provides map data reading and updating,
 * the indexing and clustering services, and the platform's EnvironmentManager. Building and Level
 * audits get their AuditLogger from here.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.BusinessObjects.Events;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.BusinessObjects.Drarivel;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.EventServer.GisMap.Services.Logger;
using VideoOS.EventServer.GisMap.Services.Security;
using VideoOS.EventServer.GisMap.Services.Status;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap
{
    public interface IServiceContainer
    {
        /// <summary>
        /// Building and Level AuditLogAsync use this for every entry they write, so it must be
        /// non-null whenever they run.
        /// </summary>
        IGisMapAuditLogger AuditLogger { get; }
        IEventBus EventBus { get; }
        GisMapFileLogger FileLogger { get; }
        IUserValidator UserValidator { get; }
        IAuthorization Authorization { get; }
        IGisMapItemStatus ItemStatus { get; }

        IServerCapabilities ServerCapabilities { get; }

        IBuildingFactory BuildingFactory { get; }
        ILevelFactory LevelFactory { get; }
        ILayerFactory LayerFactory { get; }
        IMapFactory MapFactory { get; }
        IMapItemFromFqidFactory MapItemFactory { get; }
        IBuildingMapItemFactory BuildingMapItemFactory { get; }

        IMapDataObtainer MapDataObtainer { get; }
        IMapDataUpdater MapDataUpdater { get; }

        IDrarivelAccess DrarivelAccess { get; }
        VideoOS.Platform.EnvironmentManager EnvironmentManager { get; }
        IItemClusteringService ItemClusteringService { get; }
        IBuildingItemsIndexer BuildingItemsIndexer { get; }
        IClusteredItemsUserIdFilter ItemsUserIdFilter { get; }
        IDrarivelItemComponent DrarivelItemComponent { get; }
        IBuildingComponent BuildingComponent { get; }
    }
}
