/*
 * Drives a setup dialog where the user picks a map from a lazily expanded tree and then a camera
 * on that map. Construction sends the root map query on the main comm thread. Its reply swaps that
 * thread's handlers to the Expanded pair and builds the root nodes. Each node expansion registers
 * its args in _expandedData under a request number, and replies come back through AddSubNodes, or
 * through AddForeignMap for maps held on other servers. Both hand child lists to the tree's
 * callback on the dispatcher. Selecting a map starts a CameraLoader whose event fills the camera
 * list, and Shutdown stops every comm thread and the loader when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;

using VideoOS.Diagnostics.Logging;

using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLoading;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.MapSelectionHelperClasses;
using VideoOS.RemoteClient.Plugin.CameraNavigation.resources;

using VideoOS.Shared.ServerAPI;

using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection
{
    /// <summary>
    /// The viewModel for the <see cref="SetupWindow"/>
    /// </summary>
    internal class SetupWindowViewModel : ViewModelBase
	{
        #region PROPERTIES

        #region DEPENDENCY PROPERTIES

        /// <summary>
        /// Returns the dependency property to get and set the node image when used by the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        public static readonly DependencyProperty NodeImageProperty =
            DependencyProperty.RegisterAttached("NodeImage", typeof(ImageSource), typeof(SetupWindowViewModel),
                                                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the dependency property in order to decouple the data from the view
        /// </summary>
        /// <param name="depObj"> Gets set by the LazyTreeView</param>
        /// <returns></returns>
        public static ImageSource GetNodeImage(DependencyObject depObj)
        {
            // Reads the attached value. A node that never went through SetNodeImage yields the
            // null default from the registration metadata.
            return (ImageSource)depObj.GetValue(NodeImageProperty);
        }

        /// <summary>
        /// Sets the image to be used by the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="depObj">The data <see cref="DependencyObject"/> that holds the data</param>
        /// <param name="value">The image</param>
        /// <returns></returns>
        public static void SetNodeImage(DependencyObject depObj, ImageSource value)
        {
            // Map, folder and server nodes built in this class get their icon through this call.
            // Message nodes (loading, no maps, server unavailable) are never passed here, so they
            // show the null default.
            depObj.SetValue(NodeImageProperty, value);
        }
        #endregion DEPENDENCY PROPERTIES

        /// <summary>
        /// Within this class it is written only by OkButtonClick, and before the map check. It can
        /// therefore hold a camera id even when that click leaves the dialog open.
        /// </summary>
        internal Guid SelectedCamera { get; set; } = Guid.Empty;
        /// <summary>
        /// Reset to Guid.Empty on every handled tree selection and filled only for map nodes. The
        /// map's own ServerID wins; otherwise the server id stored in its MapId is used.
        /// </summary>
        internal Guid SelectedServerId { get; set; } = Guid.Empty;

        /// <summary>
        /// Fixed at construction. When true, the root shows a current-server folder and an
        /// other-servers folder instead of a flat map list. Maps with a non-empty ServerID found
        /// while expanding are then fetched from their own servers; when false they are dropped.
        /// </summary>
        private bool _showOtherServers;
        /// <summary>
        /// Cleared only by Shutdown. It is volatile so that comm callbacks checking it on other
        /// threads see the cleared value.
        /// </summary>
        private volatile bool _isRunning = true;
        /// <summary>
        /// Starts true and is set to false only when the first query returns no maps, which
        /// disables the tree around the no-maps message node.
        /// </summary>
        private bool _lazyTreeViewEnabled = true;

        /// <summary>
        /// The two folder fields are sentinel identities for the root folder nodes. The expansion
        /// handler compares a node's Identifier with them by reference to know which folder was
        /// opened.
        /// </summary>
        private readonly object _folderOtherServers = new object();
        private readonly object _folderCurrentServer = new object();
        /// <summary>
        /// Lock object for AddForeignMap, so replies from several foreign servers for the same
        /// expansion update _expandedForeignMaps one at a time.
        /// </summary>
        private readonly object _useForeignData = new object();

        /// <summary>
        /// Replaced on each map selection and closed in Shutdown. Only the current instance has
        /// CameraLoader_CamerasLoadedEvent attached.
        /// </summary>
        private CameraLoader _cameraLoader;
        private VideoOS.Diagnostics.Logging.ILog _clientLogger;

        /// <summary>
        /// Receives the maps of the first root reply. PopulateTreeview builds the root from it and
        /// then clears it inside the dispatched delegate.
        /// </summary>
        private readonly List<TypeForTree> _typesFound = new List<TypeForTree>();
        /// <summary>
        /// Sorts map and server node lists into the ascending order the tree displays, just before
        /// they are handed over.
        /// </summary>
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer();

        /// <summary>
        /// Main comm thread to the current server, created in MapCollection. It carries the root
        /// query and expansions that stay on this server, each with a fresh RequestNumber, and
        /// lives until Shutdown.
        /// </summary>
        private CommThread _commThread;
        /// <summary>
        /// Comm threads opened for a single request each, keyed by that request's number. A reply
        /// whose number is missing here is ignored. The field is not readonly because Shutdown
        /// swaps in a new dictionary.
        /// </summary>
        private Dictionary<int, CommThread> _alternateCommThreads = new Dictionary<int, CommThread>();
        private readonly IControllerManager _controllerManager;
        private readonly CommunicationController _commController;

        /// <summary>
        /// Pending expansions keyed by request number. A reply's requestId finds the node and its
        /// callback here. Several foreign requests can point at the same args while one expansion
        /// waits for many servers.
        /// </summary>
        private readonly Dictionary<int, ItemHasBeenExpandedASynchronousArgs> _expandedData =
            new Dictionary<int, ItemHasBeenExpandedASynchronousArgs>();
        /// <summary>
        /// For an expansion that found maps on other servers, this holds the child nodes gathered
        /// so far together with the count of foreign replies still expected, keyed by that
        /// expansion's args.
        /// </summary>
        private readonly Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData> _expandedForeignMaps =
            new Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData>();

        /// <summary>
        /// Used to get image for the <see cref="LazyTreeView"/>
        /// </summary>
        private ImageSource _mapImage;
        private ImageSource _folderImage;
        private ImageSource _serverImageConnected;
        private ImageSource _serverImageDisconnected;
        private ResourceDictionary _resourceDicrionary;

        private List<TreeViewItemData> _lazyTreeViewMapsItems;
        private List<CameraOnList> _camerasListViewItems;

        private bool _camerasListViewEnabled;
        private CameraOnList _camerasListViewSelectedItem;
        /// <summary>
        /// Taken from the selected tree node's MapId. OkButtonClick refuses to close the dialog
        /// while it is null.
        /// </summary>
        internal TypeForTree SelectedExistingMap { get; set; }

        /// <summary>
        /// This and _relationTypeHotzone are passed as the type and relation arguments of every
        /// BeginGetAllObjectsOfType call in this class.
        /// </summary>
        private readonly Guid _typeMap = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        private readonly Guid _relationTypeHotzone = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");
        private const string _logClientLogName = "ClientLogger";

        #endregion PROPERTIES

        #region BOUND COMMANDS

        private DelegateCommand _okButtonClickCommand;
        private DelegateCommand _cancelButtonClickCommand;
        private DelegateCommand _selectedItemChangedCommand;
        private DelegateCommand _helpCommand;

        public DelegateCommand OkButtonClickCommand
        {
            // Created on first read and cached. The parameter is cast with as, so anything that is
            // not a Window arrives as null, which OkButtonClick treats as a reason not to close.
            get { return _okButtonClickCommand ?? (_okButtonClickCommand = new DelegateCommand(param => OkButtonClick(param as Window))); }
        }

        public DelegateCommand CancelButtonClickCommand
        {
            // Created lazily and cached in the same way as OkButtonClickCommand.
            get { return _cancelButtonClickCommand ?? (_cancelButtonClickCommand = new DelegateCommand(param => CancelButtonClick(param as Window))); }
        }

        public DelegateCommand SelectedItemChangedCommand
        {
            // A parameter that is not a TreeViewItemData becomes null. SelectedItemChanged then
            // treats it as no map selected and empties the camera list.
            get { return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new DelegateCommand(param => SelectedItemChanged(param as TreeViewItemData))); }
        }

        public DelegateCommand HelpCommand
        {
            // Opens the help topic with that fixed number in the name of the currently selected UI
            // language.
            get { return _helpCommand ?? (_helpCommand = new DelegateCommand(param => OnlineHelp.ShowHelp(864, LanguageControl.SelectedLanguage.Name))); }
        }

        #endregion BOUND COMMANDS

        #region GET AND SET

        /// <summary>
        /// Root nodes of the map tree. The class changes it by assigning whole lists: the loading
        /// node, then the roots or a message node, then null in Shutdown.
        /// </summary>
        public List<TreeViewItemData> LazyTreeViewMapsItems
        {
            get { return _lazyTreeViewMapsItems; }
            set { SetProperty(ref _lazyTreeViewMapsItems, value); }
        }
        
        /// <summary>
        /// Holds either the cameras of the selected map or a single message entry (loading,
        /// communication error, no cameras) whose id is the empty Guid as a string.
        /// </summary>
        public List<CameraOnList> CamerasListViewItems
        {
            get { return _camerasListViewItems; }
            set { SetProperty(ref _camerasListViewItems, value); }
        }

        public bool LazyTreeViewEnabled
        {
            get { return _lazyTreeViewEnabled; }
            set { SetProperty(ref _lazyTreeViewEnabled, value); }
        } 
        
        public bool CamerasListViewEnabled
        {
            get { return _camerasListViewEnabled; }
            set { SetProperty(ref _camerasListViewEnabled, value); }
        }

        /// <summary>
        /// Read only by OkButtonClick. A null value there shows the no-camera message and keeps the
        /// dialog open.
        /// </summary>
        public CameraOnList CamerasListViewSelectedItem
        {
            get { return _camerasListViewSelectedItem; }
            set { SetProperty(ref _camerasListViewSelectedItem, value); }
        }
        #endregion GET AND SET

        /// <summary>
        /// The constructor starts the root map query at once through SetDialogInformation. With a
        /// null commController the query is skipped and the tree keeps its loading node.
        /// </summary>
        public SetupWindowViewModel(IControllerManager controllerManager, bool showMapsFromOtherServers, CommunicationController commController)
        {
            _showOtherServers = showMapsFromOtherServers;
            _controllerManager = controllerManager;
            _commController = commController;

            SetDialogInformation();
        }

        /// <summary>
        /// Sets up the Combined Selection window.
        /// </summary>
        internal void SetDialogInformation()
        {
            // Only a NullReferenceException is caught here, and it is logged at debug level. Any
            // other exception raised while loading resources or starting the query reaches the
            // constructor's caller.
            try
            {
                _clientLogger = LogManager.GetLogger(_logClientLogName);

                // Each icon lookup uses as. A missing key or an entry that is not a BitmapImage
                // leaves that image null instead of throwing.
                _resourceDicrionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/Common/CommonImages.xaml") };

                _mapImage = _resourceDicrionary["ScTreeMap"] as System.Windows.Media.Imaging.BitmapImage;
                _folderImage = _resourceDicrionary["ScTreeGroupImage"] as System.Windows.Media.Imaging.BitmapImage;
                _serverImageConnected = _resourceDicrionary["ScTreeServerSiteImage"] as System.Windows.Media.Imaging.BitmapImage;
                _serverImageDisconnected = _resourceDicrionary["ScTreeServerSiteErrorImage"] as System.Windows.Media.Imaging.BitmapImage;

                LazyTreeViewMapsItems = new List<TreeViewItemData>();
                // Built with a null identifier and false, like every message node in this class.
                // Neither the selection handler nor the expansion handler reacts to it.
                TreeViewItemData waitNode = new TreeViewItemData(null, Strings.MapSetup_ExistingMapsLoading, false);
                LazyTreeViewMapsItems.Add(waitNode);

                // The query is asynchronous. The tree keeps the loading node until
                // CommThread_GetAllObjectsOfTypeEvent or the failure handler replaces it.
                MapCollection();
            }

            catch (NullReferenceException nullRef)
            {
                _clientLogger?.LogDebug("CameraNavigation: A NullReference was found when starting the Combined Selection window. This was the error message: " + nullRef.Message);
            }
        }

        /// <summary>
        /// OkButtonClick selects the camera and shuts down the SetupWindow without reverting to the default camera
        /// </summary>
        /// <param name="window">The parent window</param>
        private void OkButtonClick(Window window)
        {
            // A camera is checked before a map. With neither picked, only the camera message
            // appears, and a chosen camera's id is stored before the map check can fail.
            var selectedCamera = CamerasListViewSelectedItem;
            if (selectedCamera != null)
            {
                SelectedCamera = selectedCamera.Id;
            }
            else
            {
                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.CameraSelection_NoCameraSelected, Strings.CameraSelection_Title);
                return;
            }

            if (SelectedExistingMap != null)
            {
                // A null window (a parameter that was not a Window) leaves the dialog open with
                // its comm threads running.
                if (window != null)
                {
                    // Shutdown runs before DialogResult is set, so the comm threads and camera
                    // loader are stopped before the window closes.
                    Shutdown();
                    window.DialogResult = true;
                    window.Close();
                }
            }
            else
            {
                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.MapSetup_NoMapSelected, Strings.MapSelection_Title);
            }
        }

        /// <summary>
        /// CancelButtonClick shuts down the SetupWindow without rebinding the previous map since the selection window wasn't opened by the Single Camera Switching window.
        /// </summary>
        /// <param name="window">The parent window</param>
        private void CancelButtonClick(Window window)
        {
            // Same teardown as the OK path. SelectedCamera keeps whatever it held, so DialogResult
            // false is what tells the caller nothing was chosen.
            Shutdown();
            window.DialogResult = false;
            window.Close();
        }

        /// <summary>
        /// A selection has been made, check and call CreateNewMapItem.
        /// </summary>
        /// <param name="selectedItem">The item that was selected</param>
        private void SelectedItemChanged(TreeViewItemData selectedItem)
        {
            // After Shutdown selections are ignored, so no new CameraLoader is created once the
            // previous one has been closed.
            if (!_isRunning)
            {
                return;
            }

            // Both values are reset first, so a folder, server or message node leaves no map
            // selected and OkButtonClick refuses it.
            SelectedExistingMap = null;
            SelectedServerId = Guid.Empty;

            if (selectedItem?.Identifier is MapId)
            {
                MapId mapid = (MapId)selectedItem.Identifier;
                SelectedExistingMap = mapid.Map;

                if (mapid.Map?.ID != null)
                {
                    // A map held on another server carries that server in its own ID. A map with
                    // an empty ServerID falls back to the server saved when its MapId node was
                    // built. Example: Map.ID.ServerID empty and MapId.ServerId = S gives
                    // SelectedServerId = S.
                    SelectedServerId = mapid.Map.ID.ServerID != Guid.Empty ? mapid.Map.ID.ServerID : mapid.ServerId;
                }

            }

            if (SelectedExistingMap != null && SelectedServerId != Guid.Empty)
            {
                // A single loading entry is shown while the loader runs. The enabled flag is not
                // changed here; the loader's event decides it.
                CamerasListViewItems = new List<CameraOnList> { new CameraOnList(Strings.CameraSelection_LoadingCameras, Guid.Empty.ToString()) };

                // A new loader is made for each selection. The earlier loader is unsubscribed and
                // closed first, so a late reply from a previous map cannot overwrite the list.
                if (_cameraLoader != null)
                {
                    // Unhooking before Close keeps a late reply from the previous loader from
                    // reaching CameraLoader_CamerasLoadedEvent.
                    _cameraLoader.CamerasLoadedEvent -= CameraLoader_CamerasLoadedEvent;
                    _cameraLoader.Close();
                }
                _cameraLoader = new CameraLoader();
                _cameraLoader.CamerasLoadedEvent += CameraLoader_CamerasLoadedEvent;
                // The reply arrives in CameraLoader_CamerasLoadedEvent, which queues its list
                // updates onto the dispatcher.
                _cameraLoader.StartLoading(SelectedExistingMap.ID.ID, SelectedExistingMap.Name, SelectedServerId, Guid.Empty);
            }
            else
            {
                // A non-map node, or a map whose server cannot be resolved, empties and disables
                // the camera list.
                CamerasListViewItems = null;
                CamerasListViewEnabled = false;
            }
        }

        /// <summary>
        /// Get the server status image
        /// </summary>
        /// <param name="group">The server for the image slected</param>
        private ImageSource GetServerImage(Group group)
        {
            // A server group without configuration gets the error icon. This is the only status
            // the icon reflects.
            if (!group.ServerInfo.HasConfiguration)
                return _serverImageDisconnected;
            else
                return _serverImageConnected;
        }

        /// <summary>
        /// <see cref="RayMapInArea.MapCollection"/>
        /// </summary>
        private void MapCollection()
        {
            // Without a controller or a comm thread the query is never sent, and the tree keeps
            // its loading node. Nothing is logged in either case.
            if (_commController == null)
            {
                return;
            }

            // This thread is kept for the dialog's lifetime. The root query and the later
            // same-server expansions reuse it.
            _commThread = _commController.CreateCommThread("CameraNavigationMapCollectionCommThread");

            if (_commThread == null)
            {
                return;
            }

            // (This version's map communication knows no remote management server, whose maps another version
            // kept to the local server: its service type is the map service's interface version.)

            _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEvent;
            // These first-reply handlers are swapped for the Expanded pair when the root reply
            // arrives. Later replies on the same thread then go to AddSubNodes instead of
            // rebuilding the root.
            _commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEvent;
            var requestId = _commThread.RequestNumber;
            // Root query with a null parent, 0 and true. The same arguments are used for the
            // current-server folder and whole server groups, while child lookups pass the parent
            // map id, 1 and false.
            _commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
        }

        /// <summary>
        /// <see cref="RayMapInArea.CommThread_GetAllObjectsOfTypeEvent"/>
        /// </summary>
        private void CommThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            try
            {
                // _typesFound is created with the object and is never reassigned. A null reply
                // adds nothing, and PopulateTreeview then shows the no-maps message.
                if (_typesFound != null && typesFound != null)
                {
                    _typesFound.AddRange(typesFound);
                }

                //Replace the listeners
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThread.GetAllObjectsOfTypeEvent += CommThread_GetAllObjectsOfTypeEventExpanded;
                _commThread.CommunicationFailureEvent += CommThread_CommunicationFailureEventExpanded;

                // Runs after the handler swap, so any expansion the new root nodes trigger already
                // finds the Expanded handlers attached.
                PopulateTreeview();
            }
            catch (NullReferenceException nullRef)
            {
                _clientLogger?.LogDebug("CameraNavigation: A NullReference was found when receiving maps in the Combined Selection window. This was the error message: " + nullRef.Message);
            }
        }

        /// <summary>
        /// <see cref="RayMapInArea.CommThread_CommunicationFailureEvent"/>
        /// </summary>
        private void CommThread_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // The handler can run off the UI thread, so the tree change is queued to the
            // dispatcher. This handler covers only the root query, and it reacts to every fault
            // type by showing the server-unavailable node and logging the fault.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
            new ThreadStart(() =>
            {
                LazyTreeViewMapsItems = null;

                var items = new List<TreeViewItemData>();
                var waitNode = new TreeViewItemData(null, Strings.Map_ServerUnavailable, false);
                items.Add(waitNode);
                LazyTreeViewMapsItems = items;
            }));

            _clientLogger?.LogError("CameraNavigation: PlugIn communication failure - " + faultType + " -  for call " + typeOfCall);
        }
        
        /// <summary>
        /// Called when the user expands a TreeViewItem node in the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="typesFound">The items matching your search criteria</param> 
        /// <param name="requestId">The request ID</param>
        private void CommThread_GetAllObjectsOfTypeEventExpanded(TypeForTree[] typesFound, int requestId)
        {
            // Replies to expansions on the main thread. _commThread.ServerID becomes the server id
            // stored in each new map node's MapId.
            AddSubNodes(typesFound, requestId, _commThread.ServerID, false);
        }

        /// <summary>
        /// Called when there is error while trying to exapnd a node in the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="faultType">The type of fault</param>
        /// <param name="typeOfCall">The type of call called</param>
        /// <param name="reqObj">The request object</param>
        private void CommThread_CommunicationFailureEventExpanded(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // Only these two fault types produce a server-unavailable node. For any other fault
            // nothing is called back and the request stays in _expandedData.
            if ((faultType == FaultType.EndpointNotFound) || faultType == FaultType.InvalidAuthentication)
            {
                AddSubNodes(null, reqObj.RequestID, _commThread.ServerID, true);
            }
        }

        /// <summary>
        /// Add the found object to the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        private void PopulateTreeview()
        {
            try
            {
                // With maps found, the root is built on the dispatcher. With none, a message node
                // is shown and the tree is disabled.
                if (_typesFound != null && _typesFound.Count > 0)   //Maps found
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    delegate
                        {
                            var treeItems = new List<TreeViewItemData>();

                            //If maps are only on the management server
                            if (!_showOtherServers)
                            {
                                // Flat mode creates one node per map and sorts them.
                                foreach (TypeForTree tft in _typesFound)
                                {
                                    // Rechecked for each item, so a dialog closed mid-build stops
                                    // adding nodes.
                                    if (!_isRunning)
                                    {
                                        break;
                                    }

                                    // Maps flagged IsCyclic are left out, both here and in
                                    // AddSubNodes.
                                    if (!tft.IsCyclic)
                                    {
                                        // Each node records the main thread's server id, or
                                        // Guid.Empty if the thread is gone. Expansion and
                                        // selection fall back on that id when the map's own
                                        // ServerID is empty.
                                        var treeItem = new TreeViewItemData(new MapId(tft, _commThread?.ServerID ?? Guid.Empty), tft.Name, true);
                                        SetNodeImage(treeItem, _mapImage);
                                        treeItems.Add(treeItem);
                                    }
                                }
                                //Sort for the ascending order that the tree uses
                                treeItems.Sort(_nodeComparer); 
                            }

                            //If maps are also at other servers
                            else
                            {
                                // With other servers shown, the root holds only the two folders,
                                // whose contents are fetched on expansion. The maps already
                                // received are discarded by the Clear below without being used.
                                var rootMasterNode = new TreeViewItemData(_folderCurrentServer, Strings.MapSetup_FolderMasterServer, true);
                                SetNodeImage(rootMasterNode, _folderImage);
                                treeItems.Add(rootMasterNode);
                            }

                            //Create folder for foreign maps
                            if (_showOtherServers)
                            {
                                var rootAlternateNode = new TreeViewItemData(_folderOtherServers, Strings.MapSetup_FolderOtherServers, true);
                                SetNodeImage(rootAlternateNode, _folderImage);
                                treeItems.Add(rootAlternateNode);
                            }

                            LazyTreeViewMapsItems = treeItems;
                            // Cleared inside the dispatched delegate, after the root has been
                            // built from it.
                            _typesFound.Clear();
                        });
                }
                else
                {
                    //No maps found, notify the user
                    if (_isRunning)
                    {
                        // Skipped after Shutdown, so a closed dialog is not repopulated.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new ThreadStart(() =>
                                        {
                                            var items = new List<TreeViewItemData>();
                                            var waitNode = new TreeViewItemData(null, Strings.MapSetup_NoExistingMapsFound, false);
                                            items.Add(waitNode);

                                            LazyTreeViewMapsItems = items;
                                            LazyTreeViewEnabled = false;
                                        }));
                    }
                }
            }
            catch (NullReferenceException nullRef)
            {
                _clientLogger?.LogDebug("CameraNavigation: A NullReference was found when cancelling the Combined Selection window. This was the error message: " + nullRef.Message);
            }
        }

        /// <summary>
        /// Called when the user expands a TreeViewItem node in the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="typesFound">The items matching your search criteria</param>
        /// <param name="requestId">The request ID</param>
        /// <param name="serverId">The server ID</param>
        /// <param name="isServerUnavailable">Is the server available</param>
        private void AddSubNodes(TypeForTree[] typesFound, int requestId, Guid serverId, bool isServerUnavailable)
        {
            // Only replies whose request number is still pending are used, and others are dropped.
            // The whole build is queued to the dispatcher, and the pending entry is removed at the
            // end of that queued work.
            if (_expandedData.TryGetValue(requestId, out ItemHasBeenExpandedASynchronousArgs args))
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new ThreadStart(() =>
                {
                    if (!isServerUnavailable)
                    {
                        var typesFoundDifferentServer = new List<TypeForTree>();
                        var localTreeItems = new List<TreeViewItemData>();

                        // Maps with a non-empty ServerID live on another server. They are
                        // collected for separate queries when _showOtherServers is set and are
                        // dropped otherwise. Maps with an empty ServerID become child nodes tagged
                        // with serverId.
                        foreach (TypeForTree tft in typesFound)
                        {
                            if (!_isRunning)
                            {
                                break;
                            }

                            if (!tft.IsCyclic)
                            {
                                //If this is a map located on a different server
                                if (tft.ID.ServerID != Guid.Empty)
                                {
                                    if (_showOtherServers)
                                    {
                                        typesFoundDifferentServer.Add(tft);
                                    }
                                }
                                else
                                {
                                    var treeItem = new TreeViewItemData(new MapId(tft, serverId), tft.Name, true, args.Data);
                                    SetNodeImage(treeItem, _mapImage);
                                    localTreeItems.Add(treeItem);
                                }
                            }
                        }

                        //For the management server, add folders for foreign servers
                        if (args.Data.Identifier is CameraGroup)
                        {
                            CameraGroup cameraGroup = (CameraGroup)args.Data.Identifier;

                            if (cameraGroup.IsManagementServer)
                            {
                                foreach (CameraGroup cg in cameraGroup.CameraGroups)
                                {
                                    if (cg.IsManagementServer)
                                    {
                                        var treeItem = new TreeViewItemData(cg, cg.Name, true, args.Data);
                                        SetNodeImage(treeItem, GetServerImage(cg));
                                        localTreeItems.Add(treeItem);
                                    }
                                }
                            }
                        }

                        //No maps on foreign servers
                        if (typesFoundDifferentServer.Count == 0)
                        {
                            //Sort for the ascending order that the tree uses
                            localTreeItems.Sort(_nodeComparer);

                            args.CallBackMethod.Invoke(args.Data, localTreeItems);
                        }
                        else
                        {
                            // Foreign maps pending: the local nodes are parked with the number of
                            // replies expected. Example: 2 foreign maps give count 2. The first
                            // reply lowers it to 1, and the second delivers the list.
                            _expandedForeignMaps.Add(args, new ForeignData(localTreeItems, typesFoundDifferentServer.Count));

                            //Foreign maps
                            foreach (TypeForTree maps in typesFoundDifferentServer)
                            {
                                // One comm thread per foreign map, aimed at that map's server. Its
                                // request number is registered in both dictionaries under the same
                                // args, so the reply finds both the thread and the expansion.
                                CommThread newComm = _commController.CreateCommThread("CameraNavigationMapSetupDifferentServerCommThread", maps.ID.ServerID);
                                var alternateRequestId = newComm.RequestNumber;

                                newComm.GetAllObjectsOfTypeEvent += ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                                newComm.CommunicationFailureEvent += ForeignMapsServerComm_CommunicationFailureEvent;
                                _alternateCommThreads.Add(alternateRequestId, newComm);
                                _expandedData.Add(alternateRequestId, args); 

                                // The query is keyed by the foreign map's own id. AddForeignMap
                                // uses only the first object of the reply.
                                newComm.BeginGetAllObjectsOfType(alternateRequestId, _typeMap, _relationTypeHotzone, maps.ID.ID, 0, true);
                            }
                        }
                    }
                    else
                    {
                        //Create a message node inside current parent, letting the user know what happened
                        if (_controllerManager?.ServerCommandController != null)
                        {
                            // The message node names the server through the culture-aware format.
                            // Without a ServerCommandController no callback is made for this node.
                            string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                            var newnode = new TreeViewItemData(null, string.Format(CultureInfo.CurrentCulture, Strings.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                            var items = new List<TreeViewItemData> { newnode };
                            args.CallBackMethod.Invoke(args.Data, items);
                        }
                    }

                    // Removed in every branch after the callback. Foreign requests were added
                    // under their own numbers and stay pending.
                    _expandedData.Remove(requestId);
                }));
            }
        }

        /// <summary>
        /// Called when the maps on a different server is collected
        /// </summary>
        /// <param name="typesFound">The items matching your search criteria</param>
        /// <param name="requestId">The request ID</param>
        private void ForeignMapsServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            // Only requests registered in _alternateCommThreads are handled. After Shutdown swaps
            // that dictionary, late replies stop here.
            if (!_alternateCommThreads.TryGetValue(requestId, out CommThread comm))
            {
                return;
            }

            // The thread serves this one request, so it is unhooked and shut down right after the
            // reply is passed on.
            AddForeignMap(typesFound, requestId, comm.ServerID, false);

            _alternateCommThreads.Remove(requestId);

            comm.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
            comm.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
            comm.ShutDown();
        }

        /// <summary>
        /// Called when there is an error talking with a different server for its maps
        /// </summary>
        /// <param name="faultType">The type of fault</param>
        /// <param name="typeOfCall">The type of call called</param>
        /// <param name="reqObj">The request object</param>
        private void ForeignMapsServerComm_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            var requestId = reqObj.RequestID;
            Guid serverId = Guid.Empty;

            // The thread is torn down whether or not the fault type is reported below. serverId
            // stays Guid.Empty for a request that is not registered.
            if (_alternateCommThreads.TryGetValue(requestId, out CommThread comm))
            {
                serverId = comm.ServerID;

                _alternateCommThreads.Remove(requestId);

                comm.GetAllObjectsOfTypeEvent -= ForeignMapsServerComm_GetAllObjectsOfTypeEvent;
                comm.CommunicationFailureEvent -= ForeignMapsServerComm_CommunicationFailureEvent;
                comm.ShutDown();
            }


            if ((faultType == FaultType.EndpointNotFound) || faultType == FaultType.InvalidAuthentication)
            {
                // A placeholder TypeForTree gives AddForeignMap the one-item list it needs to
                // count this reply. isServerUnavailable selects the message path if this was the
                // last reply expected.
                AddForeignMap(new[] { new TypeForTree() }, requestId, serverId, true);
            }
        }

        /// <summary>
        /// Called when the <see cref="CameraLoader"/> has done its job
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="args">The <see cref="CamerasLoadedEventArgs"/></param>
        private void CameraLoader_CamerasLoadedEvent(object sender, CamerasLoadedEventArgs args)
        {
            // Three outcomes, each queued to the dispatcher: an error gives a message and a
            // disabled list, cameras give an enabled list, and none gives a message and a disabled
            // list.
            if (args.ErrorHappened)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new ThreadStart(() =>
                                        {
                                            CamerasListViewItems = new List<CameraOnList> { new CameraOnList(Strings.CameraSelection_CommunicationError, Guid.Empty.ToString()) };
                                            CamerasListViewEnabled = false;
                                        }));
            }
            else if (args.Cameras != null && args.Cameras.Count > 0)
            {
                // The projection runs on the callback thread, and only the assignment is
                // dispatched. Each camera's Name and ID.ID become its list entry.
                var camerasOnMap = args.Cameras.Select(visualElement => new CameraOnList(visualElement.Name, visualElement.ID.ID)).ToList();

                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new ThreadStart(() =>
                                        {
                                            CamerasListViewEnabled = true;
                                            CamerasListViewItems = camerasOnMap;
                                        }));
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new ThreadStart(() =>
                                        {
                                            CamerasListViewItems = new List<CameraOnList> { new CameraOnList(Strings.CameraSelection_NoCamerasOnMap, Guid.Empty.ToString()) };
                                            CamerasListViewEnabled = false;
                                        }));
            }
        }

        /// <summary>
        /// Called when a TreeViewItem is expanded in the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The <see cref="ItemHasBeenExpandedASynchronousArgs"/></param>
        public void LazyTreeViewMaps_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            // Each branch either answers at once through args.CallBackMethod or registers args in
            // _expandedData under a request number and answers when the reply arrives. A node
            // matching no branch gets no callback.
            TreeViewItemData item = args.Data;
            if (item == null)
            {
                return;
            }

            Object id = item.Identifier;

            // The current-server folder asks _commThread for the root maps with the same arguments
            // as MapCollection. The reply reaches AddSubNodes through the Expanded handler.
            if (id == _folderCurrentServer)
            {
                var requestId = _commThread.RequestNumber;
                _expandedData.Add(requestId, args);
                _commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
            }
            else if (id == _folderOtherServers)
            {
                // The other-servers folder is answered synchronously from the loaded
                // configuration. With no configuration the folder gets an empty list.
                var localTreeItems = new List<TreeViewItemData>();

                if (_controllerManager?.ApplicationController?.SystemInformation?.ServerConfiguration?.CameraGroups != null)
                {
                    foreach (CameraGroup cameraGroup in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups)
                    {
                        if (cameraGroup.IsManagementServer)
                        {
                            foreach (CameraGroup cg in cameraGroup.CameraGroups)
                            {
                                //Only Management Servers are counted as foreign servers
                                if (cg.IsManagementServer)
                                {
                                    TreeViewItemData treeItem = new TreeViewItemData(cg, cg.Name, true, args.Data);
                                    SetNodeImage(treeItem, GetServerImage(cg));
                                    localTreeItems.Add(treeItem);
                                }
                            }
                            // Only the first top-level management-server group is used; its child
                            // management-server groups become the folder's children.
                            break;
                        }
                    }
                }

                args.CallBackMethod.Invoke(args.Data, localTreeItems);
            }
            else if (id is CameraGroup)
            {
                var cg = (CameraGroup)id;
                // A server group gets a dedicated comm thread to cg.ServerId that asks for all
                // top-level maps there. Its reply comes through
                // DifferentServerComm_GetAllObjectsOfTypeEvent.
                CommThread newComm = _commController.CreateCommThread("CameraNavigationMapSetupServer_" + cg.Name, cg.ServerId);

                var requestId = newComm.RequestNumber;

                newComm.GetAllObjectsOfTypeEvent += DifferentServerComm_GetAllObjectsOfTypeEvent;
                newComm.CommunicationFailureEvent += DifferentServerComm_CommunicationFailureEvent;
                _alternateCommThreads.Add(requestId, newComm);
                _expandedData.Add(requestId, args);

                //No Filter for all maps
                newComm.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
            }
            else if ((id as MapId) != null)
            {
                MapId mapid = (MapId)id;

                //Navigate down the tree structure one level, returning found items
                TypeForTree tft = mapid.Map;
                Guid serverId = Guid.Empty;

                // A map with no ID cannot be queried, and its node gets no callback.
                if (tft?.ID == null)    //The map has no Id.
                {
                    return;
                }

                // The server is chosen as in SelectedItemChanged: the map's own ServerID, then the
                // id saved in its MapId. Only when both are empty does the query reuse
                // _commThread.
                if (tft.ID.ServerID != Guid.Empty)
                {
                    serverId = tft.ID.ServerID;
                }
                else if (mapid.ServerId != Guid.Empty)
                {
                    serverId = mapid.ServerId;
                }

                if (serverId != Guid.Empty)
                {
                    CommThread newComm = _commController.CreateCommThread("CameraNavigationMapSetupServer_DifferentServerCommThread", serverId);
                    var requestId = newComm.RequestNumber;

                    newComm.GetAllObjectsOfTypeEvent += DifferentServerComm_GetAllObjectsOfTypeEvent;
                    newComm.CommunicationFailureEvent += DifferentServerComm_CommunicationFailureEvent;
                    _alternateCommThreads.Add(requestId, newComm);
                    _expandedData.Add(requestId, args);

                    //tft is the parent, find the dependenants (aka: children) of the parent.
                    newComm.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, tft.ID.ID, 1, false);
                }
                else    //Same server, but on another master server node.
                {
                    var requestId = _commThread.RequestNumber;
                    _expandedData.Add(requestId, args);
                    _commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, tft.ID.ID, 1, false);
                }
            }
        }

        /// <summary>
        /// Called when the maps on a different server is collected
        /// </summary>
        /// <param name="typesFound">The items matching your search criteria</param>
        /// <param name="requestId">The request ID</param>
        private void DifferentServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            // Same single-request lifecycle as ForeignMapsServerComm_GetAllObjectsOfTypeEvent,
            // except that the reply becomes ordinary child nodes through AddSubNodes. That call
            // may in turn start foreign queries.
            if (!_alternateCommThreads.TryGetValue(requestId, out CommThread comm))
            {
                return;
            }

            AddSubNodes(typesFound, requestId, comm.ServerID, false);
            _alternateCommThreads.Remove(requestId);

            comm.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
            comm.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;
            comm.ShutDown();
        }

        /// <summary>
        /// Called when there is an error talking with a different server for its maps
        /// </summary>
        /// <param name="faultType">The type of fault</param>
        /// <param name="typeOfCall">The type of call called</param>
        /// <param name="reqObj">The request object</param>
        private void DifferentServerComm_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            var requestId = reqObj.RequestID;
            // Declared outside the if so the fault path can still read its ServerID. It stays null
            // for an unknown request, which gives Guid.Empty.
            CommThread comm;

            if (_alternateCommThreads.TryGetValue(requestId, out comm))
            {
                _alternateCommThreads.Remove(requestId);

                if (comm != null)
                {
                    comm.GetAllObjectsOfTypeEvent -= DifferentServerComm_GetAllObjectsOfTypeEvent;
                    comm.CommunicationFailureEvent -= DifferentServerComm_CommunicationFailureEvent;
                    comm.ShutDown();
                }
            }

            // As with the main thread, only these two fault types add a server-unavailable node to
            // the expanded parent.
            if ((faultType == FaultType.EndpointNotFound) || faultType == FaultType.InvalidAuthentication)
            {
                Guid serverId = Guid.Empty;

                if (comm != null)
                {
                    serverId = comm.ServerID;
                }

                AddSubNodes(null, requestId, serverId, true);
            }
        }

        /// <summary>
        /// Add the found object to the <see cref="LazyTreeViewMaps"/>
        /// </summary>
        /// <param name="typeFound">The items matching your search criteria</param>
        /// <param name="requestId">The request ID</param>
        /// <param name="serverId">The server ID</param>
        /// <param name="isServerUnavailable">Is the server available</param>
        private void AddForeignMap(IReadOnlyList<TypeForTree> typeFound, int requestId, Guid serverId, bool isServerUnavailable)
        {
            //Nothing found
            if (typeFound == null || typeFound.Count <= 0)
            {
                return;
            }

            //Not this instance of the map dialog
            if (!_expandedData.TryGetValue(requestId, out ItemHasBeenExpandedASynchronousArgs args))
            {
                return;
            }

            //Only do one time at a time, or the buntch of them when searching the foreign servers will 
            // create duplicates.
            lock (_useForeignData)
            {
                //Is this the first server to come back?  Ordering should be kept
                if (_expandedForeignMaps.TryGetValue(args, out ForeignData fData))
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    delegate
                        {
                            //Add the list on the foreign server
                            List<TreeViewItemData> foreignServerTreeItems = fData.FoundItems;
                            // Only the first object of each reply becomes a node, tagged with the
                            // replying server's id.
                            var treeItem = new TreeViewItemData(new MapId(typeFound[0], serverId), typeFound[0].Name, true, args.Data);
                            SetNodeImage(treeItem, _mapImage);
                            foreignServerTreeItems.Add(treeItem);

                            // Count is the number of replies still expected, so 1 means this reply
                            // is the last. The parked list is then sorted and delivered, or
                            // replaced by a message node when the server failed.
                            if (fData.Count == 1)   //Last one done, return in proper order
                            {
                                //Return root folder with server maps added in
                                if (!isServerUnavailable)
                                {
                                    //List should be ascending order for how the tree is displayed
                                    foreignServerTreeItems.Sort(_nodeComparer);

                                    args.CallBackMethod.Invoke(args.Data, foreignServerTreeItems);
                                }
                                else
                                {
                                    //Create a message node inside current parent, letting the user know what happened
                                    if (_controllerManager?.ServerCommandController != null)
                                    {
                                        string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                                        var newnode = new TreeViewItemData(null, string.Format(CultureInfo.CurrentCulture, Strings.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                                        var items = new List<TreeViewItemData> { newnode };
                                        args.CallBackMethod.Invoke(args.Data, items);
                                    }
                                }

                                _expandedForeignMaps.Remove(args);
                            }
                            else
                            {
                                // The entry is replaced by a new ForeignData holding the same list
                                // and one fewer expected reply.
                                var expandedData = new ForeignData(foreignServerTreeItems, fData.Count - 1);
                                _expandedForeignMaps.Remove(args);
                                _expandedForeignMaps.Add(args, expandedData);
                            }
                        });
                }
            }

            // Removes only this foreign request's number. The expansion's other foreign requests
            // stay registered.
            _expandedData.Remove(requestId);
        }

        /// <summary>
        /// Called by both OK and Cancel before closing. The flag is cleared first so callbacks
        /// checking _isRunning back out, then the single-request threads, the main thread, the tree
        /// and the camera loader are released.
        /// </summary>
        private void Shutdown()
        {
            _isRunning = false;

            if (_alternateCommThreads != null)
            {
                foreach (CommThread comm in _alternateCommThreads.Values)
                {
                    if (comm != null)
                    {
                        // Their handlers stay attached. Any later event finds no match in the
                        // swapped dictionary and returns.
                        comm.ShutDown();
                    }
                }

                _alternateCommThreads.Clear();
                // Replaced with an empty dictionary afterwards, so any comm event that still
                // arrives for a foreign or server request finds no match and is ignored.
                _alternateCommThreads = new Dictionary<int, CommThread>();
            }

            if (_commThread != null)
            {
                //Remove the event handlers
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEvent;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEvent;
                _commThread.GetAllObjectsOfTypeEvent -= CommThread_GetAllObjectsOfTypeEventExpanded;
                _commThread.CommunicationFailureEvent -= CommThread_CommunicationFailureEventExpanded;

                _commThread.ShutDown();
                _commThread = null;
            }

            // Clears the tree. SelectedItemChanged ignores any selection change that follows
            // because _isRunning is already false.
            LazyTreeViewMapsItems = null;

            if (_cameraLoader != null)
            {
                _cameraLoader.CamerasLoadedEvent -= CameraLoader_CamerasLoadedEvent;
                _cameraLoader.Close();
                _cameraLoader = null;
            }
        }
    }
}
