/*
 * Runs a single element-selector window that lists cameras, events, microphones, outputs,
 * speakers, recorders, interconnected hardware and map plug-in items as a tree the user can search
 * and drag onto a map. Server devices come from the controller manager's server configuration.
 * Plug-ins, their items and item icons arrive through a dedicated CommThread, whose replies are
 * handed to the dispatcher and trigger FillTreeView rebuilds. A one-shot timer, re-armed after
 * each reply, polls for item changes since the last timestamp and doubles its interval on failure.
 * A map user control must be registered before SetControllerManager, since communication only
 * starts when one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.Shared.ServerAPI;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Interaction logic for ElementSelection.xaml
    /// </summary>
    internal partial class ElementSelection : MapFloatingWindowBase
    {
        /// <summary>
        /// Lazily created by Instance under _padlock. UnRegisterMapUserControl sets it back to null
        /// once the last map user control leaves, so the next Instance call builds a fresh window.
        /// </summary>
        private static ElementSelection _instance = null;
        private static readonly object _padlock = new object();

        #region Private fields

        /// <summary>
        /// Created from the first registered control's CommunicationController and owned by this
        /// window. ShutdownCommunication detaches the handlers, shuts it down and nulls it, and the
        /// reply handlers check for that null before touching the tree.
        /// </summary>
        private CommThread _commThread;
        /// <summary>
        /// One-shot timer, because AutoReset is false: it fires once per arming. Each successful
        /// items or changes reply, and each failure, arms it again with the current interval.
        /// </summary>
        private System.Timers.Timer _commThreadTimer;
        /// <summary>
        /// SetControllerManager overwrites this from the client configuration. Failures double the
        /// interval starting from this value, and successful replies restore it.
        /// </summary>
        private int _defaultCommThreadInterval = 1000;
        private int _currentCommThreadInterval;

        /// <summary>
        /// Sent with each change-poll request alongside _serviceChannelTimeStamp.
        /// </summary>
        private int _serviceChannelTimeout;
        /// <summary>
        /// Timestamp of the last items or changes reply; change polls ask only for what changed
        /// after it. It stays at DateTime.MinValue until the first reply carries one.
        /// </summary>
        private DateTime _serviceChannelTimeStamp = DateTime.MinValue;

        /// <summary>
        /// EnsureIcons sets this whenever an icon must be fetched, and FillTreeView's finally block
        /// clears it. Access-control icon replies wait for it to clear, so they patch the rebuilt
        /// tree rather than the one about to be discarded.
        /// </summary>
        private bool _waitForFillTreeView;

        private IControllerManager _controllerManager;
        private ObjectOnMap _selectedObject;
        /// <summary>
        /// Chosen category; assigning a different value through State rebuilds the tree.
        /// </summary>
        private ObjectSelectionState _state;

        /// <summary>
        /// Maps an icon ID string to every access-control tree node that shows that icon. An icon
        /// arriving late can then be assigned in place without a rebuild. AddAccessControlItems
        /// clears it at the start of each build.
        /// </summary>
        private Dictionary<string, List<TreeItemData>> _accessControlIconIdsToTreeItems = new Dictionary<string, List<TreeItemData>>();

        /// <summary>
        /// False after a communication failure. The next timer tick then re-requests plug-ins and
        /// items from scratch instead of polling for changes.
        /// </summary>
        private bool _commThreadStateOK = true;

        /// <summary>
        /// Flat search index, rebuilt on each FillTreeView. It is keyed by the object name followed
        /// by its ID, so entries enumerate in key order and a repeated name+ID pair is indexed only
        /// once.
        /// </summary>
        private SortedList<string, SearchStruct> _elementSearchList = new SortedList<string, SearchStruct>();
        /// <summary>
        /// Controls in registration order. Index 0 supplies the CommunicationController and decides
        /// whether the extended access-control requests are used.
        /// </summary>
        private List<MapUserControl> _mapUserControls = new List<MapUserControl>();

        /// <summary>
        /// Mouse-down position relative to the tree; later moves are compared against it to detect
        /// a drag and to hit-test the pressed element.
        /// </summary>
        private Point _dragDropOrigin;

        // Text control info
        private bool _textUnChanged = true;

        /// <summary>
        /// Makes the first UpdateElementSelector call do nothing except clear this flag.
        /// </summary>
        bool isFirstRun = true;

        /// <summary>
        /// Selected plug-in node remembered across a rebuild. LoadTreeState reselects the new node
        /// with the same ID, and FillTreeView clears this afterwards.
        /// </summary>
        private TreeItemData _savedSelectedItem = null;
        #endregion

        #region Private properties

        // Hard encoded guids
        private Guid _allCamerasGroupID = new Guid("0e1b0ad3-f67c-4d5f-b792-4bd6c3cf52f8");
        /// <summary>
        /// IDs of the server groups that hold every camera, event type and output. These groups are
        /// never shown as folders; their members that belong to no other group are placed
        /// separately.
        /// </summary>
        private Guid _allEventsGroupID = new Guid("0474514A-F277-4368-A66F-5189F3E26E48");
        private Guid _allOutputsGroupID = new Guid("80d217d2-b379-4684-a172-ebdc32cd6611");

        /// <summary>
        /// AddCameraGroupItems remembers the all-cameras group here when it meets it, along with
        /// the tree node it sat under. AddAllCameraGroupItems consumes both and resets them.
        /// </summary>
        private Shared.ServerAPI.CameraGroup _allCameraGroup = null;

        private TreeItemData _allCameraGroupParentItem = null;

        private VideoOS.Shared.ServerAPI.OutputGroup _allOutputsGroup = null;

        private TreeItemData _allOutputsParentItem = null;

        private VideoOS.Shared.ServerAPI.EventTypeGroup _allEventTypes = null;

        private TreeItemData _allEventTypesParentItem = null;

        /// <summary>
        /// Device and event type IDs already placed in a named group during the current build. Only
        /// members missing from these lists go under the all-group parent, and FillTreeView clears
        /// all three lists at the end of a build.
        /// </summary>
        private List<Guid> _camerasInGroups = new List<Guid>();
        private List<Guid> _eventsInGroups = new List<Guid>();
        private List<Guid> _outputsInGroups = new List<Guid>();

        /// <summary>
        /// Last plug-in list received. It starts as an empty array so the tree builders can iterate
        /// before any reply arrives.
        /// </summary>
        private MapCommandToken.MapPlugIn[] _plugIns = new MapPlugIn[0];
        /// <summary>
        /// Maps each plug-in type ID to the plug-in that declares it, so received items can be
        /// assigned to their plug-in. A type declared twice keeps the plug-in seen last.
        /// </summary>
        private Dictionary<Guid, MapPlugIn> _plugInItemTypePlugInDict = new Dictionary<Guid, MapPlugIn>();
        /// <summary>
        /// Current item set. A full items reply replaces it, and change replies merge into it on
        /// the dispatcher.
        /// </summary>
        private List<MapCommandToken.MapPlugInItem> _plugInItems = new List<MapPlugInItem>();

        /// <summary>
        /// Event group name that is shown with the localized event-groups label instead; see
        /// EventGroupName.
        /// </summary>
        private readonly string _serverEventGroupName = "All EventTypes (Corporate)";
        private System.Globalization.CultureInfo _culInf = new System.Globalization.CultureInfo("en-US", false);
        /// <summary>
        /// Plug-in kinds sent with every extended request when access control is supported.
        /// </summary>
        private readonly Guid[] _drarivelAndAccessControlKinds = new[] { Constants.AccessControlPluginKind, Constants.DrarivelPluginKind };

        #endregion

        #region Private class

        /// <summary>
        /// Search index entry pairing the text matched against with the tree node to show for it.
        /// </summary>
        private struct SearchStruct
        {
            private string _name; // Temporary containing a search string

            private Windows.TreeItemData _treeItemData;

            internal SearchStruct(string name, Windows.TreeItemData treeItemData)
            {
                _name = name;
                _treeItemData = treeItemData;
            }

            internal string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            internal Windows.TreeItemData TreeItemData
            {
                get { return _treeItemData; }
                set { _treeItemData = value; }
            }
        }

        /// <summary>
        /// Payload attached as Tag to every selectable tree node and used as drag data. ID holds
        /// the device, recorder, event type, hardware or plug-in item ID as a string; for PTZ
        /// presets it holds the owning camera's device ID.
        /// </summary>
        internal class ObjectOnMap
        {
            private string _id = string.Empty;
            private string _name;
            private Guid _objType;
            /// <summary>
            /// Defaults to true. AddItemCamera sets it to true for the home entry and to false for
            /// named presets.
            /// </summary>
            private bool _isHomePreset = true;

            public Guid ObjType
            {
                get { return _objType; }
                set { _objType = value; }
            }

            internal string ID
            {
                get { return _id; }
            }
            internal string Name
            {
                get { return _name; }
            }

            internal bool IsHomePreset
            {
                get { return _isHomePreset; }
                set { _isHomePreset = value; }
            }

            internal ObjectOnMap(string id, string name, Guid objType)
            {
                _id = id;
                _name = name;
                _objType = objType;
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Set by tree selection and cleared by UnselectItems or teardown. It is null while a group
        /// or folder node is selected.
        /// </summary>
        internal ObjectOnMap SelectedObject
        {
            get
            {
                return _selectedObject;
            }
            set
            {
                _selectedObject = value;
            }
        }

        internal ObjectSelectionState State
        {
            get { return _state; }
            set
            {
                // Only a real change triggers a rebuild, and that rebuild passes false, so
                // expansion, selection and typed search text are not kept.
                if (_state != value)
                {
                    _state = value;
                    FillTreeView(false);
                }
            }
        }

        /// <summary>
        /// Thread-safe lazy singleton: the lock makes concurrent first calls create a single
        /// window.
        /// </summary>
        internal static ElementSelection Instance
        {
            get
            {
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new ElementSelection();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// True once a map user control has been registered, since the first registered control
        /// becomes MapUserControl.
        /// </summary>
        private bool PluginsSupported
        {
            get
            {
                if (MapUserControl != null)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region Private constructor for singleton

        /// <summary>
        /// Private, so windows are only obtained through Instance. The search box starts by showing
        /// the italic placeholder text.
        /// </summary>
        private ElementSelection()
        {
            InitializeComponent();
            this.Title = MapResources.ElementSelector_Title;
            _textSearchBox.Text = MapResources.ElementSelector_SearchBox;
            _textSearchBox.FontStyle = FontStyles.Italic;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Accepts only the first manager until teardown clears it. Communication starts here only
        /// if a map user control was registered earlier, because both PluginsSupported and
        /// StartupCommunication depend on one; otherwise UpdateElementSelector creates the comm
        /// thread later.
        /// </summary>
        internal void SetControllerManager(IControllerManager controllerManager)
        {
            if (_controllerManager == null)
            {
                _controllerManager = controllerManager;
                if (PluginsSupported)
                {
                    _defaultCommThreadInterval = VideoOS.Shared.ClientApplicationConfiguration.MapTimeoutInElementSelector;
                    _currentCommThreadInterval = _defaultCommThreadInterval;
                    StartupCommunication();
                }
            }
        }

        /// <summary>
        /// The first registration becomes MapUserControl. Later ones are only kept in the list,
        /// which decides when teardown happens.
        /// </summary>
        internal void RegisterMapUserControl(MapUserControl mapUserControl)
        {
            _mapUserControls.Add(mapUserControl);
            if (_mapUserControls.Count == 1)
            {
                MapUserControl = mapUserControl;
            }
        }

        /// <summary>
        /// Removes the control and, once no control remains, performs final shutdown. Communication
        /// stops, the search index and tree are cleared, the window closes and the singleton is
        /// released so that Instance creates a new one.
        /// </summary>
        internal void UnRegisterMapUserControl(MapUserControl mapUserControl)
        {
            if (_mapUserControls != null)
            {
                if (_mapUserControls.Count > 0)
                {
                    if (_mapUserControls.Contains(mapUserControl))
                    {
                        _mapUserControls.Remove(mapUserControl);
                    }
                    // Stays true unless some remaining control has a controller manager and a
                    // workroom whose WindowManager is an IMainWindowManager. Example: two controls
                    // are registered and neither sits in such a workroom; unregistering one leaves
                    // one control, the flag stays true, the list is cleared and shutdown follows.
                    bool windowHasTheSameManager = true;
                    foreach (MapUserControl mapUserControl1 in _mapUserControls)
                    {
                        if (mapUserControl1.ControllerManager != null && mapUserControl1.Workroom.WindowManager is IMainWindowManager)
                        {
                            windowHasTheSameManager = false;
                            break;
                        }
                    }
                    if (windowHasTheSameManager)
                    {
                        _mapUserControls.Clear();
                    }
                    if (_mapUserControls.Count == 0)
                    {
                        ShutdownCommunication();
                        if (_elementSearchList != null)
                        {
                            _elementSearchList.Clear();
                        }
                        _treeViewObjects.ItemsSource = null;
                        _selectedObject = null;

                        // With the manager gone, FillTreeView and IsNotSubManagementServer do
                        // nothing if they are reached during close.
                        _controllerManager = null;
                        _finalShutdown = true;
                        Close();
                        // Remove singleton instance at final shutdown
                        _instance = null;
                    }
                }

            }
        }

        /// <summary>
        /// Clears the selection both in the tree and in SelectedObject. Focus moves to the tree
        /// only when something was selected.
        /// </summary>
        internal void UnselectItems()
        {
            TreeItemData selectedItem = _treeViewObjects.SelectedItem as TreeItemData;
            if (selectedItem != null)
            {
                selectedItem.IsSelected = false;
                _treeViewObjects.Focus();
            }
            SelectedObject = null;
        }
        #endregion

        #region Private  communication methods

        //
        // Communication
        //

        /// <summary>
        /// Starts up the communication with the server on a thread with data response, and also starts up a timer
        /// for communication error handling.
        /// </summary>
        private void StartupCommunication()
        {
            // Created unarmed; the reply and failure handlers enable it with an interval.
            _commThreadTimer = new System.Timers.Timer();
            _commThreadTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnCommThreadTimerEvent);
            _commThreadTimer.AutoReset = false;
            if (_mapUserControls != null && _mapUserControls.Count > 0)
            {
                // Uses the first registered control's CommunicationController. Without one, no
                // thread is created and nothing is requested.
                CommunicationController cc = _mapUserControls[0].CommController;
                if (cc != null)
                {
                    _commThread = cc.CreateCommThread("ElementSelectorCommThread");
                    // Handlers are attached before the first requests are issued, so the replies
                    // to those requests have a subscriber.
                    AddCommThreadEventHandlers();
                    BeginGetPlugins();
                }
            }
        }


        /// <summary>
        /// Added a new comm thread to communicate with in parallell with the existing comm threads.
        /// Needed to split into parallell thread to avoid comm errors for the other plugins
        /// <remarks>The comm thread for the main map uses _maxCommErrors = 1 for instant error response that can restart the main map.
        /// In the selector we can not do it that quick because it shows an error message and it closes if this comm thread fails.</remarks>
        /// </summary>
        private void AddCommThreadEventHandlers()
        {
            // Icon and failure events are always wired. Plug-in events come from either the
            // extended or the plain set, depending on whether the first control supports access
            // control, which matches the requests sent by BeginGetPlugins and the timer. One
            // handler method serves both variants of each event.
            if (_commThread != null)
            {
                _commThread.GetIconDataEvent += new CommThread.GetIconDataHandler(_commThread_GetIconDataEvent);
                _commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(_commThread_CommunicationFailureEvent);
                if (_mapUserControls != null && _mapUserControls.Count > 0)
                {
                    if (_mapUserControls[0].IsAccessControlSupported)
                    {
                        _commThread.GetPluginsExtendedEvent += new CommThread.GetPluginsExtendedHandler(_commThread_GetPlugInsEvent);
                        _commThread.GetPlugInItemsExtendedEvent += new CommThread.GetPlugInItemsExtendedHandler(_commThread_GetPlugInItemsEvent);
                        _commThread.GetPlugInItemChangesExtendedEvent += new CommThread.GetPlugInItemChangesExtendedHandler(_commThread_GetPlugInItemChangesEvent);
                    }
                    else
                    {
                        _commThread.GetPlugInsEvent += new CommThread.GetPlugInsHandler(_commThread_GetPlugInsEvent);
                        _commThread.GetPlugInItemsEvent += new CommThread.GetPlugInItemsHandler(_commThread_GetPlugInItemsEvent);
                        _commThread.GetPlugInItemChangesEvent += new CommThread.GetPlugInItemChangesHandler(_commThread_GetPlugInItemChangesEvent);
                    }
                }
            }
        }


        /// <summary>
        /// Shuts down the threads for communication.
        /// </summary>
        private void ShutdownCommunication()
        {
            if (_commThreadTimer != null)
            {
                // Disabled first so that no further ticks are scheduled while teardown proceeds.
                _commThreadTimer.Enabled = false;
                _commThreadTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnCommThreadTimerEvent);
                _commThreadTimer.Dispose();
                _commThreadTimer = null;
            }
            if (_commThread != null)
            {
                // Both the plain and the extended handler sets are detached, whichever one was
                // attached.
                _commThread.GetPlugInsEvent -= new CommThread.GetPlugInsHandler(_commThread_GetPlugInsEvent);
                _commThread.GetPlugInItemsEvent -= new CommThread.GetPlugInItemsHandler(_commThread_GetPlugInItemsEvent);
                _commThread.GetIconDataEvent -= new CommThread.GetIconDataHandler(_commThread_GetIconDataEvent);
                _commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(_commThread_CommunicationFailureEvent);
                _commThread.GetPlugInItemChangesEvent -= new CommThread.GetPlugInItemChangesHandler(_commThread_GetPlugInItemChangesEvent);
                _commThread.GetPluginsExtendedEvent -= new CommThread.GetPluginsExtendedHandler(_commThread_GetPlugInsEvent);
                _commThread.GetPlugInItemsExtendedEvent -= new CommThread.GetPlugInItemsExtendedHandler(_commThread_GetPlugInItemsEvent);
                _commThread.GetPlugInItemChangesExtendedEvent -= new CommThread.GetPlugInItemChangesExtendedHandler(_commThread_GetPlugInItemChangesEvent);
                _commThread.ShutDown();
                _commThread = null;
            }
        }

        /// <summary>
        /// This method starts of the communication with the server through communication threads. It does this by asking for
        /// plugins and within the structures of these plugins, items and the icons for the items.
        /// </summary>
        private void BeginGetPlugins()
        {
            // Requests plug-ins and then items. The replies drive the rest: the items reply
            // ensures icons, rebuilds the tree and arms the polling timer.
            if (_mapUserControls != null && _mapUserControls.Count > 0)
            {
                if (_mapUserControls[0].IsAccessControlSupported)
                {
                    // Falls back to en-US when no language is selected, and otherwise passes the
                    // selected language's name.
                    string language = "en-US"; //Instead of null in case it results in using other thread
                    if (VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage != null)
                    {
                        language = VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name;
                    }
                    _commThread.BeginGetPluginsExtended(_commThread.RequestNumber, _drarivelAndAccessControlKinds, language);
                    _commThread.BeginGetPluginItemsExtended(_commThread.RequestNumber, _drarivelAndAccessControlKinds, language);
                }
                else
                {
                    _commThread.BeginGetPlugIns(_commThread.RequestNumber);
                    _commThread.BeginGetPlugInItems(_commThread.RequestNumber);
                }
            }
        }

        private void _commThread_GetPlugInsEvent(MapPlugIn[] plugIns, int requestID)
        {
            // Any reply counts as success, so the interval returns to the default and the failure
            // flag is cleared before the data is handled.
            _currentCommThreadInterval = _defaultCommThreadInterval;
            _commThreadStateOK = true;

            // Storing the list and building the type map run on the dispatcher. This reply neither
            // rebuilds the tree nor arms the timer; the items reply does both.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                _plugIns = plugIns;

                if (_plugIns != null)
                {
                    foreach (MapPlugIn plugIn in _plugIns)
                    {
                        if (plugIn.Icon != null)
                        {
                            // Plug-in icons are cached under the plug-in ID, which is the key
                            // CreatePlugInTreeItemData looks up for plug-in nodes.
                            Constants.CacheIcon(plugIn.Icon, plugIn.ID.ToString(), false, "MAP: Map Element Selector cache of icon failure - ");
                        }
                        if (plugIn.MapPlugInTypes != null)
                        {
                            foreach (MapCommandToken.MapPlugInType mapPlugInType in plugIn.MapPlugInTypes)
                            {
                                // A type ID seen again replaces its earlier plug-in, so the last
                                // plug-in that declares a type wins.
                                if (_plugInItemTypePlugInDict.ContainsKey(mapPlugInType.ID))
                                {
                                    _plugInItemTypePlugInDict[mapPlugInType.ID] = plugIn;
                                }
                                else
                                {
                                    _plugInItemTypePlugInDict.Add(mapPlugInType.ID, plugIn);
                                }
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// If it came this far, service went ok, update the saved values.
        /// </summary>
        private void _commThread_GetPlugInItemsEvent(MapPlugInItems plugInItems, int requestID)
        {
            // Success resets the back-off. The timestamp is taken here, so the first change poll
            // asks only for changes after this full list.
            _currentCommThreadInterval = _defaultCommThreadInterval;
            _commThreadStateOK = true;

            if (plugInItems != null)
            {
                _serviceChannelTimeStamp = plugInItems.Timestamp;
            }
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // Skipped once ShutdownCommunication has nulled the thread. Icons are requested
                // before the rebuild, so the _waitForFillTreeView flag raised by EnsureIcons is
                // cleared by the FillTreeView that follows.
                if ((plugInItems != null) && (_commThread != null))
                {
                    // First ensure that icons are in icon cache
                    EnsureIcons(plugInItems);
                    // Then update Mapelements since all references done
                    if (_plugInItems != null)
                    {
                        lock (_plugInItems)
                        {
                            // The whole list is replaced with a copy of the reply, so items
                            // missing from a full reply disappear.
                            _plugInItems = new List<MapPlugInItem>(plugInItems.Items);

                        }
                        // Only views that show plug-in items rebuild. Passing true keeps
                        // expansion, selection and search text in the PlugIn and AccessControl
                        // views.
                        if ((_state == ObjectSelectionState.PlugIn) || (_state == ObjectSelectionState.All) || (_state == ObjectSelectionState.AccessControl))
                        {
                            FillTreeView(true);
                        }
                    }
                }
            }));

            // Arms the one-shot timer with the current interval, which starts the change-polling
            // cycle.
            if (_commThreadTimer != null)
            {
                _commThreadTimer.Interval = (double)_currentCommThreadInterval;
                _commThreadTimer.Enabled = true;
            }
        }

        /// <summary>
        /// If we got here, no error on services results so reset of timer etc.
        /// </summary>
        private void _commThread_GetPlugInItemChangesEvent(MapPlugInItems changedItems, int requestID)
        {
            // Same success bookkeeping as the items reply, but the received items are merged into
            // the list instead of replacing it.
            _currentCommThreadInterval = _defaultCommThreadInterval;
            _commThreadStateOK = true;

            if (changedItems != null)
            {
                _serviceChannelTimeStamp = changedItems.Timestamp;

                lock (_plugInItems)
                {
                    // The merge runs on the dispatcher. It is queued before the rebuild below at
                    // the same priority, and the dispatcher runs equal-priority work in order, so
                    // FillTreeView sees the merged list.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                    {
                        EnsureIcons(changedItems);

                        // Not necessary to notify observers in this structure, only used for Element Selector as data transport
                        foreach (MapPlugInItem item in changedItems.Items)
                        {
                            // An entry matches only when ID, ItemType and ParentID all agree, with
                            // ParentID counting as equal when both are null or empty; a match is
                            // replaced in place. Example: an existing item with ID x and parent p
                            // and a change with ID x and parent q do not match, so the change is
                            // appended as another entry.
                            bool changeFound = false;
                            for (int i = 0; i < _plugInItems.Count; i++)
                            {
                                if (_plugInItems[i].ID.Equals(item.ID))
                                {
                                    if (_plugInItems[i].ItemType.Equals(item.ItemType))
                                    {
                                        if ((string.IsNullOrEmpty(_plugInItems[i].ParentID) && string.IsNullOrEmpty(item.ParentID) ||
                                        (_plugInItems[i].ParentID != null && item.ParentID != null && _plugInItems[i].ParentID.Equals(item.ParentID))))
                                        {
                                            // Change changed items
                                            _plugInItems[i] = item;
                                            changeFound = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Add new changed items
                            if (!changeFound)
                            {
                                _plugInItems.Add(item);
                            }
                        }
                    }));
                }

                // Queued after the merge so the rebuild includes the changed items.
                if ((_state == ObjectSelectionState.PlugIn) || (_state == ObjectSelectionState.All) || (_state == ObjectSelectionState.AccessControl))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new TreeFilling(FillTreeView), true);
                }
            }

            // Re-arms polling even when the reply carried no items.
            _commThreadTimer.Interval = _currentCommThreadInterval;
            _commThreadTimer.Enabled = true;
        }
        /// <summary>
        /// Requests each distinct missing icon once per reply. Example: five items sharing two icon
        /// IDs, one of them already cached, produce a single BeginGetIconData call. Any request
        /// raises _waitForFillTreeView.
        /// </summary>
        private void EnsureIcons(MapPlugInItems plugInItems)
        {
            if (plugInItems == null)
            {
                return;
            }

            Dictionary<Guid, MapPlugInItem> iconIdToIcons = new Dictionary<Guid, MapPlugInItem>();
            foreach (MapPlugInItem item in plugInItems.Items)
            {
                if (!iconIdToIcons.ContainsKey(item.Icon))
                {
                    iconIdToIcons.Add(item.Icon, item);
                }
            }
            foreach (MapPlugInItem item in iconIdToIcons.Values)
            {
                if (!Constants.ContainsCachedIcon(item.Icon.ToString(), "MAP: Map Element Selector retrieve icon from cache failure - "))
                {
                    _waitForFillTreeView = true;
                    _commThread.BeginGetIconData(_commThread.RequestNumber, item.ItemType, item.Icon);
                }
            }
        }

        /// <summary>
        /// Puts received icons in the cache.
        /// </summary>
        private void _commThread_GetIconDataEvent(byte[] iconData, Guid type, Guid iconID, int requestID)
        {
            // Success bookkeeping as in the other reply handlers.
            _currentCommThreadInterval = _defaultCommThreadInterval;
            _commThreadStateOK = true;

            string iconIdStr = iconID.ToString();
            // In the AccessControl view, nodes are patched in place instead of rebuilt. A
            // background task polls every 100 ms until FillTreeView has finished, then the
            // dispatcher caches the icon and assigns it to every node registered for that icon ID.
            // If no rebuild is pending, the task ends at once.
            if (_state == ObjectSelectionState.AccessControl)
            {
                Task.Factory.StartNew(() =>
                {
                    while (_waitForFillTreeView)
                    {
                        Thread.Sleep(100);
                    }
                })
                .ContinueWith((_) =>
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(delegate
                    {
                        if (iconData != null)
                        {
                            Constants.CacheIcon(iconData, iconIdStr, true, "MAP: Map Element Selector cache of icon failure - ");
                        }
                        if (_accessControlIconIdsToTreeItems.ContainsKey(iconIdStr))
                        {
                            // The icon is read back from the cache once and shared by all nodes
                            // with that ID.
                            var icon = Constants.GetCachedIcon(4, iconIdStr, "MAP: A treeviewitem in the Element Selector could not get an icon.", true);
                            _accessControlIconIdsToTreeItems[iconIdStr].ForEach(delegate (TreeItemData i)
                            {
                                i.Icon = icon;
                            });
                        }
                    }));
                });
            }
            else
            {
                // Other views cache the icon. The views that show plug-in items then rebuild, so
                // their nodes pick the icon up through GetCachedIcon; other categories only cache
                // it.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(delegate
                    {
                        if (iconData != null)
                        {
                            Constants.CacheIcon(iconData, iconIdStr, true, "MAP: Map Element Selector cache of icon failure - ");
                        }
                        if ((_state == ObjectSelectionState.PlugIn) || (_state == ObjectSelectionState.All))
                        {
                            FillTreeView(true);
                        }
                    }));
            }
        }

        /// <summary>
        /// If an error is found, log it and retry later with a doubled interval.
        /// </summary>
        private void _commThread_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfOperation, RequestObject reqObj)
        {
            // Logs the failure and marks the state bad, so the next tick restarts the full request
            // sequence, then doubles the retry interval up to Constants.MaxCommErrorInterval.
            // Example starting at 1000 ms: successive failures wait 2000, 4000 and 8000 ms, and so
            // on up to the cap, and any success resets the interval to the default.
            _clientLogger.LogError("MAP: Map Element Selector communication failure - {FaultType} -  for call {TypeOfOperation}", faultType, typeOfOperation);
            _commThreadStateOK = false;
            _currentCommThreadInterval *= 2;
            if (_currentCommThreadInterval > Constants.MaxCommErrorInterval)
            {
                _currentCommThreadInterval = Constants.MaxCommErrorInterval;
            }
            if (_commThreadTimer != null)
            {
                _commThreadTimer.Interval = (double)_currentCommThreadInterval;
                _commThreadTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Special retry service call threads.
        /// </summary>
        private void OnCommThreadTimerEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // After a failure, it clears the flag and repeats BeginGetPlugins, which requests
            // plug-ins and items, instead of polling; another failure sets the flag again.
            if (!_commThreadStateOK)
            {
                _commThreadStateOK = true;
                BeginGetPlugins();
                return;
            }
            if (_mapUserControls != null && _mapUserControls.Count > 0)
            {
                if (_mapUserControls[0].IsAccessControlSupported)
                {
                    string language = "en-US"; //Instead of null in case it results in using other thread
                    if (VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage != null)
                    {
                        language = VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name;
                    }
                    // Asks for changes after the last reply timestamp. With access control it uses
                    // the extended request, sending the same kinds and language as
                    // BeginGetPlugins.
                    _commThread.BeginGetPluginItemChangesExtended(_commThread.RequestNumber, _serviceChannelTimeStamp, _serviceChannelTimeout, _drarivelAndAccessControlKinds, language);
                }
                else
                {
                    _commThread.BeginGetPlugInItemChanges(_commThread.RequestNumber, _serviceChannelTimeStamp, _serviceChannelTimeout);
                }
            }
        }
        #endregion

        #region Private create tree and its content methods

        /// <summary>
        /// Set up a header for the item, used for groups and so on without Tag
        /// </summary>
        private TreeItemData CreateTreeItemData(string header, Guid type, Group group)
        {
            // Builds a node with no Tag and no ID. Management-server groups get the site icon, or
            // the site error icon when their server info has no configuration. Other nodes use the
            // resource named by IconName, or get no icon when the type is unknown.
            TreeItemData tid = new TreeItemData();
            tid.Label = header;
            string iconName = IconName(type);
            if (group != null && group.IsManagementServer)
            {
                if (group.ServerInfo != null && group.ServerInfo.HasConfiguration)
                {
                    tid.Icon = TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
                }
                else
                {
                    tid.Icon = TryFindResource("ScTreeServerSiteErrorImage") as System.Windows.Media.Imaging.BitmapImage;
                }
            }
            else if (!string.IsNullOrEmpty(iconName))
            {
                tid.Icon = TryFindResource(iconName) as System.Windows.Media.Imaging.BitmapImage;
            }
            return tid;
        }

        /// <summary>
        /// Plug-in nodes carry an ID, which tree-state saving and restoring rely on. Their icon
        /// comes from the shared icon cache, looked up by icon ID.
        /// </summary>
        private static TreeItemData CreatePlugInTreeItemData(string header, Guid iconID, string pluginId)
        {
            TreeItemData tid = new TreeItemData();
            tid.Label = header;
            tid.ID = pluginId;
            tid.Icon = Constants.GetCachedIcon(4, iconID.ToString(), "MAP: A treeviewitem in the Element Selector could not get an icon.", true);
            return tid;
        }

        /// <summary>
        /// Maps a type GUID to an image resource key by comparing its string form with the type
        /// strings in Constants. The PTZ preset type is matched with EndsWith rather than equality,
        /// and an unknown type gives null.
        /// </summary>
        private string IconName(Guid typeGuid)
        {
            string guidType = typeGuid.ToString();

            if (guidType.Equals(Constants.objectTypeCamera))
            {
                return "ScTreeCameraImage";
            }
            if (guidType.Equals(Constants.objectTypeEvent))
            {
                return "ScTreeEventImage";
            }
            if (guidType.Equals(Constants.objectTypeMicrophone))
            {
                return "ScTreeMicrophoneImage";
            }
            if (guidType.Equals(Constants.objectTypeOutput))
            {
                return "ScTreeOutputImage";
            }
            if (guidType.Equals(Constants.objectTypePTZCamera))
            {
                return "ScTreePTZCameraImage";
            }
            if (guidType.EndsWith(Constants.objectTypePTZPreset))
            {
                return "ScTreePTZImage";
            }
            if (guidType.Equals(Constants.objectTypeServer))
            {
                return "ScTreeRecordingServer";
            }
            if (guidType.Equals(Constants.objectTypeSpeaker))
            {
                return "ScTreeSpeakerImage";
            }
            if (guidType.Equals(Constants.elementSelectorFolder))
            {
                return "ScTreeGroupImage";
            }
            if (guidType.Equals(Constants.objectTypeInterconnectedHardware))
            {
                return "ScTreeInterconnectedHardware";
            }
            return null;
        }

        /// <summary>
        /// Selecting a tagged node turns off colour picking and filling in ColorSelection and
        /// reports the object's type. A folder or group node clears SelectedObject and reports
        /// Guid.Empty. Marking the event handled stops it from bubbling further.
        /// </summary>
        private void _treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeItemData tid = e.NewValue as TreeItemData;
            if (tid != null)
            {
                if (tid.Tag is ObjectOnMap mapObject)
                {
                    ColorSelection cs = ColorSelection.Instance;
                    cs.IsPickingColor = false;
                    cs.IsFillingColor = false;
                    _selectedObject = mapObject;
                    FireTreeViewElementSelectorChangedEvent(mapObject.ObjType);
                }
                else
                {
                    _selectedObject = null;
                    FireTreeViewElementSelectorChangedEvent(Guid.Empty);
                }

            }
            e.Handled = true;

        }

        /// <summary>
        /// Delegate type used to queue FillTreeView on the dispatcher together with its argument.
        /// </summary>
        private delegate void TreeFilling(bool keepPluginsExpanded);

        /// <summary>
        /// Rebuilds the whole tree and search index for the current State. With keepPluginsExpanded
        /// in the PlugIn or AccessControl view, it first saves the expanded IDs, the selected node
        /// and any typed search text, and restores them afterwards. It does nothing until the
        /// manager, both trees, the search box and the index exist. The finally block always clears
        /// _waitForFillTreeView so that waiting icon tasks can proceed.
        /// </summary>
        private void FillTreeView(bool keepPluginsExpanded)
        {
            try
            {
                if ((_controllerManager != null) && (_treeViewObjects != null) && (_elementSearchList != null) && (_textSearchBox != null) && (_treeViewSearch != null))
                {
                    _treeViewObjects.IsEnabled = false;
                    HashSet<object> savedTreeViewState = null;
                    string expandState = null;
                    if (keepPluginsExpanded)
                    {
                        if ((_state == ObjectSelectionState.PlugIn) || (_state == ObjectSelectionState.AccessControl))
                        {
                            // Placeholder text is not search text, so it is not restored.
                            if (_textSearchBox.Text != VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SearchBox)
                            {
                                expandState = _textSearchBox.Text;
                            }
                            savedTreeViewState = new HashSet<object>();
                            SaveTreeState(_treeViewObjects.ItemsSource, ref savedTreeViewState);
                            _savedSelectedItem = _treeViewObjects.SelectedItem as TreeItemData;
                        }
                    }

                    // The old nodes are detached from the view before the new root is built.
                    _treeViewObjects.ItemsSource = null;

                    _elementSearchList.Clear();

                    // Root that is never shown: its SubItems become the ItemsSource, so its
                    // children are the top-level nodes.
                    TreeItemData parentTreeItemData = new TreeItemData();

                    switch (_state)
                    {
                        // All view: five device folders, the recorders at top level and a plug-in
                        // folder. Device content and recorders are added only when
                        // SystemInformation exists; the plug-in folder is always present.
                        case ObjectSelectionState.All:
                            {
                                Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
                                TreeItemData cameraRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_CameraGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(cameraRootTreeItemData);

                                TreeItemData eventRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_EventGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(eventRootTreeItemData);

                                TreeItemData microphoneRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_MicrophoneGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(microphoneRootTreeItemData);

                                TreeItemData outputRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_OutputGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(outputRootTreeItemData);

                                TreeItemData speakerRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SpeakerGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(speakerRootTreeItemData);

                                if (_controllerManager.ApplicationController.SystemInformation != null)
                                {
                                    //Need to be Cameras only first, since some cameras belongs to groups
                                    AddAllCameraGroupItems(cameraRootTreeItemData);

                                    AddAllEventGroupItems(eventRootTreeItemData);

                                    AddAllMicrophoneItems(microphoneRootTreeItemData);

                                    AddAllOutputGroupItems(outputRootTreeItemData);

                                    AddAllSpeakerItems(speakerRootTreeItemData);

                                    // Recorders go directly under the root, not inside a folder,
                                    // each with its cameras.
                                    AddRecorderItems(parentTreeItemData, true);
                                }
                                TreeItemData pluginRootTreeItemData = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_PlugInGroups, folderType, null);
                                parentTreeItemData.SubItems.Add(pluginRootTreeItemData);
                                AddPluginItems(pluginRootTreeItemData);
                            }
                            break;

                        case ObjectSelectionState.Camera:
                            AddAllCameraGroupItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.Microphone:
                            AddAllMicrophoneItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.Speaker:
                            AddAllSpeakerItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.Event:
                            AddAllEventGroupItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.Output:
                            AddAllOutputGroupItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.PlugIn:
                            AddPluginItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.Recorder:
                            AddRecorderItems(parentTreeItemData, true);
                            break;

                        case ObjectSelectionState.InterconnectedHardware:
                            AddInterconnectedHardwareItems(parentTreeItemData);
                            break;

                        case ObjectSelectionState.AccessControl:
                            AddAccessControlItems(parentTreeItemData);
                            break;
                    }

                    // The per-build membership lists are cleared once the build has used them.
                    _camerasInGroups.Clear();
                    _eventsInGroups.Clear();
                    _outputsInGroups.Clear();

                    // Resetting to the placeholder hides the search view. If text is restored
                    // below, the TextChanged handler reruns Search against the new index and shows
                    // the search view again.
                    _textSearchBox.Text = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SearchBox;
                    _textSearchBox.FontStyle = FontStyles.Italic;
                    _treeViewSearch.Visibility = Visibility.Collapsed;
                    _treeViewObjects.Visibility = Visibility.Visible;

                    _treeViewObjects.ItemsSource = parentTreeItemData.SubItems;

                    // Expansion can only be restored once the new nodes exist. Only nodes with a
                    // non-blank ID can match, and in this file only CreatePlugInTreeItemData
                    // assigns one.
                    if (savedTreeViewState != null)
                    {
                        LoadTreeState(new List<TreeItemData>(parentTreeItemData.SubItems), savedTreeViewState);
                    }
                    _treeViewObjects.IsEnabled = true;
                    _savedSelectedItem = null;
                    if (keepPluginsExpanded)
                    {
                        if ((_state == ObjectSelectionState.PlugIn) || (_state == ObjectSelectionState.AccessControl))
                        {
                            if (expandState != null)
                            {
                                _textSearchBox.Text = expandState;
                                // The caret goes to the end so that typing continues after the
                                // restored text.
                                _textSearchBox.CaretIndex = expandState.Length;
                            }
                        }
                    }
                }
            }
            finally
            {
                _waitForFillTreeView = false;
            }
        }

        /// <summary>
        /// Collects the IDs of expanded nodes, descending only into expanded ones. An expanded node
        /// without an ID is not recorded, but its children are still visited. Example: an expanded
        /// plug-in P containing an expanded folder F and a collapsed folder G gives {P, F}.
        /// </summary>
        private void SaveTreeState(IEnumerable items, ref HashSet<object> result)
        {
            if (items != null)
            {
                foreach (TreeItemData tid in items)
                {
                    if (tid.IsExpanded)
                    {
                        string savedItemID = tid.ID;
                        if (!string.IsNullOrWhiteSpace(savedItemID))
                        {
                            result.Add(savedItemID);
                        }
                        SaveTreeState(tid.SubItems, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the new tree, selecting the node whose ID matches the remembered selection and
        /// expanding nodes whose ID was saved. It descends only into nodes it expands, so a
        /// selection under a collapsed node or a node without an ID is not restored.
        /// </summary>
        private void LoadTreeState(List<TreeItemData> items, HashSet<object> state)
        {
            if ((items != null) && (state != null))
            {
                foreach (TreeItemData tid in items)
                {
                    string itemID = tid.ID;
                    if (!string.IsNullOrWhiteSpace(itemID))
                    {
                        if (_savedSelectedItem != null && !string.IsNullOrWhiteSpace(_savedSelectedItem.ID) && _savedSelectedItem.ID.Equals(itemID))
                        {
                            tid.IsSelected = true;
                            _savedSelectedItem = null;
                        }
                        if (state.Contains(itemID))
                        {
                            tid.IsExpanded = true;
                            LoadTreeState(new List<TreeItemData>(tid.SubItems), state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If plugIns list not empty we have to: Take PluginItems and use it to
        /// find usable contents.
        /// </summary>
        private void AddPluginItems(TreeItemData parentTreeItemData)
        {
            if (_plugIns != null)
            {
                foreach (MapPlugIn plugIn in _plugIns)
                {
                    // A Kind of Guid.Empty is treated as a plain plug-in alongside DRARIVEL.
                    // Access-control plug-ins are listed only by AddAccessControlItems.
                    if (plugIn.Kind == Guid.Empty || plugIn.Kind == Constants.DrarivelPluginKind)
                    {
                        // Plug-in node labelled with the plug-in name; its icon is the plug-in
                        // icon cached under the plug-in ID.
                        TreeItemData pluginTreeItemData = CreatePlugInTreeItemData(plugIn.Name, plugIn.ID, plugIn.ID.ToString("D", _culInf));
                        parentTreeItemData.SubItems.Add(pluginTreeItemData);

                        // Need to find all the items that belongs to this Plugin
                        List<MapPlugInItem> itemList = new List<MapPlugInItem>();

                        if (_plugInItems != null)
                        {
                            // Items whose type is not in _plugInItemTypePlugInDict belong to no
                            // plug-in and are skipped without logging.
                            foreach (MapPlugInItem item in _plugInItems)
                            {
                                if (_plugInItemTypePlugInDict.ContainsKey(item.ItemType) && _plugInItemTypePlugInDict[item.ItemType].Equals(plugIn))
                                {
                                    itemList.Add(item);
                                }
                            }
                        }

                        // Maps item ID to its node so children can find their parent. For a
                        // repeated ID the first node stays the parent target, while later ones are
                        // still shown.
                        Dictionary<string, TreeItemData> currentItems = new Dictionary<string, TreeItemData>();

                        // Prepare parents for direct children
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            // Root items, those with a null or empty ParentID, go directly under
                            // the plug-in node. Removing an item and stepping i back keeps the
                            // loop from skipping the item that moves into its slot.
                            if (string.IsNullOrEmpty(itemList[i].ParentID))
                            {
                                TreeItemData treeItemData = CreatePlugInTreeItemData(itemList[i].Name, itemList[i].Icon, itemList[i].ID);
                                treeItemData.Tag = new ObjectOnMap(itemList[i].ID, itemList[i].Name, itemList[i].ItemType);

                                AddItemToSearch(treeItemData);

                                pluginTreeItemData.SubItems.Add(treeItemData);
                                if (!currentItems.ContainsKey(itemList[i].ID))
                                {
                                    currentItems.Add(itemList[i].ID, treeItemData);
                                }

                                itemList.Remove(itemList[i]);
                                i--;
                            }
                        }

                        // Attaches children in passes until a pass attaches nothing, so the order
                        // of the reply does not matter. Example: C is under B, B is under A and A
                        // is a root. A is placed first; pass one attaches B and skips C because
                        // its parent is not placed yet; pass two attaches C; pass three changes
                        // nothing and the loop stops.
                        bool change = true;

                        while (change)
                        {
                            change = false;
                            for (int i = 0; i < itemList.Count; i++)
                            {
                                TreeItemData parentTreeItemdata = null;
                                if (itemList[i].ParentID != null && currentItems.TryGetValue(itemList[i].ParentID, out parentTreeItemdata))
                                {
                                    TreeItemData treeItemData = CreatePlugInTreeItemData(itemList[i].Name, itemList[i].Icon, itemList[i].ID);
                                    treeItemData.Tag = new ObjectOnMap(itemList[i].ID, itemList[i].Name, itemList[i].ItemType);
                                    AddItemToSearch(treeItemData);
                                    parentTreeItemdata.SubItems.Add(treeItemData);
                                    if (!currentItems.ContainsKey(itemList[i].ID))
                                    {
                                        currentItems.Add(itemList[i].ID, treeItemData);
                                    }

                                    itemList.Remove(itemList[i]);
                                    i--;
                                    change = true;
                                }
                            }
                        }
                        // What remains has a parent chain that never reaches a placed node, so it
                        // is logged rather than shown.
                        foreach (MapPlugInItem item in itemList)
                        {
                            _clientLogger.LogError("MAP: Map Element Selector plug-in item {PlugInItemID} with unknown parent {PlugInItemParentID} received.", item.ID, item.ParentID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled from other category, since its not in Camera ServerInfo
        /// </summary>
        private void AddRecorderItems(TreeItemData parentTreeItemData, bool addCameras)
        {
            // Lists only the master server's recorders, sorted by name and tagged as recording
            // servers by recorder ID. With addCameras, each recorder gets its cameras through
            // AddItemCamera. AddInterconnectedHardwareItems passes false so it can hang hardware
            // there instead.
            Guid recordingServerType = Constants.ConvertStringToGuid(Constants.objectTypeServer);

            List<Recorder> local = null;
            // Any missing link in the configuration chain leaves local null, and nothing is added.
            if ((_controllerManager != null) && (_controllerManager.ApplicationController != null) && (_controllerManager.ApplicationController.SystemInformation != null) && (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null))
            {
                local = new List<Recorder>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders);
            }
            if (local != null)
            {
                local.Sort(new Comparison<Recorder>(this.CompareObjects));
                foreach (Recorder recorder in local)
                {
                    if (recorder.ServerId == _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)
                    {
                        TreeItemData treeItemData = CreateTreeItemData(recorder.Name, recordingServerType, null);
                        treeItemData.Tag = new ObjectOnMap(recorder.RecorderId.ToString(), recorder.Name, recordingServerType);
                        AddItemToSearch(treeItemData);
                        parentTreeItemData.SubItems.Add(treeItemData);

                        if (addCameras)
                        {
                            List<Camera> cameras = new List<Camera>(recorder.Cameras);
                            cameras.Sort(new Comparison<Camera>(this.CompareObjects));
                            foreach (Camera camera in cameras)
                            {
                                AddItemCamera(treeItemData, camera);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the configuration reports interconnected hardware. It adds one untagged
        /// site node named after the master server, the recorders under it without cameras, and
        /// under each recorder the hardware flagged Interconnected, sorted by name and tagged with
        /// the hardware ID.
        /// </summary>
        private void AddInterconnectedHardwareItems(TreeItemData parentTreeItemData)
        {
            Guid recordingServerType = Constants.ConvertStringToGuid(Constants.objectTypeInterconnectedHardware);

            if ((_controllerManager != null) && (_controllerManager.ApplicationController != null) && (_controllerManager.ApplicationController.SystemInformation != null) && (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null) &&
                (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.HasInterconnectedHardware))
            {
                // Create an extra node for the site
                string siteName = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerName;
                TreeItemData siteTreeItemData = new TreeItemData();
                siteTreeItemData.Icon = TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
                siteTreeItemData.Label = siteName;

                parentTreeItemData.SubItems.Add(siteTreeItemData);

                // Add Recorders
                AddRecorderItems(siteTreeItemData, false);

                // Add Interconnected Cameras to the Recorder nodes
                if (siteTreeItemData.SubItems != null)
                {
                    foreach (TreeItemData tid in siteTreeItemData.SubItems)
                    {
                        if (tid.Tag is ObjectOnMap mapObject)
                        {
                            // The recorder node's tag ID is the recorder ID string written by
                            // AddRecorderItems; it is converted back to look up that recorder's
                            // hardware.
                            Guid recorderID = Constants.ConvertStringToGuid(mapObject.ID);
                            List<Hardware> hardwareDevices = new List<Hardware>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetHardwareFromRecorder(recorderID));
                            hardwareDevices.Sort(new Comparison<Hardware>(this.CompareObjects));

                            foreach (Hardware hardware in hardwareDevices)
                            {
                                if (hardware.Interconnected)
                                {
                                    TreeItemData ctid = CreateTreeItemData(hardware.Name, recordingServerType, null);
                                    ctid.Tag = new ObjectOnMap(hardware.HardwareId.ToString(), hardware.Name, recordingServerType);

                                    AddItemToSearch(ctid);
                                    tid.SubItems.Add(ctid);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each access-control plug-in, builds its items directly under the given parent, with
        /// no plug-in node. It returns early until plug-ins and items have arrived. Every node is
        /// registered by icon ID so late icons can be applied in place.
        /// </summary>
        private void AddAccessControlItems(TreeItemData parentTreeItemData)
        {
            if (_plugIns == null || _plugInItems == null || _plugInItems.Count == 0)
            {
                return;
            }

            // Cleared because each rebuild creates new nodes, and the map must point only at nodes
            // currently shown.
            _accessControlIconIdsToTreeItems.Clear();

            IEnumerable<MapPlugIn> plugIns = _plugIns.Where((p) => p.Kind == Constants.AccessControlPluginKind);
            foreach (MapPlugIn accessControlPlugin in plugIns)
            {
                List<MapPlugInItem> itemList = _plugInItems.Where(
                        (i) => (_plugInItemTypePlugInDict.ContainsKey(i.ItemType) && _plugInItemTypePlugInDict[i.ItemType].Equals(accessControlPlugin))
                        ).ToList();

                Dictionary<string, TreeItemData> currentItems = new Dictionary<string, TreeItemData>();

                // Prepare parents for direct children
                List<MapPlugInItem> firstLevelParents = itemList.Where((i) => (string.IsNullOrEmpty(i.ParentID))).ToList();
                // Root items are always tagged and searchable, including folders, and are placed
                // directly under the parent.
                foreach (MapPlugInItem item in firstLevelParents)
                {
                    TreeItemData treeItemData = CreatePlugInTreeItemData(item.Name, item.Icon, item.ID);
                    treeItemData.Tag = new ObjectOnMap(item.ID, item.Name, item.ItemType);
                    AddIconId(item.Icon.ToString(), treeItemData);

                    AddItemToSearch(treeItemData);

                    if (!currentItems.ContainsKey(item.ID))
                    {
                        currentItems.Add(item.ID, treeItemData);
                    }

                    parentTreeItemData.SubItems.Add(treeItemData);
                    itemList.Remove(item);
                }

                bool change = true;

                while (change)
                {
                    change = false;
                    // Iterates a snapshot so itemList can shrink during the pass. Roots were
                    // removed above, so every remaining ParentID is non-empty.
                    List<MapPlugInItem> items = itemList.ToList();
                    foreach (MapPlugInItem item in items)
                    {
                        TreeItemData parentTreeItemdata = null;
                        if (currentItems.TryGetValue(item.ParentID, out parentTreeItemdata))
                        {
                            TreeItemData treeItemData = CreatePlugInTreeItemData(item.Name, item.Icon, item.ID);
                            AddIconId(item.Icon.ToString(), treeItemData);
                            // Non-root folders stay untagged, so they cannot be selected as
                            // objects, searched or dragged. They are still entered in currentItems
                            // so their children can attach.
                            if (!item.Folder)
                            {
                                treeItemData.Tag = new ObjectOnMap(item.ID, item.Name, item.ItemType);
                                AddItemToSearch(treeItemData);
                            }

                            if (!currentItems.ContainsKey(item.ID))
                            {
                                currentItems.Add(item.ID, treeItemData);
                            }

                            parentTreeItemdata.SubItems.Add(treeItemData);
                            itemList.Remove(item);
                            change = true;
                        }
                    }
                }
                foreach (MapPlugInItem item in itemList)
                {
                    _clientLogger.LogError("MAP: Map Element Selector Access Control item {AccessControlItemID} with unknown parent {AccessControlItemParentID} received.", item.ID, item.ParentID);
                }
            }
        }

        /// <summary>
        /// Appends the node to the list for its icon ID, creating the list on first use.
        /// </summary>
        private void AddIconId(string id, TreeItemData item)
        {
            if (!_accessControlIconIdsToTreeItems.ContainsKey(id))
            {
                _accessControlIconIdsToTreeItems.Add(id, new List<TreeItemData>());
            }
            _accessControlIconIdsToTreeItems[id].Add(item);
        }

        /// <summary>
        /// Adds a camera node, typed as a PTZ camera when PTZ is enabled, then adds its presets and
        /// related microphones and speakers as children, all indexed for search.
        /// </summary>
        private void AddItemCamera(TreeItemData parentTreeItemData, Camera camera)
        {
            Guid cameraType = Constants.ConvertStringToGuid(Constants.objectTypeCamera);
            if (camera.PtzSettings.PtzEnabled)
            {
                cameraType = Constants.ConvertStringToGuid(Constants.objectTypePTZCamera);
            }

            TreeItemData treeItemData = CreateTreeItemData(camera.Name, cameraType, null);
            treeItemData.Tag = new ObjectOnMap(camera.DeviceId.ToString(), camera.Name, cameraType);
            AddItemToSearch(treeItemData);

            parentTreeItemData.SubItems.Add(treeItemData);

            // Handle PTZ camera
            if (camera.CameraAccess.PtzSecurity.PresetControl && camera.PtzSettings.PtzEnabled && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                Guid presetPositionType = Constants.ConvertStringToGuid(Constants.objectTypePTZPreset);
                if (presetPositionType != Guid.Empty)
                {
                    if (camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        TreeItemData treeItemData2 = CreateTreeItemData(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ContextMenu_PTZCameraLive_PresetHome, presetPositionType, null);

                        // Preset objects reuse the camera's device ID and differ only by name. The
                        // search key name+ID keeps them apart, but two presets with the same name
                        // on one camera share a key, and only the first is indexed.
                        ObjectOnMap objectOnMap = new ObjectOnMap(camera.DeviceId.ToString(), VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ContextMenu_PTZCameraLive_PresetHome, presetPositionType);
                        objectOnMap.IsHomePreset = true;
                        treeItemData2.Tag = objectOnMap;
                        treeItemData.SubItems.Add(treeItemData2);
                        AddItemToSearch(treeItemData2);

                    }
                    foreach (Preset preset in camera.PtzSettings.Presets)
                    {
                        TreeItemData treeItemData2 = CreateTreeItemData(preset.Name, presetPositionType, null);

                        ObjectOnMap objectOnMap = new ObjectOnMap(camera.DeviceId.ToString(), preset.Name, presetPositionType);
                        objectOnMap.IsHomePreset = false;
                        treeItemData2.Tag = objectOnMap;
                        treeItemData.SubItems.Add(treeItemData2);
                        AddItemToSearch(treeItemData2);
                    }
                }

            }

            // Microphones and speakers added
            foreach (Device device in camera.RelatedDevices)
            {
                TreeItemData treeItemData2 = null;
                Guid deviceType = Guid.Empty;
                // Only microphones and speakers become children; any other related device is
                // skipped.
                if (device is Microphone)
                {
                    deviceType = new Guid(Constants.objectTypeMicrophone);
                }
                else if (device is Speaker)
                {
                    deviceType = new Guid(Constants.objectTypeSpeaker);
                }

                if (deviceType != Guid.Empty)
                {
                    treeItemData2 = CreateTreeItemData(device.Name, deviceType, null);
                }

                if (treeItemData2 != null)
                {
                    treeItemData2.Tag = new ObjectOnMap(device.DeviceId.ToString(), device.Name, deviceType);
                    treeItemData.SubItems.Add(treeItemData2);
                    AddItemToSearch(treeItemData2);
                }
            }
        }

        /// <summary>
        /// Builds the named camera groups, then places cameras that no named group contained under
        /// the node where the all-cameras group sat. Example: the all-cameras group holds A, B and
        /// C, and group G holds A; the tree shows G with A, and B and C beside G.
        /// </summary>
        private void AddAllCameraGroupItems(TreeItemData parentTreeItemData)
        {
            _camerasInGroups.Clear();

            // Reset before the build so that a group remembered by an earlier build is not reused.
            _allCameraGroup = null;
            _allCameraGroupParentItem = null;

            Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
            AddCameraGroupItems(parentTreeItemData, folderType, _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
            if ((_allCameraGroup != null) && (_allCameraGroupParentItem != null))
            {
                if (_allCameraGroup.GroupId == _allCamerasGroupID)
                {
                    if (parentTreeItemData.SubItems.Count == 0 && !ReferenceEquals(parentTreeItemData, _allCameraGroupParentItem))
                    {
                        parentTreeItemData.SubItems.Add(_allCameraGroupParentItem);
                    }
                    List<Camera> cameras = new List<Camera>(_allCameraGroup.Cameras);
                    cameras.Sort(new Comparison<Camera>(this.CompareObjects));
                    foreach (Camera camera in cameras)
                    {
                        if (!_camerasInGroups.Contains(camera.DeviceId))
                        {
                            AddItemCamera(_allCameraGroupParentItem, camera);
                        }
                    }
                }
                // Reset allcams group search
                _allCameraGroup = null;
                _allCameraGroupParentItem = null;
            }


        }

        /// <summary>
        /// Recursive. It skips the all-cameras group but remembers it and its parent. Other groups
        /// are sorted by name and filled with subgroups first and cameras after; their cameras are
        /// recorded in _camerasInGroups, and groups left empty are dropped. Groups of non-master
        /// management servers are skipped.
        /// </summary>
        private void AddCameraGroupItems(TreeItemData parentTreeItemData, Guid cameraGroupType, ReadOnlyCollection<CameraGroup> cameraGroups)
        {
            List<Shared.ServerAPI.CameraGroup> cameraGroupList = new List<CameraGroup>(cameraGroups);
            cameraGroupList.Sort(new Comparison<CameraGroup>(this.CompareObjects));
            foreach (CameraGroup cameraGroup in cameraGroupList)
            {
                if ((cameraGroup.GroupId != _allCamerasGroupID) && IsNotSubManagementServer(cameraGroup))
                {
                    TreeItemData groupTreeItemData = CreateTreeItemData(cameraGroup.Name, cameraGroupType, cameraGroup);
                    AddCameraGroupItems(groupTreeItemData, cameraGroupType, cameraGroup.CameraGroups);

                    List<Camera> cameras = new List<Camera>(cameraGroup.Cameras);
                    cameras.Sort(new Comparison<Camera>(this.CompareObjects));
                    foreach (Camera camera in cameras)
                    {
                        AddItemCamera(groupTreeItemData, camera);
                        _camerasInGroups.Add(camera.DeviceId);
                    }
                    if (groupTreeItemData.SubItems.Count > 0)
                    {
                        parentTreeItemData.SubItems.Add(groupTreeItemData);
                    }
                }
                else if ((cameraGroup.GroupId == _allCamerasGroupID) && IsNotSubManagementServer(cameraGroup))
                {
                    _allCameraGroup = cameraGroup;
                    _allCameraGroupParentItem = parentTreeItemData;
                }
            }
        }

        /// <summary>
        /// Same scheme as for cameras, except that leftover event types from the all-events group
        /// go straight under the given parent node, not under the remembered one.
        /// </summary>
        private void AddAllEventGroupItems(TreeItemData parentTreeItemData)
        {
            _eventsInGroups.Clear();

            _allEventTypes = null;
            _allEventTypesParentItem = null;

            Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
            AddEventGroupItems(parentTreeItemData, folderType, _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups);

            if ((_allEventTypes != null) && (_allEventTypesParentItem != null))
            {
                if (_allEventTypes.GroupId == _allEventsGroupID)
                {
                    if (parentTreeItemData.SubItems.Count == 0 && !ReferenceEquals(parentTreeItemData, _allEventTypesParentItem))
                    {
                        parentTreeItemData.SubItems.Add(_allEventTypesParentItem);
                    }
                    List<EventType> eventTypes = new List<EventType>(_allEventTypes.EventTypes);
                    eventTypes.Sort(new Comparison<EventType>(this.CompareObjects));
                    foreach (EventType eventType in eventTypes)
                    {
                        if (!_eventsInGroups.Contains(eventType.EventTypeId))
                        {
                            Guid objectType = new Guid(Constants.objectTypeEvent);
                            TreeItemData treeItemData = CreateTreeItemData(eventType.Name, objectType, null);
                            treeItemData.Tag = new ObjectOnMap(eventType.EventTypeId.ToString(), eventType.Name, objectType);
                            parentTreeItemData.SubItems.Add(treeItemData);
                            AddItemToSearch(treeItemData);
                        }
                    }
                }
                _allEventTypes = null;
                _allEventTypesParentItem = null;
            }
        }

        /// <summary>
        /// Like AddCameraGroupItems but for event type groups, with group names mapped through
        /// EventGroupName.
        /// </summary>
        private void AddEventGroupItems(TreeItemData parentTreeItemData, Guid eventGroupType, ReadOnlyCollection<EventTypeGroup> eventTypeGroups)
        {
            List<EventTypeGroup> eventTypeGroupList = new List<EventTypeGroup>(eventTypeGroups);
            eventTypeGroupList.Sort(new Comparison<EventTypeGroup>(this.CompareObjects));
            foreach (EventTypeGroup eventTypeGroup in eventTypeGroupList)
            {
                if ((eventTypeGroup.GroupId != _allEventsGroupID) && IsNotSubManagementServer(eventTypeGroup))
                {
                    string name = EventGroupName(eventTypeGroup.Name);
                    TreeItemData groupTreeItemData = CreateTreeItemData(name, eventGroupType, eventTypeGroup);
                    AddEventGroupItems(groupTreeItemData, eventGroupType, eventTypeGroup.EventTypeGroups);
                    List<EventType> eventTypes = new List<EventType>(eventTypeGroup.EventTypes);
                    eventTypes.Sort(new Comparison<EventType>(this.CompareObjects));
                    foreach (EventType eventType in eventTypes)
                    {
                        Guid objectType = new Guid(Constants.objectTypeEvent);
                        TreeItemData treeItemData = CreateTreeItemData(eventType.Name, objectType, null);
                        treeItemData.Tag = new ObjectOnMap(eventType.EventTypeId.ToString(), eventType.Name, objectType);
                        groupTreeItemData.SubItems.Add(treeItemData);
                        AddItemToSearch(treeItemData);
                        _eventsInGroups.Add(eventType.EventTypeId);
                    }
                    if (groupTreeItemData.SubItems.Count > 0)
                    {
                        parentTreeItemData.SubItems.Add(groupTreeItemData);
                    }
                }
                else if ((eventTypeGroup.GroupId == _allEventsGroupID) && IsNotSubManagementServer(eventTypeGroup))
                {
                    _allEventTypes = eventTypeGroup;
                    _allEventTypesParentItem = parentTreeItemData;
                }
            }
        }

        /// <summary>
        /// Microphones have no all-group handling: every group the server lists is built
        /// recursively. Nothing is added while there is no comm thread.
        /// </summary>
        private void AddAllMicrophoneItems(TreeItemData parentTreeItemData)
        {
            if (_commThread != null)
            {
                Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
                ReadOnlyCollection<Shared.ServerAPI.MicrophoneGroup> groups = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups;
                AddMicrophoneGroupItems(parentTreeItemData, folderType, groups);

            }
        }

        private void AddMicrophoneGroupItems(TreeItemData parentTreeItemData, Guid microphoneGroupType, ReadOnlyCollection<Shared.ServerAPI.MicrophoneGroup> microphoneGroups)
        {
            List<Shared.ServerAPI.MicrophoneGroup> microphoneGroupList = new List<Shared.ServerAPI.MicrophoneGroup>(microphoneGroups);
            microphoneGroupList.Sort(new Comparison<Shared.ServerAPI.MicrophoneGroup>(this.CompareObjects));
            foreach (Shared.ServerAPI.MicrophoneGroup microphoneGroup in microphoneGroupList)
            {
                if (IsNotSubManagementServer(microphoneGroup))
                {
                    string name = microphoneGroup.Name;
                    // The server's built-in microphones group name is replaced by the localized
                    // label.
                    if ((name != null) && name.Equals(VideoOS.Common.CommandApi.ServerAPIConsts.MicrophonesConstant))
                    {
                        name = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_MicrophoneGroups;
                    }
                    TreeItemData groupTreeItemData = CreateTreeItemData(name, microphoneGroupType, microphoneGroup);
                    AddMicrophoneGroupItems(groupTreeItemData, microphoneGroupType, microphoneGroup.MicrophoneGroups);
                    List<Microphone> microphones = new List<Microphone>(microphoneGroup.Microphones);
                    microphones.Sort(new Comparison<Microphone>(this.CompareObjects));
                    Guid microphoneType = Constants.ConvertStringToGuid(Constants.objectTypeMicrophone);
                    foreach (Microphone microphone in microphones)
                    {
                        TreeItemData treeItemData = CreateTreeItemData(microphone.Name, microphoneType, null);
                        treeItemData.Tag = new ObjectOnMap(microphone.DeviceId.ToString(), microphone.Name, microphoneType);
                        groupTreeItemData.SubItems.Add(treeItemData);
                        AddItemToSearch(treeItemData);
                    }
                    if (groupTreeItemData.SubItems.Count > 0)
                    {
                        parentTreeItemData.SubItems.Add(groupTreeItemData);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as for cameras; leftover outputs go under the remembered parent node.
        /// </summary>
        private void AddAllOutputGroupItems(TreeItemData parentTreeItemData)
        {
            _outputsInGroups.Clear();

            _allOutputsGroup = null;
            _allOutputsParentItem = null;

            Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
            AddOutputGroupItems(parentTreeItemData, folderType, _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.OutputGroups);

            if ((_allOutputsGroup != null) && (_allOutputsParentItem != null))
            {
                if (_allOutputsGroup.GroupId == _allOutputsGroupID)
                {
                    if (parentTreeItemData.SubItems.Count == 0 && !ReferenceEquals(parentTreeItemData, _allOutputsParentItem))
                    {
                        parentTreeItemData.SubItems.Add(_allOutputsParentItem);
                    }
                    List<Output> outputs = new List<Output>(_allOutputsGroup.Outputs);
                    outputs.Sort(new Comparison<Output>(this.CompareObjects));
                    foreach (Output output in outputs)
                    {
                        if (!_outputsInGroups.Contains(output.DeviceId))
                        {
                            Guid objectType = Constants.ConvertStringToGuid(Constants.objectTypeOutput);
                            TreeItemData treeItemData = CreateTreeItemData(output.Name, objectType, null);
                            treeItemData.Tag = new ObjectOnMap(output.DeviceId.ToString(), output.Name, objectType);
                            _allOutputsParentItem.SubItems.Add(treeItemData);
                            AddItemToSearch(treeItemData);
                        }
                    }
                }
                _allOutputsGroup = null;
                _allOutputsParentItem = null;
            }
        }

        /// <summary>
        /// Like AddCameraGroupItems but for outputs, recording each placed output in
        /// _outputsInGroups.
        /// </summary>
        private void AddOutputGroupItems(TreeItemData parentTreeItemData, Guid outputGroupType, ReadOnlyCollection<OutputGroup> outputGroups)
        {
            List<OutputGroup> outputGroupList = new List<OutputGroup>(outputGroups);
            outputGroupList.Sort(new Comparison<OutputGroup>(this.CompareObjects));
            foreach (OutputGroup outputGroup in outputGroupList)
            {
                if ((outputGroup.GroupId != _allOutputsGroupID) && IsNotSubManagementServer(outputGroup))
                {
                    TreeItemData groupTreeItemData = CreateTreeItemData(outputGroup.Name, outputGroupType, outputGroup);
                    AddOutputGroupItems(groupTreeItemData, outputGroupType, outputGroup.OutputGroups);

                    List<Output> outputs = new List<Output>(outputGroup.Outputs);
                    outputs.Sort(new Comparison<Output>(this.CompareObjects));
                    foreach (Output output in outputs)
                    {
                        Guid objectType = Constants.ConvertStringToGuid(Constants.objectTypeOutput);
                        TreeItemData treeItemData = CreateTreeItemData(output.Name, objectType, null);
                        treeItemData.Tag = new ObjectOnMap(output.DeviceId.ToString(), output.Name, objectType);
                        groupTreeItemData.SubItems.Add(treeItemData);
                        AddItemToSearch(treeItemData);
                        _outputsInGroups.Add(output.DeviceId);
                    }
                    if (groupTreeItemData.SubItems.Count > 0)
                    {
                        parentTreeItemData.SubItems.Add(groupTreeItemData);
                    }
                }
                else if ((outputGroup.GroupId == _allOutputsGroupID) && IsNotSubManagementServer(outputGroup))
                {
                    _allOutputsGroup = outputGroup;
                    _allOutputsParentItem = parentTreeItemData;
                }
            }
        }

        /// <summary>
        /// Speakers, like microphones, have no all-group handling, and nothing is added without a
        /// comm thread.
        /// </summary>
        private void AddAllSpeakerItems(TreeItemData parentTreeItemData)
        {
            if (_commThread != null)
            {
                ReadOnlyCollection<SpeakerGroup> groups = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups;
                Guid folderType = Constants.ConvertStringToGuid(Constants.elementSelectorFolder);
                AddSpeakerGroupItems(parentTreeItemData, folderType, groups);
            }
        }
        private void AddSpeakerGroupItems(TreeItemData parentTreeItemData, Guid speakerGroupType, ReadOnlyCollection<SpeakerGroup> speakerGroups)
        {
            List<SpeakerGroup> speakerGroupList = new List<SpeakerGroup>(speakerGroups);
            speakerGroupList.Sort(new Comparison<SpeakerGroup>(this.CompareObjects));
            foreach (SpeakerGroup speakerGroup in speakerGroupList)
            {
                if (IsNotSubManagementServer(speakerGroup))
                {
                    string name = speakerGroup.Name;
                    // The server's built-in speakers group name is replaced by the localized
                    // label.
                    if (name.Equals(VideoOS.Common.CommandApi.ServerAPIConsts.SpeakersConstant))
                    {
                        name = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SpeakerGroups;
                    }
                    TreeItemData groupTreeItemData = CreateTreeItemData(name, speakerGroupType, speakerGroup);
                    AddSpeakerGroupItems(groupTreeItemData, speakerGroupType, speakerGroup.SpeakerGroups);
                    List<Speaker> speakers = new List<Speaker>(speakerGroup.Speakers);
                    speakers.Sort(new Comparison<Speaker>(this.CompareObjects));
                    Guid speakerType = Constants.ConvertStringToGuid(Constants.objectTypeSpeaker);

                    foreach (Speaker speaker in speakers)
                    {
                        TreeItemData treeItemData = CreateTreeItemData(speaker.Name, speakerType, null);
                        treeItemData.Tag = new ObjectOnMap(speaker.DeviceId.ToString(), speaker.Name, speakerType);
                        groupTreeItemData.SubItems.Add(treeItemData);
                        AddItemToSearch(treeItemData);
                    }
                    if (groupTreeItemData.SubItems.Count > 0)
                    {
                        parentTreeItemData.SubItems.Add(groupTreeItemData);
                    }
                }
            }
        }

        /// <summary>
        /// Server root cameras only
        /// </summary>
        private bool IsNotSubManagementServer(Group group)
        {
            // True for ordinary groups and for the master server's own management-server group.
            // Groups of other management servers, a null group or a missing manager give false.
            if ((_controllerManager != null) && (group != null) && ((!group.IsManagementServer) || (group.ServerId == _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)))
            {
                return true;
            }
            return false;
        }

        private string EventGroupName(string originalEventGroupName)
        {
            // Maps the corporate event group name and the global group constant to the localized
            // event-groups label; any other name passes through unchanged.
            if (((originalEventGroupName == _serverEventGroupName) || (originalEventGroupName == VideoOS.Common.CommandApi.ServerAPIConsts.GlobalConstant)))
            {
                return VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_EventGroups;
            }
            return originalEventGroupName;
        }

        /// <summary>
        /// Orders objects by their Name property through reflection, using string.CompareTo. It
        /// returns -1 when either object lacks a Name property, when the first name is not a
        /// string, or when reading throws, which is logged at debug level.
        /// </summary>
        private int CompareObjects(object o1, object o2)
        {
            try
            {
                PropertyInfo pi1 = o1.GetType().GetProperty("Name");
                PropertyInfo pi2 = o2.GetType().GetProperty("Name");
                if ((pi1 != null) && (pi2 != null) && (pi1.GetValue(o1, null) is string name))
                {
                    return name.CompareTo(pi2.GetValue(o2, null) as string);
                }
            }
            catch (Exception ex)
            {
                _clientLogger.LogDebug("MAP: Error comparing objects for Selector {ExceptionMessage}", ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Save source and check which position it was at
        /// </summary>
        private void _treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the press point relative to the tree, for the drag threshold and the hit
            // test.
            TreeView treeView = sender as TreeView;
            if (treeView != null)
            {
                _dragDropOrigin = e.GetPosition(treeView);
            }
        }

        /// <summary>
        /// Detect if drag started
        /// </summary>
        private void _treeView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Starts a copy drag of the selected node's Tag once the pointer has moved past the
            // system drag distance with the left button down. It drags only when the element under
            // the press point belongs to that same node and the node is tagged, so group and
            // folder nodes do not drag. The data object is keyed by the tag's runtime type.
            TreeView treeView = (sender as TreeView);
            if (treeView != null)
            {
                Point point = e.GetPosition(null);
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (Math.Abs(point.X - _dragDropOrigin.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(point.Y - _dragDropOrigin.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        if (treeView.Visibility == Visibility.Visible)
                        {
                            TreeItemData tvItem = treeView.SelectedItem as TreeItemData;
                            if (tvItem != null)
                            {
                                if (treeView.InputHitTest(_dragDropOrigin) is FrameworkElement element && element.DataContext == tvItem && tvItem.Tag != null)
                                {
                                    // The GiveFeedback handler attached for this drag turns off
                                    // the default cursors and is removed after DoDragDropSafe
                                    // returns.
                                    treeView.GiveFeedback += soureOfDrag_GiveFeedback;
                                    DragDropEffects dragdropeffects = DragDropEffects.Copy;
                                    DataObject dragData = new DataObject(tvItem.Tag.GetType(), tvItem.Tag);
                                    DragDropHelper.DoDragDropSafe(treeView, dragData, dragdropeffects);
                                    treeView.GiveFeedback -= soureOfDrag_GiveFeedback;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls whichever tree is visible back to the top left, using the ScrollViewer named in
        /// its template. Nothing happens if the template lacks that element.
        /// </summary>
        internal void ResetScrollBars()
        {
            if ((_treeViewObjects != null) && (_treeViewSearch != null))
            {
                if (_treeViewObjects.Visibility == Visibility.Visible)
                {
                    if (_treeViewObjects.Template.FindName("_tv_scrollviewer_", _treeViewObjects) is ScrollViewer sv)
                    {
                        sv.ScrollToVerticalOffset(0.0);
                        sv.ScrollToHorizontalOffset(0.0);
                    }
                }
                else
                {
                    if (_treeViewSearch.Template.FindName("_tv_scrollviewer_", _treeViewSearch) is ScrollViewer sv)
                    {
                        sv.ScrollToVerticalOffset(0.0);
                        sv.ScrollToHorizontalOffset(0.0);
                    }
                }
            }
        }

        private void soureOfDrag_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            e.Handled = true;
        }
        #endregion

        #region Custom searchbox

        #region Events for searching inc events and methods

        /// <summary>
        /// Ignores the placeholder text, and the first real edit switches to the normal font.
        /// Non-empty text swaps to the search view and reruns Search, reselecting the previous
        /// search selection if its ID is still among the results. Empty text returns to the full
        /// tree.
        /// </summary>
        private void _textSearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_textSearchBox.Text.Equals(VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SearchBox))
            {
                if (_textUnChanged)
                {

                    _textSearchBox.FontStyle = FontStyles.Normal;
                    _textUnChanged = false;
                }

                // The selection is read before ItemsSource is cleared, because clearing the source
                // drops it.
                TreeItemData selectedElement = _treeViewSearch.SelectedItem as TreeItemData;
                _treeViewSearch.ItemsSource = null;
                if (_textSearchBox.Text.Length > 0)
                {
                    _treeViewObjects.Visibility = Visibility.Collapsed;
                    _treeViewSearch.Visibility = Visibility.Visible;

                    Search();

                    if (selectedElement != null && !string.IsNullOrWhiteSpace(selectedElement.ID))
                    {
                        foreach (TreeItemData searchTreeItemData in _treeViewSearch.Items)
                        {
                            string searchItemID = searchTreeItemData.ID;
                            if (!string.IsNullOrWhiteSpace(searchItemID))
                            {
                                if (selectedElement.ID.Equals(searchItemID))
                                {
                                    searchTreeItemData.IsSelected = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    _treeViewSearch.Visibility = Visibility.Collapsed;
                    _treeViewObjects.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring match over every indexed name, lower-casing both sides with
        /// the current culture. Results keep the index's key order and are the same node objects
        /// shown in the full tree. Example: the text door matches Front Door and Doors East.
        /// </summary>
        private void Search()
        {
            _treeViewSearch.IsEnabled = false;
            string searchText = _textSearchBox.Text.ToLower(CultureInfo.CurrentCulture);
            List<TreeItemData> searchTreeItemDataList = new List<TreeItemData>();
            foreach (KeyValuePair<string, SearchStruct> searchStruct in _elementSearchList)
            {
                if (searchStruct.Value.Name.ToLower(CultureInfo.CurrentCulture).Contains(searchText))
                {

                    TreeItemData tid = searchStruct.Value.TreeItemData;
                    if (tid != null)
                    {
                        if (tid.Tag is ObjectOnMap mapObject)
                        {
                            searchTreeItemDataList.Add(tid);
                        }
                    }
                }
            }


            _treeViewSearch.ItemsSource = searchTreeItemDataList;
            _treeViewSearch.IsEnabled = true;

        }


        private void _textSearchBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Tells the map user control that keyboard input is going into a text field.
            MapUserControl.IsEnteringTextIntoField = true;
        }

        private void _treeViewSearch_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fires when the search tree's visibility changes but tests the window's visibility.
            // An empty box gets the italic placeholder back, selected so that typing replaces it.
            if (this.IsVisible == true)
            {
                if (_textSearchBox.Text == "")
                {
                    _textSearchBox.Text = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ElementSelector_SearchBox;
                    _textSearchBox.FontStyle = FontStyles.Italic;
                    _textUnChanged = true;
                    _textSearchBox.SelectAll();
                }
            }
        }
        #endregion

        #region Private methods

        private void AddItemToSearch(TreeItemData treeItemData)
        {
            // Indexes only tagged nodes, under the key Name+ID, and the first node for a key wins.
            // Example: a camera named Lobby with ID 12 is keyed Lobby12.
            if (treeItemData.Tag is ObjectOnMap mapObject)
            {
                string itemID = mapObject.Name + mapObject.ID;

                if (!_elementSearchList.ContainsKey(itemID))
                {
                    _elementSearchList.Add(itemID, new SearchStruct(mapObject.Name, treeItemData));
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Subscribers receive the type GUID of the selected object, or Guid.Empty for an untagged
        /// node.
        /// </summary>
        internal delegate void TreeViewElementSelectorChanged(object sender, Guid objectType);

        private void FireTreeViewElementSelectorChangedEvent(Guid objectType)
        {
            if (TreeViewElementSelectorChangedEvent != null)
            {
                TreeViewElementSelectorChangedEvent(this, objectType);
            }
        }

        internal event TreeViewElementSelectorChanged TreeViewElementSelectorChangedEvent;

        /// <summary>
        /// Ignored on the first call. Later calls create the comm thread if it is missing, request
        /// plug-ins and items again, and rebuild the tree without keeping expansion, disabling the
        /// search box during the rebuild.
        /// </summary>
        internal void UpdateElementSelector()
        {
            if (!isFirstRun)
            {
                if (PluginsSupported)
                {
                    if (_commThread == null && MapUserControl != null)
                    {
                        CommunicationController cc = MapUserControl.CommController;
                        if (cc != null)
                        {
                            _commThread = cc.CreateCommThread("ElementSelectorCommThread");
                            AddCommThreadEventHandlers();
                        }
                    }
                    if (_commThread != null)
                    {
                        BeginGetPlugins();
                    }

                }

                _textSearchBox.IsEnabled = false;
                FillTreeView(false);
                _textSearchBox.IsEnabled = true;
            }
            else
            {
                isFirstRun = false;
            }
        }
    }
}
