/*
 * Shows a WPF dialog for choosing either a new map (a name plus a background image picked from
 * disk) or an existing map from a tree that loads lazily from one or more servers. Init sets up
 * the controls for the requested MapChange and, for most change kinds, starts MapCollection.
 * MapCollection asks the main CommThread for the top-level maps, and the reply fills the tree
 * through PopulateTreeview. Expanding a node starts a further request, on the main thread or on a
 * per-server CommThread. Each request number maps to its expansion in _expandedData, and
 * AddSubNodes or AddForeignMap hands the children back through the tree's callback. Shutdown, run
 * from the Closing handler, stops loops, detaches handlers and ends every comm thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Theming;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using Timer = System.Timers.Timer;
using Win32FileDialog = Microsoft.Win32.OpenFileDialog;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    internal partial class CreateMapPopup
    {
        #region Dependency property

        /// <summary>
        /// Attached property that holds the icon for each tree node; it is set on TreeViewItemData
        /// objects through SetNodeImage, so the tree's item template can read it.
        /// </summary>
        public static readonly DependencyProperty NodeImageProperty =
            DependencyProperty.RegisterAttached("NodeImage", typeof(ImageSource), typeof(CreateMapPopup), new FrameworkPropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// Defaults to true; Init overwrites it from the EditMaps option, and when it is false only
        /// the existing-map path is offered.
        /// </summary>
        public static readonly DependencyProperty NewMapAllowedProperty =
          DependencyProperty.Register("NewMapAllowed", typeof(bool), typeof(CreateMapPopup), new PropertyMetadata(true));

        public static ImageSource GetNodeImage(DependencyObject depObj)
        {
            return (ImageSource)depObj.GetValue(NodeImageProperty);
        }

        public static void SetNodeImage(DependencyObject depObj, ImageSource value)
        {
            depObj.SetValue(NodeImageProperty, value);
        }

        public bool NewMapAllowed
        {
            get
            {
                return (bool)GetValue(NewMapAllowedProperty);
            }
            set
            {
                SetValue(NewMapAllowedProperty, value);
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Main comm thread for this dialog. It answers the root map request first and then every
        /// expansion that does not need another server, with its event handlers swapped between the
        /// two phases.
        /// </summary>
        private CommThread _commThread;
        /// <summary>
        /// Sentinel identifier for the "other servers" folder node; expansion recognises it by
        /// reference equality, so only this exact instance matches.
        /// </summary>
        private readonly object _folderOtherServers = new object();
        /// <summary>
        /// Sentinel identifier for the "current server" folder node, also matched by reference in
        /// the expansion handler.
        /// </summary>
        private readonly object _folderCurrentServer = new object();
        private BitmapImage _selectedImage;
        private Guid _selectedMapServerID = Guid.Empty;
        private TypeForTree _selectedExistingMap;
        /// <summary>
        /// Collects the root map reply until PopulateTreeview turns it into nodes and clears it.
        /// </summary>
        private List<TypeForTree> _typesFound = new List<TypeForTree>();
        /// <summary>
        /// Cleared by Shutdown and Cancel; the node-building loops test it so they stop adding
        /// items once the dialog is closing. It is volatile because comm and timer callbacks read
        /// it off the UI thread.
        /// </summary>
        private volatile bool _isRunning = true;
        private CommunicationController _commController;
        /// <summary>
        /// MaxValue means no unreachable-server failure has been seen yet; otherwise it holds the
        /// time of the first such failure, which starts the 10-second window before the tree shows
        /// the unavailable message.
        /// </summary>
        private DateTime _serverUnavailableSince = DateTime.MaxValue;
        private IWorkroom _workroom;
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer();
        /// <summary>
        /// Maps a request number to the tree expansion waiting for it. Entries are added before a
        /// request is sent and removed once its reply has been turned into nodes; keys must be
        /// unique across all comm threads because Dictionary.Add throws on a duplicate.
        /// </summary>
        private readonly Dictionary<int, ItemHasBeenExpandedASynchronousArgs> _expandedData = new Dictionary<int, ItemHasBeenExpandedASynchronousArgs>();
        /// <summary>
        /// Per-server comm threads created for single expansions, keyed by their request number;
        /// each is removed and shut down when its reply or failure arrives.
        /// </summary>
        private readonly Dictionary<int, CommThread> _alternateCommThreads = new Dictionary<int, CommThread>();
        private readonly Guid _typeMap = Constants.ConvertStringToGuid(Constants.objectTypeMap);
        private readonly Guid _relationTypeHotzone = Constants.ConvertStringToGuid(Constants.objectTypeHotzone);
        private IControllerManager _controllerManager;
        private MapChange _changeType;
        /// <summary>
        /// True only for hotzone map selection; it enables the two-folder tree layout and the
        /// follow-up lookups of maps that live on other servers.
        /// </summary>
        private bool _showOtherServers;
        /// <summary>
        /// Lock object guarding the lookup and update of _expandedForeignMaps in AddForeignMap.
        /// </summary>
        private readonly object _useForeignData = new object();
        /// <summary>
        /// For an expansion that found maps on other servers, holds the nodes gathered so far and
        /// how many foreign replies are still outstanding.
        /// </summary>
        private readonly Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData> _expandedForeignMaps = new Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData>();
        /// <summary>
        /// Starting retry delay in milliseconds for the error timer; the current value doubles from
        /// here after each failure.
        /// </summary>
        private int _defaultServiceCommInterval;
        private int _currentServiceCommInterval;
        private ILogger _clientLogger;
        private Timer _serviceCommErrorTimer;
        private ImageSource _mapImage;
        private ImageSource _folderImage;
        private ImageSource _serverImageConnected;
        private ImageSource _serverImageDisconnected;
        #endregion

        #region Properties

        internal BitmapImage SelectedImage
        {
            get
            {
                return _selectedImage;
            }
            set
            {
                _selectedImage = value;
            }
        }

        internal TypeForTree SelectedExistingMap
        {
            get
            {
                return _selectedExistingMap;
            }
        }

        internal Guid SelectedMapServerID
        {
            get
            {
                return _selectedMapServerID;
            }
        }

        [NotNull]
        internal IWorkroom Workroom
        {
            get
            {
                return _workroom;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// InitializeComponent runs first so the named controls exist before Init configures them.
        /// Both dependencies are checked for null before any state is assigned.
        /// </summary>
        internal CreateMapPopup([NotNull] IWorkroom workroom, string mapName, MapChange changeType, [NotNull] CommunicationController commController)
        {
            InitializeComponent();
            workroom.NullCheck();
            commController.NullCheck();
            Init(workroom, mapName, changeType, commController);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Closing the window by any route, including the OK and Cancel buttons setting
        /// DialogResult, ends up here, so comm threads and the timer are always released.
        /// </summary>
        private void CreateMapPopup_OnClosing(object sender, CancelEventArgs e)
        {
            Shutdown();
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            ApplicationController.ShowHelp(19);
        }

        /// <summary>
        /// Sets up the dialog for the given change kind: Rename only allows editing the name,
        /// BackgroundImage only allows browsing for an image, and any other kind offers new versus
        /// existing maps and loads the existing-map tree. A NullReferenceException during setup is
        /// logged at debug level rather than thrown. The logger is created part way through, so a
        /// failure before that point logs nothing because of the null-conditional call.
        /// </summary>
        private void Init(IWorkroom workroom, string mapName, MapChange changeType, CommunicationController commController)
        {
            try
            {
                _workroom = workroom;
                _controllerManager = _workroom.WindowManager.ControllerManager;
                _commController = commController;
                _changeType = changeType;

                // Hotzone targets may be maps on other servers, so this mode switches the tree to
                // the current-server and other-servers folder layout.
                if (_changeType == MapChange.HotzoneMap)
                {
                    _showOtherServers = true;
                }

                _checkBoxNewMap.Content = MapResources.MapSetup_CreateNewMap;
                _checkBoxExistingMap.Content = MapResources.MapSetup_UseExistingMap;
                _buttonBrowse.Content = MapResources.MapSetup_Browse;
                _buttonOK.Content = MapResources.MapSetup_OK;
                _buttonCancel.Content = MapResources.MapSetup_Cancel;
                label1.Content = MapResources.MapSetup_Name;

                _controllerManager.ThemeController.AddWpfControl(this);

                _mapImage = TryFindResource("ImgMapMap") as BitmapImage;
                _folderImage = TryFindResource("ScTreeGroupImage") as BitmapImage;
                _serverImageConnected = TryFindResource("ScTreeServerSiteImage") as BitmapImage;
                _serverImageDisconnected = TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;

                _clientLogger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

                // Check if "DRARIVEL Map Editing" option is on or not, set create map availability accordingly
                var option = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.EditMaps);
                // If the option is missing or is not an enum holding OptionAvailable, creating new
                // maps stays allowed.
                var isAvailable = true;
                if (option is EnumOption enumOption && enumOption.Value is OptionAvailable value)
                {
                    isAvailable = value == OptionAvailable.Available;
                }

                NewMapAllowed = isAvailable;

                _defaultServiceCommInterval = ClientApplicationConfiguration.MapTimeoutInGetVisualElementChanges;
                _currentServiceCommInterval = _defaultServiceCommInterval;

                // Set up the service comm error timer, which starts after each service comm error (the message goes to the log file)
                _serviceCommErrorTimer = new Timer();
                _serviceCommErrorTimer.Elapsed += OnServiceCommErrorTimerEvent;
                // With AutoReset off, the timer fires once per failure; the failure handler
                // re-arms it, which gives one retry per failure instead of a fixed polling rate.
                _serviceCommErrorTimer.AutoReset = false;

                if (NewMapAllowed)
                {
                    // Renaming keeps only the name box active: browsing, both check boxes and the
                    // tree are disabled, and the current name is prefilled.
                    if (changeType == MapChange.Rename)
                    {
                        _buttonBrowse.IsEnabled = false;
                        _checkBoxExistingMap.IsEnabled = false;
                        _checkBoxNewMap.IsEnabled = false;

                        _lazyTreeViewMaps.IsEnabled = false;

                        _textBoxMapName.Text = mapName;
                        _textBoxMapName.Focus();
                    }
                    else
                    {
                        if (changeType == MapChange.BackgroundImage)
                        {
                            // A background image change keeps the name fixed and leaves only the
                            // Browse button usable.
                            _textBoxMapName.Text = mapName;
                            _textBoxMapName.IsEnabled = false;
                            _checkBoxExistingMap.IsEnabled = false;
                            _checkBoxNewMap.IsEnabled = false;

                            _lazyTreeViewMaps.IsEnabled = false;
                        }
                        else
                        {
                            _checkBoxNewMap.IsChecked = true;
                            _textBoxMapName.Focus();
                        }
                    }
                }
                else
                {
                    // When new maps are not allowed, the existing-map path is preselected; the
                    // tree still loads through the default switch branch.
                    _checkBoxExistingMap.IsChecked = true;
                }

                // The map tree is loaded only for change kinds that can pick an existing map.
                // Rename and BackgroundImage never start a comm thread, so Shutdown finds
                // _commThread null for them.
                switch (changeType)
                {
                    case MapChange.BackgroundImage:
                        break;
                    case MapChange.Rename:
                        break;
                    default:
                        // A single placeholder node is shown until the root request answers or
                        // fails.
                        var loadingItems = new List<TreeViewItemData>();
                        TreeViewItemData loadingItem = new TreeViewItemData(null, MapResources.MapSetup_ExistingMapsLoading, false);
                        loadingItems.Add(loadingItem);
                        _lazyTreeViewMaps.ItemsSource = loadingItems;

                        MapCollection();
                        break;
                }
            }
            catch (NullReferenceException exception)
            {
                _clientLogger?.LogDebug("MAP: A NullReference was found when starting the Map Setup window. This was the error message: {ExceptionMessage}", exception.Message);
            }
        }


        internal void Shutdown()
        {
            // Setting this first makes any dispatcher work already queued stop adding nodes.
            _isRunning = false;

            if (_alternateCommThreads != null)
            {
                foreach (CommThread thread in _alternateCommThreads.Values)
                {
                    thread?.ShutDown();
                }

                _alternateCommThreads.Clear();
            }

            if (_commThread != null)
            {
                // Both handler pairs are removed because, depending on whether the root reply has
                // already arrived, either the initial or the Expanded pair is attached.
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;

                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEventExpanded;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEventExpanded;

                _commThread.ShutDown();
            }

            if (_serviceCommErrorTimer != null)
            {
                _serviceCommErrorTimer.Elapsed -= OnServiceCommErrorTimerEvent;
                _serviceCommErrorTimer.Dispose();
                _serviceCommErrorTimer = null;
            }

            if (_lazyTreeViewMaps != null)
            {
                _lazyTreeViewMaps.ItemsSource = null;
            }

            if (_imagePreview != null && _imagePreview.Source != null)
            {
                _imagePreview.Source = null;
            }
        }

        /// <summary>
        /// Starts the root request for every map object together with its hotzone relation. The
        /// reply goes to CommThread_GetAllObjectsOfTypeEvent and a failure goes to
        /// CommThread_CommunicationFailureEvent. If the controller or the created thread is null,
        /// nothing is requested and the loading placeholder remains.
        /// </summary>
        private void MapCollection()
        {
            if (_commController != null)
            {
                _commThread = _commController.CreateCommThread("MapCollectionCommThread");
                if (_commThread != null)
                {
                    _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEvent;
                    _commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
                    int requestNumber = _commThread.RequestNumber;
                    _commThread.BeginGetAllObjectsOfType(requestNumber, _typeMap, _relationTypeHotzone, null, 0, true);
                }
            }
        }

        /// <summary>
        /// Runs on a System.Timers thread pool thread after the backoff delay and repeats the root
        /// request. The reply reaches whichever handler pair is attached to _commThread at that
        /// moment.
        /// </summary>
        private void OnServiceCommErrorTimerEvent(object source, ElapsedEventArgs e)
        {
            if (_commThread != null)
            {
                var type = Constants.ConvertStringToGuid(Constants.objectTypeMap);
                var relationType = Constants.ConvertStringToGuid(Constants.objectTypeHotzone);
                int requestNumber = _commThread.RequestNumber;
                _commThread.BeginGetAllObjectsOfType(requestNumber, type, relationType, null, 0, true);
            }
        }

        /// <summary>
        /// Failure handler for the main thread's root request. It records when the server first
        /// became unreachable, replaces the tree with an unavailable message once failures have
        /// lasted more than 10 seconds, logs the fault and arms the retry timer with a growing
        /// delay.
        /// </summary>
        private void CommThread_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            if (faultType == FaultType.EndpointNotFound ||
                faultType == FaultType.InvalidAuthentication)
            {
                // Only the first unreachable-type failure sets the timestamp, because any later
                // time is greater than the stored one.
                if (_serverUnavailableSince > DateTime.Now)
                {
                    _serverUnavailableSince = DateTime.Now;
                }
            }

            // Example: first EndpointNotFound at 12:00:00 and another failure at 12:00:11;
            // 12:00:00 plus 10 s is earlier than now, so the message is shown. A failure at
            // 12:00:05 leaves the loading node in place.
            if (_serverUnavailableSince != DateTime.MaxValue &&
                _serverUnavailableSince + new TimeSpan(0, 0, 0, 10, 0) < DateTime.Now)
            {
                // The tree belongs to the UI thread, and this handler may run on a comm thread, so
                // the update is posted to the dispatcher.
                Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal, new ThreadStart(
                    delegate()
                    {
                        _lazyTreeViewMaps.ItemsSource = null;

                        // Set message
                        List<TreeViewItemData> items = new List<TreeViewItemData>();
                        TreeViewItemData item = new TreeViewItemData(null, MapResources.Map_ServerUnavailable, false);
                        items.Add(item);
                        _lazyTreeViewMaps.ItemsSource = items;
                    }));
            }

            _clientLogger.LogError("MAP: PlugIn communication failure - {FaultType}-  for call {TypeOfCall}", faultType, typeOfCall);

            // Start the server comm error timer so that we can attempt to reconnect
            if (!_serviceCommErrorTimer.Enabled)
            {
                // Exponential backoff with a cap. Example with a default of 2000 ms and a cap of
                // 30000: the retries wait 4000, 8000, 16000 and then 30000 ms. While the timer is
                // pending, further failures do not change the delay.
                _currentServiceCommInterval *= 2;
                if (_currentServiceCommInterval > Constants.MaxCommErrorInterval)
                {
                    _currentServiceCommInterval = Constants.MaxCommErrorInterval;
                }

                _serviceCommErrorTimer.Interval = _currentServiceCommInterval;
                _serviceCommErrorTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Reply to the root request. The found maps are collected, and _commThread's handlers are
        /// switched to the Expanded pair so that later replies on this thread are treated as node
        /// expansions keyed through _expandedData. Then the tree is built. Everything runs on the
        /// UI thread through the dispatcher.
        /// </summary>
        private void CommThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            Dispatcher.InvokeOrCall(DispatcherPriority.Normal, () =>
            {
                try
                {
                    if (_typesFound != null && typesFound != null)
                    {
                        if (_controllerManager != null)
                        {
                            _typesFound.AddRange(typesFound);
                        }
                    }

                    _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                    _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;

                    _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEventExpanded;
                    _commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEventExpanded;

                    PopulateTreeview();
                }
                catch (NullReferenceException exception)
                {
                    _clientLogger?.LogDebug("MAP: A NullReference was found when receiving maps in the Map Setup window. This was the error message: {ExceptionMessage}", exception.Message);
                }
            });
        }

        /// <summary>
        /// Builds the root nodes from _typesFound. Outside hotzone mode this is a sorted flat list
        /// of non-cyclic maps with no server id. In hotzone mode it is the current-server folder
        /// plus the other-servers folder, each expanded on demand. With nothing found, a message
        /// node is shown and the dialog is forced onto the new-map path.
        /// </summary>
        private void PopulateTreeview()
        {
            try
            {
                if (_typesFound != null && _typesFound.Count > 0)
                {
                    Dispatcher.InvokeOrCall(DispatcherPriority.Normal, () =>
                    {
                        List<TreeViewItemData> nodes = new List<TreeViewItemData>();

                        // _showOtherServers is set only for HotzoneMap, so this branch is taken
                        // exactly when the change kind is not HotzoneMap.
                        if (_changeType != MapChange.HotzoneMap && (!_showOtherServers))
                        {
                            foreach (TypeForTree type in _typesFound)
                            {
                                if (!_isRunning)
                                {
                                    break;
                                }

                                if (!type.IsCyclic)
                                {
                                    // Guid.Empty as server id means the map's own ID.ServerID, or
                                    // else the main comm thread, is used when it is expanded or
                                    // chosen.
                                    var mapID = new MapID(type, Guid.Empty);
                                    TreeViewItemData item = new TreeViewItemData(mapID, type.Name, true);
                                    SetNodeImage(item, _mapImage);
                                    nodes.Add(item);
                                }
                            }

                            nodes.Sort(_nodeComparer);
                        }
                        else
                        {
                            TreeViewItemData item = new TreeViewItemData(_folderCurrentServer, MapResources.MapSetup_FolderMasterServer, true);
                            SetNodeImage(item, _folderImage);
                            nodes.Add(item);
                        }

                        if (_changeType == MapChange.HotzoneMap && _showOtherServers)
                        {
                            TreeViewItemData item = new TreeViewItemData(_folderOtherServers, MapResources.MapSetup_FolderOtherServers, true);
                            SetNodeImage(item, _folderImage);
                            nodes.Add(item);
                        }

                        _lazyTreeViewMaps.ItemsSource = nodes;

                        // Cleared so that a later root reply, for example after a timer retry,
                        // does not duplicate nodes.
                        _typesFound.Clear();
                    });
                }
                else
                {
                    if (_isRunning)
                    {
                        Dispatcher.BeginInvoke(
                            DispatcherPriority.Normal, new ThreadStart(
                            delegate()
                            {
                                TreeViewItemData itemData = new TreeViewItemData(null, MapResources.MapSetup_NoExistingMapsFound, false);
                                List<TreeViewItemData> items = new List<TreeViewItemData> { itemData };
                                _lazyTreeViewMaps.ItemsSource = items;

                                // disable buttons and check boxes
                                _lazyTreeViewMaps.IsEnabled = false;
                                _checkBoxExistingMap.IsEnabled = false;
                                // Forcing the new-map box on fires checkBoxNewMap_Checked, which
                                // enables Browse and the name box; the box is then disabled so it
                                // cannot be unchecked.
                                if (_changeType != MapChange.Rename)
                                {
                                    _checkBoxNewMap.IsChecked = true;
                                    _checkBoxNewMap.IsEnabled = false;
                                }
                            }));
                    }
                }
            }
            catch (NullReferenceException exception)
            {
                _clientLogger?.LogDebug("MAP: A NullReference was found when cancelling the Map Setup window. This was the error message: {ExceptionMessage}", exception.Message);
            }
        }

        /// <summary>
        /// Called by the lazy tree when a node is expanded. It picks the data source from the node
        /// identifier: the current-server folder uses the main thread, the other-servers folder is
        /// built at once from the camera group hierarchy, a server group gets its own comm thread,
        /// and a map asks for its child maps. Asynchronous cases record the args under the request
        /// number so the reply can find the node.
        /// </summary>
        private void LazyTreeViewMaps_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            TreeViewItemData nodeData = args.Data;
            if (nodeData != null)
            {
                object nodeIdentifier = nodeData.Identifier;

                if (nodeIdentifier == _folderCurrentServer)
                {
                    // The reply goes to CommThread_GetAllObjectsOfTypeEventExpanded, because the
                    // root reply has already switched the handlers.
                    int requestNumber = _commThread.RequestNumber;
                    _expandedData.Add(requestNumber, args);

                    _commThread.BeginGetAllObjectsOfType(requestNumber, _typeMap, _relationTypeHotzone, null, 0, true);
                }
                else if (nodeIdentifier == _folderOtherServers)
                {
                    var items = new List<TreeViewItemData>();

                    if (_controllerManager != null &&
                        _controllerManager.ApplicationController != null &&
                        _controllerManager.ApplicationController.SystemInformation != null &&
                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null &&
                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null)
                    {
                        // Only the first top-level group flagged as management server is used, and
                        // only its direct children that are also management servers become server
                        // nodes; the loop breaks after that group.
                        foreach (CameraGroup cameraGroup in
                            _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups)
                        {
                            if (cameraGroup.IsManagementServer)
                            {
                                foreach (CameraGroup innerCamereGroup in cameraGroup.CameraGroups)
                                {
                                    if (innerCamereGroup.IsManagementServer)
                                    {
                                        TreeViewItemData serverNode =
                                            new TreeViewItemData(innerCamereGroup, innerCamereGroup.Name, true, args.Data);
                                        SetNodeImage(serverNode, GetServerImage(innerCamereGroup));
                                        items.Add(serverNode);
                                    }
                                }

                                break;
                            }
                        }
                    }

                    // The callback runs even when the list is empty, so the node stops waiting.
                    args.CallBackMethod(args.Data, items);
                }
                else if (nodeIdentifier is CameraGroup group)
                {
                    var communicationController = _commController.CreateCommThread("MapSetupServer_" + group.Name, group.ServerId);
                    // A thread that is not running after creation means the server cannot be
                    // reached; the node gets a server-down child and the thread is ended at once.
                    if (communicationController.Running)
                    {
                        int requestId = communicationController.RequestNumber;
                        communicationController.GetAllObjectsOfTypeEvent += DifferentServerComm_GetAllObjectsOfTypeEvent;
                        communicationController.CommunicationFailureEvent += DifferentServerComm_CommunicationFailureEvent;

                        _alternateCommThreads.Add(requestId, communicationController);
                        _expandedData.Add(requestId, args);
                        communicationController.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
                    }
                    else
                    {
                        AddServerDownNode(group.ServerId, args);
                        communicationController.ShutDown();
                    }
                }
                else if (nodeIdentifier is MapID)
                {
                    var mapId = (MapID)nodeIdentifier;
                    TypeForTree map = mapId.Map;
                    Guid serverId = Guid.Empty;
                    // The server to ask is the map's own ID.ServerID if set, otherwise the server
                    // id carried in the MapID node; with neither, the main comm thread is used.
                    if (map != null && map.ID != null)
                    {
                        if (map.ID.ServerID != Guid.Empty)
                        {
                            serverId = map.ID.ServerID;
                        }
                        else if (mapId.ServerID != Guid.Empty)
                        {
                            serverId = mapId.ServerID;
                        }

                        if (serverId != Guid.Empty)
                        {
                            CommThread di = _commController.CreateCommThread("MapSetupServer_DifferentServerCommThread", serverId);
                            int requestId = di.RequestNumber;
                            di.GetAllObjectsOfTypeEvent += DifferentServerComm_GetAllObjectsOfTypeEvent;
                            di.CommunicationFailureEvent += DifferentServerComm_CommunicationFailureEvent;

                            _alternateCommThreads.Add(requestId, di);
                            _expandedData.Add(requestId, args);
                            // The last three arguments ask for the children of map.ID.ID, whereas
                            // the root and server requests pass null, 0 and true.
                            di.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, map.ID.ID, 1, false);
                        }
                        else
                        {
                            int requestNumber = _commThread.RequestNumber;
                            _expandedData.Add(requestNumber, args);
                            _commThread.BeginGetAllObjectsOfType(requestNumber, _typeMap, _relationTypeHotzone, map.ID.ID, 1, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Failure on a per-server thread started for a server or map expansion. The thread is
        /// removed, detached and shut down first, and its server id is kept for the message. Only
        /// unreachable, authentication and busy faults produce a server-down node; for other faults
        /// the expansion gets no callback here.
        /// </summary>
        private void DifferentServerComm_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            int requestId = reqObj.RequestID;
            Guid serverId = Guid.Empty;
            if (_alternateCommThreads.TryGetValue(requestId, out CommThread thread))
            {
                serverId = thread.ServerID;

                // Remove the blocked dynamic communication thread from our list to prevent memory leaks
                _alternateCommThreads.Remove(requestId);
                thread.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
                thread.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;

                thread.ShutDown();
            }

            switch (faultType)
            {
                case FaultType.EndpointNotFound:
                case FaultType.InvalidAuthentication:
                case FaultType.ServerBusyNotification:
                    {
                        AddSubNodes(null, requestId, serverId, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reply from a per-server thread. Its server id is passed on so the created map nodes
        /// remember which server to ask when they are expanded. Afterwards the thread is removed,
        /// detached and shut down.
        /// </summary>
        private void DifferentServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (_alternateCommThreads.TryGetValue(requestID, out CommThread comm))
            {
                AddSubNodes(typesFound, requestID, comm.ServerID, false);

                //Remove the blocked dynamic communication thread from our list to prevent memory leaks
                _alternateCommThreads.Remove(requestID);
                comm.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
                comm.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;

                comm.ShutDown();
            }
        }

        /// <summary>
        /// Expansion reply on the main thread; Guid.Empty marks the maps as belonging to the
        /// current server.
        /// </summary>
        private void CommThread_GetAllObjectsOfTypeEventExpanded(TypeForTree[] typesFound, int requestID)
        {
            AddSubNodes(typesFound, requestID, Guid.Empty, false);
        }

        private void CommThread_CommunicationFailureEventExpanded(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            switch (faultType)
            {
                case FaultType.EndpointNotFound:
                case FaultType.InvalidAuthentication:
                case FaultType.ServerBusyNotification:
                    {
                        // isServerUnavailable is true here, so AddSubNodes shows a server-down
                        // node instead of enumerating the null array.
                        AddSubNodes(null, reqObj.RequestID, _commThread.ServerID, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns an expansion reply into child nodes on the UI thread. Non-cyclic local maps become
        /// map nodes tagged with serverID. Maps that carry their own server id are gathered as
        /// foreign only in hotzone mode and dropped otherwise. A management-server group also gets
        /// its child server nodes. Without foreign maps the list is sorted and handed to the
        /// callback. Otherwise one request per foreign map is started, and AddForeignMap delivers
        /// the list after the last reply.
        /// </summary>
        private void AddSubNodes(TypeForTree[] typesFound, int requestID, Guid serverID, bool isServerUnavailable)
        {
            if (_expandedData.TryGetValue(requestID, out ItemHasBeenExpandedASynchronousArgs asynchronousArgs))
            {
                Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal, new ThreadStart(
                    delegate()
                    {
                        if (!isServerUnavailable)
                        {
                            var foreignTypeFound = new List<TypeForTree>();
                            var newNodes = new List<TreeViewItemData>();

                            // typesFound is enumerated without a null check, so callers must pass
                            // an array whenever isServerUnavailable is false; every failure path
                            // passes null with true.
                            foreach (TypeForTree type in typesFound)
                            {
                                if (!_isRunning)
                                {
                                    break;
                                }

                                if (!type.IsCyclic)
                                {
                                    // A non-empty ID.ServerID means the map is stored on another
                                    // server, so its node must come from that server.
                                    if (type.ID.ServerID != Guid.Empty)
                                    {
                                        if (_changeType == MapChange.HotzoneMap && _showOtherServers)
                                        {
                                            foreignTypeFound.Add(type);
                                        }
                                    }
                                    else
                                    {
                                        var mapId = new MapID(type, serverID);
                                        TreeViewItemData item = new TreeViewItemData(mapId, type.Name, true, asynchronousArgs.Data);
                                        SetNodeImage(item, _mapImage);
                                        newNodes.Add(item);
                                    }
                                }
                            }

                            if (asynchronousArgs.Data.Identifier is CameraGroup serverGroup)
                            {
                                if (serverGroup.IsManagementServer)
                                {
                                    foreach (CameraGroup group in serverGroup.CameraGroups)
                                    {
                                        if (group.IsManagementServer)
                                        {
                                            TreeViewItemData item = new TreeViewItemData(group, group.Name, true, asynchronousArgs.Data);
                                            SetNodeImage(item, GetServerImage(group));
                                            newNodes.Add(item);
                                        }
                                    }
                                }
                            }

                            if (foreignTypeFound.Count == 0)
                            {
                                newNodes.Sort(_nodeComparer);
                                asynchronousArgs.CallBackMethod.Invoke(asynchronousArgs.Data, newNodes);
                            }
                            else
                            {
                                // The count is the number of foreign maps, not servers. Each of
                                // their replies, good or failed, decrements it in AddForeignMap,
                                // and the callback fires when it reaches one before the last
                                // decrement.
                                _expandedForeignMaps.Add(asynchronousArgs,
                                    new ForeignData(newNodes, foreignTypeFound.Count));
                                foreach (TypeForTree type in foreignTypeFound)
                                {
                                    CommThread commThread = _commController.CreateCommThread("MapSetupDifferentServerCommThread", type.ID.ServerID);
                                    if (commThread.Running)
                                    {
                                        int reqNumber = commThread.RequestNumber;
                                        commThread.GetAllObjectsOfTypeEvent += ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                                        commThread.CommunicationFailureEvent += ForeignMapsServerComm_CommunicationFailureEvent;

                                        _alternateCommThreads.Add(reqNumber, commThread);
                                        _expandedData.Add(reqNumber, asynchronousArgs);
                                        commThread.BeginGetAllObjectsOfType(reqNumber, _typeMap, _relationTypeHotzone, type.ID.ID, 0, true);
                                    }
                                    else
                                    {
                                        // For an unreachable server a synthetic reply is fed
                                        // straight to AddForeignMap with the unavailable flag, so
                                        // it still counts down and the expansion completes.
                                        int reqNumber = commThread.RequestNumber;
                                        _expandedData.Add(reqNumber, asynchronousArgs);
                                        AddForeignMap(new[] { new TypeForTree() }, reqNumber, type.ID.ServerID, true);
                                        commThread.ShutDown();
                                    }
                                }
                            }
                        }
                        else
                        {
                            AddServerDownNode(serverID, asynchronousArgs);
                        }

                        // The request is finished; the foreign lookups use their own request
                        // numbers, which still map to the same args.
                        _expandedData.Remove(requestID);
                    }));
            }
        }

        /// <summary>
        /// Failure for one foreign-map lookup. After the thread is cleaned up, the three
        /// unreachable-type faults add a server-down entry through a synthetic one-element array so
        /// the outstanding count still drops. Other faults leave the count unchanged.
        /// </summary>
        private void ForeignMapsServerComm_CommunicationFailureEvent(CommThread sender, FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            int requestId = reqObj.RequestID;
            Guid serverId = Guid.Empty;
            if (_alternateCommThreads.TryGetValue(requestId, out CommThread di))
            {
                serverId = di.ServerID;

                // Remove the blocked dynamic communication thread from our list to prevent memory leaks
                _alternateCommThreads.Remove(requestId);
                di.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                di.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;

                di.ShutDown();
            }

            switch (faultType)
            {
                case FaultType.EndpointNotFound:
                case FaultType.InvalidAuthentication:
                case FaultType.ServerBusyNotification:
                    {
                        AddForeignMap(new[] { new TypeForTree() }, requestId, serverId, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reply for one foreign-map lookup; only the first element of the array is used by
        /// AddForeignMap.
        /// </summary>
        private void ForeignMapsServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (_alternateCommThreads.TryGetValue(requestID, out CommThread comm))
            {
                AddForeignMap(typesFound, requestID, comm.ServerID, false);

                //Remove the blocked dynamic communication thread from our list to prevent memory leaks
                _alternateCommThreads.Remove(requestID);
                comm.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                comm.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;

                comm.ShutDown();
            }
        }

        /// <summary>
        /// Adds one foreign map, or a server-down node, to the pending list of an expansion and
        /// counts down. Example with 3 foreign maps: the first reply stores count 2, the second
        /// stores 1, and the third sees 1, sorts, calls back and removes the entry. An empty or
        /// null array, or an unknown request, is ignored.
        /// </summary>
        private void AddForeignMap(TypeForTree[] typeFound, int requestID, Guid serverID, bool isServerUnavailable)
        {
            if (typeFound != null && typeFound.Length > 0 && _expandedData.TryGetValue(requestID, out ItemHasBeenExpandedASynchronousArgs args))
            {
                lock (_useForeignData)
                {
                    // If there is no pending entry, the expansion has already completed or never
                    // deferred, and the reply is dropped.
                    if (_expandedForeignMaps.TryGetValue(args, out var foreignData))
                    {
                        Dispatcher.InvokeOrCall(DispatcherPriority.Normal, () =>
                        {
                            var subItems = foreignData.FoundItems;

                            var mapId = new MapID(typeFound[0], serverID);
                            TreeViewItemData newItemData;
                            if (!isServerUnavailable)
                            {
                                newItemData = new TreeViewItemData(mapId, typeFound[0].Name, true, args.Data);
                                SetNodeImage(newItemData, _mapImage);
                            }
                            else
                            {
                                newItemData = CreateServerDownNode(serverID, args);
                            }

                            subItems.Add(newItemData);

                            if (foreignData.Count == 1)
                            {
                                subItems.Sort(_nodeComparer);

                                args.CallBackMethod.Invoke(args.Data, subItems);

                                _expandedForeignMaps.Remove(args);
                            }
                            else
                            {
                                // A new ForeignData with the same list and one fewer outstanding
                                // reply replaces the stored entry.
                                ForeignData newForeignData =
                                    new ForeignData(subItems, foreignData.Count - 1);
                                _expandedForeignMaps.Remove(args);
                                _expandedForeignMaps.Add(args, newForeignData);
                            }
                        });
                    }
                }

                _expandedData.Remove(requestID);
            }
        }

        /// <summary>
        /// Completes an expansion with a single server-down child. Nothing happens without a
        /// ServerCommandController, since the node text needs the server name.
        /// </summary>
        private void AddServerDownNode(Guid serverId, ItemHasBeenExpandedASynchronousArgs args)
        {
            if (_controllerManager != null && _controllerManager.ServerCommandController != null)
            {
                TreeViewItemData newItemData = CreateServerDownNode(serverId, args);
                List<TreeViewItemData> newTreeData = new List<TreeViewItemData>() { newItemData };
                args.CallBackMethod(args.Data, newTreeData);
            }
        }

        /// <summary>
        /// The message node has no identifier, so the expansion handler, the sort comparer and OK
        /// treat it as neither a map nor a server.
        /// </summary>
        private TreeViewItemData CreateServerDownNode(Guid serverId, ItemHasBeenExpandedASynchronousArgs args)
        {
            string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
            TreeViewItemData newItemData = new TreeViewItemData(null, string.Format(System.Globalization.CultureInfo.CurrentCulture, MapResources.MapTrees_ServerNotAvailable, serverName), false, args.Data);
            return newItemData;
        }

        /// <summary>
        /// Checks the dialog's choices in a fixed order: the new-map box first, then the
        /// existing-map box, then the rename case and the background-image case, and otherwise an
        /// empty-name message. DialogResult is set to true only when the active path is complete;
        /// otherwise a message explains what is missing and the dialog stays open.
        /// </summary>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (_checkBoxNewMap.IsChecked.HasValue)
            {
                if (_checkBoxNewMap.IsChecked.Value)
                {
                    if (_textBoxMapName != null && _textBoxMapName.Text != null)
                    {
                        // A new map needs both a non-empty name and a successfully loaded image.
                        if (!_textBoxMapName.Text.Equals("") && SelectedImage != null)
                        {
                            DialogResult = true;
                            return;
                        }

                        WpfMessageBox.Show(this, MapResources.MapSetup_LackOfNameOrImage, MapResources.MapSetup_Title);
                        return;
                    }

                    // With the new-map box checked but no name box, the click does nothing.
                    return;
                }
            }

            if (_checkBoxExistingMap.IsChecked.HasValue)
            {
                if (_checkBoxExistingMap.IsChecked.Value)
                {
                    if (_lazyTreeViewMaps != null && _lazyTreeViewMaps.SelectedItem != null)
                    {
                        TreeViewItemData item = _lazyTreeViewMaps.SelectedItem as TreeViewItemData;
                        // Only map nodes can be chosen; folders, servers and message nodes fall
                        // through to the no-selection message.
                        if (item != null && item.Identifier is MapID)
                        {
                            var map = (MapID)item.Identifier;

                            _selectedExistingMap = map.Map;

                            if (map.Map != null && map.Map.ID != null)
                            {
                                // The server id follows the same rule as expansion: the map's own
                                // server if set, otherwise the server recorded in the node, which
                                // is Guid.Empty for local maps.
                                if (map.Map.ID.ServerID != Guid.Empty)
                                {
                                    _selectedMapServerID = map.Map.ID.ServerID;
                                }
                                else
                                {
                                    _selectedMapServerID = map.ServerID;
                                }
                            }

                            DialogResult = true;
                            return;
                        }

                        // Inform of unsuccessful settings
                        if (NewMapAllowed)
                        {
                            WpfMessageBox.Show(this, MapResources.MapSetup_NoMapSelected, MapResources.MapSetup_Title);
                        }
                        else
                        {
                            WpfMessageBox.Show(this, MapResources.MapSetup_NoMapSelectedOnlyExistingAllowed, MapResources.MapSetup_Title);
                        }
                        return;
                    }

                    if (NewMapAllowed)
                    {
                        WpfMessageBox.Show(this, MapResources.MapSetup_NoMapSelected, MapResources.MapSetup_Title);
                    }
                    else
                    {
                        WpfMessageBox.Show(this, MapResources.MapSetup_NoMapSelectedOnlyExistingAllowed, MapResources.MapSetup_Title);
                    }
                    return;
                }
            }

            // Checkmarks are false but they are grayed, so maybe we changed the name of an existing map? Or checkmarks not relevant now, due to WorkSpace
            if (!string.IsNullOrEmpty(_textBoxMapName.Text) && _changeType != MapChange.BackgroundImage)
            {
                DialogResult = true;
                return;
            }

            if (_changeType == MapChange.BackgroundImage)
            {
                // we changed background image
                if (SelectedImage != null)
                {
                    DialogResult = true;
                    return;
                }

                WpfMessageBox.Show(this, MapResources.MapSetup_LackOfNameOrImage, MapResources.MapSetup_Title);
                return;
            }

            // inform that at least the first option MUST be chosen or their settings are useless
            WpfMessageBox.Show(this, MapResources.MapSetup_EmptyMapName, MapResources.MapSetup_Title);
        }

        /// <summary>
        /// Clearing _isRunning stops pending node building; setting DialogResult closes the window,
        /// which runs Shutdown through the Closing handler.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            _isRunning = false;
            DialogResult = false;
        }

        /// <summary>
        /// Keeps the two boxes exclusive. Checking new map enables Browse and the name box, clears
        /// any typed name, and unchecks existing map, which runs checkBox_Unchecked for it.
        /// </summary>
        private void checkBoxNewMap_Checked(object sender, RoutedEventArgs e)
        {
            if (_buttonBrowse != null)
            {
                _buttonBrowse.IsEnabled = true;
            }

            if (_textBoxMapName != null)
            {
                _textBoxMapName.Text = null;
                _textBoxMapName.IsEnabled = true;
            }

            if (_checkBoxExistingMap != null)
            {
                if (_checkBoxExistingMap.IsChecked.HasValue)
                {
                    if (_checkBoxExistingMap.IsChecked.Value)
                    {
                        _checkBoxExistingMap.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the new-map handler: checking existing map unchecks new map, disables Browse,
        /// and clears and disables the name box.
        /// </summary>
        private void checkBoxExistingMap_Checked(object sender, RoutedEventArgs e)
        {
            if (_checkBoxNewMap != null)
            {
                if (_checkBoxNewMap.IsChecked.HasValue)
                {
                    if (_checkBoxNewMap.IsChecked.Value)
                    {
                        _buttonBrowse.IsEnabled = false;
                        _checkBoxNewMap.IsChecked = false;
                    }
                }
            }

            if (_textBoxMapName != null)
            {
                _textBoxMapName.Text = null;
                _textBoxMapName.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unchecking either box checks the other, so one path is always selected. Unchecking new
        /// map also discards the chosen image, and the other box is checked only if it is enabled.
        /// Unchecking existing map clears the recorded map, its server id and the tree selection.
        /// </summary>
        private void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                if (checkBox.Equals(_checkBoxNewMap))
                {
                    // jesli nie zaznaczymy tworzenia nowej mapy, to "Use existing" musi byc zaznaczone
                    if (_checkBoxExistingMap.IsEnabled)
                    {
                        _checkBoxExistingMap.IsChecked = true;
                    }

                    _imagePreview.Source = null;
                    SelectedImage = null;
                    if (_buttonBrowse != null)
                    {
                        _buttonBrowse.IsEnabled = false;
                    }

                    return;
                }

                if (checkBox.Equals(_checkBoxExistingMap))
                {
                    _selectedExistingMap = null;
                    _selectedMapServerID = Guid.Empty;

                    TreeViewItemData itemData = _lazyTreeViewMaps.SelectedItem as TreeViewItemData;
                    if (itemData != null)
                    {
                        itemData.IsSelected = false;
                    }

                    _checkBoxNewMap.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Lets the user pick one image file, loads it, and applies size limits before accepting
        /// it. Files over 20480000 bytes are refused. Images of 25000000 pixels or more are refused
        /// after loading. Files over 10240000 bytes or images over 10000000 pixels are accepted
        /// with a warning. Accepted images are previewed and may supply a default map name.
        /// </summary>
        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            bool? result;
            Win32FileDialog dlg = new Win32FileDialog { Multiselect = false };

            dlg.Filter = MapResources.MapSetup_ImageFiles + " (*.bmp, *.gif, *.jpg, *.jpeg, *.png, *.tif, *.tiff, *.wmp)" +
                         "|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.wmp";

            result = dlg.ShowDialog();
            if (result is true)
            {
                try
                {
                    string fileName = dlg.FileName;
                    FileInfo info = new FileInfo(fileName);
                    if (info.Length <= 20480000)
                    {
                        SelectedImage = new BitmapImage();
                        SelectedImage.BeginInit();
                        // OnLoad decodes the whole file during EndInit, so the file is not kept
                        // open afterwards; Freeze makes the bitmap immutable and usable from other
                        // threads.
                        SelectedImage.CacheOption = BitmapCacheOption.OnLoad;
                        SelectedImage.UriSource = new Uri(fileName);
                        SelectedImage.EndInit();
                        SelectedImage.Freeze();
                        // Example: a 4000 by 3000 image is 12000000 pixels, below the 25000000
                        // refusal limit but above 10000000, so it is accepted with the resolution
                        // warning, unless the file exceeds 10240000 bytes, in which case the size
                        // warning is shown instead.
                        int x = SelectedImage.PixelWidth * SelectedImage.PixelHeight;

                        if (x < 25000000)
                        {
                            if (info.Length > 10240000)
                            {
                                WpfMessageBox.Show(this, MapResources.MapSetup_ImageSizeWarning, MapResources.MapSetup_Title);
                            }
                            else if (x > 10000000)
                            {
                                WpfMessageBox.Show(this, MapResources.MapSetup_ImageResolutionWarning, MapResources.MapSetup_Title);
                            }

                            _imagePreview.Source = SelectedImage;

                            string name = "";
                            // The last path segment is the file name, for example floor1.png from
                            // a full path, which SetMapName turns into floor1.
                            string[] pieces = fileName.Split(Path.DirectorySeparatorChar);
                            if (pieces.Length > 0)
                            {
                                name = pieces[pieces.Length - 1];
                            }

                            SetMapName(name);
                        }
                        else
                        {
                            SelectedImage = null;
                            WpfMessageBox.Show(this, MapResources.MapSetup_ImageResolutionTooHigh, MapResources.MapSetup_Title);
                        }
                    }
                    else
                    {
                        WpfMessageBox.Show(this, MapResources.MapSetup_ImageLargerThenAllowed, MapResources.MapSetup_Title);
                    }

                    info = null;
                    dlg = null;
                }
                catch (UriFormatException)
                {
                    WpfMessageBox.Show(this, MapResources.MapSetup_ImageBadPath, MapResources.MapSetup_Title);
                    var filename = "";
                    if (dlg != null)
                    {
                        filename = dlg.FileName;
                    }

                    _clientLogger.LogError("MAP: The format of the URI used for the map image was not correct. The URI was: {FileName}", filename);
                    SelectedImage = null;
                }
                catch (ArgumentNullException)
                {
                    _clientLogger.LogError("MAP: No URI was provided when trying to get the map image");
                    SelectedImage = null;
                }
                catch (InvalidOperationException)
                {
                    WpfMessageBox.Show(this, MapResources.MapSetup_ImageDoesNotExist, MapResources.MapSetup_Title);
                    _clientLogger.LogError("MAP: It was not possible to load the selected image.");
                    SelectedImage = null;
                }
                catch (NotSupportedException)
                {
                    WpfMessageBox.Show(this, MapResources.MapSetup_ImageUnsupportedFormat, MapResources.MapSetup_Title);
                    _clientLogger.LogDebug("MAP: A bad image format was selected.");
                    SelectedImage = null;
                }
                catch (UnauthorizedAccessException)
                {
                    WpfMessageBox.Show(this, MapResources.MapSetup_ImageBadPath, MapResources.MapSetup_Title);
                    var filename = "";
                    if (dlg != null)
                    {
                        filename = dlg.FileName;
                    }

                    _clientLogger?.LogError("MAP: The URI for the Map could not be accessed. This could be a Windows 2008 issue. The URI was: {FileName}", filename);
                    SelectedImage = null;
                }
            }
            else
            {
                // Cancelling the file dialog also drops any image chosen earlier.
                SelectedImage = null;
                _imagePreview.Source = null;
            }
        }

        /// <summary>
        /// Fills the name box from the file name without its extension, but only when the box is
        /// empty, so a typed name is kept. A name with no dot gives an empty string; for a.b.png
        /// the text becomes a.b.
        /// </summary>
        private void SetMapName(string fileName)
        {
            if (_textBoxMapName != null)
            {
                if (_textBoxMapName.Text == null || (_textBoxMapName.Text.Equals("")))
                {
                    string name = "";
                    int i = fileName.LastIndexOf('.');
                    if (i != -1)
                    {
                        name = fileName.Substring(0, i);
                    }

                    _textBoxMapName.Text = name;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void TreeViewMaps_GotFocus(object sender, RoutedEventArgs e)
        {
            _checkBoxExistingMap.IsChecked = true;
        }

        /// <summary>
        /// Gets the server image.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>Server image.</returns>
        private ImageSource GetServerImage(Group group)
        {
            // Servers whose info has no configuration are drawn with the error icon.
            if (!group.ServerInfo.HasConfiguration)
            {
                return _serverImageDisconnected;
            }

            return _serverImageConnected;
        }

        /// <summary>
        /// Identifier for map nodes: the map plus the server it was loaded from, or Guid.Empty for
        /// the current server.
        /// </summary>
        private class MapID
        {
            public Guid ServerID { get; set; }

            public TypeForTree Map { get; set; }

            public MapID(TypeForTree map, Guid serverID)
            {
                this.Map = map;
                this.ServerID = serverID;
            }
        }

        /// <summary>
        /// Pending state of one expansion waiting for foreign-map replies: the nodes gathered so
        /// far and how many replies are still due.
        /// </summary>
        private class ForeignData
        {
            public List<TreeViewItemData> FoundItems { get; set; }

            public int Count { get; set; }

            public ForeignData(List<TreeViewItemData> foundItems, int count)
            {
                this.FoundItems = foundItems;
                this.Count = count;
            }
        }

        /// <summary>
        /// Orders sibling nodes: map nodes before server group nodes, then nodes that already have
        /// sub-items before those without, then headers in logical order, where
        /// StringLogicalComparer compares digit runs by value. Null nodes are rejected with
        /// ArgumentException.
        /// </summary>
        private class TreeNodeSortComparer : IComparer<TreeViewItemData>
        {
            public int Compare(TreeViewItemData x, TreeViewItemData y)
            {
                if (x == null)
                {
                    throw new ArgumentException();
                }

                if (y == null)
                {
                    throw new ArgumentException();
                }

                if (x.Identifier is CameraGroup && y.Identifier is MapID)
                {
                    return 1;
                }

                if (y.Identifier is CameraGroup && x.Identifier is MapID)
                {
                    return -1;
                }

                bool xHasSubItems = false;
                bool yHasSubItems = false;
                if (x.SubItems.Count > 0)
                {
                    xHasSubItems = true;
                }

                if (y.SubItems.Count > 0)
                {
                    yHasSubItems = true;
                }

                if (xHasSubItems != yHasSubItems)
                {
                    if (xHasSubItems)
                    {
                        return -1;
                    }

                    return 1;
                }

                var xString = x.Header as string;
                var yString = y.Header as string;

                if (xString != null && yString != null)
                {
                    return StringLogicalComparer.Compare(xString, yString);
                }

                // Non-string headers, such as message nodes built from formatted text held
                // elsewhere, compare as equal and keep no defined order among themselves.
                return 0;
            }
        }

        #endregion Private methods
    }
}
