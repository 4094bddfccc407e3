/*
 * Keeps one smart map's state for the client (name, note, settings, layers, buildings and load and
 * save states), fills it from a GisMapData datagram fetched from the server, and writes edits back
 * through the map, item, layer and building clients of the communication facade. Loading runs
 * LoadMapAsync, then LoadTokenFactory, then MapClient.GetMapAsync, then LoadAsync, and
 * LoadLayersAsync creates or reloads layers in parallel batches before AddLayers inserts them in
 * z-order and resolves item dependencies. Saving in SaveMap gathers dirty datagrams on the
 * caller's thread, sends them on the single-access TaskScheduler, and sets save states in a
 * continuation on the caller's synchronization context. The layers collection, the dependent-items
 * waiting list, PersistedDatagram and the facade dispose counter are shared by these paths.
 * CheckLoadingStatus joins the model's own LoadState with the children's HierarchyLoadState to
 * raise DoneLoadingMapData and start the alarms observable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Item;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapCommunication.Repository;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Exceptions;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Communication;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Controllers.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.Controllers.Osm;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.GisMapData.Settings;
using VideoOS.RemoteClient.GisMapData.Strategies.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using VideoOS.GisMapCommunication.Map;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.GisMapSharedData.Constants;

namespace VideoOS.RemoteClient.GisMapData
{
	using GisMapData = VideoOS.GisMapSharedData.DataContracts.Map.GisMapData;

	/// <exclude/>
	[DebuggerDisplay("Name:{Name} dirty:{IsDirty} layers:{Layers.Count}")]
	[Datagram(typeof(GisMapData))]
	public class GisMapModel : ViewModelBase, IGisMapModel
	{
		/// <summary>
		/// Source of every per-server client exposed below; TryDisposeCommunicationFacade disposes
		/// it and sets it to null once the dispose counter reaches zero.
		/// </summary>
		[NotNull]
		// ReSharper disable once StyleCop.SA1306
		private ICommunicationFacade _communicationFacade;
		[NotNull]
		private IWorkroom _workroom;
		[NotNull]
		private IControllerManager _controllerManager;
		[NotNull]
		private IServerConfiguration _serverConfiguration;

		// ReSharper disable once StyleCop.SA1306
		private ServerId _serverId;
		/// <summary>
		/// Alarm subscriptions created in LoadNewItems for alarm-observing items; Dispose disposes
		/// and clears them all.
		/// </summary>
		private List<IDisposable> _unsubscribers;
		
		private SaveStates _saveState;

		private LoadStates _loadState;
		private IInteractionStateController _interactionStateController;

		private Exception _lastException;

		private UIContext _uiContext;

		private string _name;
		private string _note;
		private bool _isDirty;
		private bool _loaded;

		private ILogger _logger;

		// Used when raising LoadStateChange
		private bool _doneFetchingAllChildData;
		/// <summary>
		/// Counts DataReady reports from child layers since the last finish;
		/// OnChildLoadStateChanged compares it with the number of visible layers, and
		/// FinishLoadingChildData resets it to zero.
		/// </summary>
		private int _numberOfDataReadyLayers;

		/// <summary>
		/// Set only through FinishLoadingChildData; CheckLoadingStatus combines it with LoadState
		/// to decide when loading is over.
		/// </summary>
		private LoadStates _hierarchyLoadState;
		private SaveStates _hierarchySaveState;

		/// <summary>
		/// Becomes true at the end of LoadAsync, after layers are loaded and any missing buildings
		/// layer has been injected.
		/// </summary>
		public bool LoadLayersCompleted { get; private set; }

		internal static Version ModelVersion = Application.Application.Version.BinaryVersion;

		/// <summary>
		/// Sentinel datagram: PersistedDatagram returns it when no map has been persisted yet, and
		/// SaveMap compares references against it to mean no map-level update is to be sent.
		/// </summary>
		public static GisMapData NotAnObject = DatagramClassFactory(Guid.Empty, @"Not a GisMapModel: fallback value.",
			@"This is not a real GisMapModel instance.", MapSettings.NotAnObject, new MapLayerData[0]);

		private bool _showAttribution;

		private IAccessControlConnector _accessControlConnector;

		[NotNull]
		private Dispatcher _dispatcher;

		/// <summary>
		/// Replaced only through the LoadCancellationTokenSource setter, which disposes the
		/// previous source first.
		/// </summary>
		private CancellationTokenSource _loadCancellationTokenSource;

		[NotNull]
		private VersionHelper _versionHelper;

		private readonly Lazy<ILayerFeaturesController> _layerFeaturesController;
		/// <summary>
		/// Both constructors start this at 1 for the model's own hold on the facade; SaveMap adds
		/// one per background save and each release in TryDisposeCommunicationFacade subtracts one,
		/// so the facade outlives Dispose while a save is still sending.
		/// </summary>
		private int _communicationFacadeDisposeCounter;

		/// <summary>
		/// Static, so one KeyManager is shared by all instances; constructors create one only while
		/// none exists yet.
		/// </summary>
		private static KeyManager _keyManager;

		/// <summary>
		/// Runs the background work of AddItems and SaveMap, so server requests from those two
		/// paths are scheduled through one scheduler.
		/// </summary>
		[NotNull]
		private TaskScheduler _taskScheduler = new SingleAccessTaskScheduler();

		private VideoOS.RemoteClient.GisMapData.MapLayers.LayersCollection _layers = new LayersCollection();
		private readonly MapBuildingsCollection _buildings = new MapBuildingsCollection();
		private readonly IDictionary<Guid, IMapBuilding> _buildingsDictionary = new Dictionary<Guid, IMapBuilding>();

		/// <summary>
		/// Number of layers loaded concurrently per batch in LoadLayersAsync; it must be positive,
		/// or the division in the batch loop throws.
		/// </summary>
		private int _layerRetrievalBatchSize = ClientApplicationConfiguration.SmartMap_LayerRetrievalBatchSize;

		private bool _isXpcoGisPositioningEnabled;

		[NotNull]
		// ReSharper disable once StyleCop.SA1306
		private IGisMapServerCapabilities _serverCapabilities = GisMapServerCapabilities.NoServerCapabilities;
		private GisMapData _persistedDatagram;
		/// <summary>
		/// Set by the layers collection handler when non-building layers change; AddLayers clears
		/// it after its own inserts, and SaveMap clears it after building the reorder datagram.
		/// </summary>
		private bool _isLayersOrderChanged;

		/// <summary>
		/// Dependent items keyed by the id of the item they depend on; TryAdd keeps the first
		/// registration for an id, and ResolveItemPendingDependencies removes an entry once its
		/// host item is loaded.
		/// </summary>
		private ConcurrentDictionary<Guid, IDependentItem> _dependentItemsWaitingList =
			new ConcurrentDictionary<Guid, IDependentItem>();

		/// <summary>
		/// Maps a layer datagram's exact runtime type to the strategy that supplies the concrete
		/// MapLayer type and constructor arguments; each get builds a new Lazy and dictionary, and
		/// TryCreateMapLayer falls back to the default strategy for unlisted types.
		/// </summary>
		Lazy<Dictionary<Type, IMapLayerDatagramClassFactoryStrategy>> MapLayerStrategies
		{
			get
			{
				return new Lazy<Dictionary<Type, IMapLayerDatagramClassFactoryStrategy>>(() =>
				{
					return new Dictionary<Type, IMapLayerDatagramClassFactoryStrategy>
					{
						{ typeof(DrarivelLayerData), new DrarivelMapLayerDatagramClassFactoryStrategy() },
						{ typeof(CameraItemsLayerData), new CameraMapLayerDatagramClassFactoryStrategy() },
						{ typeof(ViewZoneItemsLayerData), new ViewZoneItemsMapLayerDatagramClassFactoryStrategy() },
						{ typeof(InputItemsLayerData), new InputMapLayerDatagramClassFactoryStrategy() },
						{ typeof(OutputItemsLayerData), new OutputMapLayerDatagramClassFactoryStrategy() },
						{ typeof(MicrophoneItemsLayerData), new MicrophoneMapLayerDatagramClassFactoryStrategy() },
						{ typeof(AccessControlUnitLayerData), new AcUnitMapLayerDatagramClassFactoryStrategy() },
					};
				});
			}
		}

		/// <summary>
		/// Created on first use over the layers collection and serves GetFeatures and SetFeatures.
		/// </summary>
		[NotNull]
		private ILayerFeaturesController LayerFeaturesController => _layerFeaturesController.Value;

		public IGisMapModelController ModelController { get; private set; }

		public IMapBuildingsController BuildingsController { get; private set; }

		/// <summary>
		/// Gets the gis map specific audio controller. Useful if you need to be aware of the audio state in the
		/// current map, see also the <<see cref="IAudioControllerSmartMapExtension">IAudioControllerSmartMapExtension</<see>>
		/// </summary>
		[NotNull]
		public IGisMapAudioController GisMapAudioController { get; private set; }

		public IDialogController DialogController { get; }

		public IControllerManager ControllerManager => _controllerManager;

		public IWorkroom Workroom => _workroom;

		/// <summary>
		/// Reads the capabilities taken from the loaded datagram; before LoadAsync sets them,
		/// NoServerCapabilities is used.
		/// </summary>
		public bool IsDrarivelItemsEnabled =>
			ServerCapabilities.HasCapability(VideoOS.GisMapSharedData.Constants.ServerCapabilities.DrarivelItems, 1);

		public IServerConfiguration ServerConfiguration => _serverConfiguration;

		public IGisMapServerCapabilities ServerCapabilities => _serverCapabilities;

		public IAccessControlConnector AccessControlConnector => _accessControlConnector;

		public bool IsDisposed => _disposed;

		[NotNull]
		public KeyManager KeyManager
		{
			get => _keyManager;
			private set => _keyManager = value;
		}

		public ILogger Logger => _logger;

		public Dispatcher Dispatcher => _dispatcher;

		public IAlarmObservable<IEnumerable<AlarmViewModel>> AlarmsObservable { get; }

		[NotNull]
		public IGisMapOsmController GisMapOsmController { get; }

		/// <summary>
		/// Constructs the GisMapModel
		/// </summary>
		/// <param name="workroom">Provides access to diverse things in the current running application. </param>
		/// <param name="uiContext">Provides context for instance, language and cancel token. </param>
		/// <param name="alarmObservable">This must be provided as we can not trust the view to have a subscriber in place. </param>
		public GisMapModel([NotNull] IWorkroom workroom, [NotNull] UIContext uiContext,
			[NotNull] IAlarmObservable<IEnumerable<AlarmViewModel>> alarmObservable)
		{
			// Production constructor: takes the WPF application dispatcher and the master site's
			// server id, then wires controllers in dependency order, since the Indexer is built
			// over BuildingsController and must come after it.
			_unsubscribers = new List<IDisposable>();

			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(workroom,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 220);
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(uiContext,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 221);
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(alarmObservable,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 222);

			UiContext = uiContext;
			_serverId = EnvironmentManager.Instance.MasterSite.ServerId;

			_workroom = workroom;
			_controllerManager = _workroom.WindowManager.ControllerManager;
			_serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;

			// Captured once here; every InvokeOrCall in this class marshals to this dispatcher.
			_dispatcher = System.Windows.Application.Current.Dispatcher;

			_logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(@"Client");

			// Some capabilities we need to have early on, we read them in one go directly, here at the beginning
			_versionHelper =
				new VersionHelper(_controllerManager.ClientMessageController, _controllerManager.ServerCommandController.MasterServerInfo, _logger);
			// Read once at construction; the VersionHelper setter recomputes it if the helper is
			// replaced later.
			_isXpcoGisPositioningEnabled = _versionHelper.DoesMasterServerSupportDevicePositionInfo;

			_accessControlConnector = new AccessControlConnector(_logger);
			GisMapOsmController = Controllers.Osm.GisMapOsmController.Instance;
			// Reuses the static KeyManager if an earlier instance already created one.
			KeyManager = _keyManager ?? new KeyManager(_controllerManager, _logger, GisMapOsmController);
			ModelController = new GisMapModelController(_workroom, this);
			BuildingsController =
				new MapBuildingsController(this);
			GisMapAudioController = new GisMapAudioController(_controllerManager, _logger);

			AlarmsObservable = alarmObservable;
			DialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);

			_interactionStateController = new InteractionStateController(_workroom, this);

			Settings = new MapSettings(this);

			_communicationFacade =
				new CommunicationFacade(this);

			// The model's own reference on the facade, released by TryDisposeCommunicationFacade
			// from Dispose.
			_communicationFacadeDisposeCounter = 1;

			Indexer =
				new BuildingsAwareIndexer(BuildingsController,
					minClusteringZoomLevel: 3,
					fullPrecisionZoomLevel: 21);

			// Deferred so the features controller wraps the layers collection only when features
			// are first asked for.
			_layerFeaturesController = new Lazy<ILayerFeaturesController>(
				() =>
				{
					return new LayerFeaturesController(_layers);
				});

			// Subscribes to layer collection changes so selection events are forwarded and
			// reordering is tracked.
			AddEventHandlers();
		}
		/// <summary>
		/// Contructs the GisMapModel. This is for tests only.
		/// </summary>
		/// <param name="communicationFacade">Allows mocking of Communication library to DRARIVEL EnterpriseService </param>
		/// <param name="workroom">Workroom gives access to controllers etc.</param>
		/// <param name="alarmsObservable">Observable for alarms. (DependentItems are Devices) </param>
		/// <param name="dispatcher">UI dispatcher</param>
		/// <param name="acConnector">Optional: Provide an instance of IAccessControlConnector to be used as Access Control Connector. Useful for tests where you want to mock IAccessControlConnector.</param>
		public GisMapModel([NotNull] ICommunicationFacade communicationFacade, [NotNull] IWorkroom workroom,
			[NotNull] IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable,
			[CanBeNull] KeyManager keyManager = null,
			[CanBeNull] ILogger logger = null,
			[CanBeNull] IServerConfiguration serverConfiguration = null, [CanBeNull] IServerInfo masterServerInfo = null,
			[CanBeNull] IMapBuildingsController buildingsController = null, [CanBeNull] IBuildingsAwareIndexer buildingIndexer = null,
			[CanBeNull]  IDialogController dialogController = null,
			[CanBeNull] IBuildingsAwareIndexer indexer = null,
			[CanBeNull] IGisMapAudioController gisMapAudioController = null,
			[CanBeNull] Dispatcher dispatcher = null,
			[CanBeNull] IAccessControlConnector acConnector = null)
		{
			// Test constructor: optional collaborators fall back to new defaults, and the
			// dispatcher falls back to a newly created one instead of the WPF application's.
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(alarmsObservable,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 277);

			_unsubscribers = new List<IDisposable>();
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(communicationFacade,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 279);
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(workroom,
				string.Empty, @".ctor", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 280);

			// Uses a fresh UIContext and default ServerId, since no environment or master site is
			// consulted here.
			UiContext = new UIContext();
			_serverId = new ServerId();

			_communicationFacade = communicationFacade;
			_communicationFacadeDisposeCounter = 1;

			_workroom = workroom;
			_controllerManager = _workroom.WindowManager.ControllerManager;
			_serverConfiguration = serverConfiguration;
			_accessControlConnector = acConnector;
			_logger = logger ?? VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(@"Client");

			// Without given server info, builds a ServerInfo with an empty id and a localhost URI
			// whose product major and minor versions come from this assembly's file version, so
			// VersionHelper compares against the client's own version.
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location);
			if (masterServerInfo == null)
			{
				masterServerInfo = new ServerInfo(Guid.Empty, @"mock ServerInfo (XPCO)", new Uri(@"http://localhost"),
					ServerTypes.Corporate) {
						ServerProductInfo =
							new ServerProductInfo(string.Empty, string.Empty, info.FileMajorPart.ToString(System.Globalization.CultureInfo.InvariantCulture),
								info.FileMinorPart.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty,
								string.Empty, 0)
					};
			}

			// Some capabilities we need to have early on, we read them in one go directly, here at the beginning
			_versionHelper = new VersionHelper(_controllerManager.ClientMessageController, masterServerInfo, _logger);
			_isXpcoGisPositioningEnabled = _versionHelper.DoesMasterServerSupportDevicePositionInfo;

			Settings = new MapSettings(this);
			ModelController = new GisMapModelController(_workroom, this);

			// An injected controller wins; otherwise a given buildingIndexer is passed to a new
			// MapBuildingsController.
			BuildingsController = buildingsController ?? (buildingIndexer != null ? new MapBuildingsController(this, buildingIndexer) : new MapBuildingsController(this));

			GisMapAudioController = gisMapAudioController ?? new GisMapAudioController(_controllerManager, _logger);

			// May stay null here, unlike in the production constructor, which resolves it.
			DialogController = dialogController;

			_interactionStateController = new InteractionStateController(_workroom, this);

			_dispatcher = dispatcher ?? DispatcherExtension.Create("unittest");

			AlarmsObservable = alarmsObservable;
			GisMapOsmController = Controllers.Osm.GisMapOsmController.Instance;

			// Precedence is the argument, then the shared static instance, then a new KeyManager.
			KeyManager = keyManager ?? _keyManager ?? new KeyManager(_controllerManager, _logger, GisMapOsmController);

			// The indexer argument is used as given; otherwise one is built over
			// BuildingsController with the same zoom levels as in production.
			Indexer = indexer ?? new BuildingsAwareIndexer(
				BuildingsController, minClusteringZoomLevel: 3, fullPrecisionZoomLevel: 21);

			_layerFeaturesController = new Lazy<ILayerFeaturesController>(
				() =>
				{
					return new LayerFeaturesController(_layers);
				});

			AddEventHandlers();
		}
		/// <summary>
		/// Called once from each constructor; Dispose unsubscribes the per-layer selection handlers
		/// but leaves this collection handler attached.
		/// </summary>
		void AddEventHandlers()
		{
			_layers.CollectionChanged += _layers_CollectionChanged;
		}

		[NotNull]
		public UIContext UiContext
		{
			[DebuggerStepThrough]
			get => _uiContext;
			[DebuggerStepThrough]
			private set => _uiContext = value;
		}

		[NotNull]
		public IMapClient MapClient
		{
			get
			{
				try
				{
					// Only this getter turns ServiceNotRegisteredException into
					// InvalidOperationException with a localized message; the other client getters
					// below let facade exceptions pass through.
					return _communicationFacade.GetMapClient(_serverId);
				}
				catch (ServiceNotRegisteredException)
				{
					throw new InvalidOperationException(Strings.EVSNotInRegisteredServices);
				}
			}
		}

		[NotNull]
		public ILayerClient LayerClient => _communicationFacade.GetLayerClient(_serverId);

		[NotNull]
		public IItemClient ItemClient => _communicationFacade.GetItemClient(_serverId);

		[NotNull]
		public IRepositoryClient RepositoryClient => _communicationFacade.GetRepositoryClient(_serverId);

		[NotNull]
		public IBuildingClient BuildingClient => _communicationFacade.GetBuildingClient(_serverId);

		[NotNull]
		public IDrarivelClient DrarivelClient => _communicationFacade.GetDrarivelClient(_serverId);

		public ServerId ServerId => _serverId;

		/// <summary>
		/// This could be replaced with a parallell scheduler to speed up operations.
		/// </summary>
		[NotNull]
		public TaskScheduler TaskScheduler
		{
			get => _taskScheduler;
			internal set => _taskScheduler = value;
		}

		/// <summary>
		/// Gets all MapItems (in all layers)
		/// </summary>
		/// <returns>Ienumerable</returns>
		// ReSharper disable once IdentifierTypo
		public IEnumerable<IMapItem> GetItems()
		{
			// Runs as parallel LINQ without AsOrdered, so callers must not rely on the order of
			// the returned items.
			return Layers.AsParallel().SelectMany(i => i.Items);
		}

		[NotNull]
		public LayersCollection Layers => _layers;

		[NotNull]
		public MapBuildingsCollection Buildings => _buildings;

		public IDictionary<Guid, IMapBuilding> BuildingsDictionary => _buildingsDictionary;

		[NotNull]
		[Datafield]
		public string Name
		{
			get => _name;
			// The SetProperty result is OR-ed in, so assigning an unchanged value never clears an
			// earlier dirty flag.
			set => _isDirty |= SetProperty(ref _name, value);
		}

		[NotNull]
		[Datafield]
		public string Note
		{
			get => _note;
			set => _isDirty |= SetProperty(ref _note, value);
		}

		[NotNull]
		[Datafield]
		public IMapSettings Settings { get; private set; }

		/// <summary>
		/// Falls back to NotAnObject when no map datagram has been stored by LoadMapAsync.
		/// </summary>
		[NotNull]
		public GisMapData PersistedDatagram { get => _persistedDatagram ?? NotAnObject; private set => _persistedDatagram = value; }

		public bool ShowAttribution
		{
			get => _showAttribution;
			set => SetProperty(ref _showAttribution, value);
		}

		public MapAttribution Attribution { get; set; }

		[NotNull]
		public VideoOS.RemoteClient.GisMapData.Common.Indexer.IBuildingsAwareIndexer Indexer { get; }

		public Guid ClusterIconId => Guid.Empty;

		public void AddToDependentItemsWaitingList(Guid dependableItemId, [NotNull] IDependentItem dependentItem)
		{
			// Empty ids are refused; a second dependent for the same host id is ignored by TryAdd.
			if (dependableItemId == Guid.Empty)
			{
				throw new ArgumentException(@"dependableItemId is Empty.");
			}

			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(dependentItem,
				string.Empty, nameof(AddToDependentItemsWaitingList), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 476);

			_dependentItemsWaitingList.TryAdd(dependableItemId, dependentItem);
		}
		#region Datavalues
		[Datafield]
		public Guid Id { get; private set; }

		/// <summary> Gets or sets the unknown data. May be generated by newer client. 
		/// The client can just echo it back as this not touched by the client.
		/// </summary>
		/// <value>The unknown data.</value>
		public DataProperty[] UnknownData { get; protected set; }
		#endregion DataValues

		#region Methods
		public bool IsDirty
		{
			get
			{
				// Looks at the model's own flag, Settings and each layer's IsDirty, but not at
				// buildings; the private setter clears only the model's own flag.
				if (!_isDirty &&
					!Settings.IsDirty &&
					!Layers.Any(i => i.IsDirty))
					return false;
				return true;
			}

			private set => _isDirty = value;
		}

		public bool IsDirtyRecursive
		{
			get
			{
				// Extends IsDirty with each layer's recursive state and with each building's own
				// or recursive dirty state; SaveMap uses it to decide whether anything is to be
				// saved.
				if (!_isDirty &&
					!Settings.IsDirty &&
					!Layers.Any(i => i.IsDirtyRecursive) &&
					!Buildings.Any(i => ((IPersistable)i).IsDirty || i.IsDirtyRecursive))
					return false;
				return true;
			}
		}

		/// <summary>
		/// Synchronous loading is not supported, so every call throws.
		/// </summary>
		public virtual bool Load([NotNull] object datagram, UIContext context)
		{
			// Call LoadAsync instead 
			throw new InvalidOperationException($@"{GetType().Name} implements IPersistableAsync. Use LoadAsync instead!");
		}

		[NotNull]
		public virtual async Task<bool> LoadAsync([NotNull] object datagram, [NotNull] UIContext context)
		{
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(datagram,
				string.Empty, nameof(LoadAsync), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 535);
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(context,
				string.Empty, nameof(LoadAsync), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 536);

			if (!(datagram is GisMapData data))
				throw new ArgumentException(@"Argument 'datagram' must be of GisMapData-type.");

			Id = data.Id;
			// Setting Name and Note through their setters can mark the model dirty; the IsDirty
			// reset below clears that again.
			Name = data.Name;
			Note = data.Note;
			UnknownData = data.UnknownData;
			bool res = Settings.Load(data.MapSettings, context);

			// A datagram without capabilities yields an empty set, which later makes
			// AreBuildingsSupported return false.
			_serverCapabilities = new GisMapServerCapabilities(data.Capabilities ?? (new MapCapability[] { }));
			LoadState = LoadStates.Fetching;

			await Settings.LoadInitialHomeLocation();

			// Datagrams of unknown classes are skipped; the layer result is AND-ed with the
			// settings result.
			res &= await LoadLayersAsync(data.Layers.Where(i => !(i is IUnknownClassData)), context);

			context.Token.ThrowIfCancellationRequested();

			// We inject a dummy layer if buildings is not supported as the application depends on buildings as a mandatory layer
			if (!AreBuildingsSupported())
			{
				InjectDummyBuildingsLayer(context);
			}

			// DataReady requires both successful loading and no recorded error; any earlier
			// ReportDataError makes the load Faulted.
			LoadState = res
				&& LastException == null ? LoadStates.DataReady : LoadStates.Faulted;

			// Loading is not an edit, so dirty flags raised while copying fields are cleared.
			IsDirty = false;
			LoadLayersCompleted = true;
			return res;
		}

		/// <summary>
		/// The capability check alone decides; a server reporting no capabilities counts as having
		/// no buildings support.
		/// </summary>
		bool AreBuildingsSupported()
		{
			// This is safeguard. However, if there are no capabilities, we are connected to server with old plugins. This implies no indoors support
			if (ServerCapabilities.HasCapability(VideoOS.GisMapSharedData.Constants.ServerCapabilities.Buildings, 0))
				return true;

			return false;
		}

		/// <summary>
		/// Adds an empty building layer at position 0 as a global layer, through the same AddLayers
		/// path used for loaded layers.
		/// </summary>
		void InjectDummyBuildingsLayer(UIContext context)
		{
			var layer = new BuildingMapLayer(this);

			layer.LoadBuildings(new List<MapBuildingData>(), context, MapItemConstructorActions.Loaded);

			AddLayers(context, new List<LayerPlacement>(new[] { new LayerPlacement(0, layer, LayerPlacementType.Global) }));
		}

		[CanBeNull]
		public async Task<LocationMapItemData> LoadMapLocationByIdAsync(Guid id)
		{
			try
			{
				GetItemResp response = await ItemClient.GetItemAsync(new GetItemParams { Key = id });

				return response.Item as LocationMapItemData;
			}
			catch (MapCommandItemNotFoundException)
			{
			}
			return null;
		}

		[NotNull]
		public IEnumerable<LocationMapItem> Locations
		{
			get
			{
				// Only the first location layer is used; without one, an empty array is returned.
				var layer = Layers.OfType<LocationItemsMapLayer>().FirstOrDefault();
				if (layer == null)
					return new LocationMapItem[] { };

				// OBS! This could potentially be null.
				return layer.Items.Cast<LocationMapItem>();
			}
		}

		[NotNull]
		async Task<DrarivelPluginData[]> LoadDrarivelPluginDataAsync(UIContext context)
		{
			try
			{
				GetQuadaRoResp response = await DrarivelClient.GetQuadaRoAsync(new GetQuadaRoParams() { Language = context.CurrentUICulture.Name });
				return response.Plugins;
			}
			catch (ServerTooBusyException)
			{
				return new DrarivelPluginData[0];
			}
			catch (MapCommandItemNotFoundException x)
			{
				ReportDataError(x);
				return new DrarivelPluginData[0];
			}
		}
		public void NotifyLocationsChanged()
		{
			// Layers call this so bindings to Locations refresh when location items change.
			OnPropertyChanged(nameof(Locations));
		}

		[NotNull]
		public DrarivelPluginData[] QuadaRo { get; private set; } = new DrarivelPluginData[0];

		internal bool IsXpcoGisPositioningEnabled
		{
			get { return _isXpcoGisPositioningEnabled; }
			set { _isXpcoGisPositioningEnabled = value; }
		}

		/// <summary>
		/// Layers are loaded in batches of _layerRetrievalBatchSize, and each batch is awaited
		/// before the next starts. With size 10 and 25 layers, i runs 0 to 2 for batches of 10, 10
		/// and 5; with 20 layers the third batch is empty and WhenAll completes at once. A null
		/// sequence returns false.
		/// </summary>
		internal async Task<bool> LoadLayersAsync(
			[CanBeNull] IEnumerable<MapLayerData> layers, UIContext context)
		{
			if (layers == null) return false;

			bool res = true;
			var unorderedLayers = new List<LayerPlacement>();
			var unorderedLayersLock = new object();

			// i keeps track of batch number
			for (int i = 0; i <= layers.Count() / _layerRetrievalBatchSize; i++)
			{
				IEnumerable<MapLayerData> layerBatch = layers.Skip(i * _layerRetrievalBatchSize).Take(_layerRetrievalBatchSize);

				List<Task<bool>> tasks = layerBatch.Select(
					async mapLayerData =>
					{
						return await Task.Run(
							async () =>
							{
								// Each task ANDs its layer's outcome into the shared res flag that
								// the method returns after all batches.
								var result = res;

								// Layers.Count is the order base for new layers; new layers are
								// inserted only in AddLayers after all batches, so every task sees
								// the same count.
								var layerSetupAttempted = await ProcessLayerDataLoadAsync(mapLayerData, unorderedLayers, Layers.Count, unorderedLayersLock, context);

								res &= result & layerSetupAttempted;

								return result;
							}, 
							context.Token);
					}).ToList();

				// the below await awaits the task / thus delays the next batch creation so that only
				// a desired maximum of tasks are executed in parallel at any time
				await Task.WhenAll(tasks);
			}


			// OBS: This has to be synchronous. OnLayersRetrieved is triggering subscribers, that call LoadState that in turn awaits an AsyncProperty to finish, setting IsBusy. The AsyncCommand
			// which built the IsBusy property, is evaluating if the IsBusy value is true or false, before it is ready to set its value. This puts the UI thread to wait for evaluation to be done.
			// The LoadState is called multiple times, depending on the number of loaded layers. This becomes a performance issue if the await Task is used here.
			AddLayers(context, unorderedLayers);
			// Raised through the dispatcher, since subscribers touch UI-bound state.
			DispatcherExtension.InvokeOrCall(Dispatcher, () => OnLayersRetrieved(this, EventArgs.Empty));
			// Notifies the audio controller only when a microphone layer exists.
			FireAvailableAudioDevicesLoadCompleted();
			return res;
		}

		/// <summary>
		/// Rebuilds a placement list of the current layers at their current indexes, each typed
		/// Level when its id is a layer of some building level and Global otherwise, appends the
		/// new placements, and sorts them with MapLayerZOrderHelper. Only new layers are inserted
		/// at their sorted positions; existing layers are not moved.
		/// </summary>
		public void AddLayers([NotNull] UIContext context, List<LayerPlacement> unorderedLayers)
		{
			var sortedLayers = new List<LayerPlacement>(_layers.Count + unorderedLayers.Count);

			// Collects the ids of layers owned by building levels so existing layers keep their
			// level-bound placement during sorting.
			HashSet<Guid> existingBuildingLayerIds = new HashSet<Guid>(Buildings.SelectMany(x => x.Levels).SelectMany(x => x.Layers).Select(x=>x.Id));

			sortedLayers.AddRange(
				Layers.Select((kl, ind) =>
					new LayerPlacement
					{
						Layer = kl,
						Position = ind,
						PlacementType = existingBuildingLayerIds.Contains(kl.Id) ? LayerPlacementType.Level : LayerPlacementType.Global
					}));

			sortedLayers.AddRange(unorderedLayers);

			var layerPlacements = MapLayerZOrderHelper.SortLayersByOrderAndTypes(sortedLayers);

			foreach (var lp in layerPlacements)
			{
				if (unorderedLayers.Any(x=>x.Layer == lp.Layer))
				{
					_layers.Insert(lp.Position, lp.Layer);
				}
			}

			// The inserts above raise collection Add events that set the reorder flag; clearing it
			// keeps SaveMap from sending a layer reorder for a plain load.
			_isLayersOrderChanged = false;

			// Dependencies are resolved only for the new layers, then the camera and view zone
			// link is made, then at most one geographic layer is left visible.
			ResolveItemPendingDependencies(unorderedLayers.Select(i => i.Layer), context.Token);
			ResolveCameraLayerViewZoneLayerDependency();
			EnsureValidGeographicLayerVisibility();
		}

		private async Task<bool> ProcessLayerDataLoadAsync([NotNull] MapLayerData mapLayerData,
			[NotNull] List<LayerPlacement> outLayers, int orderBase, object unorderedLayersLock, [NotNull] UIContext context)
		{
			// A layer already in the model with the same id is reloaded in place and is not added
			// to the new placements.
			MapLayer instance = Layers.FirstOrDefault(itm => itm.Id == mapLayerData.Id);
			bool res = true;

			if (instance != null)
			{
				bool loadResult = await instance.LoadAsync(mapLayerData, context);
				res &= loadResult;
			}
			else
			{
				TryCreateMapLayer(mapLayerData, context, out instance);

				// An invalid new layer is logged and dropped without lowering the result.
				if (instance.IsValid(mapLayerData))
				{
					res &= await LoadAndSortLayersAsync(instance, mapLayerData, context, unorderedLayersLock, outLayers, orderBase);
				}
				else
				{
					_logger.LogDebug("Datagram LayerId is invalid. Ignoring. Id: {LayerId}.", mapLayerData.Id);
				}
			}

			// A cancelled load throws here even when this layer loaded without error.
			context.Token.ThrowIfCancellationRequested();
			return res;
		}

		private async Task<bool> LoadAndSortLayersAsync(
			[NotNull] MapLayer instance,
			[NotNull] MapLayerData mapLayerData,
			[NotNull] UIContext context,
			[NotNull] object unorderedLayersLock,
			[NotNull] List<LayerPlacement> outLayers,
			int orderBase)
		{
			// The position is the datagram order plus the base, e.g. Order 2 with 5 existing
			// layers gives 7; the lock is needed because parallel batch tasks add to the same
			// list.
			bool loadResult = await instance.LoadAsync(mapLayerData, context);
			lock (unorderedLayersLock)
			{
				outLayers.Add(
				new LayerPlacement
				{
					Layer = instance,
					Position = mapLayerData.Order + orderBase,
					PlacementType = (instance as ILevelBoundMapEntity)?.Level == null ? LayerPlacementType.Global : LayerPlacementType.Level
				});
			}
			return loadResult;
		}
		
		private void TryCreateMapLayer([NotNull] MapLayerData mapLayerData, [NotNull] UIContext context, out MapLayer createdMapLayer)
		{
			createdMapLayer = null;

			var model = this;
			// The lookup uses the datagram's exact type, so a subclass of a listed datagram type
			// gets the default strategy.
			var factoryStrategy = MapLayerStrategies.Value.GetValueOrDefault(mapLayerData.GetType(),
				new DefaultMapLayerDatagramClassFactoryStrategy());

			object[] arguments = factoryStrategy.GetMapLayerArguments(mapLayerData, model, AlarmsObservable);

			// We need to specifiy MapLayer, as the CreateFrom method will infer the destination type from
			// the method signature, which would result in the baser class (MapLayer) being used, if not.
			createdMapLayer =
				DatagramClassFactory<MapLayerData, MapLayer>.CreateFrom(mapLayerData, context, factoryStrategy.MapLayerType, arguments);
		}

		private void ResolveItemPendingDependencies([NotNull] IEnumerable<MapLayer> layers, CancellationToken token)
		{
			// Every dependable item in the given layers is offered to the waiting list;
			// DataSanityCheck runs only when at least one dependency was resolved and none are
			// left waiting.
			bool dependenciesWasResolved = false;
			foreach (var filteredLayer in layers)
			{
				var dependableItems = filteredLayer.Items.OfType<IDependable>();
				dependableItems.ForEach(i => dependenciesWasResolved |= ResolveItemPendingDependencies((IMapItem)i));
			}

			if (dependenciesWasResolved && _dependentItemsWaitingList.Count == 0)
			{
				DataSanityCheck();
			}
		}

		private void ResolveCameraLayerViewZoneLayerDependency()
		{
			// Validate having CameraLayer.
			if (Layers.OfType<CameraItemsMapLayer>().Any() && Layers.OfType<ViewZoneItemsMapLayer>().Any())
			{
				Layers.OfType<ViewZoneItemsMapLayer>().First().ResolveCameraLayerDependency();
			}
		}
		
		private void FireAvailableAudioDevicesLoadCompleted()
		{
			if (Layers.OfType<MicrophoneItemsMapLayer>().Any())
			{
				DispatcherExtension.InvokeOrCall(Dispatcher, () => ControllerManager.AudioController.AvailableAudioDevicesLoadCompleted());
			}
		}

		public void RollbackUnsavedChanges(GisMapData persistedDatagram)
		{
			// Only dirty layers that have a datagram with the same id are rolled back; others stay
			// dirty, and the map's own name, note and settings are left as they are.
			foreach (var layer in Layers.Where(i => i.IsDirty))
			{
				var datagram = persistedDatagram.Layers.FirstOrDefault(i => i.Id == layer.Id);
				if (datagram != null)
				{
					layer.RollbackUnsavedData(datagram);
				}
			}
		}

		internal bool ResolveItemPendingDependencies([NotNull] IMapItem hostItem)
		{
			// Resolves at most one waiting dependent for the host: it sets DependsOn, adds a
			// dependent map item to its own layer's items, registers it in the host's dependencies
			// and removes the entry; true only when an entry existed.
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(hostItem,
				string.Empty, "ResolveItemPendingDependencies", @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 822);

			bool res = false;

			if (_dependentItemsWaitingList.TryGetValue(hostItem.Id, out var dependentItem))
			{
				dependentItem.DependsOn = hostItem;

				if (dependentItem is IMapItem mapItem)
				{
					mapItem.Layer.Items.Add(mapItem);
				}

				(hostItem as IDependable)?.Dependencies.Add(dependentItem as IMapItem);

				((ConcurrentDictionary<Guid, IDependentItem>) _dependentItemsWaitingList).TryRemove(hostItem.Id, out _);
				res = true;
			}

			return res;
		}

		public virtual object Save([NotNull] UIContext context)
		{
			// Id, name, note and unknown data are always written; settings and layers only when
			// dirty, so an unchanged part stays unset in the result.
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(context,
				string.Empty, nameof(Save), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 848);

			var res = new GisMapData
			{
				Id = Id,
				Name = _name,
				Note = _note,
				UnknownData = UnknownData
			};

			// MapSettings
			if (Settings.IsDirty)
				res.MapSettings = (MapSettingsData)Settings.Save(context);

			// Layers
			bool save = _layers.Any(i => i.IsDirty);
			if (save)
			{
				// Only dirty layers are saved, each through its own Save.
				res.Layers = _layers
					.Where(x => x.IsDirty)
					.Select(itm => (MapLayerData)itm.Save(context)).ToArray();
			}

			// Clears only the model's own flag; layer and settings dirty state depends on their
			// own Save methods.
			IsDirty = false;
			return res;

		}

		[Conditional("DEBUG")]
		internal void DebugInvariantCheck([NotNull] GisMapData data, string hint)
		{
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(data,
				string.Empty, nameof(DebugInvariantCheck), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 872);

			if (data.Layers != null)
			{
				var warnings = data.Layers.GroupBy(i => i.GetType().FullName + @" " + i.Id).ToArray();
				if (warnings.Any(i => i.Count() > 1))
					// Example of how you can debug check the object
#pragma warning disable CS0219 // The variable 'foo' is assigned but its value is never used
#pragma warning disable IDE0059 // The variable 'foo' is assigned but its value is never used
					foreach (var foo in warnings.Where(i => i.Count() > 1))
#pragma warning restore IDE0059 // The variable 'foo' is assigned but its value is never used
#pragma warning restore CS0219 // The variable 'foo' is assigned but its value is never used
					{
						// Place a breakpoint here.
					}
			}
		}

		public virtual Version Version => ModelVersion;

		[NotNull]
		public VersionHelper VersionHelper
		{
			get => _versionHelper;
			internal set
			{
				_versionHelper = value;
				// Replacing the helper recomputes the positioning flag from the new helper.
				IsXpcoGisPositioningEnabled = _versionHelper.DoesServerSupportDevicePositionInfo(Guid.Empty);
			}
		}

		/// <summary>
		/// Clones the given context, or the model's own when null. A context without a token gets a
		/// new cancellation source, which disposes the previous one and is published as
		/// LoadCancellationToken; a context with a token keeps it, and the stored source is left
		/// unchanged.
		/// </summary>
		public UIContext LoadTokenFactory(UIContext context = null)
		{
			// context is information from the WPF presentation, for instance UI language.
			if (context == null)
				context = _uiContext;

			var cloned = new UIContext(context);

			if (context.Token == CancellationToken.None)
			{
				// This is a overall token that guards against other tasks.
				LoadCancellationTokenSource = new CancellationTokenSource();

				cloned.Token = LoadCancellationToken = LoadCancellationTokenSource.Token;
			}
			else
			{
				cloned.Token = context.Token;
			}

			return cloned;
		}

		public CancellationTokenSource LoadCancellationTokenSource
		{
			get => _loadCancellationTokenSource;
			
			// Assigning a different source disposes the old one; Dispose assigns null to dispose
			// the current one.
			private set
			{
				if (_loadCancellationTokenSource == value)
				{
					return;
				}
				
				_loadCancellationTokenSource?.Dispose();
				_loadCancellationTokenSource = value;
			}
		}

		public CancellationToken LoadCancellationToken { get; private set; }

		public virtual async Task LoadMapAsync(Guid mapId, UIContext context)
		{
			// The _loaded flag makes repeated calls no-ops until a failure resets it; the finally
			// block still runs CheckLoadingStatus on that early return.
			try
			{
				if (_loaded)
					return;
				_loaded = true;

				GetMapParams getMapParams = new GetMapParams
				{
					Key = mapId,
					Language = context.CurrentUICulture.Name
				};

				UIContext cancellableContext = LoadTokenFactory(context);

				LoadState = LoadStates.Fetching;
				// Only the cancellable clone's token is checked after the fetch; the request
				// itself is not given the token.
				GetMapResp response = await MapClient.GetMapAsync(getMapParams);
				cancellableContext.Token.ThrowIfCancellationRequested();

				try
				{
					// The fetched map is stored as PersistedDatagram before loading, so later
					// saves and deletes update this same datagram.
					await LoadAsync(PersistedDatagram = response.Map, cancellableContext);
					// A model disposed during loading skips the plugin fetch.
					if (_disposed)
						return;

					QuadaRo = await LoadDrarivelPluginDataAsync(context);
				}
				catch (EndpointNotFoundException)
				{
					// An unreachable endpoint becomes a generic exception with a localized
					// message, which the outer catch records.
					throw new Exception(VideoOS.RemoteClient.GisMapData.resources.Strings.EVSNotFound);
				}
			}
			catch (Exception e)
			{
				// Any failure marks the load Faulted, records the error and allows LoadMapAsync to
				// be called again.
				SaveState = SaveStates.Persisted;
				LoadState = LoadStates.Faulted;
				ReportDataError(e);
				_loaded = false;
			}
			finally
			{
				CheckLoadingStatus();
			}
		}

		public virtual Task AddItems([NotNull] IEnumerable<IMapItem> newItems, [CanBeNull] MapLevel toLevel, UIContext context, MapItemConstructorActions constructorAction)
		{
            // Items of layers not yet in the model are queued on those layers as pending; items of
            // existing layers are saved on the model's scheduler and sent in one AddItems request,
            // then created locally in a continuation on the caller's synchronization context.
            // Callers need a current synchronization context, or FromCurrentSynchronizationContext
            // throws.
            VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(newItems,
				string.Empty, nameof(AddItems), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 991);

			var items = newItems.ToArray();
			// Remembers each item's ZIndex, non-point items as 0, so recreated point items get it
			// back; duplicate item ids make ToDictionary throw.
			var zIndexMap = items.ToDictionary(i => i.Id, i => ((i as IPointMapItem)?.ZIndex ?? 0));

			if (!items.Any())
				return Task.CompletedTask;

			var hsetExistingLayers = new HashSet<IMapLayer>();

			foreach (var grouping in items.GroupBy(i => i.Layer))
			{
				// New layer
				if (Layers.All(l => l.Id != grouping.Key.Id))
				{
					// AddPendingItems later moves these to the layer instance created for the same
					// id.
					grouping.Key.AddPendingItems(grouping.Select(i => (IMapItem)i), constructorAction);
					continue;
				}

				hsetExistingLayers.Add(grouping.Key);
			}

			if (!hsetExistingLayers.Any())
				return Task.CompletedTask;

			return Task.Factory.StartNew(() =>
				{
					hsetExistingLayers.ForEach(i => i.SaveState = SaveStates.Saving);

					var itemsDatagram =
						items.Where(i => hsetExistingLayers.Contains(i.Layer)).ToList()
							.ConvertAll(x => (MapItemData)x.Save(context));

					// Local datagrams are not sent but are still returned and created locally by
					// the continuation.
					var addItemsParams = new AddItemsParams { Keys = itemsDatagram.Where(i => !(i is ILocalDatagram)).ToArray() };

					if (addItemsParams.Keys.Any())
					{
						AddItemsResp response = ItemClient.AddItems(addItemsParams);
						VersionHelper.ReportUnsupportedData(GetType(), nameof(AddItems), response);
					}

					return itemsDatagram;
				}, CancellationToken.None, TaskCreationOptions.None, _taskScheduler)
				.ContinueWith(task =>
				{
					// On failure the affected layers are marked Faulted and no local items are
					// created.
					if (ReportIfTaskFailed(task))
					{
						hsetExistingLayers.ForEach(i => i.SaveState = SaveStates.Faulted);
						return;
					}

					hsetExistingLayers.ForEach(i => i.SaveState = SaveStates.Persisted);

					// Items are recreated from the saved datagrams, not reused from the input, so
					// ZIndex is copied onto each new point item.
					IEnumerable<IMapItem> addedItems = LoadNewItems(task.Result, context, constructorAction, (itemData, item) =>
					{
						if (item is IPointMapItem pmi && zIndexMap.TryGetValue(itemData.Id, out int index))
						{
							pmi.ZIndex = index;
						}
					});

					// Add also the new items to their corresponding levels.
					if (toLevel != null)
					{
						// Only user-created items are re-indexed for clustering.
						AddNewItemsToLevel(toLevel, addedItems.OfType<IPointMapItem>(), shouldUpdateIndex: constructorAction == MapItemConstructorActions.CreatedByUser);
					}
				}, TaskScheduler.FromCurrentSynchronizationContext())
				.ContinueWith(task => ReportIfTaskFailed(task), TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void AddNewItemsToLevel(MapLevel level, IEnumerable<IPointMapItem> items, bool shouldUpdateIndex)
		{
			// Appends the items to the level, and for user-created items removes and re-adds them
			// in each owning layer's indexer, grouped by indexer.
			var itemsList = items.ToList();
			if (!itemsList.Any()) return;
			

			level.Items.AddRange(itemsList);

			if (shouldUpdateIndex)
			{
				var itemsToBeUpdated = itemsList
					.Where(i => i.Layer is IIndexerHost)
					.GroupBy(pmi => ((IIndexerHost)pmi.Layer).Indexer);

				itemsToBeUpdated.ForEach(
					grouping =>
					{
						grouping.Key.ExcludeFromClustering(grouping.ToList());
						grouping.Key.IncludeExcludedItems(grouping.ToList());
					});
			}
		}

		/// <summary>
		/// Returns true if the task has been cancelled or faulted, false otherwise.
		/// Analyzes and reports errors in that case.
		/// </summary>
		/// <param name="task">Task to check for any problems</param>
		/// <returns>True is task has status cancelled or faulted, otherwise false</returns>
		public bool ReportIfTaskFailed(Task task)
		{
			// Returns true only when a cancelled or faulted task should be shown as a data error;
			// a fault made only of DeviceMapItemException is logged and returns false, so callers
			// such as AddItems carry on as if successful.
			if (task.IsCanceled || task.IsFaulted)
			{
				if (task.Exception != null)
				{
					_logger.LogError(@"Error during processing reply from server: {Exception}.", task.Exception.Flatten());
				}

				if (ShouldDisplayDataErrorFor(task))
				{
					ReportDataError(task.Exception.InnerException);
					return true;
				}
			}

			return false;
		}

		private static bool ShouldDisplayDataErrorFor(Task task)
		{
			// if task's exception is null or it has the exceptions not related to a device being
			// restricted / inaccessible, the DataError message will be displayed in UI etc.
			bool displayError = task.Exception == null ||
								(task.Exception != null && task.Exception.InnerExceptions.Any(
									e => (e.GetType() != typeof(DeviceMapItemException))));

			return displayError;
		}
		
		static GisMapData DatagramClassFactory(Guid mapId, string name, string note, MapSettingsData mapSettingsData,
			IEnumerable<MapLayerData> mapLayers)
		{
			// Builds a map datagram with one default view point that reuses the settings'
			// viewport, so mapSettingsData must not be null.
			var p = new GisMapData
			{
				Id = mapId,
				Name = name,
				Note = note,
				MapSettings = mapSettingsData,
				Layers = new MapLayerData[0]
			};

			p.MapViewPoints = new[]
			{
				new MapViewPointData
					{
						// Each call generates a new view point id.
						Id = Guid.NewGuid(),
						Viewport = p.MapSettings.Viewport,
						MapId = mapId,
						Name = @"Default",
						HiddenLayersIds = new Guid[0],
						IsCameraBackgroundDiskVisible = true,
						IsCameraTitleVisible = true
					}
			};

			// This is late evaluated. Beware!
			p.Layers = mapLayers.ToArray();

			return p;
		}

		public virtual async Task AddLayersAsync([NotNull] IEnumerable<IMapLayer> layersToAdd, UIContext context)
		{
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(layersToAdd,
				string.Empty, nameof(AddLayersAsync), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 1145);

			try
			{
				// The given layers are saved to datagrams and sent; the server's reply orders are
				// applied, and the datagrams are then loaded through LoadLayersAsync, which
				// creates new layer instances for them. The input layers themselves are not
				// inserted; their pending items are moved to the created instances.
				SaveState = SaveStates.Saving;

				// parameter laziness will not allow inputLayers to be evaluated directly, so made a full copy here
				var inputLayers = layersToAdd.ToList();

				var wcfLayers = inputLayers.Select(l =>
				{
					var layerData = (MapLayerData)l.Save(context);

					// Fixed z-order layers are sent with Order 0 and others with -1, before the
					// response orders are applied through UpdateLayersOrderFromMapping.
					layerData.Order = (l as IFixedZOrderMapLayer) != null ? 0 : -1;
					return layerData;
				}).ToArray();

				var addLayersParams = new AddLayersParams
				{
					Keys = wcfLayers
				};

				AddLayersResp response = null;
				try
				{
					response = await LayerClient.AddLayersAsync(addLayersParams);
					VersionHelper.ReportUnsupportedData(GetType(), nameof(AddLayers), response);
				}
				catch (MapCommandLayerAlreadyExistsException ex)
				{
					// We might be redefining a Layer hosted by a NonDrarivelExtenstion, and we can not trust
					// the extension not to send several AddLayers requests in parallell since internal
					// state might not be set before end of Load-method.
					var layer = inputLayers.First(i => i.Id == ex.LayerId);

					// A layer that cannot suppress the error rethrows it, and the outer catch
					// records it.
					if (!layer.CanSuppress(ex))
						throw;

					// When suppressed, response is still null, so an empty reply is used and no
					// orders are mapped.
					response = response ?? new AddLayersResp { AddedLayers = new MapLayerBrowseData[] { } };
				}

				SaveState = SaveStates.Persisted;
				// Keeps PersistedDatagram in step with the added layers, with the new datagrams
				// placed ahead of the remaining ones.
				UpdateDatagramWith(PersistedDatagram, new GisMapData { Layers = wcfLayers });
				MapLayerZOrderHelper.UpdateLayersOrderFromMapping(
					wcfLayers, response.AddedLayers.Select(ld => new MapLayerZOrderHelper.LP(ld.Order, ld.Id, ld.Name)));

				LoadState = LoadStates.Fetching;
				// Note: this could be parallelized
				bool res = await LoadLayersAsync(wcfLayers, context);

				AddPendingItems(inputLayers);
				LoadState = res && LastException == null ? LoadStates.DataReady : LoadStates.Faulted;
			}
			catch (Exception x)
			{
				// A failure marks the save Faulted and records the error; LoadState is not changed
				// here.
				SaveState = SaveStates.Faulted;
				ReportDataError(x);
			}
			finally
			{
				CheckLoadingStatus();
			}
		}

		public virtual async Task DeleteLayerAsync([NotNull] IEnumerable<MapLayer> deletedLayers, UIContext context)
		{
			VideoOS.Utilities.Validation.ValidationExtensions.NullCheck(deletedLayers,
				string.Empty, nameof(DeleteLayerAsync), @"C:\actions-runner\_work\SmartClient\SmartClient\src\VideoOS.RemoteClient.GisMapData\GisMapModel.cs", 1214);

			// Checked before the try block, so invalid arguments throw to the caller instead of
			// being recorded as a data error.
			if (deletedLayers.Any(i => i == null || !Layers.Contains(i)))
				throw new ArgumentOutOfRangeException(@"layers",
													  @"One or more layer instances specified as argument are invalid.");

			try
			{
				SaveState = SaveStates.Saving;
				var deleteLayersParam = new DeleteLayersParams
				{
					Keys = deletedLayers.Select(i => i.Id).ToArray()
				};

				DeleteLayersResp response = await LayerClient.DeleteLayersAsync(deleteLayersParam);

				SaveState = SaveStates.Persisted;

				// Only ids returned by the server are removed; an id with no matching layer makes
				// First throw, which is recorded as a failed save.
				foreach (MapLayer l in response.Ids.Select(id => Layers.First(l => l.Id == id)).ToList())
				{
					Layers.Remove(l);
				}

				UpdateDatagramWith(PersistedDatagram, response.Ids);
			}
			catch (Exception x)
			{
				SaveState = SaveStates.Faulted;
				ReportDataError(x);
			}
			finally
			{
				CheckLoadingStatus();
			}
		}

		public void AddPendingItems(IEnumerable<IMapLayer> inputLayers)
		{
			// Each input layer is cast to MapLayer; layers with no counterpart of the same id keep
			// their pending items.
			foreach (MapLayer inputLayer in inputLayers)
			{
				MapLayer item = Layers.FirstOrDefault(x => x.Id == inputLayer.Id);
				if (item != null)
				{
					inputLayer.TransferPendingItemsToLayer(item);
				}
			}
		}

		public virtual void SaveMap(UIContext context)
		{
			// Nothing is sent when neither data nor layer order has changed.
			if (!IsDirtyRecursive && !_isLayersOrderChanged)
				return;

			try
			{
				GisMapData mapDatagram = NotAnObject;
				// The map datagram is built only for map-level changes, and PersistedDatagram is
				// updated before the server confirms.
				if (IsDirty)
				{
					mapDatagram = Save(context) as GisMapData;

					// We cant depend On that the server actually persists anything.
					UpdateDatagramWith(PersistedDatagram, mapDatagram);
				}

				// Every dirty item is saved, but local and Drarivel datagrams are left out of the
				// UpdateItems request.
				MapItemData[] itemsDatagram =
					Layers
						.SelectMany(l => l.Items.Where(mi => mi.IsDirty))
						.Select(mi => mi.Save(context) as MapItemData)
						.Where(i => !(i is ILocalDatagram))
						.Where(i => !(i is DrarivelItemData))
						.ToArray();

				// BrowseInfo layers to be reordered
				// reorder canditates: geographic and overlay
				// reorder exceptions: fixed order (POI, Bookmark), building layers that come with a building
				MapLayerBrowseData[] layerReorderDatagram = new MapLayerBrowseData[0];

				if (_isLayersOrderChanged)
				{
					// Reorder data is built from the current collection order, and the flag is
					// cleared whether or not sending later succeeds.
					layerReorderDatagram = MakeLayersBrowsableData(Layers);
					_isLayersOrderChanged = false;
				}

				// The model is marked Saving only for map, item or layer reorder work; buildings
				// and levels get their own Saving states below.
				if (!ReferenceEquals(mapDatagram, NotAnObject) || itemsDatagram.Any() || layerReorderDatagram.Any())
					SaveState = SaveStates.Saving;



				// Buildings
				MapBuildingData[] buildingsDatagram =
						Buildings
							.Where(i => ((IPersistable)i).IsDirty)
							.Select(b => b.Save(context) as MapBuildingData)
							.Where(i => !(i is ILocalDatagram))
							.ToArray();

				foreach (MapBuildingData bd in buildingsDatagram)
				{
					((MapBuilding)BuildingsDictionary[bd.Id]).SaveState = SaveStates.Saving;
				}

				// Dirty levels are taken only from buildings that are dirty recursively and are
				// grouped per building, giving one UpdateLevels request per building.
				var levelsDatagram = Buildings
					.Where(b => b.IsDirtyRecursive)
					.SelectMany(b => b.Levels)
					.Where(l => l.IsDirty)
					.Select(b => b.Save(context) as MapLevelData)
					.GroupBy(b => b.BuildingId)
					.ToArray();

				foreach (var levelBatch in levelsDatagram)
				{
					((MapBuilding)BuildingsDictionary[levelBatch.Key]).SaveState = SaveStates.Saving;
				}

				var levelsReorderDatagram = Buildings
					.Cast<MapBuilding>()
					.Where(b => b.LevelsChanged)
					.SelectMany(b => b.MakeReorderLevelsData(context))
					.GroupBy(b => b.BuildingId)
					.ToArray();

				// The level change flags are cleared once the reorder data has been built, before
				// it is sent.
				Buildings
					.Cast<MapBuilding>()
					.Where(b => b.LevelsChanged)
					.ForEach(b => b.LevelsChanged = false);

				foreach (var levelDatagram in levelsReorderDatagram)
				{
					Buildings.Cast<MapBuilding>().First(b => b.Id == levelDatagram.Key).SaveState = SaveStates.Saving;
				}


				// We have to spawn this on the controller thread, in order to avoid race conditions when we start
				// creating new items while the CommunicationFacade are being shut down.
				// In the case that a LocationMapItem is being edited, we might end up sending multiple Update requests to server.
				// Sending multiple updates sometimes cause the Server to get confused.
				var persistedDatagrams = new List<object>();
				// Takes a hold on the facade so a Dispose during the send does not dispose it; the
				// continuation releases the hold.
				Interlocked.Increment(ref _communicationFacadeDisposeCounter);
				Task.Factory.StartNew(
					() =>
					{
						// Requests run one after another; an exception stops the remaining ones,
						// and only datagrams added to persistedDatagrams before it count as saved.
						if (!ReferenceEquals(mapDatagram, NotAnObject))
						{
							var updateMapParams = new UpdateMapParams
							{
								Key = mapDatagram
							};

							UpdateMapResp response = MapClient.UpdateMap(updateMapParams);
							VersionHelper.ReportUnsupportedData(GetType(), nameof(MapClient.UpdateMap), response);
							persistedDatagrams.Add(updateMapParams.Key);
						}

						if (itemsDatagram.Any())
						{
							var y = new UpdateItemsParams { Keys = itemsDatagram };

							UpdateItemsResp response = ItemClient.UpdateItems(y);
							VersionHelper.ReportUnsupportedData(GetType(), nameof(ItemClient.UpdateItems), response);
							persistedDatagrams.AddRange(y.Keys);
						}

						if (buildingsDatagram.Any())
						{
							var updateBuildingParams = new UpdateBuildingsParams
							{
								Keys = buildingsDatagram
							};

							UpdateBuildingsResp response = BuildingClient.UpdateBuildings(updateBuildingParams);
							VersionHelper.ReportUnsupportedData(GetType(), nameof(BuildingClient.UpdateBuildings), response);
							persistedDatagrams.AddRange(updateBuildingParams.Keys);
						}

						if (levelsDatagram.Any())
						{
							foreach (var levelBatch in levelsDatagram)
							{
								var updateBuildingParams = UpdateLevel(levelBatch.Select(l => l));

								persistedDatagrams.AddRange(updateBuildingParams.Keys);
							}
						}

						if (layerReorderDatagram.Any())
						{
							var y = new ReorderLayersParams() { Keys = layerReorderDatagram };

							LayerClient.ReorderLayers(y);
							persistedDatagrams.AddRange(y.Keys);
						}

						if (levelsReorderDatagram.Any())
						{
							foreach (var levelBatch in levelsReorderDatagram)
							{
								var y = new ReorderLevelsParams()
								{
									Keys = levelBatch.Select(l => l).ToArray()
								};

								BuildingClient.ReorderLevelsAsync(y);
								persistedDatagrams.AddRange(y.Keys);
							}
						}

					},
					CancellationToken.None, TaskCreationOptions.None, TaskScheduler).ContinueWith(task =>
					{
						try
						{
							// Some sanity precausions are needed to make sure things are alright now that we are returning to the windows UI thread.
							TryDisposeCommunicationFacade();
							if (_disposed)
								return;

							if (task.IsFaulted)
							{
								// The send's exception is recorded here; UpdateSaveStates then
								// marks what was not persisted.
								ReportDataError(task.Exception.InnerException);
							}

							var levelsCombined = levelsDatagram.SelectMany(x => x).Concat(levelsReorderDatagram.SelectMany(x => x));

							UpdateSaveStates(
								persistedDatagrams, mapDatagram, itemsDatagram,
								layerReorderDatagram, buildingsDatagram, levelsCombined);
						}
						catch (Exception x)
						{
							SaveState = SaveStates.Faulted;
							ReportDataError(x);
						}
						finally
						{
							CheckLoadingStatus();
							// Raised whether the save succeeded or not, after the loading status
							// has been rechecked.
							DoneSavingMapData?.Invoke(this, new UIContextEventArgs(context));
						}
					}, CancellationToken.None, TaskContinuationOptions.None,
					TaskScheduler.FromCurrentSynchronizationContext());
			}
			catch (Exception x)
			{
				SaveState = SaveStates.Faulted;
				ReportDataError(x);
			}
		}

		private UpdateLevelsParams UpdateLevel(IEnumerable<MapLevelData> levelDatagram)
		{
			// Sends one batch of level datagrams and returns the parameters so the caller can
			// record their keys as persisted.
			var updateBuildingParams = new UpdateLevelsParams()
			{
				Keys = levelDatagram.ToArray()
			};

			UpdateLevelsResp response = BuildingClient.UpdateLevels(updateBuildingParams);
			VersionHelper.ReportUnsupportedData(GetType(), nameof(BuildingClient.UpdateLevels), response);

			return updateBuildingParams;
		}

		/// <summary>
		/// Compares attempted datagrams with those recorded as sent, using the datagrams' own
		/// equality in Except and Intersect, to set the model's and each building's save state.
		/// </summary>
		private void UpdateSaveStates(
				List<object> persistedDatagrams, GisMapData attemptedMapDatagram,
				IEnumerable<MapItemData> attemptedItemsDatagram,
				IEnumerable<MapLayerBrowseData> attemptedReorderLayerDatagram,
				IEnumerable<MapBuildingData> attemptedBuildingsDatagram,
				IEnumerable<MapLevelData> attemptedLevelsDatagram)
		{

			// did we set/clear failed bits?
			// where failed, do do ui clean up, failed response message server, message server, drop model client
			// after ui clean up where applicable, say entirely failed where so

			if (!ReferenceEquals(attemptedMapDatagram, NotAnObject) &&
				!persistedDatagrams.OfType<GisMapData>()
					.Where(x => !(x is null))
					.Any() ||
				attemptedItemsDatagram.Except(persistedDatagrams.OfType<MapItemData>()).Any() ||
				attemptedReorderLayerDatagram.Except(persistedDatagrams.OfType<MapLayerBrowseData>()).Any())
			{

				SaveState = SaveStates.Faulted;
			}
			else
			{
				SaveState = SaveStates.Persisted;
			}

			IEnumerable<Guid> failedBuildingIds = attemptedBuildingsDatagram.Except(persistedDatagrams.OfType<MapBuildingData>()).Select(x => x.Id);
			IEnumerable<Guid> persistedBuildingIds = attemptedBuildingsDatagram.Intersect(persistedDatagrams.OfType<MapBuildingData>()).Select(x => x.Id);

			// A building fails if its own datagram or any of its levels was not sent and counts as
			// persisted if any of them was; both can apply.
			failedBuildingIds = failedBuildingIds.Union(attemptedLevelsDatagram.Except(persistedDatagrams.OfType<MapLevelData>()).Select(x => x.BuildingId));
			persistedBuildingIds = persistedBuildingIds.Union(attemptedLevelsDatagram.Intersect(persistedDatagrams.OfType<MapLevelData>()).Select(x => x.BuildingId));

			Buildings.Cast<MapBuilding>()
				.Where(x => failedBuildingIds.Contains(x.Id))
				.ForEach(x => x.SaveState = SaveStates.Faulted);

			// Persisted is applied after Faulted, so a building with one sent and one unsent level
			// ends as Persisted.
			Buildings.Cast<MapBuilding>()
				.Where(x => persistedBuildingIds.Contains(x.Id))
				.ForEach(x => x.SaveState = SaveStates.Persisted);


		}

		private void UpdateDatagramWith([NotNull] GisMapData target, [NotNull] GisMapData source)
		{
			// We need to update the data in our constant Datagram value, else the GisMapModel will
			// be unable to save maps created by other instances.

			if (source.Name != null)
				target.Name = source.Name;
			if (source.Note != null)
				target.Note = source.Note;

			if (source.Layers != null)
			{
				// Non-null source fields overwrite the target; source layers come first, then
				// target layers with other ids, e.g. target [A, B] and source [B2, C] with B2
				// sharing B's id give [B2, C, A].
				IEnumerable<MapLayerData> restLayers = target.Layers.Where(i => source.Layers.All(j => j.Id != i.Id));

				target.Layers =
					source.Layers.Concat(restLayers).ToArray();
			}
			if (source.MapSettings != null)
				target.MapSettings = source.MapSettings;
			if (source.MapViewPoints != null)
				target.MapViewPoints = source.MapViewPoints;
		}

		private void UpdateDatagramWith([NotNull] GisMapData target, [NotNull] IEnumerable<Guid> deletedLayersId)
		{
			// Drops every target layer whose id is in the deleted list.
			target.Layers = target.Layers.Where(i => deletedLayersId.All(j => j != i.Id)).ToArray();
		}

		private MapLayerBrowseData[] MakeLayersBrowsableData(IEnumerable<MapLayer> layers)
		{
			// Fixed z-order, geographic and building layers are skipped; the rest are numbered
			// from 1 in collection order, e.g. [geographic, overlay1, fixed, overlay2] gives
			// overlay1 Order 1 and overlay2 Order 2.
			int order = 0;

			return layers
				.Where(i => !(i is IFixedZOrderMapLayer)
						 && !i.IsGeographic
						 && !LevelBindingHelper.IsBuildingLayer(i))
				.Select(layer => new MapLayerBrowseData
				{
					Id = layer.Id,
					Name = layer.Name,
					Note = layer.Note,
					MapId = Id,
					Order = ++order
				})
				.ToArray();
		}

		#endregion Methods

		#region Misc

		public LoadStates HierarchyLoadState
		{
			get => _hierarchyLoadState;

			// Set only by FinishLoadingChildData.
			private set => SetProperty(ref _hierarchyLoadState, value);
		}

		public LoadStates LoadState
		{
			get => _loadState;
			set => SetProperty(ref _loadState, value);
		}

		public SaveStates SaveState
		{
			get => _saveState;
			set => SetProperty(ref _saveState, value);
		}

		public SaveStates HierarchySaveState
		{
			get => _hierarchySaveState;

			// Set from OnChildSaveStateChanged to the highest layer save state.
			private set => SetProperty(ref _hierarchySaveState, value);
		}

		public IInteractionStateController InteractionStateController => _interactionStateController;

		public Exception LastException
		{
			get => _lastException;
			private set
			{
				// LastError is derived from LastException, so its change is announced together
				// with it.
				if (SetProperty(ref _lastException, value))
				{
					OnPropertyChanged(nameof(LastError));
				}
			}
		}

		/// <summary>
		/// Matches the exception's exact type; subclasses and unlisted types get the generic
		/// message in LastError.
		/// </summary>
		static readonly Lazy<Dictionary<Type, string>> _xlatExceptionToErrorMessage = new Lazy<Dictionary<Type, string>>(() =>
			{
				return new Dictionary<Type, string>
				{
					{ typeof(MapCommandItemNotFoundException), Strings.ErrorItemNotFound },
					{ typeof(MapCommandLayerNotFoundException), Strings.ErrorLayerNotFound },
					{ typeof(MapCommandMapNotFoundException), Strings.ErrorMapNotFound },
					{ typeof(MapCommandRepositoryNotFoundException), Strings.ErrorRepositoryNotFound },
					{ typeof(MapCommandInvalidAuthorizationException), Strings.ErrorInvalidAuthorization }
				};
			});

		/// <summary>
		/// Returns last error that occurred in the model as a user friendly localized text.
		/// </summary>
		public string LastError
		{
			get
			{
				// No recorded exception yields an empty string, not null.
				if (LastException == null)
					return string.Empty;

				string error = Strings.ErrorUnablePerformOperation;

				if (_xlatExceptionToErrorMessage.Value.ContainsKey(LastException.GetType()))
				{
					error = _xlatExceptionToErrorMessage.Value[LastException.GetType()];
				}

				return error;
			}
		}

		public void ReportDataError(Exception ex)
		{
			// Null is not logged but still clears LastException, which LoadAsync and
			// AddLayersAsync consult when choosing DataReady.
			if (ex != null)
			{
				_logger.LogError(@"{Exception}", ex);
			}
			
			LastException = ex;
		}

		public void UpdateLastCacheUse(string repositoryPath)
		{
			// Null or empty paths are logged and skipped.
			if (string.IsNullOrEmpty(repositoryPath))
			{
				_logger.LogError(@"Unable to update last use of repository. This was the path: '{LogPath}'", repositoryPath ?? @"Path was null");
				return;
			}

			RepositoryHelper.UpdateCacheLastUse(repositoryPath, _logger);
		}

		/// <summary>
		/// Starts with an empty handler so raising it never needs a null check.
		/// </summary>
		public event EventHandler OnLayersRetrieved = (a, b) => { };
		public event EventHandler DoneLoadingMapData;

		public event EventHandler<UIContextEventArgs> DoneSavingMapData;

		public event EventHandler<EventArgs<MapLayer>> SelectedMapItemsChanged;
		#endregion Misc

		#region IGisMapSharedDataModel - Features
		public ILayerFeatures GetFeatures(Guid kind)
		{
			// Both calls go through the lazily created features controller.
			return LayerFeaturesController.GetLayerFeatures(kind);
		}

		public void SetFeatures(Guid kind, ILayerFeatures features)
		{
			LayerFeaturesController.SetLayerFeatures(kind, features);
		}
		#endregion IGisMapSharedDataModel - Features

		#region Implementation
		public void OnChildLoadStateChanged(LoadStates newLoadState, bool force)
		{
			// Expect OnChildLoadStateChanged to be invoked quite A LOT of times.
			// This test will quickly return False to save processing resources.
			if (_doneFetchingAllChildData && !force)
				return;

			if (newLoadState == LoadStates.DataReady)
			{
				// Check if we got data from all of our layers.
				_numberOfDataReadyLayers++;

				// Finishes once DataReady reports reach the number of visible layers, e.g. with 3
				// visible layers the third report finishes; one Faulted report finishes at once.
				if (_numberOfDataReadyLayers >= Layers.Count(i => i.IsVisible))
				{
					FinishLoadingChildData(newLoadState);
				}
			}
			else if (newLoadState == LoadStates.Faulted)
			{
				FinishLoadingChildData(newLoadState);
			}
		}

		public void OnChildSaveStateChanged()
		{
			DispatcherExtension.InvokeOrCall(Dispatcher, () =>
			{
				// Set save state to the worst save state of the children
				SaveStates saveState = SaveStates.Unknown;
				foreach (var layer in Layers)
				{
					var ss = layer.SaveState;
					saveState = ss > saveState ? ss : saveState;
				}
				HierarchySaveState = saveState;
			});
		}

		/// <summary>
		/// This method is called when all child data has finished loading 
		/// (or failing, or when there were no layers (and data) at all to load).
		/// </summary>
		/// <param name="finalLoadState"></param>
		private void FinishLoadingChildData(LoadStates finalLoadState)
		{
			// Resets the counter for the next round and reruns the combined status check.
			HierarchyLoadState = finalLoadState;
			_doneFetchingAllChildData = true;
			_numberOfDataReadyLayers = 0;

			CheckLoadingStatus();
		}

		public event EventHandler ModelChanged;

		public void RaiseModelChanged()
		{
			// Raised only when a caller asks for it; no method of this class calls it.
			ModelChanged?.Invoke(this, EventArgs.Empty);
		}

		public void CheckLoadingStatus()
		{
			// Done means either state is Faulted, or both are DataReady; this can hold on several
			// calls, and the event is raised each time.
			if (LoadState == LoadStates.Faulted || HierarchyLoadState == LoadStates.Faulted ||
					(LoadState == LoadStates.DataReady && HierarchyLoadState == LoadStates.DataReady))
			{
				// DoneLoadingMapData is raised on the UI thread, as there are listeners directly connected to the UI and the event listener needs to be on the UI thread.
				if (DoneLoadingMapData != null)
				{
					DispatcherExtension.InvokeOrCall(Dispatcher, () => DoneLoadingMapData(this, EventArgs.Empty));
				}

				// ComeNAlarms does not work properly if ComeNAlarms subscribe receives NULL observer. 
				if (!AlarmsObservable.IsRunning)
					AlarmsObservable.Start();
			}
		}

		#endregion Implementation

		// Just to ensure we can handle multiple enumerations
		private void _layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Moves the selection subscription with layers that join or leave the collection and
			// marks the order as changed unless every affected layer is a building layer; a Reset
			// leaves no affected list, so it always marks the order as changed.
			List<MapLayer> oldItems = null;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					oldItems = e.NewItems.OfType<MapLayer>().ToList();
					foreach (var item in oldItems)
					{
						item.SelectedItemsChanged += SelectedItemsInMapLayer_CollectionChanged;
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					oldItems = e.OldItems.OfType<MapLayer>().ToList();
					foreach (var item in oldItems)
					{
						item.SelectedItemsChanged -= SelectedItemsInMapLayer_CollectionChanged;
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					oldItems = e.OldItems.OfType<MapLayer>().ToList();
					foreach (var item in oldItems)
					{
						item.SelectedItemsChanged -= SelectedItemsInMapLayer_CollectionChanged;
					}
					List<MapLayer> replacementItems = e.NewItems.OfType<MapLayer>().ToList();
					foreach (var item in replacementItems)
					{
						item.SelectedItemsChanged += SelectedItemsInMapLayer_CollectionChanged;
					}
					break;
				case NotifyCollectionChangedAction.Move:
					// Relates to ObservableCollection.
					oldItems = e.OldItems.OfType<MapLayer>().ToList();
					break;
				case NotifyCollectionChangedAction.Reset:
                    // ignored
					break;
			}

			if (oldItems != null)
			{
				// An empty affected list also passes All, so it leaves the flag unchanged.
				if (oldItems.All(i => LevelBindingHelper.IsBuildingLayer(i)))
					return;
			}

			_isLayersOrderChanged = true;
		}

		private void SelectedItemsInMapLayer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Forwards a layer's selection change as a model event carrying that layer.
			var layer = (MapLayer)sender;
			SelectedMapItemsChanged?.Invoke(this, new EventArgs<MapLayer>(layer));
		}

		public void EnsureThatOnlyThisGeographicLayerIsVisible(MapLayer mapLayer)
		{
			// Hides every other visible geographic layer, so at most the given one stays visible.
			foreach (var layer in Layers)
			{
				if (layer != mapLayer && layer.IsGeographic && layer.IsVisible)
				{
					layer.IsVisible = false;
				}
			}
		}

		private void EnsureValidGeographicLayerVisibility()
		{
			// Keeps the first visible geographic layer in collection order and hides each later
			// one.
			bool seenVisibleGeographicalLayer = false;

			foreach (var layer in Layers)
			{
				if (!layer.IsGeographic || !layer.IsVisible)
					continue;

				if (seenVisibleGeographicalLayer)
				{
					layer.IsVisible = false;
				}
				else
				{
					seenVisibleGeographicalLayer = true;
				}
			}
		}

		/// <summary>
		/// In some cases there are several dependencies.
		/// This method of checking the model for coherent state is a work around.
		/// </summary>
		private void DataSanityCheck()
		{
			try
			{
				EnsureCameraItemsHasViewZone();
			}
			// On deeplink startup there are no CameraLayer when there are dependencies. Suppressing exceptions is a hack, but we have no other choice as a hard side affect free fix
			// is not possible. (It could be done, but it would require too much time and effort). In the next major release, this should be reverted.
			catch
			{ }
		}

		/// <summary>
		/// Camera layer should not have any camera that is missing the viewZone.
		/// In the edge cases where this happens, the server is checking and creates the missing ViewZoneItem...
		/// But this should not happen anyway :-)
		/// </summary>
		private void EnsureCameraItemsHasViewZone()
		{
			// Equal camera and view zone counts are taken as consistent and nothing is checked;
			// otherwise cameras without an active view zone and view zones without a camera are
			// removed. First throws when no view zone layer exists, which DataSanityCheck
			// swallows.
			var cameraLayer = Layers.OfType<CameraItemsMapLayer>().FirstOrDefault();
			if (cameraLayer == null)
				return;

			var viewZoneLayer = Layers.OfType<ViewZoneItemsMapLayer>().First();
			if (cameraLayer.Items.Count == viewZoneLayer.Items.Count)
				return;

			var camerasWithoutViewZone = cameraLayer.Items.OfType<CameraMapItem>().Where(mi => mi.ActiveViewZone == null).ToArray();
			var viewZonesWithoutCamera = viewZoneLayer.Items.OfType<ViewZoneMapItem>().Where(mi => mi.Camera == null).ToArray();

			camerasWithoutViewZone.ForEach(i =>
			{
				_logger.LogDebug(@"GisMapModel.DataSanityCheck: CameraMapItem (id: '{Id}') is missing viewZone. Excluded from the model.", i.Id);
				cameraLayer.Items.Remove(i);
			});

			viewZonesWithoutCamera.ForEach(i =>
				{
					// If an empty viewzone is included in the model, we get an argumentException about not having a title set, when rendering.
					// This is obviously a hack, but since we know there is something strange going on, we rather not change the model to refrain from
					// getting a new hazard in the process.
					_logger.LogDebug(@"GisMapModel.DataSanityCheck: ViewZoneMapItem (id: '{Id}') is missing cameraMapItem. Excluded from the model.", i.Id);
					viewZoneLayer.Items.Remove(i);
				}
			);
		}

		/// <summary>
		/// Disposes of CommunicationFacade if the counter says it is time.
		/// </summary>
		private void TryDisposeCommunicationFacade()
		{
			// Example: counter 1 at start, 2 while a save is sending; Dispose makes it 1 and keeps
			// the facade, and the save continuation makes it 0 and disposes it. At zero further
			// calls do nothing.
			if (_communicationFacadeDisposeCounter > 0)
			{
				if (Interlocked.Decrement(ref _communicationFacadeDisposeCounter) == 0)
				{
					_communicationFacade.Dispose();
					_communicationFacade = null;
				}
			}
		}

		#region IDisposable Support
		private bool _disposed;

		[SuppressMessage(@"Microsoft.Design", @"CA1063:ImplementIDisposableCorrectly")]
		[SuppressMessage(@"Microsoft.Design", @"CA1063:ImplementIDisposableCorrectly")]
		protected virtual void Dispose(bool disposing)
		{
			// Runs once, and only from Dispose(); later calls return at once.
			if (_disposed || (!disposing)) return;

			_disposed = true;
			_unsubscribers.ForEach((u) => u.Dispose());
			_unsubscribers.Clear();

			if (ModelController is IDisposable c)
				c.Dispose();
			ModelController = null;

			// Releases only the model's own hold; a save still sending keeps the facade alive
			// until its continuation runs.
			TryDisposeCommunicationFacade();

			_interactionStateController.Dispose();
			_interactionStateController = null;

			// Assigning null disposes the current load cancellation source through the setter.
			LoadCancellationTokenSource = null;

			// Each layer is unsubscribed before it is disposed, and the collection is cleared
			// afterwards.
			foreach (var item in _layers)
			{
				item.SelectedItemsChanged -= SelectedItemsInMapLayer_CollectionChanged;
				item.Dispose();
			}

			_layers.Clear();
			(Indexer as IDisposable)?.Dispose();
			(BuildingsController as IDisposable)?.Dispose();
			BuildingsController = null;
			_buildings.Clear();
			_buildingsDictionary.Clear();
			_isDirty = false;
			// Clearing _loaded lets LoadMapAsync run again on this instance.
			_loaded = false;
		}


		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable Support

		public IEnumerable<IMapItem> LoadNewItems(IEnumerable<MapItemData> itemsData, UIContext context, MapItemConstructorActions constructorAction , Action<MapItemData, IMapItem> postCreationAction=null)
		{
			// Groups datagrams by layer id; each layer must already exist, or First throws. A null
			// sequence returns an empty list.
			var res = new List<IMapItem>();
			if (itemsData == null)
				return res;

			var existingItems = GetItems().ToList();

			itemsData.GroupBy(i => i.LayerId).ForEach(layerGrouping =>
			{
				var layer = Layers.First(i => i.Id == layerGrouping.Key);

				var addedItems = layerGrouping.Select(data =>
					{
						var item = DatagramClassFactory<MapItemData, MapItem>.CreateFrom(data, context,
							layer, constructorAction);

						// Runs before the alarm subscription and before Load, so values set here
						// are in place when the item loads.
						postCreationAction?.Invoke(data, item);

						// We need to set up this subscription before we call item.Load, in case the sub classes sets SelectedState
						if (layer is DeviceSubscriptionMapItemLayer && item is IAlarmObserver && !ModelController.IsApplicationInSetupMode)
						{
							IDisposable unsubscriber =
								((DeviceSubscriptionMapItemLayer)layer).AlarmsNotificationSubscriber.Subscribe((IAlarmObserver)item);
							_unsubscribers.Add(unsubscriber);
						}

						// Loads the item after any alarm subscription, as the existing comment
						// requires.
						item.Load(data, context);

						if (item is IDependentItem dependentItem)
						{
							// We want dependent items to be child level independent
							layer.BindDependentItem(item, existingItems);
						}

						existingItems.Add(item);
						return item;
					})
				.ToList();

				// Each layer gets its new items in one AddRange after all of them are created.
				layer.Items.AddRange(addedItems);

				res.AddRange(addedItems);
			});

			SelectAndStartEdit(res);

			return res;
		}

		private static void SelectAndStartEdit(List<IMapItem> addedItems)
		{
			// Every user-created point item is selected, but editing starts only when exactly one
			// point item was added, e.g. adding two user-created points selects both without
			// starting an edit.
			var pmi = addedItems.OfType<IPointMapItem>().ToList();

			var opt = new SelectionOptions(SelectionType.SingleItem, true);

			pmi.Where(i => i.ConstructorAction == MapItemConstructorActions.CreatedByUser).ForEach(i => i.Select(opt));

			if (pmi.Count == 1)
			{
				var item = pmi.First();
				if (item.ConstructorAction == MapItemConstructorActions.CreatedByUser)
				{
					(item as IEditableMapItem)?.BeginEdit(MapItemEditContext.InstanceCreatedByUser);

					// Items created interactively should not be included in clustering before the edit session is finished
					(item.Layer as IIndexerHost)?.Indexer.ExcludeFromClustering(new[] { item });
				}
			}
		}

		public bool LoadNewItems(IEnumerable<MapBuildingData> items, UIContext context, MapItemConstructorActions constructorAction)
		{
			// Returns false only for a null sequence and true otherwise; First throws when the
			// model has no building layer.
			if (items == null)
				return false;

			var res = true;
			var buildingLayer = Layers.OfType<BuildingMapLayer>().First();

			// The buildings must be added to the building layer before adding the items, or we get a duplicate layer added error.
			// We need to understand this in order to work around it, and instead of doing it like this, just load all things in one block.
			buildingLayer.LoadBuildings(items, context, MapItemConstructorActions.CreatedByUser);

			return res;
		}
	}
}
