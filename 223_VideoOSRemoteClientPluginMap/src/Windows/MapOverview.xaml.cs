using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using Path = System.IO.Path;
using FaultType = VideoOS.EventServer.Communication.Map.Client.FaultType;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    internal partial class MapOverview : MapFloatingWindowBase
    {
        /// <summary>
        /// Lazily created by Instance and set to null when the last MapUserControl unregisters, so
        /// the next Instance access builds a fresh window with new comm threads.
        /// </summary>
        private static MapOverview _instance = null;
        /// <summary>
        /// Serialises creation in Instance and the read in RemoveInstance, so two threads asking
        /// for the window at once get the same object.
        /// </summary>
        private static readonly object _padlock = new object();

        /// <summary>
        /// Status threads for servers other than the main status thread's server, keyed by server
        /// ID. AddAlternateStatusThread creates one per server, and RemoveAlternateItemFromList
        /// shuts it down once no tree item from that server remains.
        /// </summary>
        private readonly Dictionary<Guid, CommThreadStatus> _alternateStatusThreads = new Dictionary<Guid, CommThreadStatus>();
        /// <summary>
        /// Healthy type-change polling threads for other servers, keyed by server ID. A thread
        /// moves to _errorTypeChangeCommThreads when its request fails and moves back when a later
        /// answer arrives.
        /// </summary>
        private readonly Dictionary<Guid, CommThread> _typeChangeCommThreads = new Dictionary<Guid, CommThread>();
        /// <summary>
        /// Change threads whose last request failed, keyed by server ID.
        /// OnServiceCommErrorTimerEvent re-issues a request on each of them, and the main
        /// _commThreadChange can also sit here.
        /// </summary>
        private readonly Dictionary<Guid, CommThread> _errorTypeChangeCommThreads = new Dictionary<Guid, CommThread>();
        /// <summary>
        /// One-off delete threads for maps on other servers, keyed by the request number the delete
        /// was sent with.
        /// </summary>
        private readonly Dictionary<int, CommThread> _alternateDeleteCommThreads = new Dictionary<int, CommThread>();

        /// <summary>
        /// Pending expand requests, keyed by request number, so an answer arriving on any thread
        /// finds the tree node and callback it belongs to. When one parent has children on several
        /// foreign servers, the same args object is stored under each foreign request number.
        /// </summary>
        private readonly Dictionary<int, ItemHasBeenExpandedASynchronousArgs> _expandedData = new Dictionary<int, ItemHasBeenExpandedASynchronousArgs>();
        /// <summary>
        /// One-shot threads that query other servers, keyed by request number. Both expand requests
        /// on another server and per-foreign-map lookups are stored here until their answer or
        /// failure arrives.
        /// </summary>
        private readonly Dictionary<int, CommThread> _alternateCommThreads = new Dictionary<int, CommThread>();
        /// <summary>
        /// Partial child lists for expands that are still waiting on foreign maps, keyed by the
        /// expand args, together with how many foreign answers are still outstanding.
        /// </summary>
        private readonly Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData> _expandedForeignMaps = new Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData>();

        /// <summary>
        /// Maps the request number of a delete to the deleted map's ID string, so the completion
        /// handler knows which map to drop from the map controls.
        /// </summary>
        private readonly Dictionary<int, string> _waitingElements = new Dictionary<int, string>();

        /// <summary>
        /// Taken in AddForeignMap around the lookup of the partial foreign data.
        /// </summary>
        private readonly object _useForeignData = new object();

        /// <summary>
        /// Starts signalled and admits one tree update at a time. UpdateTree consumes the signal,
        /// and it is set again when the update ends, is aborted or meets shutdown; a second
        /// UpdateTree blocks in WaitOne until then.
        /// </summary>
        private readonly AutoResetEvent _resetEventUpdate = new AutoResetEvent(true);
        /// <summary>
        /// Starts unsignalled. LoadTreeState waits on it after expanding a node, and AddSubNodes or
        /// AddForeignMap set it once that node's children have been delivered during an update.
        /// </summary>
        private readonly AutoResetEvent _resetNodeUpdate = new AutoResetEvent(false);

        /// <summary>
        /// Takes over selection when the map shown in a control is not yet in the tree, walking the
        /// tree through the expand thread until the map is found.
        /// </summary>
        private readonly MapOverviewSearch _overviewSearch = new MapOverviewSearch();

        /// <summary>
        /// MapUserControls registered with this window; the first one registered becomes
        /// MapUserControl, and the list reaching zero triggers shutdown.
        /// </summary>
        private readonly List<MapUserControl> _mapUserControls = new List<MapUserControl>();

        /// <summary>
        /// Timestamp of the last reported change, passed to each BeginGetTypeChanged so the server
        /// answers relative to it; MinValue until the first change and again after shutdown.
        /// </summary>
        private DateTime _updatedTimestamp = DateTime.MinValue;
        /// <summary>
        /// Main-server threads: _commThread loads the root list and deletes maps, _commThreadChange
        /// long-polls for changes, _commExpandThread answers expands, and _statusCommThread polls
        /// status. Each is created lazily by its Is…Running method and set to null again in
        /// ShutDownCommunication.
        /// </summary>
        private CommThread _commThread;
        private CommThread _commThreadChange;
        private CommThread _commExpandThread;
        private CommThreadStatus _statusCommThread;
        /// <summary>
        /// Combined status of all tracked tree items, recomputed on each status answer and used by
        /// UpdateTreeViewStatus to choose the border stroke.
        /// </summary>
        private Guid _treeViewStatus = Constants.StatusStateOK;

        /// <summary>
        /// Guards the alternate and error comm-thread dictionaries, which are touched from
        /// comm-thread callbacks, timer threads and the dispatcher.
        /// </summary>
        private readonly object _addAlterthreadLock = new object();
        /// <summary>
        /// Held while the type-change handler compares the current thread ID with the main change
        /// thread.
        /// </summary>
        private readonly object _commThreadIdLock = new object();

        private IWorkroom _workroom;
        private CommunicationController _commController;
        private StatusVisualizationController _statusVisualization;
        /// <summary>
        /// True while subscribed to OnStatusBlinkChangedEvent, so the handler is added only once
        /// and removed when the status returns to OK.
        /// </summary>
        private bool _listeningToBlinkEvent;

        /// <summary>
        /// Guards adds, removes and clears of _mapOverViewItems and the status aggregation loop
        /// that enumerates it.
        /// </summary>
        private readonly object _mapOverviewItemsLock = new object();
        /// <summary>
        /// Map GUID to every tree item showing that map. One map can sit under several parents, so
        /// a list is kept, and status is applied to every instance.
        /// </summary>
        private readonly Dictionary<Guid, List<TreeViewItemData>> _mapOverViewItems = new Dictionary<Guid, List<TreeViewItemData>>();
        /// <summary>
        /// Server ID to the tree items from that server when it is not the main status server; an
        /// empty list for a server shuts down that server's status and change threads.
        /// </summary>
        private readonly Dictionary<Guid, List<TreeViewItemData>> _alternateItems = new Dictionary<Guid, List<TreeViewItemData>>();

        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer();
        /// <summary>
        /// Object type of a map and relation type of a hotzone, passed to every object and status
        /// query so the server returns maps linked through hotzones.
        /// </summary>
        private readonly Guid _typeMap = new Guid(Constants.objectTypeMap);
        private readonly Guid _relationTypeHotzone = new Guid(Constants.objectTypeHotzone);

        private MapUserControl _selectedMapUserControl;
        /// <summary>
        /// Records whether the window was visible when it shut down; together with
        /// _isShowingAllowed it decides whether the next root list shows the window again.
        /// </summary>
        private bool _isShownDuringShutdown;
        private bool _isShowingAllowed;
        /// <summary>
        /// True from the start of UpdateTree until the root list is rebuilt or the update is ended,
        /// which makes AddSubNodes and AddForeignMap signal _resetNodeUpdate and makes
        /// SelectedItemChanged ignore selections made by the restore.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Request number of the pending root-list update, so a failure with that request number
        /// can end the update and release _resetEventUpdate.
        /// </summary>
        private int _updateRequestId = -1;
        private bool _hasModeChangeHandler;
        private bool _shutdownInProgress;
        /// <summary>
        /// Path of the item selected before an update, written as the map ID followed by each map
        /// ancestor's ID with '#' between them, compared against paths rebuilt in LoadTreeState.
        /// </summary>
        private string _savedSelectedItemPath;

        /// <summary>
        /// Paths of expanded items, in the same format as _savedSelectedItemPath, filled by
        /// SaveTreeState before an update and cleared after the update.
        /// </summary>
        private HashSet<string> _expandState = new HashSet<string>();

        /// <summary>
        /// Single-shot timer that retries failed change polls after a growing delay.
        /// </summary>
        private System.Timers.Timer _serviceCommErrorTimer;
        /// <summary>
        /// Single-shot timer that schedules the next status poll.
        /// </summary>
        private System.Timers.Timer _statusCommTimer;

        /// <summary>
        /// The 1000 and 3000 values are replaced in the constructor by configuration; the current
        /// intervals double on failures up to Constants.MaxCommErrorInterval and fall back to the
        /// defaults on success.
        /// </summary>
        private int _defaultServiceCommInterval = 1000;
        private int _currentServiceCommInterval;
        private int _defaultStatusCommInterval = 3000;
        private int _currentStatusCommInterval;
        /// <summary>
        /// Flags kept as ints so Interlocked.Exchange can set them and test them in one step from
        /// comm and timer threads; 1 means set.
        /// </summary>
        private int _statusEnabled;
        private int _typeChangeRunning;
        private int _errorTimerEnabled;

        /// <summary>
        /// Border margin at OK status; the status strokes change the margin so a thicker stroke
        /// keeps the same outer position.
        /// </summary>
        private const int _mapOverviewBorderMarginLength = 1;

        /// <summary>
        /// Singleton for the MapOverview
        /// </summary>
        internal static MapOverview Instance
        {
            get
            {
                // The lock is taken on each access, so concurrent callers cannot both see null and
                // create two windows.
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new MapOverview();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Private so that instances come only from Instance. Reads the polling intervals from
        /// configuration and listens for view selection, which Shutdown unhooks.
        /// </summary>
        private MapOverview()
        {
            InitializeComponent();
            Title = MapResources.MapOverview_Title;
            _statusVisualization = StatusVisualizationController.Instance;
            // This value is both the long-poll timeout sent with each change request and the
            // starting delay for retries after failures.
            _defaultServiceCommInterval = ClientApplicationConfiguration.MapTimeoutInGetTypeChanged;
            _currentServiceCommInterval = _defaultServiceCommInterval;
            _defaultStatusCommInterval = ClientApplicationConfiguration.StatusRequestInterval;
            _currentStatusCommInterval = _defaultStatusCommInterval;
            Application.Application.ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged += GlobalViewSelection_SelectedViewItemChanged;
        }

        /// <summary>
        /// Binds the window to the selected workroom and starts communication only when no workroom
        /// is bound yet, so repeated calls are ignored until UnRegisterMapUserControl or a view
        /// change clears _workroom.
        /// </summary>
        internal void SetCommunicationController([NotNull] CommunicationController commController)
        {
            commController.NullCheck();
            IWindowManager windowManager = Application.Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            IWorkroom workroom = windowManager.WorkroomController.SelectedWorkroom;
            // If the selected workroom is null the controller is not stored, so no threads are
            // created and a later call can still bind.
            if (workroom != null && _workroom == null && commController != null)
            {
                _workroom = workroom;
                _commController = commController;
                // Creates the expand, root and change threads; passing true to
                // IsCommThreadChangeRunning starts the change long-poll at once, and its first
                // answer drives the first UpdateTree.
                IsCommExpandedThreadRunning();
                IsCommThreadRunning();
                IsCommThreadChangeRunning(true);
                IsStatusCommThreadRunning();
                // Status is requested only outside Setup, matching the rule in
                // GetStatusForAllObjectsOfType.
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    GetStatusForAllObjectsOfType();
                }
                // Prevents a second subscription when a workroom is bound again after the flag was
                // cleared.
                if (!_hasModeChangeHandler)
                {
                    _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                    _hasModeChangeHandler = true;
                }
            }
        }

        /// <summary>
        /// Remove the singleton instance
        /// </summary>
        internal static void RemoveInstance()
        {
            // Unregisters only the selected control; when that was the last one,
            // UnRegisterMapUserControl closes the window and clears _instance.
            lock (_padlock)
            {
                if (_instance != null)
                {
                    _instance.UnRegisterMapUserControl(_instance._selectedMapUserControl);
                }
            }
        }

        /// <summary>
        /// Adds a control and follows its map selection, and rechecks whether any control wants
        /// status shown.
        /// </summary>
        internal void RegisterMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls != null && mapUserControl != null)
            {
                _mapUserControls.Add(mapUserControl);
                mapUserControl.OnSelectionChanged += MapUserControl_SelectedViewChangedEvent;
                // The first control becomes both the base MapUserControl and the selected control;
                // later ones only join the list until selected.
                if (_mapUserControls.Count == 1)
                {
                    MapUserControl = mapUserControl;
                    _selectedMapUserControl = mapUserControl;
                }
                // A new control whose view item has ShowStatus set can turn status polling on.
                CheckEnableStatus();
            }
        }

        internal void SelectMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls.Contains(mapUserControl))
            {
                _selectedMapUserControl = mapUserControl;
            }
        }

        /// <summary>
        /// Removes a control; when none remain, communication stops, the window closes and the
        /// singleton is released.
        /// </summary>
        internal void UnRegisterMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls.Contains(mapUserControl))
            {
                mapUserControl.OnSelectionChanged -= MapUserControl_SelectedViewChangedEvent;
                _mapUserControls.Remove(mapUserControl);
            }
            // This check runs even when the control was not registered, so an empty list always
            // leads to shutdown here.
            if (_mapUserControls.Count == 0)
            {
                // Set before Shutdown so handlers still running on comm threads see it and stop,
                // and so UpdateTree returns without waiting.
                _shutdownInProgress = true;
                if (_workroom != null)
                {
                    _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                    _workroom = null;
                    _hasModeChangeHandler = false;
                }
                // Captured before Close so AllowShow can reopen the window later.
                _isShownDuringShutdown = IsVisible;
                Shutdown();
                _finalShutdown = true;
                Close();
                _instance = null;
            }
            else if (MapUserControl == mapUserControl)
            {
                // The base MapUserControl moves to the first remaining control when the removed
                // one held it.
                MapUserControl = _mapUserControls[0];
            }
            // After a shutdown _workroom is null, so this turns status off and resets the node
            // styling.
            CheckEnableStatus();
        }

        /// <summary>
        /// Follows global view selection: binds to a newly selected workroom and moves the tree
        /// selection to the map the view shows.
        /// </summary>
        private void GlobalViewSelection_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            IWindowManager windowManager = Application.Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            IWorkroom workroom = windowManager.WorkroomController.SelectedWorkroom;
            MapViewItem mapItem = e.ViewItem as MapViewItem;
            // On a workroom change, the old workroom's state handler is detached before the new
            // one is hooked, so exactly one workroom drives status enabling.
            if (workroom != _workroom)
            {
                if (_hasModeChangeHandler && _workroom != null)
                {
                    _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                    _workroom = null;
                    _hasModeChangeHandler = false;
                }
                if (workroom != null)
                {
                    _workroom = workroom;
                    _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                    _hasModeChangeHandler = true;
                    // Setup mode turns status off immediately; otherwise status is on when any
                    // registered control shows status.
                    if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        StatusEnabled = false;
                    }
                    else
                    {
                        CheckEnableStatus();
                    }
                }
            }
            if (mapItem != null && mapItem.MapUserControl != null)
            {
                // A direct match is taken only when the view's own control belongs to the bound
                // workroom; otherwise the control is looked up, which also covers views in an
                // embedded workroom.
                if (_selectedMapUserControl != mapItem.MapUserControl &&
                    mapItem.MapUserControl.Workroom == _workroom)
                {
                    _selectedMapUserControl = mapItem.MapUserControl;
                }
                else
                {
                    _selectedMapUserControl = GetSelectedMapUsercontrol(_workroom, mapItem);
                }
                // Keeps the tree highlight on the map the selected control shows.
                VisuallySelectMapTreeNode(_selectedMapUserControl);
            }
        }

        /// <summary>
        /// Find the selected Map (mapusercontrol) in the workroom owning it
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="mapItem"></param>
        /// <returns></returns>
        [CanBeNull]
        internal MapUserControl GetSelectedMapUsercontrol(IWorkroom workroom, MapViewItem mapItem)
        {
            // Returns the first control whose workroom is the given one. Failing that, it returns
            // a control in an embedded workroom whose linked parent is the given workroom and
            // whose view item is mapItem. It returns null if neither is found.
            foreach (MapUserControl mapUserControl in _mapUserControls)
            {
                if (mapUserControl.Workroom != workroom)
                {
                    IEmbeddedWorkroom linkedWorkroom = mapUserControl.Workroom as IEmbeddedWorkroom;
                    if (linkedWorkroom == null || linkedWorkroom.LinkedWorkroomParent != workroom ||
                        mapUserControl.MapViewItem != mapItem)
                    {
                        continue;
                    }
                }
                return mapUserControl;
            }
            return null;
        }

        /// <summary>
        /// Applies the answer to an expand request on the dispatcher. For example, three children
        /// with two local and one on server B give two tree items plus a lookup on B, and the
        /// parent receives all three only after B answers in AddForeignMap.
        /// </summary>
        private void AddSubNodes(TypeForTree[] typesFound, int requestID, Guid serverID, bool isServerUnavailable)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                 new ThreadStart(() =>
                                                     {
                                                         // Answers can arrive while the application is
                                                         // disposing; the tree is left untouched then.
                                                         if (Application.Application.ControllerManager.IsDisposed)
                                                         {
                                                             return;
                                                         }

                                                         ItemHasBeenExpandedASynchronousArgs args;
                                                         // A request number not found in _expandedData was
                                                         // already handled or was never an expand, and
                                                         // shutdown drops all answers.
                                                         if (_expandedData.TryGetValue(requestID, out args) && !_shutdownInProgress)
                                                         {
                                                             if (!isServerUnavailable)
                                                             {
                                                                 // Children are built only while no search is in
                                                                 // progress; in every case the request entry is
                                                                 // removed at the end.
                                                                 if (!_overviewSearch.IsSearchRunning())
                                                                 {
                                                                     // When a child is the map the search is waiting for,
                                                                     // the search gets the item so it can select or
                                                                     // expand it.
                                                                     string guidToFind = _overviewSearch.GetSearchId();
                                                                     List<TypeForTree> alternateMaps = new List<TypeForTree>();
                                                                     List<TreeViewItemData> children = new List<TreeViewItemData>();
                                                                     foreach (TypeForTree map in typesFound)
                                                                     {
                                                                         // Cyclic entries are skipped so a map that contains
                                                                         // itself does not produce an endlessly expandable
                                                                         // tree.
                                                                         if (!map.IsCyclic)
                                                                         {
                                                                             // An empty server ID means the map belongs to the
                                                                             // server that answered; any other ID marks a
                                                                             // reference to a map on another server, whose name
                                                                             // and ID must be fetched from there.
                                                                             if (map.ID.ServerID == Guid.Empty)
                                                                             {
                                                                                 // The child records the answering server, so its own
                                                                                 // expand is sent to that same server.
                                                                                 MapOverviewID mapId = new MapOverviewID(map, serverID);
                                                                                 TreeViewItemData child = new TreeViewItemData(mapId, map.Name, true, args.Data);
                                                                                 if (guidToFind != null &&
                                                                                     guidToFind.Equals(mapId.Map.ID.ID))
                                                                                 {
                                                                                     _overviewSearch.SelectOrExpand(mapId, child);
                                                                                 }
                                                                                 AddItemToList(child);
                                                                                 children.Add(child);
                                                                             }
                                                                             else
                                                                             {
                                                                                 alternateMaps.Add(map);
                                                                             } 
                                                                         }
                                                                     }
                                                                     // Without foreign maps the children are sorted and
                                                                     // delivered at once.
                                                                     if (alternateMaps.Count == 0)
                                                                     {
                                                                         children.Sort(_nodeComparer);
                                                                         args.CallBackMethod(args.Data, children);
                                                                         // During an update LoadTreeState is blocked waiting
                                                                         // for this node's children; this releases it.
                                                                         if (_isUpdating)
                                                                         {
                                                                             _resetNodeUpdate.Set();
                                                                         }
                                                                     }
                                                                     else
                                                                     {
                                                                         // The count equals the number of foreign lookups,
                                                                         // and AddForeignMap lowers it by one per answer, so
                                                                         // the callback fires once when the last lookup
                                                                         // returns.
                                                                         _expandedForeignMaps.Add(args, new ForeignData(children, alternateMaps.Count));
                                                                         foreach (TypeForTree alternateMap in alternateMaps)
                                                                         {
                                                                             // One thread per foreign map, bound to that map's
                                                                             // server.
                                                                             CommThread commThread =
                                                                                 _commController.CreateCommThread("MapOverviewDifferentServerCommThread", alternateMap.ID.ServerID);
                                                                             // The request number keys both _alternateCommThreads
                                                                             // and _expandedData, so the answer handler can find
                                                                             // its thread and the parent node.
                                                                             int alternateRequestId = commThread.RequestNumber;
                                                                             // A thread that is not running means the server
                                                                             // cannot be reached, so the lookup is answered at
                                                                             // once as unavailable.
                                                                             if (commThread.Running)
                                                                             {
                                                                                 // Add the alternate thread to the list used in the shutdown function and start getting all objects of type.
                                                                                 commThread.GetAllObjectsOfTypeEvent += ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                                                                                 commThread.CommunicationFailureEvent += ForeignMapsServerComm_CommunicationFailureEvent;
                                                                                 _alternateCommThreads.Add(alternateRequestId, commThread);
                                                                                 _expandedData.Add(alternateRequestId, args);
                                                                                 // Asks that server for the map itself, using the
                                                                                 // same trailing arguments as the root-list request
                                                                                 // in UpdateTree rather than the 1, false of an
                                                                                 // expand.
                                                                                 commThread.BeginGetAllObjectsOfType(alternateRequestId, _typeMap, _relationTypeHotzone, alternateMap.ID.ID, 0, true);
                                                                             }
                                                                             else
                                                                             {
                                                                                 // Server not available
                                                                                 _expandedData.Add(alternateRequestId, args);
                                                                                 // A one-element placeholder array gets past the
                                                                                 // length check in AddForeignMap; with the
                                                                                 // unavailable flag only the server ID is used.
                                                                                 TypeForTree[] alternateTypesFound = { new TypeForTree() };
                                                                                 AddForeignMap(alternateTypesFound, alternateRequestId, alternateMap.ID.ServerID, true);
                                                                             }
                                                                         }
                                                                     } 
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 // Server not available
                                                                 string serverName = Application.Application.ControllerManager.ServerCommandController.GetServerName(serverID);
                                                                 // The placeholder has a null identifier, so it is
                                                                 // neither tracked in _mapOverViewItems nor recursed
                                                                 // into by the status walk.
                                                                 TreeViewItemData serverNotAvailable = new TreeViewItemData(null, string.Format(CultureInfo.CurrentCulture, MapResources.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                                                                 List<TreeViewItemData> children = new List<TreeViewItemData> { serverNotAvailable };
                                                                 args.CallBackMethod(args.Data, children);
                                                                 if (_isUpdating)
                                                                 {
                                                                     _resetNodeUpdate.Set();
                                                                 }
                                                             }
                                                             // Removes the request that was answered; foreign
                                                             // lookups keep their own entries under their own
                                                             // request numbers until AddForeignMap removes them.
                                                             _expandedData.Remove(requestID);
                                                         }
                                                     }));
        }

        /// <summary>
        /// Adds one foreign map to a waiting expand. For example, with Count 2 the first answer
        /// adds its child and stores Count 1, and the second answer sees Count 1, adds its child,
        /// sorts the list and calls the node's callback.
        /// </summary>
        private void AddForeignMap(TypeForTree[] typeFound, int requestID, Guid serverID, bool isServerUnavailable)
        {
            // A null or empty answer leaves the pending data and the request entry unchanged.
            if (typeFound != null && typeFound.Length > 0)
            {
                ItemHasBeenExpandedASynchronousArgs args;
                if (_expandedData.TryGetValue(requestID, out args))
                {
                    lock (_useForeignData)
                    {
                        ForeignData fData;

                        // No partial data means the expand already completed or never waited on
                        // foreign maps, so the answer is ignored.
                        if (_expandedForeignMaps.TryGetValue(args, out fData))
                        {
                            Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(() =>
                            {
                                List<TreeViewItemData> alternateChildren = fData.FoundItems;
                                IControllerManager controllerManager = Application.Application.ControllerManager;
                                // Count 1 means this is the last outstanding foreign answer for
                                // the node.
                                if (fData.Count == 1)
                                {
                                    // Last foreign map
                                    if (!isServerUnavailable)
                                    {
                                        MapOverviewID alternateMapID = new MapOverviewID(typeFound[0], serverID);
                                        TreeViewItemData child = new TreeViewItemData(alternateMapID, typeFound[0].Name, true, args.Data);
                                        AddItemToList(child);
                                        alternateChildren.Add(child);
                                        alternateChildren.Sort(_nodeComparer);
                                        args.CallBackMethod(args.Data, alternateChildren);
                                    }
                                    else if (controllerManager != null && controllerManager.ServerCommandController != null)
                                    {
                                        // The server name comes through the bound workroom's
                                        // controller manager and is shown in the unavailable text.
                                        string serverName = _workroom.WindowManager.ControllerManager.ServerCommandController.GetServerName(serverID);
                                        TreeViewItemData serverNotAvailable = new TreeViewItemData(null, string.Format(CultureInfo.CurrentCulture, MapResources.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                                        alternateChildren.Add(serverNotAvailable);
                                        args.CallBackMethod(args.Data, alternateChildren);
                                    }
                                    // Clears the partial data once delivered, so a late duplicate
                                    // answer is ignored.
                                    _expandedForeignMaps.Remove(args);
                                    if (_isUpdating)
                                    {
                                        _resetNodeUpdate.Set();
                                    }
                                }
                                else
                                {
                                    // More foreign maps to wait for
                                    if (!isServerUnavailable)
                                    {
                                        MapOverviewID alternateMapID = new MapOverviewID(typeFound[0], serverID);
                                        TreeViewItemData child = new TreeViewItemData(alternateMapID, typeFound[0].Name, true, args.Data);
                                        AddItemToList(child);
                                        alternateChildren.Add(child);
                                    }
                                    else
                                    {
                                        string serverName = controllerManager.ServerCommandController.GetServerName(serverID);
                                        TreeViewItemData serverNotAvailable = new TreeViewItemData(null, string.Format(CultureInfo.CurrentCulture, MapResources.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                                        alternateChildren.Add(serverNotAvailable);
                                    }
                                    // The same list object is stored again with one fewer
                                    // outstanding answer.
                                    ForeignData returnData = new ForeignData(alternateChildren, fData.Count - 1);
                                    _expandedForeignMaps.Remove(args);
                                    _expandedForeignMaps.Add(args, returnData);
                                }
                            }));
                        }
                    }
                }
                // Removes only this foreign request number; the parent's own entry was removed in
                // AddSubNodes.
                _expandedData.Remove(requestID);
            }
        }

        /// <summary>
        /// Applies the current status to every node and to the border. A true blink flag draws the
        /// warning or error styling and a false one draws OK styling, so alternating blink events
        /// make the styling flash.
        /// </summary>
        private void UpdateTreeViewStatus(bool warningShowBlink, bool errorShowBlink)
        {
            if (_mapOverview != null)
            {
                // ItemsSource holds the root TreeViewItemData list assigned in
                // CommThread_GetAllObjectsOfTypeEvent.
                foreach (TreeViewItemData categoryItem in _mapOverview.ItemsSource)
                {
                    UpdateSubNodeStatus(categoryItem, warningShowBlink, errorShowBlink);
                }

                if (_mapOverviewBorder != null)
                {
                    if (_treeViewStatus.Equals(Constants.StatusStateWarning))
                    {
                        if (warningShowBlink && _statusVisualization != null)
                        {
                            int strokeThickness = _statusVisualization.StatusStrokeThicknessWarning;
                            _mapOverviewBorder.Stroke = _statusVisualization.StatusStrokeWarning;
                            _mapOverviewBorder.StrokeThickness = _statusVisualization.StatusStrokeThicknessWarning;
                            _mapOverviewBorder.StrokeDashArray = _statusVisualization.StatusStrokeDashesWarning;
                            // With a margin length of 1 and a stroke thickness of 3 the margin is
                            // 1 - 3 + 1 = -1, so a thicker stroke grows outward and the inner area
                            // stays the same size.
                            _mapOverviewBorder.Margin = new Thickness(_mapOverviewBorderMarginLength - strokeThickness + 1);
                            // Keep in mind that the radius of the stroke is rendered half inside and half outside of the used frame, 
                            // which means that the useful space for the frame is strokeThickness / 2 and we want to achieve a margin.
                        }
                        else
                        {
                            BorderOk();
                        }
                    }
                    else if (_treeViewStatus.Equals(Constants.StatusStateError))
                    {
                        if (errorShowBlink && _statusVisualization != null)
                        {
                            int strokeThickness = _statusVisualization.StatusStrokeThicknessError;
                            _mapOverviewBorder.Stroke = _statusVisualization.StatusStrokeError;
                            _mapOverviewBorder.StrokeThickness = _statusVisualization.StatusStrokeThicknessError;
                            _mapOverviewBorder.StrokeDashArray = _statusVisualization.StatusStrokeDashesError;
                            // Same margin calculation as the warning stroke, using the error
                            // stroke thickness.
                            _mapOverviewBorder.Margin = new Thickness(_mapOverviewBorderMarginLength - strokeThickness + 1);
                            // Keep in mind that the radius of the stroke is rendered half inside and half outside of the used frame, 
                            // which means that the useful space for the frame is strokeThickness / 2 and we want to achieve a margin.
                        }
                        else
                        {
                            BorderOk();
                        }
                    }
                    else
                    {
                        BorderOk();
                    }
                }
            }
        }

        /// <summary>
        /// Walks a node and its descendants; children with a null identifier are placeholder rows
        /// and are skipped.
        /// </summary>
        private void UpdateSubNodeStatus(TreeViewItemData node, bool warningShowBlink, bool errorShowBlink)
        {
            if (node != null)
            {
                UpdateNodeStatus(node, warningShowBlink, errorShowBlink);

                foreach (TreeViewItemData subCategoryItem in node.SubItems)
                {
                    if (subCategoryItem.Identifier != null)
                    {
                        UpdateSubNodeStatus(subCategoryItem, warningShowBlink, errorShowBlink);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text colour, style and changed flag of one node from its StatusState and the
        /// blink phase.
        /// </summary>
        private void UpdateNodeStatus(TreeViewItemData node, bool warningShowBlink, bool errorShowBlink)
        {
            if (node != null)
            {
                if (GetStatusState(node) == Constants.StatusStateWarning)
                {
                    if (warningShowBlink && _statusVisualization != null)
                    {
                        // While blinking on, the node is flagged changed and drawn in italics in
                        // the status stroke colour.
                        SetStatusChanged(node, true);
                        SetTextColor(node, _statusVisualization.StatusStrokeWarning);
                        SetTextStyle(node, FontStyles.Italic);
                    }
                    else
                    {
                        SetStatusChanged(node, false);
                        SetTextColor(node, Constants.TreeStatusBrushOk);
                        SetTextStyle(node, FontStyles.Normal);
                    }
                }
                else if (GetStatusState(node) == Constants.StatusStateError)
                {
                    if (errorShowBlink && _statusVisualization != null)
                    {
                        SetStatusChanged(node, true);
                        SetTextColor(node, _statusVisualization.StatusStrokeError);
                        SetTextStyle(node, FontStyles.Italic);
                    }
                    else
                    {
                        SetStatusChanged(node, false);
                        SetTextColor(node, Constants.TreeStatusBrushOk);
                        SetTextStyle(node, FontStyles.Normal);
                    }
                }
                else
                {
                    // OK nodes are rewritten only when their colour differs from the OK brush,
                    // which avoids setting the same values on every blink.
                    if (GetTextColor(node) != Constants.TreeStatusBrushOk)
                    {
                        SetStatusChanged(node, false);
                        SetTextColor(node, Constants.TreeStatusBrushOk);
                        SetTextStyle(node, FontStyles.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Restores the OK stroke and the plain margin of 1.
        /// </summary>
        private void BorderOk()
        {
            if (_mapOverviewBorder != null)
            {
                _mapOverviewBorder.Stroke = Constants.StatusStrokeOK;
                _mapOverviewBorder.StrokeThickness = Constants.StatusStrokeThicknessOK;
                _mapOverviewBorder.StrokeDashArray = Constants.StatusStrokeDashesOK;
                _mapOverviewBorder.Margin = new Thickness(_mapOverviewBorderMarginLength);
            }
        }

        /// <summary>
        /// Registers a tree item under its map GUID; items from a server other than the main status
        /// server are also recorded per server so that server's threads can be shut down when its
        /// items leave.
        /// </summary>
        private void AddItemToList(TreeViewItemData item)
        {
            if (item.Identifier is MapOverviewID itemIdentifier && itemIdentifier.Map != null && itemIdentifier.Map.ID != null)
            {
                List<TreeViewItemData> itemsList;
                Guid mapId = Constants.ConvertStringToGuid(itemIdentifier.Map.ID.ID);
                Guid serverId = itemIdentifier.ServerID;
                if (_mapOverViewItems.TryGetValue(mapId, out itemsList))
                {
                    // The same item can be offered twice, for example when a search and an expand
                    // both add it, so duplicates are skipped.
                    if (!itemsList.Contains(item))
                    {
                        itemsList.Add(item);
                    }
                }
                else
                {
                    //The item is not saved in the _mapoverviewitems dictionary yet
                    itemsList = new List<TreeViewItemData> { item };
                    // Only the insert is locked, matching the other writers and the status loop
                    // that enumerates the dictionary under this lock.
                    lock (_mapOverviewItemsLock)
                    {
                        _mapOverViewItems.Add(mapId, itemsList);
                    }
                }
                // The main status thread's server counts as the home server; every other server ID
                // is tracked separately.
                if (serverId != _statusCommThread.ServerID)
                {
                    AddItemToAlternateList(item, serverId);
                }
            }
        }

        /// <summary>
        /// Adds the item to its server's list, creating the list on first use.
        /// </summary>
        private void AddItemToAlternateList(TreeViewItemData item, Guid serverId)
        {
            if (_alternateItems.TryGetValue(serverId, out List<TreeViewItemData> alternateItemsList))
            {
                if (!alternateItemsList.Contains(item))
                {
                    alternateItemsList.Add(item);
                }
            }
            else
            {
                alternateItemsList = new List<TreeViewItemData>
                                     { item };
                _alternateItems.Add(serverId, alternateItemsList);
            }
        }

        /// <summary>
        /// Reverses AddItemToList: the item leaves its map's list, the map key is dropped when its
        /// last item goes, and the per-server list is updated too.
        /// </summary>
        private void RemoveItemFromList(TreeViewItemData item)
        {
            if (item != null)
            {
                if (item.Identifier is MapOverviewID itemIdentifier && itemIdentifier.Map != null && itemIdentifier.Map.ID != null)
                {
                    List<TreeViewItemData> itemsList;
                    Guid mapId = Constants.ConvertStringToGuid(itemIdentifier.Map.ID.ID);
                    Guid serverId = itemIdentifier.ServerID;
                    if (_mapOverViewItems.TryGetValue(mapId, out itemsList))
                    {
                        if (itemsList.Contains(item))
                        {
                            if (itemsList.Count == 1)
                            {
                                lock (_mapOverviewItemsLock)
                                {
                                    _mapOverViewItems.Remove(mapId);
                                }
                                RemoveAlternateItemFromList(serverId, item);
                            }
                            else
                            {
                                itemsList.Remove(item);
                                RemoveAlternateItemFromList(serverId, item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the last item from a server is removed, that server's status thread and change
        /// thread are shut down and its entry dropped, so nothing keeps polling a server with no
        /// visible maps.
        /// </summary>
        private void RemoveAlternateItemFromList(Guid serverId, TreeViewItemData item)
        {
            if (_alternateItems.TryGetValue(serverId, out List<TreeViewItemData> alternateItemsList))
            {
                if (alternateItemsList.Contains(item))
                {
                    if (alternateItemsList.Count == 1)
                    {
                        // The change thread is looked up only when a status thread exists for the
                        // server, because AddAlternateStatusThread creates the two together.
                        if (_alternateStatusThreads.TryGetValue(serverId, out CommThreadStatus alternateCommStatus))
                        {
                            // Clean out commThreadStatus for alternate server.
                            alternateCommStatus.GetStatusForAllObjectsOfTypeEvent -=
                                StatusCommThread_GetStatusForAllObjectsOfTypeEvent;
                            alternateCommStatus.ShutDown();
                            _alternateStatusThreads.Remove(serverId);

                            lock (_addAlterthreadLock)
                            {
                                // Clean out CommThreadChange for alternate server. 
                                if (_typeChangeCommThreads.TryGetValue(serverId, out CommThread alternateCommChange))
                                {
                                    alternateCommChange.GetTypeChangedEvent -= CommThread_GetTypeChangedEvent;
                                    alternateCommChange.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                                    alternateCommChange.ShutDown();
                                    _typeChangeCommThreads.Remove(serverId);
                                }
                            }
                        }
                        _alternateItems.Remove(serverId);
                    }
                    else
                    {
                        alternateItemsList.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an item and its whole loaded subtree from tracking; used when a node collapses.
        /// </summary>
        private void RemoveItemAndSubItemsFromList(TreeViewItemData item)
        {
            RemoveItemFromList(item);
            foreach (TreeViewItemData subItem in item.SubItems)
            {
                RemoveItemAndSubItemsFromList(subItem);
            }
        }

        /// <summary>
        /// Creates a status thread and a change thread for another server the first time a map from
        /// it is loaded, and does nothing for the main server or a server already covered.
        /// </summary>
        private void AddAlternateStatusThread(Guid serverId)
        {
            lock (_addAlterthreadLock)
            {
                if (!_alternateStatusThreads.ContainsKey(serverId) && _statusCommThread.ServerID != serverId)
                {
                    CommThreadStatus alternateStatusThread = _commController.CreateCommThreadStatus("MapOverView_AlternateStatus", serverId);
                    alternateStatusThread.GetStatusForAllObjectsOfTypeEvent += StatusCommThread_GetStatusForAllObjectsOfTypeEvent;
                    _alternateStatusThreads.Add(serverId, alternateStatusThread);

                    // Add a CommThreadChange for alternate server.
                    CommThread alternateTypeChangeCommThread = _commController.CreateCommThread("MapOverView_AlternateTypeChangeCommThread", serverId);
                    alternateTypeChangeCommThread.GetTypeChangedEvent += CommThread_GetTypeChangedEvent;
                    alternateTypeChangeCommThread.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
                    _typeChangeCommThreads.Add(serverId, alternateTypeChangeCommThread);
                }
            }
        }

        /// <summary>
        /// Returns the element itself when it is a TreeViewItem, else the nearest TreeViewItem
        /// above it in the visual tree, or null.
        /// </summary>
        private TreeViewItem GetParentTreeViewItem(FrameworkElement element)
        {
            if (element != null)
            {
                if (element is TreeViewItem item)
                {
                    return item;
                }

                DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
                while (parent != null)
                {
                    if (parent is TreeViewItem itemParent)
                    {
                        return itemParent;
                    }
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                }
            }

            return null;
        }

        /// <summary>
        /// Stops communication first so no callback fires during teardown, then clears tracking,
        /// unhooks events and closes the wait handles. UnRegisterMapUserControl sets
        /// _shutdownInProgress beforehand, so UpdateTree returns before waiting on the closed
        /// handles.
        /// </summary>
        private void Shutdown()
        {
            ShutDownCommunication();
            _overviewSearch.StopSearch(true);

            if (_mapOverViewItems != null)
            {
                lock (_mapOverviewItemsLock)
                {
                    _mapOverViewItems.Clear();
                }
            }
            _alternateItems?.Clear();
            _listeningToBlinkEvent = false;

            if (_statusVisualization != null)
            {
                _statusVisualization.OnStatusBlinkChangedEvent -= StatusVisualization_OnStatusBlinkChangedEvent;
                _statusVisualization = null;
            }
            Application.Application.ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged -= GlobalViewSelection_SelectedViewItemChanged;
            if (_workroom != null && _hasModeChangeHandler)
            {
                _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                _workroom = null;
                _hasModeChangeHandler = false;
            }
            if (_resetEventUpdate != null)
            {
                _resetEventUpdate.Close();
                _resetEventUpdate.Dispose();
            }
            if (_resetNodeUpdate != null)
            {
                _resetNodeUpdate.Close();
                _resetNodeUpdate.Dispose();
            }

            // Resets the change timestamp so the server is not asked relative to an old time.
            _updatedTimestamp = DateTime.MinValue;
        }

        /// <summary>
        /// Shuts down the alternate threads and then each main thread, removing handlers before
        /// ShutDown and setting fields to null so the Is…Running methods could create them again.
        /// </summary>
        private void ShutDownCommunication()
        {
            ShutdownAlternateCommunication();
            if (_commThreadChange != null)
            {
                _commThreadChange.GetTypeChangedEvent -= CommThread_GetTypeChangedEvent;
                _commThreadChange.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThreadChange.ShutDown();
                _commThreadChange = null;
                // Clears the polling flag so a later GetTypeChanged is not blocked by the old
                // batch.
                Interlocked.Exchange(ref _typeChangeRunning, 0);
            }
            if (_commThread != null)
            {
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThread.DeleteObjectAndAllSubObjectsEvent -= CommThread_DeleteObjectAndAllSubObjectsEvent;
                _commThread.ShutDown();
                _commThread = null;
            }
            if (_serviceCommErrorTimer != null)
            {
                _serviceCommErrorTimer.Enabled = false;
                _serviceCommErrorTimer.Elapsed -= OnServiceCommErrorTimerEvent;
                _serviceCommErrorTimer.Dispose();
                _serviceCommErrorTimer = null;
                // Clears the error-timer flag so a failure after a restart can schedule a retry
                // again.
                Interlocked.Exchange(ref _errorTimerEnabled, 0);
            }
            if (_commExpandThread != null)
            {
                _commExpandThread.GetAllObjectsOfTypeEvent -= CommExpandThread_GetAllObjectsOfTypeEvent;
                _commExpandThread.CommunicationFailureEvent -= CommExpandThread_CommunicationFailureEvent;
                _commExpandThread.ShutDown();
                _commExpandThread = null;
            }
            if (_statusCommThread != null)
            {
                _statusCommThread.GetStatusForAllObjectsOfTypeEvent -= StatusCommThread_GetStatusForAllObjectsOfTypeEvent;
                _statusCommThread.CommunicationFailureEvent -= StatusCommThread_CommunicationFailureEvent;
                _statusCommThread.ShutDown();
                _statusCommThread = null;
            }
            if (_statusCommTimer != null)
            {
                _statusCommTimer.Stop();
                _statusCommTimer.Elapsed -= OnStatusCommTimerEvent;
                _statusCommTimer.Dispose();
                _statusCommTimer = null;
            }
        }

        /// <summary>
        /// Shuts down every thread that talks to another server and empties their dictionaries
        /// under one lock. It runs at shutdown, when the root list is reloaded, and when the main
        /// change thread fails.
        /// </summary>
        private void ShutdownAlternateCommunication()
        {
            lock (_addAlterthreadLock)
            {
                if (_alternateCommThreads != null)
                {
                    foreach (CommThread alternateCommThread in _alternateCommThreads.Values)
                    {
                        if (alternateCommThread != null)
                        {
                            alternateCommThread.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                            alternateCommThread.ShutDown();
                        }
                    }
                    _alternateCommThreads.Clear();
                }

                if (_alternateStatusThreads != null)
                {
                    foreach (CommThreadStatus alternateCommStatus in _alternateStatusThreads.Values)
                    {
                        if (alternateCommStatus != null)
                        {
                            alternateCommStatus.GetStatusForAllObjectsOfTypeEvent -= StatusCommThread_GetStatusForAllObjectsOfTypeEvent;
                            alternateCommStatus.ShutDown();
                        }
                    }
                    _alternateStatusThreads.Clear();
                }

                // Both the healthy and the failed change threads are shut down the same way.
                ShutDownChangeCommThreads(_typeChangeCommThreads);
                ShutDownChangeCommThreads(_errorTypeChangeCommThreads);

                if (_alternateDeleteCommThreads != null)
                {
                    foreach (CommThread commThread in _alternateDeleteCommThreads.Values)
                    {
                        commThread.DeleteObjectAndAllSubObjectsEvent -= DeleteThreadAlternate_DeleteObjectAndAllSubObjectsEvent;
                        commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                        commThread.ShutDown();
                    }
                    _alternateDeleteCommThreads.Clear();
                }
            }
        }

        /// <summary>
        /// Removes the change and failure handlers from each thread, shuts it down and empties the
        /// dictionary.
        /// </summary>
        private void ShutDownChangeCommThreads(Dictionary<Guid, CommThread> commThreads)
        {
            if (commThreads != null)
            {
                foreach (CommThread alternateCommThread in commThreads.Values)
                {
                    alternateCommThread.GetTypeChangedEvent -= CommThread_GetTypeChangedEvent;
                    alternateCommThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                    alternateCommThread.ShutDown();
                }
                commThreads.Clear();
            }
        }

        /// <summary>
        /// Creates the expand thread on first use; the result reports only whether shutdown has
        /// started, not whether a thread exists.
        /// </summary>
        private bool IsCommExpandedThreadRunning()
        {
            if (_commExpandThread == null)
            {
                if (!_shutdownInProgress && _commController != null)
                {
                    _commExpandThread = _commController.CreateCommThread("MapOverviewExpandCommThread");
                    _commExpandThread.GetAllObjectsOfTypeEvent += CommExpandThread_GetAllObjectsOfTypeEvent;
                    _commExpandThread.CommunicationFailureEvent += CommExpandThread_CommunicationFailureEvent;
                }
            }

            return !_shutdownInProgress;
        }

        /// <summary>
        /// Creates the root and delete thread on first use; its root-list handler is attached per
        /// update in UpdateTree.
        /// </summary>
        private bool IsCommThreadRunning()
        {
            if (_commThread == null)
            {
                if (!_shutdownInProgress && _commController != null)
                {
                    _commThread = _commController.CreateCommThread("MapOverviewCommThread");
                    _commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
                    _commThread.DeleteObjectAndAllSubObjectsEvent += CommThread_DeleteObjectAndAllSubObjectsEvent;
                }
            }

            return !_shutdownInProgress;
        }

        /// <summary>
        /// Starts commThreadChange thread if it's not already running.
        /// </summary>
        /// <param name="startTypeChanged">if true, change notification will start.</param>
        /// <returns></returns>
        private bool IsCommThreadChangeRunning(bool startTypeChanged)
        {
            if (_commThreadChange == null)
            {
                if (!_shutdownInProgress && _commController != null)
                {
                    _commThreadChange = _commController.CreateCommThread("MapOverViewCommThreadChange");
                    _commThreadChange.GetTypeChangedEvent += CommThread_GetTypeChangedEvent;
                    _commThreadChange.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
                    _serviceCommErrorTimer = new System.Timers.Timer();
                    _serviceCommErrorTimer.Elapsed += OnServiceCommErrorTimerEvent;
                    _serviceCommErrorTimer.AutoReset = false;

                    if (startTypeChanged)
                    {
                        GetTypeChanged(_defaultServiceCommInterval);
                    }
                }
            }

            return !_shutdownInProgress;
        }

        /// <summary>
        /// Creates the status thread and its single-shot timer; the first request is sent by
        /// GetStatusForAllObjectsOfType.
        /// </summary>
        private bool IsStatusCommThreadRunning()
        {
            if (_statusCommThread == null && !_shutdownInProgress && _commController != null)
            {
                _statusCommThread = _commController.CreateCommThreadStatus("MapOverviewStatusCommThread");
                _statusCommThread.GetStatusForAllObjectsOfTypeEvent += StatusCommThread_GetStatusForAllObjectsOfTypeEvent;
                _statusCommThread.CommunicationFailureEvent += StatusCommThread_CommunicationFailureEvent;
                _statusCommTimer = new System.Timers.Timer();
                _statusCommTimer.Elapsed += OnStatusCommTimerEvent;
                _statusCommTimer.AutoReset = false;
            }
            return !_shutdownInProgress;
        }

        /// <summary>
        /// Allow Mapoverview to show itself again, e.g. after maximizing a mapuserControl
        /// </summary>
        internal void AllowShow()
        {
            // When the window was visible before the last shutdown, it is shown again; otherwise
            // the flag lets the next root list show it.
            _isShowingAllowed = true;
            if (_isShownDuringShutdown)
            {
                Show();
            }
        }

        /// <summary>
        /// Starts one batch of long-poll requests on the main and alternate change threads.
        /// Interlocked.Exchange admits a single batch at a time, and the flag is cleared when the
        /// main change thread answers.
        /// </summary>
        private void GetTypeChanged(int timeout)
        {
            if (Interlocked.Exchange(ref _typeChangeRunning, 1) == 0)
            {
                if (IsCommThreadChangeRunning(false))
                {
                    // A timeout of zero or less sends no request.
                    if (timeout > 0)
                    {
                        Guid[] objectTypesToMonitor = { new Guid(Constants.objectTypeMap), new Guid(Constants.objectTypeHotzone) };
                        // Asks for changes to maps or hotzones after _updatedTimestamp, with the
                        // server holding the request for up to the timeout.
                        _commThreadChange.BeginGetTypeChanged(_commThreadChange.RequestNumber, objectTypesToMonitor, _updatedTimestamp, timeout);
                        // Every healthy alternate change thread gets the same request, so changes
                        // on all known servers are watched.
                        lock (_addAlterthreadLock)
                        {
                            foreach (CommThread alternateCommThread in _typeChangeCommThreads.Values)
                            {
                                alternateCommThread.BeginGetTypeChanged(alternateCommThread.RequestNumber, objectTypesToMonitor, _updatedTimestamp, timeout);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the whole tree while keeping what the user sees. It waits for any earlier
        /// update, saves the selection path and the expanded paths on the dispatcher, then asks for
        /// the root list; CommThread_GetAllObjectsOfTypeEvent rebuilds and restores.
        /// </summary>
        private void UpdateTree()
        {
            if (!_shutdownInProgress && IsCommThreadRunning())
            {
                // Blocks the calling comm thread until the previous update has released the gate.
                if (_resetEventUpdate.WaitOne())
                {
                    // Shutdown may have started while waiting, so it is checked again.
                    if (!_shutdownInProgress)
                    {
                        _isUpdating = true;
                        // The root-list handler is attached only for the duration of an update and
                        // removed in the handler or in EndTreeUpdate.
                        _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEvent;
                        Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(() =>
                        {
                            _savedSelectedItemPath = null;
                            TreeViewItemData currentlySelectesItem = _mapOverview.SelectedItem as TreeViewItemData;
                            if (currentlySelectesItem != null)
                            {
                                MapOverviewID currSelectedId = currentlySelectesItem.Identifier as MapOverviewID;
                                if(currSelectedId != null)
                                {
                                    // For a selected map C under B under A, the path becomes
                                    // "C#B#A": the selected ID first, then each ancestor's map ID.
                                    _savedSelectedItemPath = currSelectedId.Map.ID.ID;
                                    for(TreeViewItemData parent = currentlySelectesItem.Parent;
                                        parent != null;
                                        parent = parent.Parent)
                                    {
                                        MapOverviewID mapParentId = parent.Identifier as MapOverviewID;
                                        if(mapParentId != null)
                                        {
                                            _savedSelectedItemPath = _savedSelectedItemPath + "#" + mapParentId.Map.ID.ID;
                                        }
                                    }
                                }
                            }
                            // Records the expanded nodes so LoadTreeState can reopen them after
                            // the rebuild.
                            SaveTreeState(_mapOverview.ItemsSource, ref _expandState);
                        }));
                        if (_commThread != null)
                        {
                            int requestid = _commThread.RequestNumber;
                            // Stored so a failure with this request number can end the update.
                            _updateRequestId = requestid;
                            _commThread.BeginGetAllObjectsOfType(requestid, _typeMap, _relationTypeHotzone, null, 0, true);
                        }
                    }
                    else
                    {
                        // Passes the gate on when shutdown began while waiting, so no caller stays
                        // blocked.
                        _resetEventUpdate.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the path of each expanded item and recurses only into expanded items, so paths
        /// under collapsed nodes are not recorded.
        /// </summary>
        private void SaveTreeState(System.Collections.IEnumerable items, ref HashSet<string> result)
        {
            if (items != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    if (item.IsExpanded)
                    {
                        object obj = item.Identifier;
                        if (obj is MapOverviewID id)
                        {
                            // Built the same way as the selected-item path, so both can be matched
                            // against the paths rebuilt in LoadTreeState.
                            string path = id.Map.ID.ID;
                            for(TreeViewItemData parent = item.Parent;
                                parent != null;
                                parent = parent.Parent)
                            {
                                MapOverviewID parentId = parent.Identifier as MapOverviewID;
                                if(parentId != null)
                                {
                                    path = path + "#" + parentId.Map.ID.ID;
                                }
                            }
                            result.Add(path);
                        }
                        SaveTreeState(item.SubItems, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Re-expands items whose path is in state. Each expansion is sent to the dispatcher, and
        /// the method then blocks on _resetNodeUpdate until that node's children arrive, so the
        /// recursion can visit them.
        /// </summary>
        internal void LoadTreeState(System.Collections.IEnumerable items, HashSet<string> state)
        {
            if (items != null && state != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    object obj = item.Identifier;
                    // Items without a MapOverviewID keep an empty path and are never expanded.
                    string comparePath = "";
                    if (obj is MapOverviewID id)
                    {
                        comparePath = id.Map.ID.ID;
                        for (TreeViewItemData parent = item.Parent;
                                parent != null;
                                parent = parent.Parent)
                        {
                            MapOverviewID parentId = parent.Identifier as MapOverviewID;
                            if (parentId != null)
                            {
                                comparePath = comparePath + "#" + parentId.Map.ID.ID;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(comparePath) && state.Contains(comparePath))
                    {
                        Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(() =>
                        {
                            item.IsExpanded = true;
                            // The selection is restored only for an item whose path is also in the
                            // expanded set, and the saved path is cleared once used.
                            if(!string.IsNullOrEmpty(_savedSelectedItemPath) && _savedSelectedItemPath.Equals(comparePath))
                            {
                                item.IsSelected = true;
                                _savedSelectedItemPath = null;
                            }
                        }));

                        // Waits until AddSubNodes or AddForeignMap signals that the expanded
                        // node's children have been delivered.
                        if (_resetNodeUpdate.WaitOne())
                        {
                            LoadTreeState(item.SubItems, state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one-item menu for removing the map; the map ID travels in the item's Tag.
        /// </summary>
        private ContextMenu CreateTreeviewContextMenu(MapOverviewID id)
        {
            ContextMenu menu = new ContextMenu();
            MenuItem removeMap = new MenuItem();
            removeMap.Header = MapResources.ContextMenu_MapOverview_RemoveMap;
            // When the resource is missing or not a BitmapImage, the icon is an empty 16x16 image.
            ImageSource imageSource = TryFindResource("ScTreeDelete") as System.Windows.Media.Imaging.BitmapImage;
            removeMap.Icon = new Image { Width = 16, Height = 16 };
            (removeMap.Icon as Image).Source = imageSource;
            removeMap.Click += RemoveMapClicked;
            removeMap.Tag = id;
            removeMap.IsEnabled = true;
            menu.Items.Add(removeMap);
            // ContextMenu_Closed removes the click handler and the tree flag again.
            menu.Closed += ContextMenu_Closed;

            return menu;
        }

        /// <summary>
        /// Removes a map after confirmation. Maps on the main server are deleted through
        /// _commThread, and others through a one-off thread for their server; the request number is
        /// recorded in _waitingElements so completion can update the map controls.
        /// </summary>
        private void RemoveMapClicked(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                if (menuItem.Tag is MapOverviewID id && id.Map != null)
                {
                    TypeForTree map = id.Map;
                    try
                    {
                        string message = string.Format(CultureInfo.CurrentCulture, MapResources.MapOverview_DeleteMap, map.Name);
                        WpfMessageBoxResult result = WpfMessageBox.Show(this, message, MapResources.MapOverview_Title, WpfMessageBoxButton.YesNo);
                        if (result == WpfMessageBoxResult.Yes)
                        {
                            // Disables the menu item so a second click cannot send a second
                            // delete.
                            menuItem.IsEnabled = false;
                            if (_mapOverview != null)
                            {
                                TreeViewItemData currentlySelectedItem = _mapOverview.SelectedItem as TreeViewItemData;
                                if (currentlySelectedItem != null)
                                {
                                    // Clears the tree selection so the deleted map is not left
                                    // selected.
                                    currentlySelectedItem.IsSelected = false;
                                }
                            }
                            if (id.ServerID == _commThread.ServerID)
                            {
                                int requestId = _commThread.RequestNumber;
                                _waitingElements.Add(requestId, map.ID.ID);
                                _commThread.BeginDeleteObjectAndChildObjects(requestId, map.ID.ID, "", true);

                                // Controls whose home map is being deleted get their home button
                                // disabled.
                                foreach (MapUserControl mapUC in _mapUserControls)
                                {
                                    if (map.ID.ID.Equals(mapUC.NavigationHome.ToString()))
                                    {
                                        mapUC.SetButtonHomeEnabled(false);
                                    }

                                }
                            }
                            else
                            {
                                // Another server
                                if (_commController != null)
                                {
                                    CommThread commThread = _commController.CreateCommThread("MapOverview_AlternateDeleteCommThread", id.ServerID);
                                    if (commThread != null)
                                    {
                                        commThread.DeleteObjectAndAllSubObjectsEvent += DeleteThreadAlternate_DeleteObjectAndAllSubObjectsEvent;
                                        commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
                                        int requestId = commThread.RequestNumber;
                                        _waitingElements.Add(requestId, map.ID.ID);
                                        _alternateDeleteCommThreads.Add(requestId, commThread);
                                        commThread.BeginDeleteObjectAndChildObjects(requestId, map.ID.ID, "", true);
                                    }
                                }
                            }
                        }
                    }
                    catch (FormatException fe)
                    {
                        _clientLogger.LogError("MAP: A map could not be deleted because the resource text is not formatted correctly. This was the error message: {ExceptionMessage}", fe.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one status request to the main server and to each alternate server, but only
        /// outside Setup, before shutdown and while status is enabled.
        /// </summary>
        private void GetStatusForAllObjectsOfType()
        {
            if (_workroom != null && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup &&
                !_shutdownInProgress && StatusEnabled && _statusCommThread != null)
            {
                // The answer arrives in StatusCommThread_GetStatusForAllObjectsOfTypeEvent, which
                // re-arms the timer for the next poll.
                _statusCommThread.BeginGetStatusForAllObjectsOfType(_statusCommThread.RequestNumber, "", _typeMap, _relationTypeHotzone, -1);
                foreach (CommThreadStatus alternateCommStatus in _alternateStatusThreads.Values)
                {
                    alternateCommStatus.BeginGetStatusForAllObjectsOfType(alternateCommStatus.RequestNumber, "", _typeMap, _relationTypeHotzone, -1);
                }
            }
        }

        /// <summary>
        /// Returns every node and the border to OK styling. Root nodes keep their StatusChanged
        /// flag while all deeper nodes have it cleared.
        /// </summary>
        private void ResetState()
        {
            if (_mapOverview.ItemsSource != null)
            {
                foreach (TreeViewItemData node in _mapOverview.ItemsSource)
                {
                    SetTextColor(node, Constants.TreeStatusBrushOk);
                    SetTextStyle(node, FontStyles.Normal);
                    ResetSubNodeStates(node);
                }
            }
            BorderOk();
        }

        /// <summary>
        /// Recurses through loaded children, clearing flag, colour and style.
        /// </summary>
        private void ResetSubNodeStates(TreeViewItemData node)
        {
            foreach (TreeViewItemData subNode in node.SubItems)
            {
                SetStatusChanged(subNode, false);
                SetTextColor(subNode, Constants.TreeStatusBrushOk);
                SetTextStyle(subNode, FontStyles.Normal);
                if (subNode.SubItems.Count > 0)
                {
                    ResetSubNodeStates(subNode);
                }
            }
        }

        /// <summary>
        /// Backed by an int so it can be written with Interlocked. Setting it true requests status
        /// at once, and setting it false resets the styling, even when the value does not change.
        /// </summary>
        private bool StatusEnabled
        {
            get => _statusEnabled != 0;
            set
            {
                int statusEnabled = value ? 1 : 0;
                Interlocked.Exchange(ref _statusEnabled, statusEnabled);
                if (_statusEnabled == 1)
                {
                    GetStatusForAllObjectsOfType();
                }
                else
                {
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Turns status on only outside Setup and when at least one registered control's view item
        /// has ShowStatus set.
        /// </summary>
        private void CheckEnableStatus()
        {
            bool enable = false;
            if (_workroom != null && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                foreach (MapUserControl mapUserControl in _mapUserControls)
                {
                    if (mapUserControl.MapViewItem.ShowStatus)
                    {
                        enable = true;
                        break;
                    }
                }
            }
            StatusEnabled = enable;
        }

        /// <summary>
        /// True when newItem is one of oldItem's ancestors.
        /// </summary>
        private bool IsNewItemAParentToOld(TreeViewItemData newItem, TreeViewItemData oldItem)
        {
            if (newItem != null && oldItem != null)
            {
                for(TreeViewItemData parent = oldItem.Parent;
                   parent != null;
                   parent = parent.Parent)
                {
                    if(parent == newItem)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the tree node for the map a control shows. It does nothing if that map is
        /// already selected, picks the first tree instance when the map is tracked, and otherwise
        /// starts a search.
        /// </summary>
        private void VisuallySelectMapTreeNode(MapUserControl newMapUserCtrl)
        {
            if (newMapUserCtrl != null && !string.IsNullOrEmpty(newMapUserCtrl.MapGuid))
            {
                // Stop the seach, no items ready yet, but 
                // these won't be saved if nothing is found.
                _overviewSearch.StopSearch(true);

                // The new map will be compared with the current(old) map.
                // It can be the same map because it should have been updated,
                // then there is no reason to move the selcted tree node.
                TreeViewItemData currentlySelectedItem = _mapOverview.SelectedItem as TreeViewItemData;
                if (currentlySelectedItem != null)
                {
                    MapOverviewID currSelectedId = currentlySelectedItem.Identifier as MapOverviewID;
                    if (currSelectedId != null)
                    {
                        if (currSelectedId.Map.ID.ID.Equals(newMapUserCtrl.MapGuid))
                        {
                            return;
                        }
                    }
                }
                // The first instance in the list is chosen when the map appears under several
                // parents.
                if (_mapOverViewItems.TryGetValue(Constants.ConvertStringToGuid(newMapUserCtrl.MapGuid), out List<TreeViewItemData> itemsList))
                {
                    if (itemsList != null && itemsList.Count > 0)
                    {
                        // There might be more than one instance of the map in the tree with different parents.
                        TreeViewItemData foundItem = itemsList[0];
                        if (foundItem != null && !foundItem.IsSelected)
                        {
                            // Since the selected map has sub nodes, moving the selected map in the tree will call upon
                            // itemHasBeenExpanded and for that, a lot of variables will be changed.
                            // Therefor itemHasBeenExpanded checks for non user interaction by
                            // checking a flag in MapOverviewID.
                            if (foundItem.Identifier is MapOverviewID mapIdentifier)
                            {
                                // The flag lets MapOverview_SelectedItemChanged skip reloading a
                                // map the control already shows.
                                mapIdentifier.IsCodeSelected = true;
                            }
                            foundItem.IsSelected = true;
                        }
                    }
                }
                else
                {
                    // The selected map is not registered in _mapOverviewItems.
                    _overviewSearch.InitSearch(newMapUserCtrl, _commExpandThread, _mapOverViewItems);
                }
            }
        }

        /// <summary>
        /// Setup mode turns status off; leaving Setup turns it on again when a control shows
        /// status.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            if (e.WorkSpaceState == WorkSpaceState.Setup)
            {
                StatusEnabled = false;
            }
            else
            {
                CheckEnableStatus();
            }
        }

        /// <summary>
        /// Moves the tree selection to the map the control switched to and makes that control the
        /// selected one.
        /// </summary>
        private void MapUserControl_SelectedViewChangedEvent(object sender, Guid map)
        {
            MapUserControl mapUserControl = sender as MapUserControl;
            if (mapUserControl != null)
            {
                VisuallySelectMapTreeNode(mapUserControl);
                if (_selectedMapUserControl != mapUserControl)
                {
                    _selectedMapUserControl = mapUserControl;
                }
            }
            
        }

        /// <summary>
        /// Handles change answers from the main and alternate change threads on their comm threads.
        /// A thread that recovers from failure, or a Changed answer, leads to a tree reload; an
        /// unchanged answer from the main thread starts the next long-poll at once.
        /// </summary>
        private void CommThread_GetTypeChangedEvent(CommThread sender, TypeChanged typeChanged, int requestID)
        {
            if (!_shutdownInProgress)
            {
                bool foundNewMaps;
                foreach (MapUserControl mapUserControl in _mapUserControls)
                {
                    // Any answer shows a server is reachable again, so the controls leave their
                    // unavailable mode.
                    mapUserControl.SetMapServerAvailableMode();
                }
                foundNewMaps = false;
                if (sender != null)
                {
                    lock (_addAlterthreadLock)
                    {
                        // A recovering thread goes back to the healthy set unless it is the main
                        // change thread, and the tree reloads because changes may have been missed
                        // while it was failing.
                        if (_errorTypeChangeCommThreads.TryGetValue(sender.ServerID, out CommThread errorCommThread))
                        {
                            _errorTypeChangeCommThreads.Remove(errorCommThread.ServerID);
                            if (errorCommThread != _commThreadChange)
                            {
                                _typeChangeCommThreads.Add(errorCommThread.ServerID, errorCommThread);
                            }
                            foundNewMaps = true;
                        }

                        // With no thread failing, the retry delay falls back to the default.
                        if (_errorTypeChangeCommThreads?.Count == 0)
                        {
                            _currentServiceCommInterval = _defaultServiceCommInterval;
                        }
                    }
                }
                // On a change the timestamp moves forward; the next poll is started after the
                // reload in CommThread_GetAllObjectsOfTypeEvent.
                if (typeChanged.Changed)
                {
                    _updatedTimestamp = typeChanged.Timestamp;
                    foundNewMaps = true;

                    lock (_commThreadIdLock)
                    {
                        // Only the main change thread's answer clears the polling flag, so answers
                        // from alternate servers do not start an extra batch.
                        if (Thread.CurrentThread.ManagedThreadId == _commThreadChange.ThreadId)
                        {
                            Interlocked.Exchange(ref _typeChangeRunning, 0);
                        }
                    }
                }
                else
                {
                    lock (_commThreadIdLock)
                    {
                        if (Thread.CurrentThread.ManagedThreadId == _commThreadChange.ThreadId)
                        {
                            Interlocked.Exchange(ref _typeChangeRunning, 0);
                            // An unchanged answer starts the next batch immediately.
                            GetTypeChanged(_defaultServiceCommInterval);
                        }
                    }
                }
                if (foundNewMaps)
                {
                    // UpdateTree may block this comm thread until an earlier update finishes.
                    UpdateTree();
                }
            }
        }

        /// <summary>
        /// Handles failures of the main, alternate, change and delete threads. It moves the failing
        /// change thread into the failure set, drops pending deletes, ends a failed update and
        /// schedules a retry with a growing delay.
        /// </summary>
        private void CommThread_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfOperation, RequestObject reqObj)
        {
            if (sender != null)
            {
                lock (_addAlterthreadLock)
                {
                    if (sender == _commThreadChange)
                    {
                        // The main thread is removed from the failure set first so
                        // ShutdownAlternateCommunication does not shut it down, and it is added
                        // back afterwards so the retry timer polls it.
                        if (_errorTypeChangeCommThreads.ContainsKey(_commThreadChange.ServerID))
                        {
                            _errorTypeChangeCommThreads.Remove(_commThreadChange.ServerID);
                        }
                        ShutdownAlternateCommunication();

                        if (!_errorTypeChangeCommThreads.ContainsKey(_commThreadChange.ServerID))
                        {
                            _errorTypeChangeCommThreads.Add(_commThreadChange.ServerID, _commThreadChange);
                        }
                    }
                    else if (_typeChangeCommThreads.TryGetValue(sender.ServerID, out CommThread errorCommThread))
                    {
                        _typeChangeCommThreads.Remove(sender.ServerID);

                        if (!_errorTypeChangeCommThreads.ContainsKey(errorCommThread.ServerID))
                        {
                            _errorTypeChangeCommThreads.Add(errorCommThread.ServerID, errorCommThread);
                        }
                    }
                }
            }

            // A failed delete is no longer pending.
            if (reqObj != null && _waitingElements != null)
            {
                _waitingElements.Remove(reqObj.RequestID);
            }

            // When the failed request is the pending root update, the update ends so
            // _resetEventUpdate is released and later updates can run.
            if (sender != null && sender == _commThread && reqObj != null && reqObj.RequestID == _updateRequestId && _isUpdating)
            {
                EndTreeUpdate();
            }

            _clientLogger.LogError("MAP: MapOverview communication failure - {FaultType} - for call {TypeOfOperation}", faultType, typeOfOperation);

            // This failure kind means the map is still referenced by another parent, so the user
            // is told instead of a retry being scheduled.
            if (faultType == FaultType.ReferenceExists) //A map that exists under two parents has been deleted
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                     new ThreadStart(() => WpfMessageBox.Show(this, MapResources.Error_MapWithMultipleParentsRemove,
                                                                              MapResources.MapOverview_Title,
                                                                              WpfMessageBoxButton.OK)));
            }
            else
            {
                // At most one retry is scheduled at a time. The delay doubles on each scheduling,
                // so from 1000 it goes 2000, 4000, 8000, … up to Constants.MaxCommErrorInterval.
                if (Interlocked.Exchange(ref _errorTimerEnabled, 1) == 0) //Have an errortimer, so something needs to change
                {
                    _currentServiceCommInterval *= 2;
                    if (_currentServiceCommInterval > Constants.MaxCommErrorInterval)
                    {
                        _currentServiceCommInterval = Constants.MaxCommErrorInterval;
                    }
                    _serviceCommErrorTimer.Interval = _currentServiceCommInterval;
                    _serviceCommErrorTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the root level from the answer to UpdateTree's request. All tracking and
        /// alternate threads are dropped first, since every node is new. During an update it then
        /// restores expansion and selection and releases the update gate, and finally it restarts
        /// the change poll.
        /// </summary>
        private void CommThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (!_shutdownInProgress)
            {
                lock (_mapOverviewItemsLock)
                {
                    _mapOverViewItems.Clear();
                }
                _alternateItems.Clear();
                // Alternate threads are rebuilt as nodes from other servers load again.
                ShutdownAlternateCommunication();

                if (_mapUserControls != null)
                {
                    foreach (MapUserControl mapUserControl in _mapUserControls)
                    {
                        mapUserControl.SetMapServerAvailableMode();
                    }
                }

                if (typesFound != null)
                {
                    Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(() =>
                                      {
                                          if (_commThread != null)
                                          {
                                              // The handler detaches itself so only the answer to
                                              // the current update is processed.
                                              _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                                          }
                                          // Re-shows a window that was visible before an earlier
                                          // shutdown, once showing is allowed and a control is
                                          // registered.
                                          if (_isShownDuringShutdown && _isShowingAllowed && _mapUserControls.Count > 0 && !_shutdownInProgress)
                                          {
                                              Show();
                                          }
                                          _isShowingAllowed = false;
                                          List<TreeViewItemData> treeItems = new List<TreeViewItemData>();
                            
                                          if (typesFound.Length > 0)
                                          {
                                              if (_commThread != null)
                                              {
                                                  foreach (TypeForTree type in typesFound)
                                                  {
                                                      // Root maps belong to _commThread's server.
                                                      MapOverviewID mapId = new MapOverviewID(type, _commThread.ServerID);
                                                      TreeViewItemData item = new TreeViewItemData(mapId, type.Name, true, null);
                                                      AddItemToList(item);
                                                      treeItems.Add(item);
                                                  }
                                              }
                                          }
                                          else
                                          {
                                              // An empty answer shows a single placeholder row
                                              // with a null identifier, which is not tracked.
                                              TreeViewItemData info = new TreeViewItemData(null, MapResources.MapSetup_NoExistingMapsFound, false, null);
                                              treeItems.Add(info);
                                          }
                                          treeItems.Sort(_nodeComparer);

                                          _mapOverview.ItemsSource = treeItems;
                                          _mapOverview.Visibility = Visibility.Visible;
                                      }));
                    // During an update the saved paths are replayed; when nothing was selected
                    // beforehand, any selection made during the rebuild is cleared afterwards.
                    if (_isUpdating)
                    {
                        bool intentionalUpdate = true;
                        if (!string.IsNullOrEmpty(_savedSelectedItemPath))
                        {
                            intentionalUpdate = false;
                        }
                        // Blocks this thread while nodes are re-expanded one after another.
                        LoadTreeState(_mapOverview.ItemsSource, _expandState);
                        if (intentionalUpdate)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                            {
                                // No selection was saved before the update, so clear the current selection.
                                TreeViewItemData currentlySelectedItem = _mapOverview.SelectedItem as TreeViewItemData;
                                if(currentlySelectedItem != null)
                                {
                                    currentlySelectedItem.IsSelected = false;
                                }
                            }));
                        }
                        // Ends the update and releases the gate for the next UpdateTree.
                        _expandState.Clear();
                        _isUpdating = false;
                        _resetEventUpdate.Set();
                    }

                    // The flag was cleared by the change answer, so this starts the next long-poll
                    // batch.
                    GetTypeChanged(_defaultServiceCommInterval);
                }
                else if (_isUpdating)
                {
                    EndTreeUpdate();
                }
            }
            else
            {
                // During shutdown the gate is released so a waiting UpdateTree can return.
                _resetEventUpdate.Set();
            }
        }

        /// <summary>
        /// Detaches the root-list handler, forgets saved expansion, clears the update flag and
        /// releases the gate.
        /// </summary>
        private void EndTreeUpdate()
        {
            if (_commThread != null)
            {
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
            }
            _expandState.Clear();
            _isUpdating = false;
            _resetEventUpdate.Set();
        }

        /// <summary>
        /// On a successful delete on the main server, each control drops the map from its
        /// navigation lists and cache.
        /// </summary>
        private void CommThread_DeleteObjectAndAllSubObjectsEvent(int requestID)
        {
            if (_waitingElements.TryGetValue(requestID, out string id))
            {
                if (_mapUserControls != null)
                {
                    foreach (MapUserControl mapUserControl in _mapUserControls)
                    {
                        mapUserControl.RemoveMapFromNavigationListsAndCache(id);
                    }
                }
                _waitingElements.Remove(requestID);
            }
        }

        /// <summary>
        /// Fetches children for an expanded node. Maps whose server differs from the expand
        /// thread's server are queried through a one-off thread for that server; all others go
        /// through the shared expand thread.
        /// </summary>
        public void MapOverview_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            if(_commExpandThread != null && args != null && args.Data != null)
            {
                if (args.Data.Identifier is MapOverviewID identifier && identifier.Map != null && identifier.Map.ID != null)
                {
                    Guid serverId = Guid.Empty;
                    if (identifier.ServerID != Guid.Empty)
                    {
                        serverId = identifier.ServerID;
                    }
                    else if (identifier.ServerID != Guid.Empty)
                    {
                        serverId = identifier.ServerID;
                    }
                    if (serverId != Guid.Empty && serverId != _commExpandThread.ServerID)
                    {
                        // The thread lives only for this request and is shut down in the answer or
                        // failure handler.
                        CommThread commThread = _commController.CreateCommThread("MapOverviewExpandedDifferentServerCommThread", serverId);
                        int requestId = commThread.RequestNumber;
                        commThread.GetAllObjectsOfTypeEvent += DifferentServerComm_GetAllObjectsOfTypeEvent;
                        commThread.CommunicationFailureEvent += DifferentServerComm_CommunicationFailureEvent;
                        _alternateCommThreads.Add(requestId, commThread);
                        _expandedData.Add(requestId, args);
                        // The expand query asks for the node's children, with 1 and false as its
                        // trailing arguments.
                        commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, identifier.Map.ID.ID, 1, false);
                    }
                    else
                    {
                        int requestId = _commExpandThread.RequestNumber;
                        _expandedData.Add(requestId, args);
                        _commExpandThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, identifier.Map.ID.ID, 1, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the children from another server's answer, then shuts down the one-off thread and
        /// makes sure status and change threads exist for that server.
        /// </summary>
        private void DifferentServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (_alternateCommThreads.TryGetValue(requestID, out CommThread alternateCommThread))
            {
                Guid serverId = alternateCommThread.ServerID;
                // The answering server's ID is given to each child, so deeper expands return to
                // that server.
                AddSubNodes(typesFound, requestID, alternateCommThread.ServerID, false);
                _alternateCommThreads.Remove(requestID);

                alternateCommThread.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
                alternateCommThread.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;
                alternateCommThread.ShutDown();

                AddAlternateStatusThread(serverId);
            }
        }

        /// <summary>
        /// Shuts down the failed one-off thread; when the server cannot be reached or refuses
        /// authentication, a "server not available" row is shown under the node.
        /// </summary>
        private void DifferentServerComm_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            int requestID = reqObj.RequestID;
            Guid serverId = Guid.Empty;
            //Find the commThread
            if (_alternateCommThreads.TryGetValue(requestID, out CommThread commThread))
            {
                serverId = commThread.ServerID;
                _alternateCommThreads.Remove(requestID);
                commThread.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
                commThread.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;
                commThread.ShutDown();
            }

            // AddSubNodes finds the node through _expandedData by this request number, since the
            // placeholder needs no types.
            if (faultType == FaultType.EndpointNotFound || faultType == FaultType.InvalidAuthentication)
            {
                AddSubNodes(null, requestID, serverId, true);
            }
            // Even a failed server gets status and change threads, so its recovery is noticed.
            if (serverId != Guid.Empty)
            {
                AddAlternateStatusThread(serverId);
            }
        }

        /// <summary>
        /// The search gets the answer first; if it claims the request number, the tree is not
        /// updated here.
        /// </summary>
        private void CommExpandThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            bool found = _overviewSearch.ObjectsReceived(requestID, typesFound, _commExpandThread);
            if(!found)
            {
                // Children from the shared expand thread belong to the main server.
                AddSubNodes(typesFound, requestID, _commThread.ServerID, false);
            }
        }

        /// <summary>
        /// For unreachable or unauthorised main-server expands, the node gets a "server not
        /// available" row; other failures are not shown in the tree.
        /// </summary>
        private void CommExpandThread_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            if (faultType == FaultType.EndpointNotFound || faultType == FaultType.InvalidAuthentication)
            {
                if (reqObj != null && _commThread != null)
                {
                    AddSubNodes(null, reqObj.RequestID, _commThread.ServerID, true);
                }
            }
        }

        /// <summary>
        /// Adds one foreign map's answer to its waiting parent, then shuts down the one-off thread
        /// and sets up status and change polling for that server.
        /// </summary>
        private void ForeignMapsServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            if (_alternateCommThreads.TryGetValue(requestId, out CommThread alternateCommThread))
            {
                Guid serverId = alternateCommThread.ServerID;
                AddForeignMap(typesFound, requestId, serverId, false);
                _alternateCommThreads.Remove(requestId);

                alternateCommThread.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                alternateCommThread.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
                alternateCommThread.ShutDown();
                
                AddAlternateStatusThread(serverId);
            }
        }

        /// <summary>
        /// Handles a failed foreign-map lookup; connection and authentication failures count as an
        /// unavailable answer, so the parent's outstanding count still goes down.
        /// </summary>
        private void ForeignMapsServerComm_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            int requestID = reqObj.RequestID;
            Guid serverId = Guid.Empty;
            //Find the commThread
            if (_alternateCommThreads.TryGetValue(requestID, out CommThread commThread))
            {
                serverId = commThread.ServerID;
                _alternateCommThreads.Remove(requestID);
                commThread.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                commThread.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
                commThread.ShutDown();
            }
            
            if (faultType == FaultType.EndpointNotFound || faultType == FaultType.InvalidAuthentication)
            {
                // A placeholder element gets past the length check in AddForeignMap.
                TypeForTree[] typesFound = { new TypeForTree() };
                AddForeignMap(typesFound, requestID, serverId, true);
            }

            if (serverId != Guid.Empty)
            {
                AddAlternateStatusThread(serverId);
            }
        }

        /// <summary>
        /// Applies a status answer. On the dispatcher it stores each map's state on all its tree
        /// items, combines all items into one tree status, and starts or stops blinking. On this
        /// thread it schedules the next poll.
        /// </summary>
        private void StatusCommThread_GetStatusForAllObjectsOfTypeEvent(MapObjectStateTreeNode[] states, int requestID)
        {
            if (!_shutdownInProgress)
            {
                // A successful answer resets the status retry delay.
                _currentStatusCommInterval = _defaultStatusCommInterval;
                if (states != null && _workroom != null && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && StatusEnabled)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                         new ThreadStart(() =>
                                         {
                                             if (!_shutdownInProgress)
                                             {
                                                 foreach (MapObjectStateTreeNode node in states)
                                                 {
                                                     // Each reported state is written to every tree
                                                     // instance of that map.
                                                     Guid mapGuid = Constants.ConvertStringToGuid(node.ObjectState.ID);
                                                     if (_mapOverViewItems != null && _mapOverViewItems.TryGetValue(mapGuid, out List<TreeViewItemData> itemsList))
                                                     {
                                                         foreach (TreeViewItemData item in itemsList)
                                                         {
                                                             SetStatusState(item, node.ObjectState.State);
                                                         }
                                                     }
                                                 }
                                                 // Check all items
                                                 bool warningFound = false;
                                                 // Within a pass an error stops the scan and outranks
                                                 // warnings. For example, items OK, Warning, Error
                                                 // give Error; items OK, Warning give Warning.
                                                 if (_mapOverViewItems != null)
                                                 {
                                                     lock (_mapOverviewItemsLock)
                                                     {
                                                         foreach (List<TreeViewItemData> itemsList in _mapOverViewItems.Values)
                                                         {
                                                             foreach (TreeViewItemData item in itemsList)
                                                             {
                                                                 Guid itemStatus = GetStatusState(item);
                                                                 if (itemStatus.Equals(Constants.StatusStateError))
                                                                 {
                                                                     _treeViewStatus = Constants.StatusStateError;
                                                                     warningFound = true;
                                                                     break;
                                                                 }
                                                                 else if (itemStatus.Equals(Constants.StatusStateWarning))
                                                                 {
                                                                     if (!_treeViewStatus.Equals(Constants.StatusStateError))
                                                                     {
                                                                         warningFound = true;
                                                                         _treeViewStatus = Constants.StatusStateWarning;

                                                                     }
                                                                 }
                                                             }
                                                             if (_treeViewStatus.Equals(Constants.StatusStateError) && warningFound)
                                                             {
                                                                 break;
                                                             }
                                                         } 
                                                     }
                                                 }
                                                 // No warning or error found means the tree is OK.
                                                 if (!warningFound)
                                                 {
                                                     _treeViewStatus = Constants.StatusStateOK;
                                                 }

                                                 // OK or unknown stops the blink subscription and
                                                 // draws the tree once, which with no warning or
                                                 // error shows OK styling.
                                                 if (_treeViewStatus == Constants.StatusStateOK || _treeViewStatus == Constants.StatusStateUnknown)
                                                 {
                                                     // If listening, stop it! 
                                                     if (_listeningToBlinkEvent)
                                                     {
                                                         _listeningToBlinkEvent = false;
                                                         if (_statusVisualization != null)
                                                         {
                                                             _statusVisualization.OnStatusBlinkChangedEvent -= StatusVisualization_OnStatusBlinkChangedEvent;
                                                         }
                                                         // Set no-blink as current state.
                                                         UpdateTreeViewStatus(true, true);
                                                     }
                                                 }
                                                 else
                                                 {
                                                     // If not Ok, start listen to blink event or update this status once.
                                                     if (_statusVisualization != null && _statusVisualization.ErrorLineBlinkInterval == 0 &&
                                                         _statusVisualization.WarningLineBlinkInterval == 0 || !_listeningToBlinkEvent)
                                                     {
                                                         // Show it once.
                                                         UpdateTreeViewStatus(true, true);
                                                     }
                                                     // With a nonzero blink interval the handler
                                                     // subscribes once, and each blink event redraws the
                                                     // tree with the next phase.
                                                     if (_statusVisualization != null && (_statusVisualization.ErrorLineBlinkInterval != 0 || _statusVisualization.WarningLineBlinkInterval != 0))
                                                     {
                                                         // Blinking.
                                                         if (!_listeningToBlinkEvent)
                                                         {
                                                             _listeningToBlinkEvent = true;
                                                             _statusVisualization.OnStatusBlinkChangedEvent += StatusVisualization_OnStatusBlinkChangedEvent;
                                                         }
                                                     }
                                                 }
                                             }
                                         }));
                    // The timer is single-shot, so each successful answer schedules exactly one
                    // next poll after the current interval.
                    if (!_shutdownInProgress)
                    {
                        if (!_statusCommTimer.Enabled)
                        {
                            _statusCommTimer.Interval = _currentStatusCommInterval;
                            _statusCommTimer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs the failure and schedules a retry with a doubled delay, for example 3000, 6000,
        /// 12000, … up to Constants.MaxCommErrorInterval, unless a poll is already scheduled.
        /// </summary>
        private void StatusCommThread_CommunicationFailureEvent(StatusFaultType faultType, string typeOfOperation)
        {
            _clientLogger.LogError("MAP: MapOverview status communication failure - {FaultType} - for call {TypeOfOperation}", faultType, typeOfOperation);
            if (!_statusCommTimer.Enabled) //Dont want to reset the _statusCommTimer, so try again after the timeout
            {
                _currentStatusCommInterval = _currentStatusCommInterval * 2;
                if (_currentStatusCommInterval > Constants.MaxCommErrorInterval)
                {
                    _currentStatusCommInterval = Constants.MaxCommErrorInterval;
                }

                _statusCommTimer.Interval = _currentStatusCommInterval;
                _statusCommTimer.Enabled = true;
            }
        }

        /// <summary>
        /// The blink phase is applied on the dispatcher, since the tree and border are WPF objects,
        /// and only while status is enabled.
        /// </summary>
        private void StatusVisualization_OnStatusBlinkChangedEvent(bool warningShowBlink, bool errorShowBlink, bool alarmsShowBlink, bool suppressShowBlink, bool disabledShowBlink)
        {
            if (StatusEnabled)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                     new ThreadStart(() => UpdateTreeViewStatus(warningShowBlink, errorShowBlink)));
            }
        }

        /// <summary>
        /// On a completed delete on another server, the map controls drop the map and the one-off
        /// delete thread is shut down.
        /// </summary>
        private void DeleteThreadAlternate_DeleteObjectAndAllSubObjectsEvent(int requestID)
        {
            if (_waitingElements.TryGetValue(requestID, out string mapGuid))
            {
                if (_mapUserControls != null)
                {
                    foreach (MapUserControl mapUserControl in _mapUserControls)
                    {
                        mapUserControl.RemoveMapFromNavigationListsAndCache(mapGuid);
                    }
                }
                _waitingElements.Remove(requestID);
            }

            if (_alternateDeleteCommThreads.TryGetValue(requestID, out CommThread commThread))
            {
                commThread.DeleteObjectAndAllSubObjectsEvent -= DeleteThreadAlternate_DeleteObjectAndAllSubObjectsEvent;
                commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                commThread.ShutDown();
            }
        }

        /// <summary>
        /// Shows the remove-map menu on a tree item in Setup mode when the selected control, or
        /// else the first control, allows editing; outside Setup any earlier menu is removed.
        /// </summary>
        private void MapOverviewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            bool isEditAllowed = true;
            if (_selectedMapUserControl != null)
            {
                isEditAllowed = _selectedMapUserControl.EditAllowed;
            }
            else if (_mapUserControls != null && _mapUserControls.Count > 0)
            {
                isEditAllowed = _mapUserControls[0].EditAllowed;
            }

            if (isEditAllowed)
            {
                FrameworkElement element = e.OriginalSource as FrameworkElement;
                TreeViewItem item = GetParentTreeViewItem(element);

                if (item != null)
                {
                    if (_workroom != null && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        TreeViewItemData data = item.DataContext as TreeViewItemData;
                        if (data != null)
                        {
                            MapOverviewID mapId = data.Identifier as MapOverviewID;
                            // Tells the tree a context menu is open on this item;
                            // ContextMenu_Closed clears it.
                            LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(item, true);
                            item.ContextMenu = CreateTreeviewContextMenu(mapId);
                            item.ContextMenu.Style = TryFindResource("ScContextMenu") as Style;
                            item.ContextMenu.PlacementTarget = item;
                            item.ContextMenu.IsOpen = true;
                        }
                    }
                    else
                    {
                        item.ContextMenu = null;
                    }
                }
                // Whenever editing is allowed the event is handled, which suppresses any default
                // menu.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Unhooks the menu and its click handlers and clears the tree's menu flag, so the menu
        /// built for one opening is not reused.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                contextMenu.Closed -= ContextMenu_Closed;
                TreeViewItem parent = contextMenu.PlacementTarget as TreeViewItem;
                if (parent != null)
                {
                    LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(parent, false);
                    foreach (MenuItem menuItem in contextMenu.Items)
                    {
                        menuItem.Click -= RemoveMapClicked;
                    }
                }
            }
        }

        public void MapOverview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _overviewSearch.StopSearch(true); //Search allowed to continue. Forcing being expanded after select will stop it.

            // Selections made while the tree is being rebuilt come from the restore and load no
            // map.
            if (!_isUpdating)
            {
                TreeViewItemData newItem = e.NewValue as TreeViewItemData;
                TreeViewItemData oldItem = e.OldValue as TreeViewItemData;
                if (newItem != null && oldItem != null)
                {
                    // When the selection moves from an item to one of its collapsed ancestors, no
                    // map is loaded.
                    if (IsNewItemAParentToOld(newItem, oldItem) && !newItem.IsExpanded)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                TreeViewItemData item = _mapOverview.SelectedItem as TreeViewItemData;
                if (item == null)
                {
                    return;
                }
                if (item.Identifier is MapOverviewID id)
                {
                    // A selection made by VisuallySelectMapTreeNode only clears the flag, because
                    // the control already shows that map.
                    if (id.IsCodeSelected)
                    {
                        id.IsCodeSelected = false;
                        return;
                    }

                    TypeForTree map = id.Map;
                    if (map == null)
                    {
                        return;
                    }
                    string guid = map.ID.ID;
                    // In Setup mode maps on servers other than the main one cannot be opened, and
                    // a message explains this.
                    if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup && id.ServerID != _commThread.ServerID)
                    {
                        WpfMessageBox.Show(this, MapResources.MapChangeToSlaveNotAllowed, MapResources.MapChangeToSlaveNotAllowed_Title);
                    }
                    else
                    {
                        // The selected control switches maps only when the chosen map differs from
                        // the one it shows.
                        if (_selectedMapUserControl != null && !guid.Equals(_selectedMapUserControl.MapGuid))
                        {
                            // In Setup mode the current map is cached, saved and its selections
                            // undone before switching; otherwise it is only cached.
                            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                            {
                                _selectedMapUserControl.CacheMap(true);
                                _selectedMapUserControl.SaveMapInfo(false, false);
                                _selectedMapUserControl.UndoSelections(false, false, Guid.Empty, false);
                            }
                            else
                            {
                                _selectedMapUserControl.CacheMap(false);
                            }
                            _selectedMapUserControl.LoadMap(new Guid(guid), id.ServerID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a node collapses, its loaded subtree leaves tracking, so status and selection no
        /// longer target it, and a server with no items left stops being polled.
        /// </summary>
        public void MapOverview_PreviewItemCollapseEvent(object sender, PreviewItemCollapseArgs args)
        {
            TreeViewItemData collapsedItem = args.CollapsedItem;
            if (collapsedItem != null)
            {
                foreach (TreeViewItemData subItem in collapsedItem.SubItems)
                {
                    RemoveItemAndSubItemsFromList(subItem);
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread and re-sends a change request on each failed change thread. The
        /// flag is cleared first so the next failure can schedule another retry.
        /// </summary>
        private void OnServiceCommErrorTimerEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            lock (_addAlterthreadLock)
            {
                Interlocked.Exchange(ref _errorTimerEnabled, 0);
                foreach (CommThread errorCommThread in _errorTypeChangeCommThreads.Values)
                {
                    Guid[] objectTypesToMonitor = { new Guid(Constants.objectTypeMap), new Guid(Constants.objectTypeHotzone) };
                    errorCommThread.BeginGetTypeChanged(errorCommThread.RequestNumber, objectTypesToMonitor, _updatedTimestamp, _defaultServiceCommInterval);
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread; the answer handler re-arms the timer.
        /// </summary>
        private void OnStatusCommTimerEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            GetStatusForAllObjectsOfType();
        }

        /// <summary>
        /// This class keeps the ID and the serverid for a map the same way as all other maps.
        /// It is sufficient to use this class rather than the TypeForTree class.
        /// </summary>
        internal class MapOverviewID
        {
            /// <summary>
            /// The server that reported the map; expands, deletes and alternate tracking use it,
            /// while _mapOverViewItems is keyed on Map.ID.ID alone.
            /// </summary>
            public Guid ServerID { get; set; }
            public TypeForTree Map { get; set; }
            public bool IsCodeSelected { get; set; } // Flag to check for non user interaction, set by code.
            public MapOverviewID(TypeForTree map, Guid serverID)
            {
                Map = map;
                ServerID = serverID;
            }
        }

        /// <summary>
        /// Class to keep foreign data in expand asynchr.
        /// </summary>
        private class ForeignData
        {
            /// <summary>
            /// Children gathered so far for an expand, and the number of foreign-map answers still
            /// outstanding.
            /// </summary>
            public List<TreeViewItemData> FoundItems { get; set; }
            public int Count { get; set; }
            public ForeignData(List<TreeViewItemData> foundItems, int count)
            {
                FoundItems = foundItems;
                Count = count;
            }
        }

        /// <summary>
        /// Orders tree items by their string headers through StringLogicalComparer; items whose
        /// headers are not both strings compare equal, and null items throw ArgumentException.
        /// </summary>
        private class TreeNodeSortComparer : IComparer<TreeViewItemData>
        {
            public int Compare(TreeViewItemData x, TreeViewItemData y)
            {
                if (x == null) throw new ArgumentException();
                if (y == null) throw new ArgumentException();

                if (x.Header is string headerX && y.Header is string headerY)
                {
                    return StringLogicalComparer.Compare(headerX, headerY);
                }
                return 0;
            }
        }

        /// <summary>
        /// Attached text colour for tree items, black by default; the status code switches it
        /// between the OK brush and the warning or error strokes.
        /// </summary>
        internal static readonly DependencyProperty TextColorProperty =
            DependencyProperty.RegisterAttached("TextColor", typeof(Brush), typeof(MapOverview), new PropertyMetadata(Brushes.Black));

        internal static Brush GetTextColor(DependencyObject depObj)
        {
            return (Brush)depObj.GetValue(TextColorProperty);
        }

        internal static void SetTextColor(DependencyObject depObj, Brush value)
        {
            depObj.SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// Attached font style, italic while a warning or error is shown and normal otherwise.
        /// </summary>
        internal static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.RegisterAttached("TextStyle", typeof(FontStyle), typeof(MapOverview), new PropertyMetadata(FontStyles.Normal));

        internal static FontStyle GetTextStyle(DependencyObject depObj)
        {
            return (FontStyle)depObj.GetValue(TextStyleProperty);
        }

        internal static void SetTextStyle(DependencyObject depObj, FontStyle value)
        {
            depObj.SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// Attached status of a tree item, OK by default, written from status answers and read when
        /// choosing node styling and the combined tree status.
        /// </summary>
        internal static readonly DependencyProperty StatusStateProperty =
            DependencyProperty.RegisterAttached("StatusState", typeof(Guid), typeof(MapOverview), new PropertyMetadata(Constants.StatusStateOK));

        internal static Guid GetStatusState(DependencyObject depObj)
        {
            return (Guid)depObj.GetValue(StatusStateProperty);
        }

        internal static void SetStatusState(DependencyObject depObj, Guid value)
        {
            depObj.SetValue(StatusStateProperty, value);
        }

        /// <summary>
        /// Attached flag that is true while a node shows its warning or error styling and false
        /// otherwise.
        /// </summary>
        internal static readonly DependencyProperty StatusChangedProperty =
            DependencyProperty.RegisterAttached("StatusChanged", typeof(bool), typeof(MapOverview), new PropertyMetadata(false));

        internal static bool GetStatusChanged(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(StatusChangedProperty);
        }

        internal static void SetStatusChanged(DependencyObject depObj, bool value)
        {
            depObj.SetValue(StatusChangedProperty, value);
        }
    }
}
