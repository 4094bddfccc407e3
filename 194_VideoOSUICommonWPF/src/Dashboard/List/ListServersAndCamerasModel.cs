/*
 * Backs a dashboard list view that shows either servers or cameras for a selected tile, plus a
 * client tab fed by a ClientDataGatherer. A tile passed to Update becomes a Camera, CameraGroup,
 * Server or ServerType assignment, and each of those setters queues an async refresh on the
 * calling thread's dispatcher. A refresh fetches items from the data provider on a worker thread
 * and merges them into the bound collection through an id-keyed cache. It then calls
 * ProcessInitStatesAsync with the new ids, which replays a snapshot of the shared state collection
 * and subscribes to its later changes. UpdateNewState writes each matching state onto the cached
 * server or camera, choosing the list by _tileType.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Common.State;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard.resources;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using Definition = VideoOS.Common.Definition;
using Server = VideoOS.UI.Common.WPF.Dashboard.Server;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    public class ListServersAndCamerasModel : ViewModelBase, IListServersAndCamerasModel, IDisposable
    {
        /// <summary>
        /// Volatile so a read on any thread sees the latest write. They act as re-entry guards: a
        /// refresh that starts while one is running returns at once, so the request is dropped
        /// rather than queued.
        /// </summary>
        private volatile bool _isCameraItemsLoading;
        private volatile bool _isServerItemsLoading;
        /// <summary>
        /// Bound to the camera tab's loading indicator. It is driven by IsCameraLoading rather than
        /// set directly, and the equality check avoids redundant change notifications.
        /// </summary>
        public Visibility CameraTabLoadingVisibility
        {
            get => _cameraTabLoadingVisibility;
            set
            {
                if (_cameraTabLoadingVisibility != value)
                {
                    _cameraTabLoadingVisibility = value;
                    OnPropertyChanged("CameraTabLoadingVisibility");
                }
            }
        }

        public Visibility ServerTabLoadingVisibility
        {
            get => _serverTabLoadingVisibility;
            set
            {
                if (_serverTabLoadingVisibility != value)
                {
                    _serverTabLoadingVisibility = value;
                    OnPropertyChanged("ServerTabLoadingVisibility");
                }
            }
        }

        /// <summary>
        /// Setting this also flips CameraTabLoadingVisibility. For example, true gives Visible and
        /// false gives Hidden, which in WPF keeps the indicator's layout space.
        /// </summary>
        public bool IsCameraLoading
        {
            get => _isCameraItemsLoading;
            set
            {
                if (_isCameraItemsLoading != value)
                {
                    _isCameraItemsLoading = value;
                    OnPropertyChanged("IsCameraLoading");
                    CameraTabLoadingVisibility = _isCameraItemsLoading ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The server refresh methods write _isServerItemsLoading directly, so they do not pass
        /// through this setter and do not change ServerTabLoadingVisibility.
        /// </summary>
        public bool IsServerLoading
        {
            get => _isServerItemsLoading;
            set
            {
                if (_isServerItemsLoading != value)
                {
                    _isServerItemsLoading = value;
                    OnPropertyChanged("IsServerLoading");
                    ServerTabLoadingVisibility = _isServerItemsLoading ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        public bool ShowClientTab => _showClientTab;

        /// <summary>
        /// Write-only: the selection flag is handed to the gatherer's ToggleTimer each time the tab
        /// selection changes.
        /// </summary>
        public bool ClientTabIsSelected
        {
            set => _clientDataGatherer.ToggleTimer(value);
        }

        /// <summary>
        /// Cap on distinct camera ids before the all-cameras view narrows its list; see
        /// RefreshCameraItems and GetCamerasByCurrentStates.
        /// </summary>
        private const int _maxCamerasShown = 500;
        /// <summary>
        /// Static and weak: it holds the provider of the most recently constructed instance without
        /// keeping that provider alive. Readers must use TryGetTarget, which fails once the
        /// provider has been collected.
        /// </summary>
        internal static WeakReference<IDashboardDataProviderCommon> DataProviderReference;
        private readonly IDashboardDataProviderCommon _dataProvider;
        /// <summary>
        /// The shared state collection from IUpdateTileState. ProcessInitStatesAsync snapshots it
        /// under StateHandler.ObservableStatesCollectionLock and listens to its CollectionChanged.
        /// </summary>
        private readonly ObservableCollection<IState> _observableStatesCollection;

        /// <summary>
        /// Id-keyed caches that mirror ServerItems and CameraItems, so a refresh can find, replace
        /// or remove an existing entry and an incoming state can reach the displayed object by
        /// dictionary lookup. Each cache must stay in step with its collection.
        /// </summary>
        private readonly Dictionary<Guid, Camera> _cachedCameraItems = new Dictionary<Guid, Camera>();
        private readonly Dictionary<Guid, Server> _cachedServerItems = new Dictionary<Guid, Server>();
        /// <summary>
        /// These guard only the get and set of the collection references, not changes to the
        /// collections' contents.
        /// </summary>
        private readonly object _lockCameraItems = new object();
        private readonly object _lockServerItems = new object();
        private Camera _camera;
        private CameraGroup _cameraGroup;
        private ObservableCollection<Camera> _cameraItems;
        private bool _detailsVisible = true;
        private SearchBoxModel _searchViewModel;
        private int _selectedServerIndex;
        private Server _server;
        private ObservableCollection<Server> _serverItems;
        private ServerType _serverType;
        private ServerType[] _serverTypes;
        private bool _showNotAllCamerasWarning;
        private IDisposable _subscription;
        private IDashboardTileViewModel _tile;
        /// <summary>
        /// 0 means incoming states are applied to servers and 1 means they are applied to cameras.
        /// It is set by ProcessInitStatesAsync and read by UpdateNewState.
        /// </summary>
        private int _tileType;
        /// <summary>
        /// Cancels the replay task of the previous ProcessInitStatesAsync call. It is null again
        /// once a replay finishes without being cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private string _cpuUsage;
        private string _ramUsage;
        private string _gpuDecoding;
        private string _gpuRendering;
        private string _gpuMemory;
        private ObservableCollection<GpuInformation> _gpuItems;

        private ClientDataGatherer _clientDataGatherer;
        private bool _showClientTab;
        private Visibility _cameraTabLoadingVisibility;
        private Visibility _serverTabLoadingVisibility;

        /// <summary>
        /// Uses NvidiaGPUInfoWrapper as the GPU source for the client tab.
        /// </summary>
        public ListServersAndCamerasModel(IDashboardDataProviderCommon dataProvider, IUpdateTileState updateTileState,
            bool showClientTab) : this(dataProvider, updateTileState, new NvidiaGPUInfoWrapper(), showClientTab)
        {
        }

        /// <summary>
        /// The client tab's GPU figures come from the given wrapper (the client passes its own).
        /// </summary>
        public ListServersAndCamerasModel(IDashboardDataProviderCommon dataProvider, IUpdateTileState updateTileState,
            IGPUInfoWrapper gpuInfoWrapper, bool showClientTab)
        {
            _showClientTab = showClientTab;
            // Must be assigned before RetrieveServerTypes runs, because its worker reads this
            // field rather than its parameter.
            _dataProvider = dataProvider;
            updateTileState.NullCheck("");
            // Every construction overwrites the static reference, so it points at the newest
            // instance's provider.
            DataProviderReference = new WeakReference<IDashboardDataProviderCommon>(dataProvider);
            // A one-entry placeholder so the ServerType getter has a first item until
            // RetrieveServerTypes replaces the list.
            ServerTypes = new[] { EmptyServerTypeEntry };
            RetrieveServerTypes(dataProvider);
            // Dispatcher.CurrentDispatcher ties the search box to the constructing thread. A
            // chosen search result comes back through RefreshCameraItemsOnSearch.
            _searchViewModel = new SearchBoxModel(Dispatcher.CurrentDispatcher,
                new CameraGroupSearcher(dataProvider), new FunctionObject<SearchItem>(RefreshCameraItemsOnSearch))
            {
                WatermarkText = Strings.SearchCameraGroupWatermark,
                NoItemsFoundText = Strings.SearchNoCameraGroupsFound
            };
            ServerItems = new ObservableCollection<Server>();
            CameraItems = new ObservableCollection<Camera>();
            GpuItems = new ObservableCollection<GpuInformation>();
            _observableStatesCollection = updateTileState.ObservableStatesCollection;
            // It is given this instance, and by this point GpuItems and the other collections are
            // already assigned.
            _clientDataGatherer = new ClientDataGatherer(this, gpuInfoWrapper);
        }

        public SearchBoxModel SearchViewModel
        {
            get => _searchViewModel;
            set
            {
                _searchViewModel = value;
                OnPropertyChanged("SearchViewModel");
            }
        }

        public ServerType[] ServerTypes
        {
            get => _serverTypes;
            set
            {
                _serverTypes = value;
                OnPropertyChanged("ServerTypes");
            }
        }

        public ServerType ServerType
        {
            // Falls back lazily to the first entry of ServerTypes. That entry is the empty one,
            // both in the placeholder and in the list built by RetrieveServerTypes.
            get => _serverType ?? (_serverType = _serverTypes.First());
            set
            {
                _serverType = value;
                // Null stores the value but starts no refresh. Otherwise the refresh is queued on
                // the caller's dispatcher and the change notification is raised only after it
                // completes, so the setter returns before any servers are loaded.
                if (value != null)
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () =>
                    {
                        await RefreshServerItems();
                        OnPropertyChanged("ServerType");
                    }));
            }
        }

        /// <summary>
        /// States of the current tile, set by UpdateListBasedOnTile before any refresh is queued.
        /// The refresh methods pass them to the data provider, and a null value gives a camera
        /// count of zero.
        /// </summary>
        public IEnumerable<IState> CurrentStates { get; set; }

        public bool ShowNotAllCamerasWarning
        {
            get => _showNotAllCamerasWarning;
            set
            {
                _showNotAllCamerasWarning = value;
                OnPropertyChanged("ShowNotAllCamerasWarning");
            }
        }

        /// <summary>
        /// The lock covers only the reference swap. Callers that add, remove or replace items, such
        /// as UpdateSelectedServers, work on the returned collection outside it.
        /// </summary>
        public ObservableCollection<Server> ServerItems
        {
            get
            {
                lock (_lockServerItems)
                {
                    return _serverItems;
                }
            }
            set
            {
                lock (_lockServerItems)
                {
                    _serverItems = value;
                    OnPropertyChanged("ServerItems");
                }
            }
        }

        public ObservableCollection<Camera> CameraItems
        {
            get
            {
                lock (_lockCameraItems)
                {
                    return _cameraItems;
                }
            }
            set
            {
                lock (_lockCameraItems)
                {
                    _cameraItems = value;
                    OnPropertyChanged("CameraItems");
                }
            }
        }

        public CameraGroup CameraGroup
        {
            // Lazily creates a group with Guid.Empty as its id, so RefreshCameraItems can read an
            // id before any group is chosen.
            get => _cameraGroup ?? (_cameraGroup = new CameraGroup
            {
                Id = Guid.Empty,
                Name = string.Empty
            });
            set
            {
                _cameraGroup = value;
                // Mirrors the group name into the search box. RefreshCameraItemsOnSearch writes
                // _cameraGroup directly instead, so a search pick does not rewrite the text.
                SearchViewModel.SetSearchText(value.Name);
                // Queued rather than awaited, so the setter returns at once and the camera list
                // reloads later on this thread's dispatcher.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () =>
                {
                    await RefreshCameraItems();
                }));
            }
        }

        public Server Server
        {
            get => _server;
            set
            {
                _server = value;
                // After the single-server reload, the selection index is reset to -1 (no
                // selection) before Server is announced.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () =>
                {
                    await RefreshServerItem();
                    SelectedIndexServer = -1;
                    OnPropertyChanged("Server");
                }));
            }
        }

        public int SelectedIndexServer
        {
            get => _selectedServerIndex;
            set
            {
                _selectedServerIndex = value;
                OnPropertyChanged("SelectedIndexServer");
            }
        }

        public Camera Camera
        {
            get => _camera;
            set
            {
                _camera = value;
                // A single camera replaces any group search, so the search text is cleared.
                _searchViewModel.SearchText = string.Empty;
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () =>
                {
                    await RefreshCameraItem();
                    OnPropertyChanged("Camera");
                }));
            }
        }

        public bool DetailsVisible
        {
            get => _detailsVisible;
            set
            {
                _detailsVisible = value;
                OnPropertyChanged("DetailsVisible");
            }
        }

        public string CpuUsage
        {
            get => _cpuUsage;
            set
            {
                _cpuUsage = value;
                OnPropertyChanged("CpuUsage");
            }
        }

        public string GPUDecoding
        {
            get => _gpuDecoding;
            set
            {
                _gpuDecoding = value;
                OnPropertyChanged("GPUDecoding");
            }
        }

        public string GPURendering
        {
            get => _gpuRendering;
            set
            {
                _gpuRendering = value;
                OnPropertyChanged("GPURendering");
            }
        }

        public string GPUMemory
        {
            get => _gpuMemory;
            set
            {
                _gpuMemory = value;
                OnPropertyChanged("GPUMemory");
            }
        }

        public string RamUsage
        {
            get => _ramUsage;
            set
            {
                _ramUsage = value;
                OnPropertyChanged("RamUsage");
            }
        }

        public ObservableCollection<GpuInformation> GpuItems
        {
            get => _gpuItems;
            set
            {
                _gpuItems = value;
                OnPropertyChanged("GpuItems");
            }
        }

        /// <summary>
        /// Reloads only the server named by _server. A null result from GetServer clears the list
        /// and cache and stops there. Otherwise the one server is merged in and state tracking
        /// restarts for its id, with tile type 0 and both the visible and hidden server state
        /// types.
        /// </summary>
        public async Task RefreshServerItem()
        {
            if (_isServerItemsLoading)
                return;
            try
            {
                _isServerItemsLoading = true;
                // _server must be set before this runs; the Server setter assigns it before
                // queueing the call.
                var server = await Task.Run(() => _dataProvider.GetServer(_server.ServerType, CurrentStates));

                var servers = server == null ? null : new List<Server> { server };
                var sids = UpdateSelectedServers(servers);
                if (sids == null)
                    return;
                var allStates = new List<int>(PerformanceStateRuleConfigType.ServerTypes);
                allStates.AddRange(PerformanceStateRuleConfigType.HiddenServerTypes);
                // server is non-null here, because a null server makes UpdateSelectedServers
                // return null.
                ProcessInitStatesAsync(new[] { server.Id }, allStates.ToArray(), 0);
            }
            finally
            {
                _isServerItemsLoading = false;
            }
        }

        /// <summary>
        /// Reloads every server of _serverType off the UI thread, merges them into ServerItems and
        /// restarts state tracking for all returned ids.
        /// </summary>
        public async Task RefreshServerItems()
        {
            if (_isServerItemsLoading)
                return;
            try
            {
                IEnumerable<Server> servers = null;
                _isServerItemsLoading = true;
                // servers is assigned inside the lambda, so it is set once the task completes.
                // servers.ToArray() below needs a non-null result from GetServers.
                await Task.Run(() => servers = _dataProvider.GetServers(_serverType, CurrentStates));
                var sids = UpdateSelectedServers(servers.ToArray());
                if (sids == null)
                    return;
                var allStates = new List<int>(PerformanceStateRuleConfigType.ServerTypes);
                allStates.AddRange(PerformanceStateRuleConfigType.HiddenServerTypes);
                ProcessInitStatesAsync(sids, allStates.ToArray(), 0);
            }
            finally
            {
                _isServerItemsLoading = false;
            }
        }

        /// <summary>
        /// Merges a fresh server list into the cache and ServerItems and returns their ids; when
        /// servers is null it clears both and returns null. For example, with A and B cached and a
        /// new list of B and C, A is removed, B is replaced in its current slot and C is appended.
        /// Only newly added servers therefore follow the priority order.
        /// </summary>
        private Guid[] UpdateSelectedServers(IEnumerable<Server> servers)
        {
            if (servers == null)
            {
                ServerItems.Clear();
                _cachedServerItems.Clear();
                return null;
            }
            var arraySids = servers.ToArray();
            var sids = arraySids.Select(c => c.Id).ToArray();
            // Keys are copied to an array because entries are removed from the dictionary inside
            // the loop.
            foreach (var sid in _cachedServerItems.Keys.ToArray())
            {
                if (!sids.Contains(sid))
                {
                    ServerItems.Remove(_cachedServerItems[sid]);
                    _cachedServerItems.Remove(sid);
                }
            }

            //Adding ordered by priority
            AddServers(arraySids.OrderByDescending(x => x.GetPriority()));

            return sids;
        }

        /// <summary>
        /// A known id replaces the old object at its existing index, so the view keeps its
        /// position. An id that is cached but not found in ServerItems is left alone, and the cache
        /// keeps the old object. Unknown ids are appended in the given order.
        /// </summary>
        public void AddServers(IEnumerable<Server> servers)
        {
            foreach (var server in servers)
                if (_cachedServerItems.TryGetValue(server.Id, out var previousServer))
                {
                    var index = ServerItems.IndexOf(previousServer);
                    if (index != -1)
                    {
                        ServerItems[index] = server;
                        _cachedServerItems[server.Id] = server;
                    }
                }
                else
                {
                    _cachedServerItems.Add(server.Id, server);
                    ServerItems.Add(server);
                }
        }

        /// <summary>
        /// Reloads one camera by _camera.Id with the provider flag set to true, and clears the list
        /// when nothing comes back. It then restarts state tracking with tile type 1 for that id.
        /// The warning is cleared first because only one camera is shown.
        /// </summary>
        public async Task RefreshCameraItem()
        {
            if (IsCameraLoading)
                return;
            ShowNotAllCamerasWarning = false;
            try
            {
                IsCameraLoading = true;
                var camera = await Task.Run(() => _dataProvider.GetCamera(_camera.Id, CurrentStates, true));

                var cameras = camera == null ? null : new List<Camera> { camera };
                var sids = UpdateSelectedCameras(cameras);
                if (sids == null)
                    return;
                var allStates = new List<int>(PerformanceStateRuleConfigType.CameraTypes);
                allStates.AddRange(PerformanceStateRuleConfigType.HiddenCameraTypes);
                ProcessInitStatesAsync(new[] { camera.Id }, allStates.ToArray(), 1);
            }
            finally
            {
                IsCameraLoading = false;
            }
        }
        
        /// <summary>
        /// Shows the cameras of _cameraGroup. The camera count is the number of distinct ids in
        /// CurrentStates. For example, 600 states over 520 ids gives 520, which is above 500 and
        /// turns the warning on; no states gives 0.
        /// </summary>
        public async Task RefreshCameraItems()
        {
            if (IsCameraLoading)
                return;
            var countCameras =
                CurrentStates?.Select(i => i.Id).Distinct().Count() ?? 0;
            ShowNotAllCamerasWarning = countCameras > _maxCamerasShown;
            IEnumerable<Camera> cameras = null;
            try
            {
                IsCameraLoading = true;
                // The all-cameras group is built from CurrentStates with one provider call per
                // camera. Any other group is fetched from the provider in a single call.
                if (_cameraGroup.Id.Equals(WellKnownGroupIds.AllCameras))
                    await Task.Run(() => cameras = GetCamerasByCurrentStates(countCameras));
                else
                    await Task.Run(() => cameras = _dataProvider.GetCameras(_cameraGroup, CurrentStates));
                // A null result, as when CurrentStates is null in the all-cameras case, clears the
                // list and skips state tracking.
                var sids = UpdateSelectedCameras(cameras);
                if (sids == null)
                    return;
                var allStates = new List<int>(PerformanceStateRuleConfigType.CameraTypes);
                allStates.AddRange(PerformanceStateRuleConfigType.HiddenCameraTypes);
                ProcessInitStatesAsync(sids, allStates.ToArray(), 1);
            }
            finally
            {
                IsCameraLoading = false;
            }
        }

        /// <summary>
        /// The same merge as UpdateSelectedServers, for cameras: stale ids leave both the cache and
        /// CameraItems, known ids are replaced in place, and new ids are appended by descending
        /// priority. Null clears both and returns null.
        /// </summary>
        private Guid[] UpdateSelectedCameras(IEnumerable<Camera> cameras)
        {
            if (cameras == null)
            {
                CameraItems.Clear();
                _cachedCameraItems.Clear();
                return null;
            }
            var arrayCameras = cameras.ToArray();
            var sids = arrayCameras.Select(c => c.Id).ToArray();
            // Copied to an array so cache entries can be removed inside the loop.
            foreach (var sid in _cachedCameraItems.Keys.ToArray())
            {
                if (!sids.Contains(sid))
                {
                    CameraItems.Remove(_cachedCameraItems[sid]);
                    _cachedCameraItems.Remove(sid);
                }
            }
            
            //Adding ordered by priority
            AddCameras(arrayCameras.OrderByDescending(x => x.GetPriority()));

            return sids;
        }

        /// <summary>
        /// Mirrors AddServers: a replacement keeps its slot, and an id cached but absent from
        /// CameraItems is skipped.
        /// </summary>
        public void AddCameras(IEnumerable<Camera> cameras)
        {
            foreach (var camera in cameras)
                if (_cachedCameraItems.TryGetValue(camera.Id, out var previousCamera))
                {
                    var index = CameraItems.IndexOf(previousCamera);
                    if (index != -1)
                    {
                        CameraItems[index] = camera;
                        _cachedCameraItems[camera.Id] = camera;
                    }
                }
                else
                {
                    _cachedCameraItems.Add(camera.Id, camera);
                    CameraItems.Add(camera);
                }
        }

        /// <summary>
        /// A null tile re-applies the last non-null tile, which re-reads its CurrentStates and
        /// queues a new refresh. If no tile was given before, it does nothing.
        /// </summary>
        public void Update(IDashboardTileViewModel tile)
        {
            if (tile != null)
            {
                _tile = tile;
                UpdateListBasedOnTile(tile);
            }
            else if (_tile != null)
            {
                UpdateListBasedOnTile(_tile);
            }
        }

        /// <summary>
        /// Start observing for state changes that are relevant for the current list.
        /// when the list is refreshed all the listened to state changes are stopped and reset based on the new list.
        /// Get all init states for the servers/cameras and update corresponding camera
        /// </summary>
        private void ProcessInitStatesAsync(Guid[] serverIds, int[] eventIds, int tileType)
        {
            // Each Add, Replace or Reset on the shared collection is flattened into its new
            // states; Reset carries none, so it yields an empty list. Only states whose Id is
            // among the given ids and whose StateType is among the given types pass through. The
            // arrays are captured per call, so each call's filter replaces the previous one.
            var updateStates = Observable
                .FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    ev => new NotifyCollectionChangedEventHandler(ev.Invoke),
                    ev => _observableStatesCollection.CollectionChanged += ev,
                    ev => _observableStatesCollection.CollectionChanged -= ev)
                .Where(s => s.EventArgs.Action == NotifyCollectionChangedAction.Add ||
                            s.EventArgs.Action == NotifyCollectionChangedAction.Replace ||
                            s.EventArgs.Action == NotifyCollectionChangedAction.Reset)
                .SelectMany(s => (s.EventArgs.NewItems ?? new List<IState>()).Cast<IState>().ToObservable(), (s, st) => new { s, st })
                .Where(a =>
                    serverIds != null && serverIds.Contains(a.st.Id) && eventIds != null &&
                    eventIds.Contains(a.st.StateType))
                .Select(a => a.st);
            // Set before subscribing, so both live and replayed states are applied to the right
            // list.
            _tileType = tileType;
            if (_subscription != null)
            {
                // Only one subscription is live at a time: the one for the previous list is
                // dropped before the new one is made.
                _subscription.Dispose();
                _subscription = null;
            }
            // Subscribing before the snapshot below is taken means states added in between are not
            // missed.
            _subscription = updateStates.Subscribe(UpdateNewState);

            // Cancels the previous replay. The token passed to StartNew also keeps a queued replay
            // that has not yet started from running.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            _cancellationTokenSource = new CancellationTokenSource();
            // The copy is taken under the shared lock, so it is consistent with any writer that
            // holds the same lock.
            lock (StateHandler.ObservableStatesCollectionLock)
            {
                var states = new IState[_observableStatesCollection.Count];
                _observableStatesCollection.CopyTo(states, 0);
                // The replay runs on the scheduler of the current synchronization context and
                // applies the snapshot ordered by StateType. Each step re-reads
                // _cancellationTokenSource, so the loop stops as soon as that field is null or
                // cancelled.
                Task.Factory.StartNew((userState) =>
                {
                    if (userState is IState[] sortedStates)
                        try
                        {
                            foreach (var state in sortedStates.OrderBy(s => s.StateType))
                            {
                                if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                                    return;
                                var stateToAdd = state;
                                UpdateNewState(stateToAdd);
                            }
                            //Reset cancellation token source if we have completed without cancel
                            _cancellationTokenSource.Dispose();
                            _cancellationTokenSource = null;
                        }catch(OutOfMemoryException)
                        {
                            // OutOfMemoryException is rethrown. Every other exception is logged to
                            // ClientLogger and ends the replay without reaching the caller.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogError(ex.ToString());
                        }
                }
                , states, _cancellationTokenSource.Token,
                TaskCreationOptions.PreferFairness, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Routes a state to the cached item with the same id, according to _tileType: 0 hands it
        /// to UpdateServerState, and 1 sets a camera property chosen by StateType. A null state, an
        /// id that is not cached, or a type with no branch is ignored.
        /// </summary>
        private void UpdateNewState(IState state)
        {
            if (state == null)
                return;
            switch (_tileType)
            {
                case 0:
                {
                    if (_cachedServerItems.TryGetValue(state.Id, out var server))
                        UpdateServerState(state, server);
                    break;
                }
                case 1:
                {
                    // The writes go straight to the cached Camera, which is the same object held
                    // in CameraItems.
                    if (_cachedCameraItems.TryGetValue(state.Id, out Camera camera))
                        if (state.StateType == 3)
                            camera.LiveFps = (Definition.State)state.State;
                        else if (state.StateType == 4)
                            camera.RecordingFps = (Definition.State)state.State;
                        else if (state.StateType == 5)
                            camera.UsedSpace = (Definition.State)state.State;
                        else if (state.StateType == 9)
                        {
                            // Type 9 updates two fields: the state's timestamp and the online
                            // state.
                            camera.UpdateTime = state.UpdateDateTime;
                            camera.ServerOnline = (Definition.State)state.State;
                        }
                        else if (state.StateType == 10)
                        {
                            camera.CameraState = (Definition.State)state.State;
                            // For type 10, TriggerValue carries the detailed camera state, which
                            // is cast to Definition.CameraState.
                            camera.CameraDetailedState = (Definition.CameraState)state.TriggerValue;
                        }

                    break;
                }
            }
        }

        /// <summary>
        /// Static and internal, so server state can be applied to any Server object, not only
        /// cached ones. Each listed StateType maps to one Server property, and unlisted types are
        /// ignored.
        /// </summary>
        internal static void UpdateServerState(IState state, Server server)
        {
            if (state.StateType == 1)
                server.CpuUsage = (Definition.State)state.State;
            else if (state.StateType == 15)
                server.GPUDecoding = (Definition.State)state.State;
            else if (state.StateType == 16)
                server.GPUMemory = (Definition.State)state.State;
            else if (state.StateType == 17)
                server.GPURendering = (Definition.State)state.State;
            else if (state.StateType == 6)
                server.FreeSpace = (Definition.State)state.State;
            else if (state.StateType == 2)
                server.MemoryAvailable = (Definition.State)state.State;
            else if (state.StateType == 7)
                server.RetentionTime = (Definition.State)state.State;
            else if (state.StateType == 9)
            {
                server.UpdateTime = state.UpdateDateTime;
                server.ServerOnline = (Definition.State)state.State;
            }
            else if (state.StateType == 8)
                server.ServiceAvailable = (Definition.State)state.State;
            else if (state.StateType == 18)
            {
                // Type 18 keeps the whole state object along with its TriggerValue, not just the
                // cast state.
                server.ServerErrorState = state;
                server.TriggerValue = state.TriggerValue;
            }
        }

        /// <summary>
        /// Callback for the search box. Null clears the camera list and cache. A chosen item
        /// becomes the current group, written to the field so the search text is not reset, and a
        /// camera refresh is queued.
        /// </summary>
        public void RefreshCameraItemsOnSearch(SearchItem searchItem)
        {
            if (searchItem == null)
            {
                CameraItems.Clear();
                _cachedCameraItems.Clear();
                return;
            }
            _cameraGroup = new CameraGroup()
            {
                Id = searchItem.Id,
                Name = searchItem.Name,
                Path = searchItem.Path
            };
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(async () => { await RefreshCameraItems(); }));
        }

        /// <summary>
        /// Returns a new object on each read. Its empty names and Guid.Empty ids make it the list's
        /// first, blank choice.
        /// </summary>
        private ServerType EmptyServerTypeEntry => new ServerType
        {
            Name = "",
            ServerInstanceId = Guid.Empty,
            ServerTypeId = Guid.Empty,
            PluralName = ""
        };

        /// <summary>
        /// Builds the all-cameras list from CurrentStates, fetching each distinct id once with the
        /// provider flag set to false. Below the cap every state's camera is included; at or above
        /// it, only states whose State is 2, 3 or 4 contribute. For example, a countCameras of 520
        /// with one state of value 3 for camera X yields only X. At exactly 500 the list is
        /// filtered, but the warning, which needs more than 500, stays off. Null CurrentStates
        /// returns null.
        /// </summary>
        private IEnumerable<Camera> GetCamerasByCurrentStates(int countCameras)
        {
            var resultCameras = new List<Camera>();
            if (CurrentStates == null)
                return null;
            foreach (var state in CurrentStates)
                if (countCameras < _maxCamerasShown || state.State == 3 ||
                    state.State == 2 || state.State == 4)
                    if (!resultCameras.Any(c => c.Id == state.Id))
                    {
                        // The linear check above keeps each camera once, so the provider is called
                        // once per distinct id.
                        var camera = _dataProvider.GetCamera(state.Id, CurrentStates, false);
                        if (camera != null)
                            resultCameras.Add(camera);
                    }

            return resultCameras;
        }

        /// <summary>
        /// The checks run in this order and the first match wins: a single camera, a single camera
        /// group, any tile of type 1 (treated as a group keyed by its ServerTypeId), a specific
        /// server instance, and otherwise the whole server type. Each branch assigns a property
        /// whose setter queues the matching refresh.
        /// </summary>
        private void UpdateListBasedOnTile(IDashboardTileViewModel tile)
        {
            // Set first, because every refresh queued below reads CurrentStates.
            CurrentStates = tile.CurrentStates;
            if (tile.ServerType.ServerTypeId.Equals(VideoOS.Common.Integration.Configuration.CameraGroupings.SingleCamera))
                Camera = new Camera
                {
                    Id = tile.ServerType.ServerInstanceId ?? Guid.Empty,
                    Name = tile.ServerType.Name
                };
            else if (tile.ServerType.ServerTypeId.Equals(VideoOS.Common.Integration.Configuration.CameraGroupings.SingleCameraGroup))
                CameraGroup = new CameraGroup
                {
                    Id = tile.ServerType.ServerInstanceId ?? Guid.Empty,
                    Name = tile.DashboardTile.DisplayHeader
                };
            else if (tile.TileType == 1)
                CameraGroup = new CameraGroup
                {
                    Id = tile.ServerType.ServerTypeId,
                    Name = tile.ServerType.Name
                };
            else if (tile.ServerType.ServerInstanceId != null && !tile.ServerType.ServerInstanceId.Equals(Guid.Empty))
                Server = new Server
                {
                    Id = tile.ServerType.ServerInstanceId ?? Guid.Empty,
                    Name = tile.ServerType.Name,
                    ServerType = tile.ServerType
                };
            else
                ServerType = tile.ServerType;
        }

        /// <summary>
        /// Loads server types off the UI thread, keeps the empty entry first, and publishes the
        /// list on the constructor's synchronization context. If the load fails, ServerTypes keeps
        /// the placeholder. TaskScheduler.FromCurrentSynchronizationContext throws when the calling
        /// thread has no context, so construction needs such a thread.
        /// </summary>
        private void RetrieveServerTypes(IDashboardDataProviderCommon dataProvider)
        {
            Task.Run(() =>
            {
                var types = new List<ServerType> { EmptyServerTypeEntry };
                types.AddRange(_dataProvider.GetServerTypes());
                return types;
            }).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                    ServerTypes = task.Result.ToArray();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #region IDisposable Interface

        private bool _disposed;

        /// <summary>
        ///     This method is called by the Dispose methods to free resources used by the object.
        /// </summary>
        /// <param name="disposing">Indicating whether disposing or finalizing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed members are released only when disposing. The search box model is disposed
            // on the first call either way, and any later call does nothing.
            if (!_disposed)
            {
                if (disposing && _subscription != null)
                    _subscription.Dispose();
                if (disposing && _clientDataGatherer != null)
                    _clientDataGatherer.Dispose();
                if (disposing && _cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                }
                _searchViewModel.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        ///     This method releases the resources held by the model and its members.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Interface
    }
}
