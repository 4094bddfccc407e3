using VideoOS.RemoteClient.Plugin.CameraNavigation.Resources;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLoading;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommThreadExceptions;
using VideoOS.Diagnostics.Logging;
using System.Windows.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Internal;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection
{
    /// <summary>
    /// Used for selecting a Map, and corresponding Camera for an object on a map
    /// </summary>
    internal partial class CombinedSelection : UserControl
    {
        #region Privates
        /// <summary>Name of the logger used for the client</summary>
        private const string _logClientLogName = "ClientLogger";
        /// <summary>Maximum interval between communication errors in milliseconds</summary>
        private const int _maxCommErrorInterval = 60000;
        /// <summary>Selected Camera from the CameraSelection Listview</summary>
        private Guid _selectedCamera = Guid.Empty;
        /// <summary>Selected Map from the TreeView</summary>
        private TypeForTree _selectedExistingMap = null;
        /// <summary>ID of the selected server (not necessarily a master server)</summary>
        private Guid _selectedMapServerId = Guid.Empty;
        /// <summary>If possible maps from all connected master servers should be displayed as well</summary>
        private bool _showOtherServers = false;
        /// <summary>A reference used for the root folder of all the maps from other servers</summary>
        private readonly object _folderOtherServers = new object();
        /// <summary>A reference used for the root folder of all the maps from the current server</summary>
        private readonly object _folderCurrentServer = new object();
        /// <summary>Currently used connection to server</summary>
        private MapCommunication.CommThread _commThread;
        /// <summary>Connection to less interesting servers</summary>
        private Dictionary<int, MapCommunication.CommThread> _alternateCommThreads = new Dictionary<int, CommThread>();
        /// <summary>Communication with servers is handled through this</summary>
        private MapCommunication.CommunicationController _commController;
        /// <summary>Camera loader class. Used to retrieve a list of cameras from the server</summary>
        private CameraLoading.CameraLoader _cameraLoader;
        /// <summary>Work connection to client controllers</summary>
        private IControllerManager _controllerManager;
        /// <summary>Writes information to ClientLogger</summary>
        private ILog _clientLogger;
        /// <summary>List of all the treeItems that have been expanded, indexed by there request id.</summary>
        private Dictionary<int, ItemHasBeenExpandedASynchronousArgs> _expandedData = new Dictionary<int, ItemHasBeenExpandedASynchronousArgs>();
        /// <summary>Types for the Smart Map definition</summary>
        private readonly Guid _typeMap = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        private readonly Guid _relationTypeHotzone = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");
        /// <summary>A list of all the types of map currently added to the treeview</summary>
        private List<TypeForTree> _typesFound = new List<TypeForTree>();
        /// <summary>Implements a comparer for the maps in the treeview</summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer();
        /// <summary>If false the class is shutting down, and allows the background thread to end quickly</summary>
        private volatile bool _isRunning = true;
        /// <summary>Used to identify when a background task starts using the data to expand foreign MS's</summary>
        private object _useForeignData = new object();
        /// <summary>The list of type of maps found on other MS's that needs to be added to the treeview</summary>
        private Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData> _expandedForeignMaps = new Dictionary<ItemHasBeenExpandedASynchronousArgs, ForeignData>();
        #endregion

        /// <summary>
        /// Handles the contruction of the class, and all the things the WPF designer coulnd't do automatically
        /// </summary>
        public CombinedSelection()
        {
            InitializeComponent();
        }

        #region Selection results
        /// <summary>The camera the user selected</summary>
        internal Guid SelectedCamera
        {
            get { return _selectedCamera; }
        }

        /// <summary>The map the user selected</summary>
        internal TypeForTree SelectedExistingMap
        {
            get { return _selectedExistingMap; }
        }

        /// <summary>The server the selected map is hosted on</summary>
        internal Guid SelectedServerId
        {
            get { return _selectedMapServerId; }
        }
        #endregion

        /// <summary>
        /// Handles the return response to all the cameras on a map the user wants to see
        /// </summary>
        /// <param name="sender">Class that sent the data</param>
        /// <param name="args">Information that was sent with from the response</param>
        private void CameraLoader_CamerasLoadedEvent(object sender, CameraLoading.CamerasLoadedEventArgs args)
        {
            // Called from the loader's thread, so every list update goes through the dispatcher.
            if (args.ErrorHappened)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    // Placeholder entries use an empty Guid and the list is disabled so they
                    // cannot be picked as a camera.
                    _cameras.ItemsSource = (new List<CameraOnList> {new CameraOnList(Strings.CameraSelection_CommunicationError, Guid.Empty.ToString())});
                    _cameras.IsEnabled = false;
                }));
                return; //Nothing to process - error message is displayed
            }
            if (args.Cameras != null && args.Cameras.Count > 0)
            {
                List<CameraOnList> camerasOnMap = new List<CameraOnList>();
                foreach (VisualElement ve in args.Cameras)
                {
                    // The element's ID must be a Guid string, or the CameraOnList constructor
                    // throws.
                    camerasOnMap.Add(new CameraOnList(ve.Name, ve.ID.ID));
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    _cameras.IsEnabled = true;
                    _cameras.ItemsSource = camerasOnMap;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    _cameras.ItemsSource = (new List<CameraOnList> {new CameraOnList(Strings.CameraSelection_NoCamerasOnMap, Guid.Empty.ToString())});
                    _cameras.IsEnabled = false;
                }));
            }
        }

        #region The display data classes
        /// <summary>
        /// Class used to display data about a camera in the ListView
        /// </summary>
        private class CameraOnList
        {
            private string _cameraName;
            private Guid _id;

            /// <summary>
            /// The name of the camera - This is the part that is displayed 
            /// </summary>
            public string CameraName { get { return _cameraName; } set { _cameraName = value; } }
            /// <summary>
            /// The internal id of the camera
            /// </summary>
            internal Guid Id { get { return _id; } }

            /// <summary>
            /// Centeral ctor
            /// </summary>
            /// <param name="name">Name to store - is displayed</param>
            /// <param name="id">ID of the element</param>
            public CameraOnList(string name, string id)
            {
                _cameraName = name;
                // Throws FormatException if the id is not a valid Guid string.
                _id = new Guid(id);
            }
        }

        /// <summary>
        /// Used for displaying a map in the treeview
        /// </summary>
        private class MapID
        {
            /// <summary>
            /// The internal id of the map server
            /// </summary>
            public Guid ServerID { get; set; }
            /// <summary>
            /// Is the actual type of map - The 'name' of the map is displayed to the user here
            /// </summary>
            public TypeForTree Map { get; set; }
            /// <summary>
            /// The ctor for the MapID
            /// </summary>
            /// <param name="map">the map that this entry refers to</param>
            /// <param name="serverID">the server that the map were found on</param>
            public MapID(TypeForTree map, Guid serverID)
            {
                Map = map;
                ServerID = serverID;
            }
        }
        /// <summary>
        /// Holds the found data for the foreign data async retrieval gathering
        /// </summary>
        private class ForeignData
        {
            /// <summary>List of all the found items so far</summary>
            public List<TreeViewItemData> FoundItems { get; set; }
            /// <summary>Number of servers that is left to complete - tracker</summary>
            public int Count { get; set; }

            /// <summary>
            /// Construction for the object
            /// </summary>
            /// <param name="foundItems">Items already found</param>
            /// <param name="count">Known number of servers</param>
            public ForeignData(List<TreeViewItemData> foundItems, int count)
            {
                FoundItems = foundItems;
                Count = count;
            }
        }
        #endregion

        #region Dependency Properties
        /// <summary>The NodeImage attached property.</summary>
        public static readonly DependencyProperty NodeImageProperty = DependencyProperty.RegisterAttached(
            "NodeImage",
            typeof(ImageSource),
            typeof(CombinedSelection),
            new FrameworkPropertyMetadata(null));

        /// <summary>The NodeExpandedImage attached property.</summary>
        public static readonly DependencyProperty NodeExpandedImageProperty = DependencyProperty.RegisterAttached(
            "NodeExpandedImage",
            typeof(ImageSource),
            typeof(CombinedSelection),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the value of the NodeImage attached property for a specified DependencyObject.
        /// </summary>
        /// <param name="depObj">The DependencyObject from which the property value is read.</param>
        /// <returns>NodeImage property value for the DependencyObject.</returns>
        public static ImageSource GetNodeImage(DependencyObject depObj)
        {
            return (ImageSource)(depObj.GetValue(NodeImageProperty));
        }

        /// <summary>
        /// Sets the value of the NodeImage attached property for a specified DependencyObject.
        /// </summary>
        /// <param name="depObj">The DependencyObject to which the property value is written.</param>
        /// <param name="value">The image to write</param>
        public static void SetNodeImage(DependencyObject depObj, ImageSource value)
        {
            depObj.SetValue(NodeImageProperty, value);
        }

        /// <summary>
        /// Gets the value of the NodeExpandedImage attached property for a specified DependencyObject.
        /// </summary>
        /// <param name="depObj">The DependencyObject from which the property value is read.</param>
        /// <returns>NodeExpandedImage property value for the DependencyObject.</returns>
        public static ImageSource GetNodeExpandedImage(DependencyObject depObj)
        {
            return (ImageSource)(depObj.GetValue(NodeExpandedImageProperty));
        }


        /// <summary>
        /// Sets the value of the NodeExpandedImage attached property for a specified DependencyObject.
        /// </summary>
        /// <param name="depObj">The DependencyObject to which the property value is written.</param>
        /// <param name="value">The image to write</param>
        public static void SetNodeExpandedImage(DependencyObject depObj, ImageSource value)
        {
            depObj.SetValue(NodeExpandedImageProperty, value);
        }

        #endregion


        #region OkButtonClickedEvent

        /// <summary>
        /// Defines method signature
        /// </summary>
        internal delegate void OkButtonClickedHandler();
        /// <summary>OkButtonClickedEvent event.</summary>
        internal event OkButtonClickedHandler OkButtonClickedEvent;

        /// <summary>OkButtonClickedEvent event sender.</summary>
        private void FireOkButtonClicked()
        {
            if (OkButtonClickedEvent != null)
                OkButtonClickedEvent();
        }

        #endregion
        #region CancelButtonClickedEvent

        /// <summary>
        /// Defines method signature
        /// </summary>
        internal delegate void CancelButtonClickedHandler();
        /// <summary>CancelButtonClickedEvent event.</summary>
        internal event CancelButtonClickedHandler CancelButtonClickedEvent;

        /// <summary>CancelButtonClickedEvent event sender.</summary>
        private void FireCancelButtonClicked()
        {
            if (CancelButtonClickedEvent != null)
                CancelButtonClickedEvent();
        }

        #endregion

        #region Ok/Cancel Buttons on Dialog
        /// <summary>
        /// Handles the user closing the dialog with the Ok button
        /// </summary>
        /// <param name="sender">Class that sent the event</param>
        /// <param name="e">Event args</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            CameraOnList camera = _cameras.SelectedItem as CameraOnList;
            // A camera must be chosen before the map is checked, so the camera message takes
            // priority.
            if (camera != null)
            {
                _selectedCamera = camera.Id;

                if (_selectedExistingMap != null)
                {
                    
                    FireOkButtonClicked(); //ok button
                }
                else
                {
                    // No map selected - let the user know
                    WpfMessageBox.Show(this, Strings.MapSetup_NoMapSelected, Strings.MapSelection_Title);
                }
            }
            else
            {
                WpfMessageBox.Show(this, Strings.CameraSelection_NoCameraSelected, Strings.CameraSelection_Title);
            }
        }
        /// <summary>
        /// Handles the user closking the dialog with the cancel button
        /// </summary>
        /// <param name="sender">Class that sent the event</param>
        /// <param name="e">Event args</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before the cancel event so the selection change caused by closing is
            // ignored.
            _isRunning = false;
            FireCancelButtonClicked();
        }            


        #endregion

        #region Starting Selection
        /// <summary>
        /// Handles the new data being selected in the treeview. Takes the right course of action if it was a map selection or another node.
        /// </summary>
        /// <param name="sender">The control containing the new selected item</param>
        /// <param name="e">Change eventforwhat data the user sent in</param>
        private void TreeViewMaps_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            //This will be called by closing dialog
            if (!_isRunning)
                return;

            // Reset first so any non-map node leaves no stale map or server behind for the OK
            // button.
            _selectedExistingMap = null;
            _selectedMapServerId = Guid.Empty;
            if (_lazyTreeViewMaps != null && _lazyTreeViewMaps.SelectedItem != null)
            {
                TreeViewItemData item = _lazyTreeViewMaps.SelectedItem as TreeViewItemData;

                //if Map was found - it's in the Identifier
                if (item != null && item.Identifier is MapID)
                {
                    MapID mapInformation = (MapID)item.Identifier;
                    _selectedExistingMap = mapInformation.Map;
                    // The map's own server id wins over the server it was found on, because a
                    // reference map points at the server hosting it.
                    if (mapInformation.Map != null && mapInformation.Map.ID != null)
                    {
                        if (mapInformation.Map.ID.ServerID != Guid.Empty)
                        {
                            _selectedMapServerId = mapInformation.Map.ID.ServerID;
                        }
                        else
                        {
                            _selectedMapServerId = mapInformation.ServerID;
                        }
                    }
                }
            }

            // The previous selection's loader is released, so its late reply cannot list its
            // cameras under this selection.
            if (_cameraLoader != null)
            {
                _cameraLoader.CamerasLoadedEvent -= new CameraLoader.CamerasLoadedHandler(CameraLoader_CamerasLoadedEvent);
                _cameraLoader.Close();
            }

            // Camera loading needs both a map and a known server.
            if (_selectedExistingMap != null && _selectedMapServerId != Guid.Empty)
            {
                _cameras.ItemsSource = new List<CameraOnList> { new CameraOnList(Strings.CameraSelection_LoadingCameras, Guid.Empty.ToString()) }; //A loading text - that will show while we wait for the server
                // A new loader is created per selection.
                _cameraLoader = new CameraLoader();
                _cameraLoader.CamerasLoadedEvent += new CameraLoader.CamerasLoadedHandler(CameraLoader_CamerasLoadedEvent);
                // The trailing empty Guid is passed as is to the loader.
                _cameraLoader.StartLoading(_selectedExistingMap.ID.ID, _selectedExistingMap.Name, _selectedMapServerId, Guid.Empty); //Start the loading
            }
            else
            {
                //Don't have camera loading in place - clear the list
                _cameras.ItemsSource = null;
                _cameras.IsEnabled = false;
            }
        }        
        #endregion

        #region Expanding TreeView async
        /// <summary>
        /// Sorts the nodes in the treeview
        /// </summary>
        private class TreeNodeSortComparer : IComparer<TreeViewItemData>
        {
            /// <summary>
            /// Compares the items, so they can be sorted when the are added to the treeview. It makes sure the servers are at the right location in the list
            /// </summary>
            /// <param name="x">First data item</param>
            /// <param name="y">Second data item</param>
            /// <returns>0,-1,1 - depending on sort order</returns>
            public int Compare(TreeViewItemData x, TreeViewItemData y)
            {
                if (x == null)
                {
                    // Nulls are rejected rather than ordered.
                    throw new ArgumentException();
                }
                if (y == null)
                {
                    throw new ArgumentException();
                }

                //Make sure that camera groups are at the end
                if (x.Identifier is CameraGroup && y.Identifier is MapID)
                    return 1;
                if (y.Identifier is CameraGroup && x.Identifier is MapID)
                    return -1;

                bool xContainsMap = false;
                if (x.SubItems.Count > 0)
                    xContainsMap = true;

                bool yContainsMap = false;
                if (y.SubItems.Count > 0)
                    yContainsMap = true;

                // Nodes that already hold sub items sort before those that do not.
                if (xContainsMap ^ yContainsMap)
                {
                    if (xContainsMap)
                        return -1;
                    else
                        return 1;
                }

                string sx = x.Header as string;
                string sy = y.Header as string;
                // Headers are compared with logical ordering, so "Map 2" comes before "Map 10".
                if (sx != null && sy != null)
                    return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(sx, sy);

                return 0;
            }
        }
        /// <summary>
        /// Handles a treeview node being expanded, and it's data not having been loaded previously
        /// </summary>
        /// <param name="sender">Class that sent the event</param>
        /// <param name="args">Arguments defining the collapsed item, and a callback to add new data to the treeview</param>
        private void LazyTreeViewMaps_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
        {
            // The args are captured before any server call, since the reply arrives later on
            // another thread and is matched back through the request id.
            TreeViewItemData item = args.Data; //Avoid reentrancy issues if this gets called before complete
            if (item != null)
            {
                object data = item.Identifier;
                if (data == _folderCurrentServer)
                {
                    //Folder for all maps form the current server selected
                    int requestId = _commThread.RequestNumber;
                    _expandedData.Add(requestId, args);
                    _commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
                    return;
                }
                if (data == _folderOtherServers)
                {
                    //Folder for all maps from other servers selected
                    //This will be retrieved indirectly - through different server comm threads
                    List<TreeViewItemData> foundItems = new List<TreeViewItemData>();
                    
                    // Any missing link in this chain leaves the list empty, and the node is still
                    // completed with no children.
                    if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration !=null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null)
                    {
                        foreach (CameraGroup group in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups)
                        {
                            if (group.IsManagementServer)
                            {
                                foreach (CameraGroup subGroup in group.CameraGroups)
                                {
                                    if (subGroup.IsManagementServer)
                                    {
                                        TreeViewItemData newItem = new TreeViewItemData(subGroup, subGroup.Name, true, args.Data);
                                        SetNodeImage(newItem, GetServerImage(subGroup));
                                        foundItems.Add(newItem);
                                    }
                                }
                                // Only the first management server group is searched for child
                                // servers.
                                break; //We found the main server - don't need to process the rest
                            }
                        }
                    }
                    //Need to complete the request themselves....
                    args.CallBackMethod(args.Data, foundItems);
                    return;
                }
                if (data is CameraGroup)
                {
                    //A main server has been selected
                    CameraGroup group = (CameraGroup)data;
                    // Each server expansion gets its own comm thread, which is shut down once its
                    // single reply or failure arrives.
                    CommThread commThread = _commController.CreateCommThread("CameraNavigationMapSetupServer_" + group.Name, group.ServerId); //Do as an alternate comm thread

                    int requestId = commThread.RequestNumber;
                    commThread.GetAllObjectsOfTypeEvent += new CommThread.GetAllObjectsOfTypeHandler(DifferentServerComm_GetAllObjectsOfTypeEvent);
                    commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(DifferentServerComm_CommunicationFailureEvent);
                    _alternateCommThreads.Add(requestId, commThread);
                    _expandedData.Add(requestId, args);
                    commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
                    return;
                }
                if (data is MapID)
                {
                    //A map was selected - that is not hosted on a main server
                    MapID mapInformation = (MapID)data;
                    TypeForTree map = mapInformation.Map;
                    Guid serverId = Guid.Empty;
                    if (map != null && map.ID != null)
                    {
                        // A map whose ID carries a server id is a reference to another server, so
                        // that server is contacted instead of the current one.
                        if (map.ID.ServerID != Guid.Empty)
                        {
                            //This map was a 'cache' from what the user has at another MS
                            //Need to make another contact to retrieve the information (child maps can't cause collapse/expand to happen - this will be done in the plug-in after they are added
                            serverId = map.ID.ServerID;
                        }
                        else if (mapInformation.ServerID != Guid.Empty)
                        {
                            //Contact is made with the server the map is hosted at
                            serverId = mapInformation.ServerID;
                        }
                        if (serverId != Guid.Empty)
                        {
                            CommThread commThread = _commController.CreateCommThread("CameraNavigationMapSetupServer_DifferentServerCommThread", serverId);

                            int requestId = commThread.RequestNumber;
                            commThread.GetAllObjectsOfTypeEvent += new CommThread.GetAllObjectsOfTypeHandler(DifferentServerComm_GetAllObjectsOfTypeEvent);
                            commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(DifferentServerComm_CommunicationFailureEvent);
                            _alternateCommThreads.Add(requestId, commThread);
                            _expandedData.Add(requestId, args);
                            // Depth one and false fetch only the direct children of this map,
                            // unlike the root queries that use depth zero and true.
                            commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, map.ID.ID, 1, false);
                            return; //Done with the expansion call - we transfer it to completion in a different way
                        }

                        //Need to expand the map to reveal hot zones on it
                        int requestId2 = _commThread.RequestNumber;
                        _expandedData.Add(requestId2, args);
                        _commThread.BeginGetAllObjectsOfType(requestId2, _typeMap, _relationTypeHotzone, map.ID.ID, 1, false);
                    }
                }
            }
        }

        #endregion
        #region Communication Handling

        /// <summary>
        /// Only used for the initial root load; the whole tree is replaced with a single
        /// unavailable entry.
        /// </summary>
        private void CommThread_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                _lazyTreeViewMaps.ItemsSource = null;
                List<TreeViewItemData> foundItems = new List<TreeViewItemData>();
                TreeViewItemData item = new TreeViewItemData(null, Strings.Map_ServerUnavailable, false, null);
                foundItems.Add(item);
                _lazyTreeViewMaps.ItemsSource = foundItems;
            }));
            // Logged after queuing the UI update, so the log call does not wait on the dispatcher.
            _clientLogger.LogError("CameraNavigation: PlugIn communication failure - " + faultType + " -  for call " + typeOfCall);
        }

        /// <summary>
        /// Handles the communication object returning a list of maps found on the server that was contacted
        /// </summary>
        /// <param name="typesFound">List of the maps that were found on the server</param>
        /// <param name="requestId">ID of the request sent</param>
        private void CommThread_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            try
            {
                if (_typesFound != null && typesFound != null)
                {
                    _typesFound.AddRange(typesFound);
                }
                // After the first root reply, the main thread's handlers are swapped so later
                // replies are treated as node expansions rather than a fresh root load.
                _commThread.GetAllObjectsOfTypeEvent -= new MapCommunication.CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeEvent);
                _commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
                _commThread.GetAllObjectsOfTypeEvent += new CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeEventExpanded); //Change to the others - to handle other maps clicked
                _commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEventExpanded);
                // Runs on the comm thread; PopulateTreeview marshals the tree update onto the
                // dispatcher.
                PopulateTreeview();
            }
            catch (System.NullReferenceException nullException)
            {
                if (_clientLogger != null)
                {
                    _clientLogger.LogDebug("CameraNavigation: A NullReference was found when receiving maps in the Combined Selection window. This was the error message: " + nullException.Message);
                }
            }
        }
        /// <summary>
        /// Handles communication failure to an other server
        /// </summary>
        /// <param name="faultType">Reason for failure</param>
        /// <param name="typeOfCall">Which type of call was sent</param>
        /// <param name="reqObj">The id to register the problem with</param>
        private void DifferentServerComm_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // The failed request's comm thread is removed and shut down first so it cannot deliver
            // a late reply.
            int requestId = reqObj.RequestID;
            CommThread temp;
            if (_alternateCommThreads.TryGetValue(requestId, out temp))
            {
                _alternateCommThreads.Remove(requestId);
                if (temp != null)
                {
                    temp.GetAllObjectsOfTypeEvent -= new CommThread.GetAllObjectsOfTypeHandler(DifferentServerComm_GetAllObjectsOfTypeEvent);
                    temp.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(DifferentServerComm_CommunicationFailureEvent);
                    temp.ShutDown();
                }
            }

            // Only unreachable or authentication failures show an offline node; other faults leave
            // the expanded node without a callback.
            if (faultType == FaultType.EndpointNotFound ||
                faultType == FaultType.InvalidAuthentication)
            {
                // Display offlineserver node
                Guid serverId = Guid.Empty;
                // If the thread was already removed, the server id stays empty and the offline
                // message is built from an empty id.
                if (temp != null)
                {
                    serverId = temp.ServerID;
                    
                }
                AddSubNodes(null, requestId, serverId, true);
            }
        }
        /// <summary>
        /// Handles the server returning the range of types for an expanded node communication
        /// </summary>
        /// <param name="typesFound">Array of items found</param>
        /// <param name="requestId">ID of the request to respond to</param>
        private void DifferentServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestId)
        {
            CommThread temp;
            if (_alternateCommThreads.TryGetValue(requestId, out temp))
            {
                // Sub nodes are added before the thread is shut down, since AddSubNodes only reads
                // its server id.
                AddSubNodes(typesFound, requestId, temp.ServerID, false);
                _alternateCommThreads.Remove(requestId);
                temp.GetAllObjectsOfTypeEvent -= new CommThread.GetAllObjectsOfTypeHandler(DifferentServerComm_GetAllObjectsOfTypeEvent);
                temp.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(DifferentServerComm_CommunicationFailureEvent);
                temp.ShutDown();
            }
        }
        /// <summary>
        /// Handles the communication to the server returning the list of object types found after a node is expanded
        /// </summary>
        /// <param name="typesFound">Array of items found</param>
        /// <param name="requestId">ID of the request to respond to</param>
        private void CommThread_GetAllObjectsOfTypeEventExpanded(TypeForTree[] typesFound, int requestId)
        {
            // Replies from the main thread are tagged with the current server's id for the created
            // map nodes.
            AddSubNodes(typesFound, requestId, _commThread.ServerID, false);
        }
        /// <summary>
        /// Handles the main server having gone offline. Shows user has an offline node
        /// </summary>
        /// <param name="faultType">Why the failure happened</param>
        /// <param name="typeOfCall">Which type of call was sent</param>
        /// <param name="reqObj">Internal request to respond to</param>
        private void CommThread_CommunicationFailureEventExpanded(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // Other fault types leave the expanded node waiting with no callback.
            if (faultType == FaultType.EndpointNotFound ||
                faultType == FaultType.InvalidAuthentication)
            {
                // Display offlineserver node
                AddSubNodes(null, reqObj.RequestID, _commThread.ServerID, true);
            }
        }

        private void ForeignMapsServerComm_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            int requestId = reqObj.RequestID;
            Guid serverId = Guid.Empty;

            CommThread temp;
            if (_alternateCommThreads.TryGetValue(requestId, out temp))
            {
                serverId = temp.ServerID;
                _alternateCommThreads.Remove(requestId);
                temp.GetAllObjectsOfTypeEvent -= new CommThread.GetAllObjectsOfTypeHandler(ForeignMapsServerComm_GetAllObjectsOfTypeEvent);
                temp.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(ForeignMapsServerComm_CommunicationFailureEvent);
                temp.ShutDown();
            }
            if (faultType == FaultType.EndpointNotFound ||
                faultType == FaultType.InvalidAuthentication)
            {
                // Display offlineserver node
                AddForeignMap(new TypeForTree[]{new TypeForTree()}, requestId, serverId, true);
            }
        }

        private void ForeignMapsServerComm_GetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            CommThread temp;
            if (_alternateCommThreads.TryGetValue(requestID, out temp))
            {
                AddForeignMap(typesFound, requestID, temp.ServerID, false);
                _alternateCommThreads.Remove(requestID);
                temp.GetAllObjectsOfTypeEvent -= new CommThread.GetAllObjectsOfTypeHandler(ForeignMapsServerComm_GetAllObjectsOfTypeEvent);
                temp.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(ForeignMapsServerComm_CommunicationFailureEvent);
                temp.ShutDown();
            }
        }

        #endregion

        /// <summary>
        /// Receives initialization information from the host plug-in
        /// </summary>
        /// <param name="controllerManager">Is used to handle any UI interraction</param>
        /// <param name="showMapsFromOtherServers">The user feels like he has access to other MS's then the internal one (local)</param>
        /// <param name="commController">The main communication controller to gather data from a server</param>
        internal void SetDialogInformation(IControllerManager controllerManager, bool showMapsFromOtherServers, MapCommunication.CommunicationController commController)
        {
            try
            {
                _showOtherServers = showMapsFromOtherServers;
                _controllerManager = controllerManager;
                _commController = commController;
                _clientLogger = LogManager.GetLogger(_logClientLogName);
                // The control is registered with the theme first so the tree images below resolve
                // from the themed resources.
                _controllerManager.ThemeController.AddWpfControl(this, false);
                // Each lookup yields null if the resource is missing or not a BitmapImage, and
                // nodes then show no image.
                ImageSource externalTryFindResource = TryFindResource("ScTreeMap") as System.Windows.Media.Imaging.BitmapImage;
                _mapImage = externalTryFindResource;
                externalTryFindResource = TryFindResource("ScTreeGroupImage") as System.Windows.Media.Imaging.BitmapImage;
                _folderImage = externalTryFindResource;
                externalTryFindResource = TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
                _serverImageConnected = externalTryFindResource;
                externalTryFindResource = TryFindResource("ScTreeServerSiteErrorImage") as System.Windows.Media.Imaging.BitmapImage;
                _serverImageDisconnected = externalTryFindResource;

                // Add loading node
                List<TreeViewItemData> foundItems = new List<TreeViewItemData>();
                TreeViewItemData item = new TreeViewItemData(null, Strings.MapSetup_ExistingMapsLoading, false, null);
                foundItems.Add(item);
                _lazyTreeViewMaps.ItemsSource = foundItems;
                // The loading node stays until the first root reply or failure replaces it.
                MapCollection(); //Start the initial collection of data
            }
            catch (System.NullReferenceException nullException)
            {
                if (_clientLogger != null)
                {
                    _clientLogger.LogDebug("CameraNavigation: A NullReference was found when starting the Combined Selection window. This was the error message: " + nullException.Message);
                }
            }
        }

        ImageSource _mapImage = null;
        ImageSource _folderImage = null;
        ImageSource _serverImageConnected = null;
        ImageSource _serverImageDisconnected = null;

        /// <summary>
        /// Called from plug-in to close down the window - handling user closing it is not sufficient
        /// </summary>
        internal void Shutdown()
        {
            // Cleared first so background loops and the selection handler stop while the tree is
            // torn down.
            _isRunning = false;
            if (_alternateCommThreads != null)
            {
                foreach (MapCommunication.CommThread commThread in _alternateCommThreads.Values)
                {
                    if (commThread != null)
                        commThread.ShutDown();
                }
                _alternateCommThreads.Clear();
            }
            if (_commThread != null)
            {
                // All four handler pairs are removed because the main thread may be in either the
                // root or the expanded state.
                _commThread.GetAllObjectsOfTypeEvent -= new MapCommunication.CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeEvent);
                _commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
                _commThread.GetAllObjectsOfTypeEvent -= new CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeEventExpanded);
                _commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEventExpanded);
                _commThread.ShutDown(); //Done collecting data - thread is allowed to expire - until the next time
            }
            if (_lazyTreeViewMaps != null)
            {
                // Clearing the source can raise a selection change, which the cleared running flag
                // ignores.
                _lazyTreeViewMaps.ItemsSource = null;
            }
            if (_cameraLoader != null)
            {
                _cameraLoader.CamerasLoadedEvent -= new CameraLoader.CamerasLoadedHandler(CameraLoader_CamerasLoadedEvent);
                _cameraLoader.Close();
            }
        }

        /// <summary>
        /// Retrieves a map image depending on the servers connected state
        /// </summary>
        /// <param name="group">Server to work with</param>
        /// <returns>one of the images registered for online/offline</returns>
        private ImageSource GetServerImage(Group group)
        {
            // A server without configuration is shown with the disconnected image.
            if(!group.ServerInfo.HasConfiguration)
            {
                return _serverImageDisconnected;
            }
            return _serverImageConnected;
        }

        /// <summary>
        /// Starts the communication with the servers in the system of the system
        /// </summary>
        private void MapCollection()
        {
            if (_commController != null)
            {
                _commThread = _commController.CreateCommThread("CameraNavigationMapCollectionCommThread");

                if (_commThread != null)
                {
                    // (This version's map communication knows no NVR setup, whose maps another version kept to the
                    // current server: its service type is the map service's interface version.)

                    // Handlers are attached before the request starts so an early reply is not
                    // missed.
                    _commThread.GetAllObjectsOfTypeEvent += new MapCommunication.CommThread.GetAllObjectsOfTypeHandler(CommThread_GetAllObjectsOfTypeEvent);
                    _commThread.CommunicationFailureEvent += new MapCommunication.CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
                    int requestId = _commThread.RequestNumber;
                    // Depth zero and true fetch every map on the server for the root level.
                    _commThread.BeginGetAllObjectsOfType(requestId, _typeMap, _relationTypeHotzone, null, 0, true);
                }
            }
        }

        /// <summary>
        /// Fills the treeview by gathering the data from the list retrieved from the servers
        /// </summary>
        private void  PopulateTreeview()
        {
            try
            {
                if (_typesFound != null && _typesFound.Count > 0)
                {
                    //build it - just like all the others...
                    this.Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(delegate
                    {
                        List<TreeViewItemData> foundItems = new List<TreeViewItemData>();
                        // Without other servers the maps are shown flat at the root; otherwise a
                        // folder node is shown and its maps load when expanded.
                        if (!_showOtherServers)
                        {
                            //Add all the maps to the tree
                            foreach (var map in _typesFound)
                            {
                                if (!_isRunning) break;
                                // Cyclic maps are skipped so the tree cannot expand into itself.
                                if (!map.IsCyclic) //Don't add maps that would be cyclic - see TypeForTree
                                {
                                    MapID id = new MapID(map, Guid.Empty);
                                    TreeViewItemData newItem = new TreeViewItemData(id, map.Name, true, null);
                                    SetNodeImage(newItem, _mapImage);
                                    foundItems.Add(newItem);
                                }
                            }
                            //With all the names in, the list needs to be sorted;
                            foundItems.Sort(_nodeComparer);
                        }
                        else
                        {
                            //Add the "fake" top node
                            TreeViewItemData newItem = new TreeViewItemData(_folderCurrentServer, Strings.MapSetup_FolderMasterServer, true, null);
                            SetNodeImage(newItem, _folderImage);
                            foundItems.Add(newItem);
                        }

                        if (_showOtherServers)
                        {
                            //Add the "fake" {Other server top Node}
                            TreeViewItemData newItem = new TreeViewItemData(_folderOtherServers, Strings.MapSetup_FolderOtherServers, true, null);
                            SetNodeImage(newItem, _folderImage);
                            foundItems.Add(newItem);
                        }
                        _lazyTreeViewMaps.ItemsSource = foundItems;
                        // Cleared after use so a later root load does not add duplicates.
                        _typesFound.Clear();
                    }));
                }
                else
                {
                    // Skipped once shutting down so a closed dialog is not refilled with the empty
                    // message.
                    if (_isRunning)
                    {
                        //No maps - clear the list out again
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            TreeViewItemData emptyMessage = new TreeViewItemData(null, Strings.MapSetup_NoExistingMapsFound, false, null);
                            List<TreeViewItemData> foundItems = new List<TreeViewItemData> { emptyMessage };
                            _lazyTreeViewMaps.ItemsSource = foundItems;
                            // The tree is disabled so the message entry cannot be chosen as a map.
                            _lazyTreeViewMaps.IsEnabled = false;
                        }));
                    }
                }
            }
            catch (System.NullReferenceException nullException)
            {
                if (_clientLogger != null)
                {
                    _clientLogger.LogDebug("CameraNavigation: A NullReference was found when cancelling the Combined Selection window. This was the error message: " + nullException.Message);
                }
            }
        }

        /// <summary>
        /// Adds subnodes to the treeview
        /// </summary>
        /// <param name="typesFound">List of the types found on the server. Null if not found</param>
        /// <param name="requestId">Identifier to retrieve the info from the internal list of requests</param>
        /// <param name="serverId">The server that these objects were found on. Needed for reply data</param>
        /// <param name="isServerUnavailable">Server has gone offline</param>
        private void AddSubNodes(TypeForTree[] typesFound, int requestId, Guid serverId, bool isServerUnavailable)
        {
            ItemHasBeenExpandedASynchronousArgs args;
            if (_expandedData.TryGetValue(requestId, out args))
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (!isServerUnavailable)
                    {
                        //Normal operations
                        List<TypeForTree> additionalMaps = new List<TypeForTree>();
                        List<TreeViewItemData> foundData = new List<TreeViewItemData>();
                        // Callers pass null only together with isServerUnavailable set, so this
                        // branch always has an array to walk.
                        foreach (TypeForTree treeData in typesFound)
                        {
                            if (!_isRunning) break;
                            if (!treeData.IsCyclic) //Don't add maps that are Cyclic - see TypeForTree
                            {
                                // A non-empty ServerID marks a reference to a map hosted on
                                // another server rather than a map on this one.
                                if (treeData.ID.ServerID != Guid.Empty)
                                {
                                    //This is not the items found from the ToL property on a map, but a map node that indirectly refers to a map on another server
                                    if (_showOtherServers) //But only for the ones we re-directly
                                        additionalMaps.Add(treeData); //Save them until the end - when we know we found them all
                                }
                                else
                                {
                                    //A map was actually found
                                    MapID id = new MapID(treeData, serverId);
                                    TreeViewItemData newItem = new TreeViewItemData(id, treeData.Name, true, args.Data);
                                    SetNodeImage(newItem, _mapImage);
                                    foundData.Add(newItem);
                                }
                            }
                        }
                        // Expanding a management server node also lists its child management
                        // servers alongside its maps.
                        if (args.Data.Identifier is CameraGroup)
                        {
                            //Check if this is a master/recording server - expand the map to include any found MS's - these have not been included for other maps
                            // - list will contain {Number of servers} ForeignMap addresses and  a compressed list of the maps on these servers
                            CameraGroup cg = (CameraGroup)args.Data.Identifier;
                            if (cg.IsManagementServer)
                            {
                                foreach (CameraGroup subGroup in cg.CameraGroups)
                                {
                                    if (subGroup.IsManagementServer)
                                    {
                                        TreeViewItemData newItem = new TreeViewItemData(subGroup, subGroup.Name, true, args.Data);
                                        SetNodeImage(newItem, GetServerImage(subGroup));
                                        foundData.Add(newItem);
                                    }
                                }
                            }
                        }
                        // With no foreign references the node can be completed straight away.
                        if (additionalMaps.Count == 0)
                        {
                            //MS Only - or no foreign maps found
                            foundData.Sort(_nodeComparer);
                            args.CallBackMethod(args.Data, foundData);
                        }
                        else
                        {
                            // Maps that point at other servers are fetched separately; the local
                            // results wait here until every one of those servers has replied.
                            _expandedForeignMaps.Add(args, new ForeignData(foundData, additionalMaps.Count));
                            //There is additional maps to find - sperate from the master server
                            //Ask for more data here - update an expansion list - when list count = 0 and last master check is complete, write the list data
                            
                            foreach (TypeForTree tree in additionalMaps)
                            {
                                //Set up another comm thread to gather the maps
                                CommThread commThread = _commController.CreateCommThread("CameraNavigationMapSetupDifferentServerCommThread", tree.ID.ServerID); //Do as an alternate comm thread
                                int requestId2 = commThread.RequestNumber;
                                commThread.GetAllObjectsOfTypeEvent += new CommThread.GetAllObjectsOfTypeHandler(ForeignMapsServerComm_GetAllObjectsOfTypeEvent);
                                commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(ForeignMapsServerComm_CommunicationFailureEvent);
                                _alternateCommThreads.Add(requestId2, commThread);
                                // Every foreign request maps back to the same expansion args, so
                                // all replies feed the one ForeignData entry.
                                _expandedData.Add(requestId2, args); //Add this arg, to send out event with it - with fixed list (different server)
                                commThread.BeginGetAllObjectsOfType(requestId2, _typeMap, _relationTypeHotzone, tree.ID.ID, 0, true);
                            }
                        }
                    }
                    else if (_controllerManager != null && _controllerManager.ServerCommandController != null)
                    {
                        //Simply indicate the server is disconnected and let the user try again on an different server
                        string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                        TreeViewItemData item = new TreeViewItemData(null, String.Format(Strings.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                        List<TreeViewItemData> foundItems = new List<TreeViewItemData> { item };
                        args.CallBackMethod(args.Data, foundItems);
                    }
                    // Removed on the dispatcher after processing, so an id is only served once; a
                    // later reply with the same id is ignored by the TryGetValue above.
                    _expandedData.Remove(requestId);
                }));
            }
        }
        /// <summary>
        /// Counts down outstanding foreign-server replies per expanded node; the node's callback
        /// fires only when the count reaches one, so the tree item completes once all servers have
        /// answered.
        /// </summary>
        private void AddForeignMap(TypeForTree[] typeFound, int requestId, Guid serverId, bool isServerUnavailable)
        {
            //TypeFound will be null if server is not available
            if (typeFound != null && typeFound.Length > 0)
            {
                ItemHasBeenExpandedASynchronousArgs args;
                if (_expandedData.TryGetValue(requestId, out args))
                {
                    // Foreign replies arrive on separate comm threads, so the lookup and
                    // replacement of the ForeignData entry is serialised here.
                    lock (_useForeignData)
                    {
                        ForeignData fData;
                        if (_expandedForeignMaps.TryGetValue(args, out fData))
                        {
                            this.Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(delegate
                            {
                                List<TreeViewItemData> foundData = fData.FoundItems;
                                // Only the first element is turned into a node; a failure path
                                // passes a one-element array holding a blank TypeForTree so the
                                // count still advances.
                                MapID id = new MapID(typeFound[0], serverId);
                                TreeViewItemData newItem = new TreeViewItemData(id, typeFound[0].Name, true, args.Data);
                                SetNodeImage(newItem, _mapImage);
                                foundData.Add(newItem);
                                // A count of one means this reply is the last outstanding one, so
                                // the collected list is sorted and handed to the tree.
                                if (fData.Count == 1)
                                {
                                    // When the last reply is a failure, the whole node shows only
                                    // the server-unavailable entry and the maps collected so far
                                    // are not delivered.
                                    if (!isServerUnavailable)
                                    {
                                        foundData.Sort(_nodeComparer);
                                        args.CallBackMethod(args.Data, foundData);
                                    }
                                    else if (_controllerManager != null && _controllerManager.ServerCommandController != null)
                                    {
                                        string serverName = _controllerManager.ServerCommandController.GetServerName(serverId);
                                        TreeViewItemData item = new TreeViewItemData(null, String.Format(Strings.MapTrees_ServerNotAvailable, serverName), false, args.Data);
                                        List<TreeViewItemData> foundItems = new List<TreeViewItemData> { item };
                                        args.CallBackMethod(args.Data, foundItems);
                                    }
                                    _expandedForeignMaps.Remove(args);
                                }
                                else
                                {
                                    // The entry is replaced rather than decremented in place,
                                    // keeping the same list but with one fewer server left to wait
                                    // for.
                                    ForeignData newData = new ForeignData(foundData, (fData.Count - 1));
                                    _expandedForeignMaps.Remove(args);
                                    _expandedForeignMaps.Add(args, newData);
                                }
                            }));
                        }
                    }
                    // Each foreign request id is used once, so it is dropped here whether or not
                    // the node has completed.
                    _expandedData.Remove(requestId);
                }
            }
        }
    }
}
