/*
 * Edit panel for a legacy link map item, where the user picks the link's target map from a tree of
 * servers and maps that fills in as nodes expand. On load it creates two root nodes, one for the
 * master server and one for the slave server list, each identified by a private sentinel object.
 * When a node expands, the handler finds out the node's kind from its Identifier and fetches its
 * children from a map client on a worker thread, then hands them back through the tree's callback.
 * Selecting a map node writes that map's id and server id to the LegacyLinkMapItem in DataContext.
 * Node icons are stored on each node through an attached property.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker
{
    public partial class LegacyLinkEditControl : System.Windows.Controls.UserControl
    {
        public static System.Windows.Media.ImageSource GetTreeViewItemImage(System.Windows.DependencyObject depObj)
        {
            return (System.Windows.Media.ImageSource)depObj.GetValue(TreeViewItemImageProperty);
        }
        public static void SetTreeViewItemImage(System.Windows.DependencyObject depObj, System.Windows.Media.ImageSource value)
        {
            depObj.SetValue(TreeViewItemImageProperty, value);
        }
        /// <summary>
        /// Looks up the resource on first use and caches it in a static field shared by every
        /// instance. If the resource is missing or is not a BitmapImage, the `as` cast yields null
        /// and the lookup runs again on the next access.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource TreeIconGroup
        {
            get
            {
                if (__treeIconGroup == null)
                {
                    __treeIconGroup = TryFindResource("ScTreeGroupImage") as System.Windows.Media.Imaging.BitmapImage;
                }
                return __treeIconGroup;
            }
        }
        private System.Windows.Media.Imaging.BitmapSource TreeIconServer
        {
            get
            {
                if (__treeIconServer == null)
                {
                    __treeIconServer = TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
                }
                return __treeIconServer;
            }
        }
        private System.Windows.Media.Imaging.BitmapSource TreeIconServerError
        {
            get
            {
                if (__treeIconServerError == null)
                {
                    __treeIconServerError = TryFindResource("ScTreeServerSiteErrorImage") as System.Windows.Media.Imaging.BitmapImage;
                }
                return __treeIconServerError;
            }
        }
        private System.Windows.Media.Imaging.BitmapSource TreeIconMap
        {
            get
            {
                if (__treeIconMap == null)
                {
                    __treeIconMap = TryFindResource("ImgMapMap") as System.Windows.Media.Imaging.BitmapImage;
                }
                return __treeIconMap;
            }
        }
        public LegacyLinkEditControl()
        {
            InitializeComponent();
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            FlowDirection = VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedFlowDirection;
        }
        private void LegacyLinkEditControl_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("LegacyLinkEditControl_OnLoaded");
            // Loaded can fire again when the control re-enters the visual tree; the check keeps
            // the existing tree and its loaded nodes from being rebuilt.
            if (_legacyMapsTreeView.ItemsSource == null)
            {
                var masterServerItem = new global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData(TreeItemIdentifierMasterServer,
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.LegacyLinkEditMasterServer, VideoOS.RemoteClient.Application.Application.ControllerManager.ServerCommandController.MasterServerInfo.Name),
                    true, null, null);
                var slaveServersItem = new global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData(TreeItemIdentifierSlaveServers, resources.Strings.LegacyLinkEditSlaveServers, true, null, null);
                var rootItems = new System.Collections.Generic.List<global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData>();
                rootItems.Add(masterServerItem);
                SetTreeViewItemImage(masterServerItem, TreeIconGroup);
                rootItems.Add(slaveServersItem);
                SetTreeViewItemImage(slaveServersItem, TreeIconGroup);
                _legacyMapsTreeView.ItemsSource = rootItems;
            }
            // Selecting the whole name lets the user overwrite it by typing straight away.
            TextBoxLegacyLinkName.Focus();
            TextBoxLegacyLinkName.SelectAll();
        }
        /// <summary>
        /// Every branch ends by passing a list to the callback, which stays empty for identifiers
        /// that fit no branch. Slave server children come straight from the master server info,
        /// while master, slave and map nodes need an asynchronous map query.
        /// </summary>
        private async void _legacyMapsTreeView_OnItemHasBeenExpandedASynchronousEvent(object sender, global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.ItemHasBeenExpandedASynchronousArgs args)
        {
            var treeViewItems = new System.Collections.Generic.List<global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData>();
            var masterServerInfo = VideoOS.RemoteClient.Application.Application.ControllerManager.ServerCommandController.MasterServerInfo;
            if (args.Data.Identifier == TreeItemIdentifierSlaveServers)
            {
                foreach (Shared.ServerAPI.IServerInfo slave in masterServerInfo.Slaves)
                {
                    // Cast to the concrete ServerInfo, so the node's Identifier matches the `is
                    // ServerInfo` test when the slave itself is expanded.
                    var slaveServerInfo = (Shared.ServerAPI.ServerInfo)slave;
                    var slaveItem = new global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData(slaveServerInfo, slaveServerInfo.Name, true, args.Data, null);
                    SetTreeViewItemImage(slaveItem, slaveServerInfo.HasConfiguration ? TreeIconServer : TreeIconServerError);
                    treeViewItems.Add(slaveItem);
                }
            }
            else if (args.Data.Identifier is EventServer.Communication.Map.Client.TypeForTree || args.Data.Identifier == TreeItemIdentifierMasterServer || args.Data.Identifier is Shared.ServerAPI.ServerInfo)
            {
                System.Guid parentServerId = System.Guid.Empty;
                string parentId = string.Empty;
                int maxLevels = 0;
                bool includeRoot = false;
                if (args.Data.Identifier is EventServer.Communication.Map.Client.TypeForTree parentObject)
                {
                    // A map with an empty ServerID is treated as belonging to the master server.
                    parentServerId = parentObject.ID.ServerID.Equals(System.Guid.Empty) ? masterServerInfo.Id : parentObject.ID.ServerID;
                    parentId = parentObject.ID.ID;
                    // A map node asks for one level below itself without the node itself; a server
                    // node uses maxLevels 0 with includeRoot true.
                    maxLevels = 1;
                    includeRoot = false;
                }
                else if (args.Data.Identifier == TreeItemIdentifierMasterServer)
                {
                    parentServerId = masterServerInfo.Id;
                    parentId = null;
                    maxLevels = 0;
                    includeRoot = true;
                }
                else if (args.Data.Identifier is Shared.ServerAPI.ServerInfo parentServerInfo)
                {
                    parentServerId = parentServerInfo.Id;
                    parentId = null;
                    maxLevels = 0;
                    includeRoot = true;
                }
                var mapObjects = await GetAllObjectsOfTypeAsync(parentServerId, ObjectTypeMap, ObjectTypeHotzone, parentId, maxLevels, includeRoot);
                // Null means the server was not found in the configuration or the query failed; an
                // empty result means it answered with no maps.
                if (mapObjects == null)
                {
                    string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.LegacyLinkEditServerNotAvailable,
                        VideoOS.RemoteClient.Application.Application.ControllerManager.ServerCommandController.GetServerName(parentServerId));
                    // The error row has a null Identifier, so expanding or selecting it matches
                    // none of the branches in this class.
                    treeViewItems.Add(new global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData(null, message, false, args.Data, null));
                }
                else
                {
                    foreach (var mapObject in System.Linq.Enumerable.Where(mapObjects, x => !x.IsCyclic && x.ID.ServerID == System.Guid.Empty))
                    {
                        mapObject.ID.ServerID = parentServerId;
                        var mapItem = new global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData(mapObject, mapObject.Name, true, args.Data, null);
                        SetTreeViewItemImage(mapItem, TreeIconMap);
                        treeViewItems.Add(mapItem);
                    }
                }
            }
            args.CallBackMethod(args.Data, treeViewItems);
        }
        /// <summary>
        /// Only map nodes whose ID.ID parses as a Guid change the target, and only when DataContext
        /// is a LegacyLinkMapItem. Selecting a server, sentinel or error row keeps the previous
        /// target.
        /// </summary>
        private void _legacyMapsTreeView_OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (_legacyMapsTreeView.SelectedItem is global::VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData selectedItem
                && selectedItem.Identifier is EventServer.Communication.Map.Client.TypeForTree mapObject
                && DataContext is GisMapData.MapItems.LegacyLinkMapItem legacyLinkMapItem
                && System.Guid.TryParse(mapObject.ID.ID, out var targetMapId))
            {
                legacyLinkMapItem.TargetMapId = targetMapId;
                legacyLinkMapItem.TargetServerId = mapObject.ID.ServerID;
            }
        }
        private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// A click on the canvas closes the colour picker's popup if it is open, and marking it
        /// handled stops the click from going further.
        /// </summary>
        private void Canvas_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ColorPickerControl.ClosePopupIfOpen();
            e.Handled = true;
        }
        private void UserControl_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
        private void UserControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Runs the blocking GetAllObjectsOfType on a thread-pool task and exposes it through a
        /// TaskCompletionSource. The result is null at once if the server is missing from the
        /// configuration, and null if the task faulted. A null reply becomes an empty array, so
        /// null always means the server could not be queried. The client and manager are closed
        /// after the result is set, whether or not the call succeeded.
        /// </summary>
        private System.Threading.Tasks.Task<EventServer.Communication.Map.Client.TypeForTree[]> GetAllObjectsOfTypeAsync(System.Guid serverId, System.Guid type, System.Guid relationType, string id, int maxLevels, bool includeRoot)
        {
            var taskCompletionSource = new System.Threading.Tasks.TaskCompletionSource<EventServer.Communication.Map.Client.TypeForTree[]>();
            VideoOS.Platform.Item serverItem = VideoOS.Platform.Configuration.Instance.GetItem(serverId, VideoOS.Platform.Kind.Server);
            if (serverItem == null)
            {
                taskCompletionSource.SetResult(null);
                return taskCompletionSource.Task;
            }
            EventServer.Communication.Map.MapClientManager mapClientManager = null;
            EventServer.Communication.Map.MapClient mapClient = null;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                mapClientManager = new EventServer.Communication.Map.MapClientManager();
                mapClient = mapClientManager.GetMapClient(serverItem.FQID.ServerId);
                return mapClient.GetAllObjectsOfType(type, relationType, id, maxLevels, includeRoot);
            }).ContinueWith(t =>
            {
                taskCompletionSource.SetResult(t.IsFaulted ? null : (t.Result ?? new EventServer.Communication.Map.Client.TypeForTree[0]));
                // Null-conditional because a constructor or GetMapClient failure leaves these
                // unassigned.
                mapClient?.Close();
                mapClientManager?.Close();
            });
            return taskCompletionSource.Task;
        }
        public static readonly System.Windows.DependencyProperty TreeViewItemImageProperty = System.Windows.DependencyProperty.RegisterAttached("TreeViewItemImage", typeof(System.Windows.Media.ImageSource), typeof(LegacyLinkEditControl), new System.Windows.FrameworkPropertyMetadata(null));
        private static readonly System.Guid ObjectTypeMap = System.Guid.Parse("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        private static readonly System.Guid ObjectTypeHotzone = System.Guid.Parse("fb908a91-c777-4b52-8ebc-b529b44093c4");
        /// <summary>
        /// Sentinel identifiers compared by reference with ==, so no server or map object can match
        /// them.
        /// </summary>
        private static readonly object TreeItemIdentifierMasterServer = new object();
        private static readonly object TreeItemIdentifierSlaveServers = new object();
        private static System.Windows.Media.Imaging.BitmapSource __treeIconGroup = null;
        private static System.Windows.Media.Imaging.BitmapSource __treeIconServer = null;
        private static System.Windows.Media.Imaging.BitmapSource __treeIconServerError = null;
        private static System.Windows.Media.Imaging.BitmapSource __treeIconMap = null;
    }
}
