/*
 * Runs the map server feature only while the license lists the "SmartMap" feature. Start
 * subscribes to license-change messages and either builds the full service stack or starts a
 * not-licensed REST endpoint on the same URL prefix. StartGisMap creates the core services, a
 * shared service container, the clustering service, the web service and the REST service, then
 * opens them in a fixed order. StopGisMap tears them down roughly in reverse. An integer flag
 * changed with Interlocked makes start and stop happen once per state change, and the flag is
 * restored when a transition throws.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ServiceHost.Common;
using VideoOS.Platform;
using System.Threading;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.WebService;
using VideoOS.EventServer.GisMap.Services.Security;
using VideoOS.EventServer.GisMap.Services.Status;
using VideoOS.EventServer.GisMap.BusinessObjects.Events;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.BusinessObjects.Drarivel;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Rest;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.EventServer.GisMap.Services.Logger;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.GisMap
{
    /// <summary>
    /// The GisMap server plugin
    /// </summary>
    public class Main : IDisposable
    {
        /// <summary>
        /// Lowest and highest grid levels handed to each MapItemIndexer that the clustering service
        /// creates; items are indexed for every level from 3 to 21.
        /// </summary>
        public const int ClusteringMinGridLevel = 3;
        public const int ClusteringMaxGridLevel = 21;

        /// <summary>
        /// The GisMap web service - produces my map data to web clients
        /// </summary>
        private GisMapWebService _gisMapWebService;
        private IRestApiService _gisMapRestApiService;
        /// <summary>
        /// Running flag: 0 means stopped and 1 means started. It is only changed through
        /// Interlocked so that concurrent license messages and Close calls cannot both pass the
        /// same transition.
        /// </summary>
        private int _started;
        /// <summary>
        /// List of main service objects
        /// </summary>
        private List<IService> _services;
        private ServiceContainer _serviceContainer;
        private DrarivelItemClusteringService _drarivelItemClusteringService;
        /// <summary>
        /// Token returned by RegisterReceiver. Close passes it back to UnRegisterReceiver and then
        /// clears it.
        /// </summary>
        private Object _licenseChangeSubscription;

        private readonly ICommunicationServiceHostLog _eventServerCommunicationServiceHostLog;
        private readonly IItemRepository _itemStatus;
        private readonly IPerformanceCounter _mapRequestsPerSec;
        private readonly GisMapAuditLogger _gisMapAuditLogger;

        private IClientValidator _clientValidator;
        private IUserAuthenticationAsync _userAuthenticationAsync;
        /// <summary>
        /// Set only by ConfigureRest. Start and StartGisMap read it when they build the REST
        /// services, so ConfigureRest has to run before Start.
        /// </summary>
        private string _restApiUrlPrefix;

        private const string FEATURE_SMART_MAP = "SmartMap";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eventServerCommunicationServiceHostLog"></param>
        /// <param name="itemStatus"></param>
        /// <param name="mapRequestsPerSec"></param>
        /// <param name="gisMapAuditLogger"></param>
        public Main(
            ICommunicationServiceHostLog eventServerCommunicationServiceHostLog,
            IItemRepository itemStatus,
            IPerformanceCounter mapRequestsPerSec,
            GisMapAuditLogger gisMapAuditLogger
        )
        {
            _eventServerCommunicationServiceHostLog = eventServerCommunicationServiceHostLog;
            _itemStatus = itemStatus;
            _mapRequestsPerSec = mapRequestsPerSec;
            _gisMapAuditLogger = gisMapAuditLogger;
        }

        /// <summary>
        /// Stores the URL prefix, client validator and user authentication used later to build the
        /// REST service. It opens nothing itself.
        /// </summary>
        public void ConfigureRest(string restApiUrlPrefix, IClientValidator clientValidator, IUserAuthenticationAsync userAuthenticationAsync)
        {
            _restApiUrlPrefix = restApiUrlPrefix;
            _clientValidator = clientValidator;
            _userAuthenticationAsync = userAuthenticationAsync;
        }

        /// <summary>
        /// Copies the current license feature list into a set on every read, so each call reflects
        /// the latest license state.
        /// </summary>
        private static bool IsFeatureAvailable
        {
            get
            {
                var features = new HashSet<string>(EnvironmentManager.Instance.LicenseManager.Features);
                return features.Contains(FEATURE_SMART_MAP);
            }
        }

        /// <summary>
        /// Handles each license-change indication by checking the license again and starting or
        /// stopping. Both calls do nothing when the flag is already in the target state. Failures
        /// are logged and not rethrown, and the method always returns null to the messaging layer.
        /// </summary>
        private Object LicenseChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            try
            {
                if (IsFeatureAvailable)
                {
                    StartGisMap();
                }
                else
                {
                    StopGisMap();
                }
            }
            catch (Exception failure)
            {
                GisMapFileLogger.Instance.Error(
                    this,
                    $"Smart map license feature receiver failed with message: {failure.Message}.",
                    failure);
            }
            return null;
        }

        bool _disposed;
        /// <summary>
        /// Runs its cleanup only once, and only for the explicit Dispose path. Close unregisters
        /// the license receiver and stops the stack before the web service reference is checked.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Close();
                    if (_gisMapWebService != null)
                        _gisMapWebService.Dispose();
                }
                _disposed = true;
            }
        }

        protected void StartGisMap()
        {
            // Only the caller that moves the flag from 0 to 1 builds the stack. A second call
            // while it is running returns at once.
            if (Interlocked.CompareExchange(ref _started, 1, 0) == 0)
            {
                try
                {
                    // Core services are started in list order here and disposed in the reverse
                    // order in StopGisMap.
                    _services = new List<IService>
                    {
                        _gisMapAuditLogger,
                        new Services.Security.Authorization(), 
                        new GisMapItemStatus(_itemStatus), 
                        new ServerCapabilities(), 
                        new DrarivelAccess(), 
                    };
                    _services.ForEach(x => x.Start());

                    // The clustering service receives a factory rather than an indexer, so it can
                    // create new indexers that all use the same grid range.
                    var itemClusteringService = new ItemClusteringService(() => new MapItemIndexer(ClusteringMinGridLevel, ClusteringMaxGridLevel));
                    // The building indexer writes into the clustering service's main indexer, so
                    // both share one index.
                    var buildingItemsIndexer = new BuildingItemsIndexer(itemClusteringService.MainIndexer, new SqlGeographyToPolygonConverter());
                    _serviceContainer = new ServiceContainer(
                        _services, 
                        new BuildingFactory(),
                        new LevelFactory(),
                        new LayerFactory(),
                        new MapFactory(), 
                        new MapItemFromConfigurationFactory(),
                        new BuildingMapItemFactory(), 
                        new UserValidator(), 
                        new EventBus(a => a.Invoke()), // Do not use Task.Run here to avoid deadlocks on start up. 
                        new MapDataObtainer(() => _serviceContainer.DrarivelItemComponent, () => _serviceContainer.BuildingComponent),
                        itemClusteringService,
                        buildingItemsIndexer,
                        (IServiceContainer s) => new MapDataUpdater(s),
                        () => EnvironmentManager.Instance,
        s => new ClusteredItemsAuthorizationWithCountFilter(s)
                    );

                    _drarivelItemClusteringService = new DrarivelItemClusteringService(_serviceContainer);

                    _gisMapWebService = new GisMapWebService(
                        _serviceContainer,
                        new ServiceHostProvider(_eventServerCommunicationServiceHostLog),
                        _mapRequestsPerSec,
                        _drarivelItemClusteringService);
                    
                    // Opened before the REST service and before clustering is opened. All three
                    // share the same container and clustering service.
                    _gisMapWebService.Open();

                    _gisMapRestApiService = new GisMapRestApiService(_restApiUrlPrefix, new LogWrapper("GisMapRestApiService"), _clientValidator, _userAuthenticationAsync, _serviceContainer, _drarivelItemClusteringService);
                    _gisMapRestApiService.Start();

                    _drarivelItemClusteringService.Open();
                }
                catch (Exception e)
                {
                    // Resets the flag so that a later license message or Start call can try again.
                    // The exception is rethrown after logging.
                    Interlocked.Exchange(ref _started, 0);

                    GisMapFileLogger.Instance.Error(
                        this, 
                        $"Error starting Smart map feature with message: {e.Message}.",
                        e);
                    throw;                
                }
            }
        }
        
        protected void StopGisMap()
        {
            // Only the caller that moves the flag from 1 to 0 runs the teardown.
            if (Interlocked.CompareExchange(ref _started, 0, 1) == 1)
            {
                try
                {
                    // The REST service is stopped and disposed first, then the web service and the
                    // clustering service are closed.
                    if (_gisMapRestApiService != null)
                    {
                        this._gisMapRestApiService.Stop();
                        ((IDisposable)this._gisMapRestApiService).Dispose();
                        this._gisMapRestApiService = null;
                    }

                    if (_gisMapWebService != null)
                    {
                        _gisMapWebService.Close();
                        _gisMapWebService = null;
                    }
                    if (_drarivelItemClusteringService != null)
                    {
                        _drarivelItemClusteringService.Close();
                        _drarivelItemClusteringService = null;
                    }
                    if (_services != null)
                    {
                        // Disposes a reversed copy of the list. The last service started,
                        // DrarivelAccess, goes first and the audit logger goes last.
                        var reversedServices = new List<IService>(_services);
                        reversedServices.Reverse();
                        reversedServices.ForEach(x => x.Dispose());
                        _services = null;
                    }
                    if (_serviceContainer != null)
                    {
                        _serviceContainer = null;
                    }
                }
                catch (Exception failure)
                {
                    // Puts the flag back to started when teardown throws, so a later stop can run
                    // again. Members already nulled above stay null.
                    Interlocked.Exchange(ref _started, 1);

                    GisMapFileLogger.Instance.Error(
                        this,
                        $"Error stopping Smart map feature with message: {failure.Message}.",
                        failure);
                    throw;
                }
            }
        }

        /// <summary>
        /// Start the service
        /// </summary>
        public void Start()
        {
            // Registers for license-change indications before checking the license. A later change
            // then starts or stops the stack through LicenseChangedReceiver.
            _licenseChangeSubscription = EnvironmentManager.Instance.RegisterReceiver(LicenseChangedReceiver, new VideoOS.Platform.Messaging.MessageIdFilter(VideoOS.Platform.Messaging.MessageId.System.LicenseChangedIndication));

            if (IsFeatureAvailable)
            {
                GisMapFileLogger.Instance.Info(this, "Smart map started.");

                StartGisMap();
            }
            else
            {
                // Without the license, a not-licensed REST service takes the same prefix in place
                // of the full service. The flag stays 0, so a later license grant can still run
                // StartGisMap.
                _gisMapRestApiService = new NotLicensedRestApiService(new LogWrapper("GisMapRestApiService"), _restApiUrlPrefix);
                _gisMapRestApiService.Start();
            }
        }

        public void Close()
        {
            if (_licenseChangeSubscription != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_licenseChangeSubscription);
                _licenseChangeSubscription = null;
            }

            // Unregisters first, so no license message can restart the stack while or after it is
            // stopped.
            StopGisMap();
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Tells the runtime that no finalizer work is left for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
