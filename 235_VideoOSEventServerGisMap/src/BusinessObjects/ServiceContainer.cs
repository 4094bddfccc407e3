/*
 * Collects the GIS map server's services, factories and helpers in one object that components
 * receive, so each component can reach the others through it. The constructor picks five required
 * services out of the services sequence by type and fails if any one is missing. It stores the
 * other dependencies as given, then builds the items filter from Authorization, and last builds
 * the map data updater from the container itself. EnvironmentManager, DrarivelItemComponent and
 * BuildingComponent are produced anew on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Services;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.EventServer.GisMap.Services.Logger;
using VideoOS.EventServer.GisMap.Services.Security;
using VideoOS.EventServer.GisMap.Services.Status;
using VideoOS.Platform;
using VideoOS.Utilities.Interfaces;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public class ServiceContainer : IServiceContainer
    {
        /// <summary>
        /// Called on every read of EnvironmentManager; the result is not cached here.
        /// </summary>
        private readonly Func<EnvironmentManager> _environmentManagerProvider;

        public ServiceContainer(
            IEnumerable<IService> services,
            IBuildingFactory buildingFactory,
            ILevelFactory levelFactory,
            ILayerFactory layerFactory,
            IMapFactory mapFactory,
            IMapItemFromFqidFactory mapItemFactory,
            IBuildingMapItemFactory buildingMapItemFactory,
            IUserValidator userValidator,
            IEventBus eventBus,
            IMapDataObtainer mapDataObtainer,
            IItemClusteringService itemClusteringService,
            IBuildingItemsIndexer buildingItemsIndexer,
            Func<IServiceContainer, IMapDataUpdater> mapDataUpdaterProvider,
            Func<EnvironmentManager> environmentManagerProvider,
            Func<IAuthorization, IClusteredItemsUserIdFilter> itemsUserIdFilterProvider)
        {
            // Note: We access the AuthorizationService and AuditLogger service objects here
            //       since most services need it, and most objects which needs AuthorizationService
            //       acquire it from the service container.
            AuditLogger = services.OfType<IGisMapAuditLogger>().FirstOrDefault();
            // FirstOrDefault takes the first matching service, and any further implementations in
            // the sequence are ignored. The exception names the services parameter.
            if (AuditLogger == null) throw new ArgumentException("Auditlogger service missing from services", nameof(services));

            Authorization = services.OfType<IAuthorization>().FirstOrDefault();
            if (Authorization == null) throw new ArgumentException("Authorization service missing from services", nameof(services));

            ItemStatus = services.OfType<IGisMapItemStatus>().FirstOrDefault();
            if (ItemStatus == null) throw new ArgumentException("ItemStatus service missing from services", nameof(services));

            ServerCapabilities = services.OfType<IServerCapabilities>().FirstOrDefault();
            if (ServerCapabilities == null) throw new ArgumentException("ServerCapabilities service missing from services", nameof(services));

            // The DrarivelAccess class in BusinessObjects.Drarivel implements both IDrarivelAccess
            // and IService, so an instance of it in services satisfies this lookup.
            DrarivelAccess = services.OfType<IDrarivelAccess>().FirstOrDefault();
            if (DrarivelAccess == null) throw new ArgumentException("DrarivelAccess service missing from services", nameof(services));

            // The provider is called only at the end of the constructor, but checking it here
            // makes a null provider fail before any dependency other than the five services is
            // stored.
            mapDataUpdaterProvider.ValidateNotNull(nameof(mapDataUpdaterProvider));
            
            // These dependencies are stored without checks, so a null one shows up only when a
            // caller uses it.
            UserValidator = userValidator;
            EventBus = eventBus;
            BuildingFactory = buildingFactory;
            LevelFactory = levelFactory;
            LayerFactory = layerFactory;
            MapFactory = mapFactory;
            MapDataObtainer = mapDataObtainer;
            MapItemFactory = mapItemFactory;
            BuildingMapItemFactory = buildingMapItemFactory;
            ItemClusteringService = itemClusteringService;
            BuildingItemsIndexer = buildingItemsIndexer;
            itemsUserIdFilterProvider.ValidateNotNull(nameof(itemsUserIdFilterProvider));
            // This has to follow the Authorization lookup, because the filter is built from it.
            ItemsUserIdFilter = itemsUserIdFilterProvider(Authorization);

            _environmentManagerProvider = environmentManagerProvider;

            // This runs last because the provider receives this container: every other property is
            // set by then, but MapDataUpdater itself is still null during the call.
            MapDataUpdater = mapDataUpdaterProvider(this);
        
        }

        public IGisMapAuditLogger AuditLogger { get; }
        /// <summary>
        /// Comes from the static GisMapFileLogger.Instance rather than from a constructor argument.
        /// </summary>
        public GisMapFileLogger FileLogger => GisMapFileLogger.Instance;
        public IEventBus EventBus { get; }
        public IAuthorization Authorization { get; }
        public IUserValidator UserValidator { get; }
        public IGisMapItemStatus ItemStatus { get; }
        public IServerCapabilities ServerCapabilities { get; }
        public IBuildingFactory BuildingFactory { get; }
        public ILevelFactory LevelFactory { get; }
        public ILayerFactory LayerFactory { get; }
        public IMapFactory MapFactory { get; }
        public IMapItemFromFqidFactory MapItemFactory { get; }
        public IBuildingMapItemFactory BuildingMapItemFactory { get; }
        public IMapDataObtainer MapDataObtainer { get; }
        public IMapDataUpdater MapDataUpdater { get; }
        public IDrarivelAccess DrarivelAccess { get; }
        public IItemClusteringService ItemClusteringService { get; }
        public IBuildingItemsIndexer BuildingItemsIndexer { get; }
        public EnvironmentManager EnvironmentManager => _environmentManagerProvider();
        /// <summary>
        /// Each read builds a new component wrapping this container, so state held by one component
        /// is not shared with the next.
        /// </summary>
        public IDrarivelItemComponent DrarivelItemComponent => new DrarivelItemComponent(this);
        public IBuildingComponent BuildingComponent => new BuildingComponent(this);
        public IClusteredItemsUserIdFilter ItemsUserIdFilter { get; }
    }
}
