/*
 * Keeps one dashboard tile's colour and overlay icon in step with a shared, observable collection
 * of states. The constructor copies the tile's settings and starts GetStates. GetStates, on a pool
 * thread, subscribes to additions to that collection and then replays a snapshot of it, sending
 * each matching state into ProcessNewState. States whose type is in the camera or server overlay
 * list go to an overlay bag, which drives OverlayIconShown and the tooltip; other states are
 * merged into a current-state bag whose highest known value becomes TileStateColor. The sources
 * and state types a tile listens to are computed lazily and cached on first use, and Dispose ends
 * the subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Definition;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.resources;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using State = VideoOS.Common.Definition.State;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public class DashboardTileViewModel : ViewModelBase, IDashboardTileViewModel, IDisposable
    {
        private readonly IFunctorCollectionBase
            _functorCollectionBase;

        private readonly ICommand _tileClickCommand;
        /// <summary>
        /// True when the tile covers every server or every camera; incoming states then pass the
        /// filter regardless of source or type. It is set in the constructor and can also be set by
        /// GetServerCurrentStates or GetCameraCurrentStates.
        /// </summary>
        private bool _allItems;
        /// <summary>
        /// States that decide the tile colour. It stays null until the first one is stored or
        /// CurrentStates is assigned; after that it is swapped whole with Interlocked.Exchange, or
        /// added to and updated under _currentStatesLock.
        /// </summary>
        private ConcurrentBag<IState> _currentStates;
        private ObservableCollection<EventSource> _eventSources;
        /// <summary>
        /// State types that show as an overlay icon instead of colouring a camera tile;
        /// ProcessNewState routes them into _overlayIconStates.
        /// </summary>
        private readonly List<int> _tileOverlayIconCameraStates = new List<int> { 9, 10 };
        /// <summary>
        /// Overlay state types for a server tile; types 9, 8 and 18 are also the cases
        /// TooltipOverlayIcon has text for.
        /// </summary>
        private readonly List<int> _tileOverlayIconServerStates = new List<int> { 9, 8, 18 };

        //When new states are added we check if any source matches this
        private int[] _observedStateEvents;
        /// <summary>
        /// Cached together with _observedStateEvents. Both stay null while the source lookup yields
        /// nothing, so the lookup is retried on the next access.
        /// </summary>
        private Guid[] _observedStateSources;
        /// <summary>
        /// Guards the find-or-add step in AddStates once the bag exists.
        /// </summary>
        private object _currentStatesLock = new object();
        /// <summary>
        /// Overlay entries, at most one per Id, ParentId and StateType as ProcessNewState keeps
        /// them; a repeated key updates the stored entry in place.
        /// </summary>
        private ConcurrentBag<IState> _overlayIconStates = new ConcurrentBag<IState>();
        /// <summary>
        /// Rx subscription to the shared collection; disposing it detaches the CollectionChanged
        /// handler.
        /// </summary>
        private IDisposable _subscription;

        private string _tileHeader;
        private State _tileStateColor;
        private bool _toolTipVisible = true;
        /// <summary>
        /// Update time of the latest overlay state, shown in the type 9 tooltip; it starts at
        /// construction time.
        /// </summary>
        private DateTime _updateTime = DateTime.Now;
        private readonly IDashboardSourcesProvider _dashboardSourcesProvider;

        public DashboardTileViewModel(IFunctorCollectionBase functorCollectionBase, DashboardTile dashboardTile,
            IDashboardSourcesProvider dashboardSourcesProvider, IUpdateTileState getState)
        {
            functorCollectionBase.NullCheck();
            dashboardTile.EventSources.NullCheck();
            dashboardTile.DisplayHeader.NullCheck();
            dashboardTile.ServerType.NullCheck();

            _functorCollectionBase = functorCollectionBase;
            DashboardTile = dashboardTile;

            _dashboardSourcesProvider = dashboardSourcesProvider;
            _tileHeader = dashboardTile.DisplayHeader;
            // The command parameter is expected to be the hosting DashboardTilesWindow; see
            // RefreshTileDetailsView.
            _tileClickCommand = new DelegateCommand(o => { RefreshTileDetailsView((UserControl)o); });
            _tileStateColor = DashboardTile.EventState;
            _eventSources = new ObservableCollection<EventSource>(dashboardTile.EventSources);
            ServerType = dashboardTile.ServerType;
            Position = dashboardTile.Position;

            // Either all-group id marks the tile as covering everything, whatever its tile type
            // is.
            if (DashboardTile.ServerType.ServerTypeId.Equals(WellKnownGroupIds.AllServers) ||
                DashboardTile.ServerType.ServerTypeId.Equals(WellKnownGroupIds.AllCameras))
            {
                _allItems = true;
            }

            // Runs last, so every field read by the filter and by ProcessNewState is already set.
            // The work runs on a pool thread and the constructor does not wait for it.
            GetStates(getState.ObservableStatesCollection);
        }

        public string TileHeader
        {
            get => _tileHeader;
            set
            {
                _tileHeader = value;
                OnPropertyChanged(nameof(TileHeader));
            }
        }

        public State TileStateColor
        {
            get => _tileStateColor;
            set
            {
                _tileStateColor = value;
                OnPropertyChanged(nameof(TileStateColor));
                // OnMouseOverColor reads the same field, so its binding is refreshed too.
                OnPropertyChanged(nameof(OnMouseOverColor));
            }
        }

        /// <summary>
        /// Either returns the overlay icon state or default state
        /// Only one overlay icon can be shown at a time
        /// </summary>
        public State OverlayIconShown
        {
            get
            {
                // Picks the overlay with the highest State value; with no overlays the tile shows
                // Ok.
                if (OverlayIconStates.Count > 0)
                {
                    return (State)FindHighestOverlayStateWhenNotEmpty().State;
                }
                return State.Ok;
            }
        }

        /// <summary>
        /// Statetype of highest overlay icon shown on tile
        /// </summary>
        public int OverlayIconStateType
        {
            get
            {
                if (OverlayIconStates.Count > 0)
                {
                    return FindHighestOverlayStateWhenNotEmpty().StateType;
                }
                // -1 means no overlay; it matches no case in TooltipOverlayIcon.
                return -1;
            }
        }

        /// <summary>
        /// Text content of tooltip depending on which state is shown
        /// Can be multi state warning or unauthorized
        /// </summary>
        public string TooltipOverlayIcon
        {
            get
            {
                // No text when the highest overlay is Ok or lower, or Unknown.
                if (OverlayIconShown <= State.Ok || OverlayIconShown == State.Unknown)
                {
                    return string.Empty;
                }
                switch (OverlayIconStateType)
                {
                    // Only this text takes an argument: the time of the last overlay update,
                    // converted to local time.
                    case 9:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipMultiServerWarningText,
                            _updateTime.ToLocalTime());
                    case 10:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipCameraStateTileText);
                    case 8:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipMultiServiceErrorTileText);
                    // Types 8 and 18 share one text.
                    case 18:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TooltipMultiServiceErrorTileText);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Its setter does nothing but store the bag and raise the change notification for
        /// OverlayIconShown; ProcessNewState assigns the same bag back to trigger it.
        /// </summary>
        private ConcurrentBag<IState> OverlayIconStates
        {
            get => _overlayIconStates;
            set
            {
                _overlayIconStates = value;
                OnPropertyChanged(nameof(OverlayIconShown));
            }
        }

        public State OnMouseOverColor
        {
            get => _tileStateColor;
            set
            {
                // Writes the same field as TileStateColor but notifies only this property.
                _tileStateColor = value;
                OnPropertyChanged(nameof(OnMouseOverColor));
            }
        }

        /// <summary>
        /// Lazily fills both caches through the lookup for the tile's type. A tile type other than
        /// Server or Camera, or a failed lookup, leaves the result null, and the filter then
        /// rejects every state unless _allItems is set.
        /// </summary>
        private IEnumerable<Guid> ObservedStateSources
        {
            get
            {
                if (_observedStateSources != null)
                {
                    return _observedStateSources;
                }

                if (DashboardTile.TileType == DashboardTileType.Server)
                {
                    if (GetServerCurrentStates(out Guid[] servers, out int[] eventIds))
                    {
                        _observedStateSources = servers;
                        _observedStateEvents = eventIds;
                    }
                }
                else if (DashboardTile.TileType == DashboardTileType.Camera)
                {
                    if (GetCameraCurrentStates(out Guid[] cameras, out int[] eventIds))
                    {
                        _observedStateSources = cameras;
                        _observedStateEvents = eventIds;
                    }
                }
                return _observedStateSources;
            }
        }
        /// <summary>
        /// Mirrors ObservedStateSources. Either property fills both caches, so whichever one the
        /// filter reads first does the lookup.
        /// </summary>
        private IEnumerable<int> ObservedStateEvents
        {
            get
            {
                if (_observedStateEvents != null)
                {
                    return _observedStateEvents;
                }

                if (DashboardTile.TileType == DashboardTileType.Server)
                {
                    if (GetServerCurrentStates(out Guid[] servers, out int[] eventIds))
                    {
                        _observedStateSources = servers;
                        _observedStateEvents = eventIds;
                    }
                }
                else if (DashboardTile.TileType == DashboardTileType.Camera)
                {
                    if (GetCameraCurrentStates(out Guid[] cameras, out int[] eventIds))
                    {
                        _observedStateSources = cameras;
                        _observedStateEvents = eventIds;
                    }
                }
                return _observedStateEvents;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [tool tip is visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [tool tip is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ToolTipVisible
        {
            get => _toolTipVisible;

            set => SetProperty(ref _toolTipVisible, value, () => ToolTipVisible);
        }

        public DashboardTile DashboardTile { get; private set; }
        public int TileType => DashboardTile.TileType;

        /// <summary>
        /// The getter builds a new list of the current states followed by the overlay states, so
        /// callers get a snapshot they can enumerate freely.
        /// </summary>
        public IEnumerable<IState> CurrentStates

        {
            get
            {
                var stateList = new List<IState>();
                if (_currentStates != null)
                {
                    stateList = new List<IState>(_currentStates);
                }

                if (_overlayIconStates != null)
                {
                    stateList.AddRange(_overlayIconStates);
                }
                return stateList;
            }
            set
            {
                //new states is copy to avoid gui issues on other threads
                var newStates = new ConcurrentBag<IState>();
                value.ForEach(newStates.Add);
                // The swap is atomic, so a reader on another thread sees either the old set or the
                // new one.
                Interlocked.Exchange(ref _currentStates, newStates);
            }
        }

        public ICommand TileClickCommand => _tileClickCommand;

        public ObservableCollection<EventSource> EventSources
        {
            get => _eventSources;
            set
            {
                _eventSources = value;
                OnPropertyChanged(nameof(EventSources));
            }
        }

        public ServerType ServerType { get; set; }
        public int Position { get; set; }

        private void RefreshTileDetailsView(UserControl hostingControl)
        {
            if (hostingControl == null)
            {
                return;
            }
            // Runs the details-list functor with this tile before switching tabs.
            _functorCollectionBase.ShowDetailsList.Do(this);

            // An explicit cast, so any other UserControl throws InvalidCastException.
            var mainWindow = (DashboardTilesWindow)hostingControl;

            var cs = mainWindow.DetailList.CamerasTab;
            var ss = mainWindow.DetailList.ServersTab;

            // Camera tiles open the cameras tab; every other tile type opens the servers tab.
            if (DashboardTile.TileType == DashboardTileType.Camera)
                cs.IsSelected = true;
            else
                ss.IsSelected = true;
        }

        /// <summary>
        /// Nothing awaits this method, so the constructor returns before setup finishes. A null
        /// collection leaves the tile with no subscription and no initial states.
        /// </summary>
        private async void GetStates(ObservableCollection<IState> observableStatesCollection)
        {
            if (observableStatesCollection == null)
            {
                return;
            }

            await Task.Run(() => SetupStatesAsync(observableStatesCollection));
        }

        private void SetupStatesAsync(ObservableCollection<IState> observableStatesCollection)
        {
            // A cold observable: the CollectionChanged handler is attached only on Subscribe and
            // detached when the subscription is disposed. Add, Replace and Reset events pass, and
            // each carried item is flattened out; Reset carries no NewItems, so it yields no
            // states. && binds tighter than ||, so a state passes when _allItems is true, or when
            // its Id is an observed source and its StateType is also an observed event.
            var newStatesObservable = Observable.FromEventPattern<NotifyCollectionChangedEventHandler,
                    NotifyCollectionChangedEventArgs
                >(
                    ev => ev.Invoke,
                    ev => observableStatesCollection.CollectionChanged += ev,
                    ev => observableStatesCollection.CollectionChanged -= ev
                )
                .Where(s => s.EventArgs.Action == NotifyCollectionChangedAction.Add ||
                            s.EventArgs.Action == NotifyCollectionChangedAction.Replace ||
                            s.EventArgs.Action == NotifyCollectionChangedAction.Reset)
                .SelectMany(
                    s => (s.EventArgs.NewItems?.Cast<IState>() ?? Enumerable.Empty<IState>()).ToObservable(),
                    (s, st) => new { Arg = s, state = st })
                .Where(a => (_allItems) ||
                            (ObservedStateSources != null && ObservedStateSources.Contains(a.state.Id)) &&
                            (ObservedStateEvents != null && ObservedStateEvents.Contains(a.state.StateType)))
                .Select(a => a.state);

            IState[] states;
            // The copy is taken under the lock shared with StateHandler, so the collection is not
            // changed while it is copied.
            lock (StateHandler.ObservableStatesCollectionLock)
            {
                states = new IState[observableStatesCollection.Count];
                observableStatesCollection.CopyTo(states, 0);
            }
            // Each pushed state goes straight to ProcessNewState on the thread that raised the
            // event.
            _subscription = newStatesObservable.Subscribe(state =>
            {
                ProcessNewState(state);
            });

            // Replays the snapshot in ascending StateType order through the same filter as the
            // live stream.
            foreach (var state in states.OrderBy(s => s.StateType))
            {
                if ((_allItems) ||
                            (ObservedStateSources != null && ObservedStateSources.Contains(state.Id)) &&
                            (ObservedStateEvents != null && ObservedStateEvents.Contains(state.StateType)))
                {
                    ProcessNewState(state);
                }                
            }
        }

        /// <summary>
        /// Processes the new state for tilestate and checks if overlay icon should be shown 
        /// </summary>
        /// <param name="state"></param>
        internal void ProcessNewState(IState state)
        {
            if (state == null)
            {
                return;
            }
            // Overlay path: a camera tile takes types 9 and 10, and a server tile takes 9, 8 and
            // 18. These states never affect the tile colour.
            if ((DashboardTile.TileType == DashboardTileType.Camera
                    && _tileOverlayIconCameraStates.Contains(state.StateType)) ||
                (DashboardTile.TileType == DashboardTileType.Server
                    && _tileOverlayIconServerStates.Contains(state.StateType)))
            {
                // Finds an existing overlay with the same Id, ParentId and StateType. The result
                // is materialised once, so Any and the update loop do not run the query twice.
                var currentIconState = _overlayIconStates.Where(i => 
                    i.Id.Equals(state.Id) && 
                    i.ParentId.Equals(state.ParentId) &&
                    i.StateType.Equals(state.StateType));

                var currentIconStates = currentIconState as IState[] ?? currentIconState.ToArray();
                if (!currentIconStates.Any())
                {
                    // Stores a SystemState copy, so later in-place updates do not touch the
                    // incoming object.
                    _overlayIconStates.Add(new SystemState
                    {
                        Id = state.Id,
                        ParentId = state.ParentId,
                        State = state.State,
                        StateType = state.StateType,
                        TriggerValue = state.TriggerValue,
                        UpdateDateTime = state.UpdateDateTime
                    });
                }
                else
                {
                    foreach (var iconState in currentIconStates)
                    {
                        // Only State is refreshed; the stored UpdateDateTime and TriggerValue keep
                        // their first values.
                        iconState.State = state.State;
                    }
                }
                // Assigning the same bag back raises OverlayIconShown's change notification.
                OverlayIconStates = _overlayIconStates;
                _updateTime = state.UpdateDateTime;
            }
            else
            {
                // Colour path: a state is dropped when its type is neither hidden for this tile
                // type nor equal to one of the tile's event-source ids.
                if (!StateTypeMatch(state))
                {
                    return;
                }

                // An Unknown state turns the tile Unknown only when there are no current states or
                // all of them are Unknown. In that case it returns before AddStates, so the state
                // is not stored. Otherwise the state is stored through UpdateTileState but ignored
                // in the maximum.
                if (state.State == (int)State.Unknown)
                {
                    if (_currentStates == null || _currentStates.All(currentState =>
                            currentState.State == (int)State.Unknown))
                    {
                        TileStateColor = State.Unknown;

                        return;
                    }
                }

                // Recomputes the colour from all stored states. For example, stored values 1 and 3
                // plus a new 2 give 3, so the colour stays as it was.
                var newColor = UpdateTileState(state);
                if (_tileStateColor != newColor)
                {
                    TileStateColor = newColor;
                }
            }
        }

        /// <summary>
        /// True for a state type hidden for this tile type, or for one equal to the Id of any of
        /// the tile's event sources.
        /// </summary>
        private bool StateTypeMatch(IState newStates)
        {
            if (DashboardTile.TileType == DashboardTileType.Camera &&
                PerformanceStateRuleConfigType.HiddenCameraTypes.Contains(newStates.StateType))
            {
                return true;
            }

            if (DashboardTile.TileType == DashboardTileType.Server &&
                PerformanceStateRuleConfigType.HiddenServerTypes.Contains(newStates.StateType))
            {
                return true;
            }

            if (_eventSources.Any(source => source.Id == newStates.StateType))
            {
                return true;
            }

            return false;
        }

        private IState FindHighestOverlayStateWhenNotEmpty()
        {
            // Seeds with whichever element TryPeek returns, then keeps the larger State. With
            // States 1, 4 and 2 the 4 entry wins whatever the seed. Callers check Count first,
            // because an empty bag leaves the seed null.
            _overlayIconStates.TryPeek(out var temporaryState);
            foreach (var overlayState in OverlayIconStates)
            {
                if (overlayState.State > temporaryState.State)
                {
                    temporaryState = overlayState;
                }
            }
            return temporaryState;
        }

        private State UpdateTileState(IState newstates)
        {
            // Starts at 0 and skips Unknown entries, so a bag holding only Unknown states yields
            // (State)0.
            var result = 0;
            // Stores the new state first, so it takes part in the maximum.
            AddStates(newstates);

            foreach (var state in _currentStates.Where(state => state.State != (int)State.Unknown))
            {
                if (state.State > result)
                {
                    result = state.State;
                }
            }

            return (State)result;
        }

        private void AddStates(IState newState)
        {
            // The first state creates the bag with an atomic swap; later states go through the
            // lock.
            if (_currentStates == null)
            {
                var newCurrentStates = new ConcurrentBag<IState> { newState };
                Interlocked.Exchange(ref _currentStates, newCurrentStates);
            }
            else
            {
                lock (_currentStatesLock)
                {
                    // Matches on Id, ParentId and StateType. A match has only its State
                    // overwritten; otherwise the new state is appended.
                    var state = _currentStates.SingleOrDefault(i => i.Id.Equals(newState.Id) &&
                        i.ParentId.Equals(newState.ParentId) &&
                        i.StateType.Equals(newState.StateType));

                    if (state != null)
                    {
                        state.State = newState.State;
                    }
                    else
                    {
                        _currentStates.Add(newState);
                    }
                }
            }
        }
        
        /// <summary>
        /// As a side effect, the all-servers group sets _allItems. eventIds is always the hidden
        /// server types followed by the server types. The method returns false only when a specific
        /// group resolves to no servers.
        /// </summary>
        private bool GetServerCurrentStates(out Guid[] servers, out int[] eventIds)
        {
            servers = null;
            if (DashboardTile.ServerType.ServerTypeId.Equals(WellKnownGroupIds.AllServers))
            {
                _allItems = true;
            }
            else
            {
                servers = _dashboardSourcesProvider.GetServers(DashboardTile.ServerType.ServerTypeId.ToString(),
                    DashboardTile.ServerType.ServerInstanceId.ToString());
            }

            var hiddenServerTypes = new List<int>(PerformanceStateRuleConfigType.HiddenServerTypes);
            hiddenServerTypes.AddRange(PerformanceStateRuleConfigType.ServerTypes);
            eventIds = hiddenServerTypes.ToArray();

            if (!_allItems)
            {
                if (servers == null || servers.Length == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Works the same way as GetServerCurrentStates, using the all-cameras group and the camera
        /// types.
        /// </summary>
        private bool GetCameraCurrentStates(out Guid[] cameras, out int[] eventIds)
        {
            cameras = null;

            if (DashboardTile.ServerType.ServerTypeId.Equals(WellKnownGroupIds.AllCameras))
            {
                _allItems = true;
            }
            else
            {
                cameras = _dashboardSourcesProvider.GetCameras(DashboardTile.ServerType.ServerTypeId.ToString(),
                    DashboardTile.ServerType.ServerInstanceId
                        .ToString());
            }

            var hiddenCameraTypes = new List<int>(PerformanceStateRuleConfigType.HiddenCameraTypes);
            hiddenCameraTypes.AddRange(PerformanceStateRuleConfigType.CameraTypes);
            eventIds = hiddenCameraTypes.ToArray();

            if (!_allItems)
            {
                if (cameras == null || cameras.Length == 0)
                {
                    return false;
                }
            }

            return true;
        }

        #region IDisposable Support

        private bool _disposed; // To detect redundant calls

        /// <summary>
        /// Releases only the subscription, which detaches the collection handler. _disposed is set
        /// either way, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _subscription?.Dispose();
                }
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
