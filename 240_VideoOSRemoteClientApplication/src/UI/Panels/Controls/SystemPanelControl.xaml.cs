/*
 * Hosts the system panel, a tree built on demand from the server configuration. The tree shows
 * camera, microphone, speaker and metadata groups, custom content types and plugin view items. It
 * also acts as a drag source, shows per-node context menus and lets offline sources be edited.
 * UpdateTree rebuilds the root level when the tree loads, when system information or logon state
 * changes, and when the workspace state changes. Deeper levels are built only when the tree view
 * raises its expand event for a node. UpdatePanelMode sets the Show* flags that decide which root
 * groups UpdateTree builds, so it runs before each rebuild. Camera context menus store their
 * camera in _contextMenuShownForCameraId, which their click handlers read and ContextMenu_Closed
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MenuItem = System.Windows.Controls.MenuItem;
using VideoOS.Log.SmartClient_en_US.SmartClient.VideoWall;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.DragDrop;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Search.resources;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Offline.AddSource;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.UI.Common.Data.DragDrop;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
using IApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.IApplicationController;
using PluginDefinition = VideoOS.Platform.PluginDefinition;
using PluginManager = VideoOS.Platform.Util.PluginManager;
using ServerAPIConsts = VideoOS.Common.CommandApi.ServerAPIConsts;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    using Utilities = VideoOS.RemoteClient.Application.Common.Utilities;
using Group = VideoOS.Shared.ServerAPI.Group;
using DraggedContentTypeList = VideoOS.RemoteClient.Application.DragDrop.DraggedContentTypeList;

    /// <summary>
    /// Interaction logic for SystemPanelControl.xaml
    /// </summary>
    public partial class SystemPanelControl : UserControl,IDisposable
    {
        #region ContextMenu

        /// <summary>
        /// SetupMenuItem applies this font size and minimum width to every menu item this control
        /// builds, so all its context menus and submenus look the same.
        /// </summary>
        private const double _contextMenuFontSize = 12;
        private const double _contextMenuMinWidth = 120;

        /// <summary>
        /// WinForms images for the add, rename, delete and relate entries. The static constructor
        /// loads them once per process, and the System.Drawing overload of CreateMenuItem converts
        /// them to WPF bitmaps each time a menu is built.
        /// </summary>
        internal static System.Drawing.Image ContextMenuImageAdd;
        internal static System.Drawing.Image ContextMenuImageRename;
        internal static System.Drawing.Image ContextMenuImageDelete;
        internal static System.Drawing.Image ContextMenuImageRelate;

        /// <summary>
        /// The theme is checked on every read, so a menu built after a theme switch gets the
        /// matching icon. Light gets the light image and any other theme gets the dark one.
        /// </summary>
        internal static ImageSource ContextMenuImageMultiWindow => Application.ControllerManager.ThemeController.Theme == Controllers.Theme.ThemeType.Light ? _contextMenuImageMultiWindowLight : _contextMenuImageMultiWindowDark;
        private static ImageSource _contextMenuImageMultiWindowDark;
        private static ImageSource _contextMenuImageMultiWindowLight;

        /// <summary>
        /// Same theme rule as ContextMenuImageMultiWindow; only the map entry built for cameras
        /// with a GIS point uses this image.
        /// </summary>
        internal static ImageSource ContextMenuImageShowDevicePositionOnSmartMapInNewTab => Application.ControllerManager.ThemeController.Theme == Controllers.Theme.ThemeType.Light ? _contextMenuImageShowDevicePositionOnSmartMapInNewTabLight : _contextMenuImageShowDevicePositionOnSmartMapInNewTabDark;
        private static ImageSource _contextMenuImageShowDevicePositionOnSmartMapInNewTabDark;
        private static ImageSource _contextMenuImageShowDevicePositionOnSmartMapInNewTabLight;

        /// <summary>
        /// Same theme rule as ContextMenuImageMultiWindow; used as the icon of the smart wall
        /// submenu in the camera context menu.
        /// </summary>
        internal static ImageSource ContextMenuVideoWallImage => Application.ControllerManager.ThemeController.Theme == Controllers.Theme.ThemeType.Light ? _contextMenuVideoWallImageLight : _contextMenuVideoWallImageDark;
        private static ImageSource _contextMenuVideoWallImageDark;
        private static ImageSource _contextMenuVideoWallImageLight;

        #endregion

        /// <summary>
        /// Registers the two dependency properties and loads every context-menu image once. The
        /// WinForms images come from manifest resources whose names start with the executing
        /// assembly's simple name. The resource paths below must therefore match the embedded files
        /// under that name.
        /// </summary>
        static SystemPanelControl()
        {
            // IsToolbarVisible starts false and SystemPanelState starts at None until
            // UpdateSystemPanelState sets them from the workspace state.
            IsToolbarVisibleProperty = DependencyProperty.Register("IsToolbarVisible", typeof(bool), typeof(SystemPanelControl),
                new PropertyMetadata(false));
            SystemPanelStateProperty = DependencyProperty.Register("SystemPanelState", typeof(SystemPanelState), typeof(SystemPanelControl),
                new PropertyMetadata(SystemPanelState.None));
            // The assembly name is read once and prefixed to each WinForms resource path below,
            // e.g. name + ".UI.Panels.Controls.resources.SystemPanelControl.Add16x16.png".
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            string name = a.GetName().Name;

            // ContextMenu images
            _contextMenuImageMultiWindowDark = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_sendtocamera.png");
            _contextMenuImageMultiWindowLight = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_sendtocamera.png");
            _contextMenuImageShowDevicePositionOnSmartMapInNewTabDark = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_opensmartmap.png");
            _contextMenuImageShowDevicePositionOnSmartMapInNewTabLight = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_opensmartmap.png");
            _contextMenuVideoWallImageDark = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_sendtosmartwall.png");
            _contextMenuVideoWallImageLight = Utilities.LoadImage("Data.ContentHolderToolbar.resources.icn16x16-light_sendtosmartwall.png");
            ContextMenuImageAdd = System.Drawing.Image.FromStream(a.GetManifestResourceStream(name + ".UI.Panels.Controls.resources.SystemPanelControl.Add16x16.png"));
            ContextMenuImageRename = System.Drawing.Image.FromStream(a.GetManifestResourceStream(name + ".UI.Panels.Controls.resources.SystemPanelControl.Edit16x16.png"));
            ContextMenuImageDelete = System.Drawing.Image.FromStream(a.GetManifestResourceStream(name + ".UI.Panels.Controls.resources.SystemPanelControl.Delete16x16.png"));
            ContextMenuImageRelate = System.Drawing.Image.FromStream(a.GetManifestResourceStream(name + ".UI.Panels.Controls.resources.SystemPanelControl.Relate16x16.png"));
        }

        #region Fields

        /// <summary>
        /// Identifiers of the Microphones and Speakers nodes. The expand handler compares a node's
        /// Guid against them to pick which root audio groups to build. UpdateToolbarButtons
        /// excludes them so they are never looked up as devices.
        /// </summary>
        private readonly Guid _microphonesNodeId = new Guid("04DF6A69-718F-4598-B046-450AFA4DE470");
        private readonly Guid _speakersNodeId = new Guid("8813C83D-33E5-4C78-AEB7-06D2FFE8233C");

        /// <summary>
        /// One comparer shared by every sort in this control: the root list in UpdateTree, each
        /// expanded level, and the child lists rebuilt for collapsed groups while dragging. Device
        /// nodes get their compare tag from the Add*Node helpers.
        /// </summary>
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Read once in the constructor and not reassigned anywhere in this class. It decides
        /// offline editing, toolbar visibility, whether the top group level is skipped, and whether
        /// metadata nodes appear.
        /// </summary>
        private bool _isOffline;
        /// <summary>
        /// UpdatePanelMode rewrites these flags and UpdateTree reads them. Setting them through the
        /// public properties does not rebuild the tree; the next UpdateTree picks up the change.
        /// </summary>
        private bool _showAudioNodes = true;
        private bool _showMetadataNodes = true;
        private bool _showCustomContentNodes = true;
        private bool _showPluginNodes = true;
        /// <summary>
        /// The camera whose context menu is open. It is set when a camera menu opens outside setup
        /// and reset to Guid.Empty by ContextMenu_Closed. Every send-to and map handler does
        /// nothing while it is Guid.Empty.
        /// </summary>
        private Guid _contextMenuShownForCameraId = Guid.Empty;

        /// <summary>
        /// Exposed through AddCommand and the other ICommand properties.
        /// SetToolbarButtonEnableStatus sets their Enabled flags according to the selected node.
        /// </summary>
        private DelegateCommand _addCommand;
        private DelegateCommand _relateCommand;
        private DelegateCommand _renameCommand;
        private DelegateCommand _deleteCommand;

        public static readonly DependencyProperty IsToolbarVisibleProperty;
        public static readonly DependencyProperty SystemPanelStateProperty;

        #endregion

        #region Constructor
        /// <summary>
        /// The workroom is stored and every later access to the window manager, controller manager
        /// and application controller goes through it, so it must be non-null for the life of the
        /// control.
        /// </summary>
        public SystemPanelControl([NotNull]IWorkroom workroom)
        {
            // InitializeComponent creates _systemTreeView from the XAML, so it must run before the
            // event subscriptions below use that field.
            InitializeComponent();
            workroom.NullCheck();
            Workroom = workroom;

            // Offline state is captured once here; later changes to
            // ApplicationController.IsOffline do not reach this control.
            _isOffline = ApplicationController.IsOffline;

            // Each command ignores its parameter and calls the matching On*Command method. The
            // toolbar and the context menu items therefore run the same code against the current
            // selection.
            _addCommand = new DelegateCommand(_ =>
            {
                OnAddCommand();
            });
            _relateCommand = new DelegateCommand(_ =>
            {
                OnRelateCommand();
            });
            _renameCommand = new DelegateCommand(_ =>
            {
                OnRenameCommand();
            });
            _deleteCommand = new DelegateCommand(_ =>
            {
                OnDeleteCommand();
            });

            // Dispose(bool) removes each of these subscriptions and the controller and workspace
            // ones below. Any new subscription here needs a matching removal there, or the sender
            // keeps calling a disposed control.
            _systemTreeView.BeforeTextEditingEvent += _systemTreeView_BeforeNodeLabelEditedEvent;
            _systemTreeView.AfterTextEditingEvent += _systemTreeView_AfterNodeLabelEditedEvent;
            _systemTreeView.SelectedItemsDraggedEvent += _systemTreeView_SelectedItemsDraggedEvent;
            // The tree view calls this handler for the child list of a node expanded for the first
            // time, which is how each level below the root gets built.
            _systemTreeView.ItemHasBeenExpandedSynchronousEvent += _systemTreeView_ItemHasBeenExpandedSynchronousEvent;
            _systemTreeView.ContextMenuOpening += _systemTreeView_ContextMenuOpening;
            _systemTreeView.SelectedItemChanged += _systemTreeView_SelectedItemChanged;
            _systemTreeView.KeyDown += _systemTreeView_KeyDown;
            _systemTreeView.PreviewMouseRightButtonDown += _systemTreeView_PreviewMouseRightButtonDown;

            ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            ApplicationController.DrarivelSmartClientLoggedOnOffEvent += ApplicationController_DrarivelSmartClientLoggedOnOffEvent;

            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            // Runs before the first build so the Show* flags and toolbar visibility already match
            // the workspace state when the Loaded handler calls UpdateTree.
            UpdatePanelMode();

            // The first build waits until the tree view has loaded. Loaded can fire again when the
            // control is re-added to a visual tree, and each time it rebuilds the root level.
            _systemTreeView.Loaded += (s, e) => { UpdateTree(); };
        }

        /// <summary>
        /// Entering or leaving setup changes which node kinds are shown. The flags are therefore
        /// refreshed first and the tree rebuilt second, in that order.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdatePanelMode();
            UpdateTree();
        }

        /// <summary>
        /// A mode change only refreshes the panel state and flags; the nodes already in the tree
        /// stay until the next rebuild.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdatePanelMode();
        }

        [NotNull]
        private IWorkroom Workroom { get; }
        [NotNull]
        private IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;
        [NotNull]
        private IApplicationController ApplicationController => ControllerManager.ApplicationController;

        /// <summary>
        /// Only UpdateSystemPanelState sets this, and it sets it true only in offline setup, where
        /// the add, rename, delete and relate commands apply.
        /// </summary>
        public bool IsToolbarVisible
        {
            get { return (bool)GetValue(IsToolbarVisibleProperty); }
            set { SetValue(IsToolbarVisibleProperty, value); }
        }
        /// <summary>
        /// UpdateSystemPanelState sets this to SetupOffline, SetupOnline, Live or Browse. Outside
        /// those workspace states it keeps its last value.
        /// </summary>
        public SystemPanelState SystemPanelState
        {
            get { return (SystemPanelState)GetValue(SystemPanelStateProperty); }
            set { SetValue(SystemPanelStateProperty, value); }
        }

        public ICommand AddCommand => _addCommand;
        public ICommand DeleteCommand => _deleteCommand;
        public ICommand RelateCommand => _relateCommand;
        public ICommand RenameCommand => _renameCommand;

        /// <summary>
        /// Read by UpdateTree as the gate for microphone and speaker root folders, together with
        /// AudioViewItem being a registered plugin type.
        /// </summary>
        public bool ShowAudioNodes
        {
            get => _showAudioNodes;
            set => _showAudioNodes = value;
        }

        /// <summary>
        /// Read by UpdateTree; UpdatePanelMode sets it only in offline setup, matching
        /// BuildRootMetadataGroupsNode, which adds folders only offline.
        /// </summary>
        public bool ShowMetadataNodes
        {
            get => _showMetadataNodes;
            set => _showMetadataNodes = value;
        }

        public bool ShowCustomContentNodes
        {
            get => _showCustomContentNodes;
            set => _showCustomContentNodes = value;
        }

        public bool ShowPluginNodes
        {
            get => _showPluginNodes;
            set => _showPluginNodes = value;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Any change in system information rebuilds the whole root level; deeper levels are built
        /// again when they are expanded.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateTree();
        }

        /// <summary>
        /// The plugin section of the root depends on the environment reporting ApplicationLoggedOn,
        /// so logging on or off triggers a rebuild.
        /// </summary>
        private void ApplicationController_DrarivelSmartClientLoggedOnOffEvent(object sender, EventArgs e)
        {
            UpdateTree();
        }

        /// <summary>
        /// Selected nodes have been dragged, build a list of camera identifiers and start DragDrop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void _systemTreeView_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            // Only the first dragged node decides the payload; any other selected nodes are
            // ignored. A device node gives one id, and a camera, microphone or speaker group gives
            // the ids of its direct devices. Content types give a type-based payload only in
            // setup. Refused cases start a drag with DragDropEffects.None and return. Every other
            // path ends in the Copy drag at the bottom, even when no format was set.
            LoadAndGrowTreeView treeView = sender as LoadAndGrowTreeView;
            if (args?.DraggedData == null || args.DraggedData.Count <= 0 || treeView == null)
            {
                return; // Should never happen, but we can never trust the eventhandler to send us valid data.
            }

            // Identifier in TreeViewItemData property can be one of the following types:
            // -   "04DF6A69-718F-4598-B046-450AFA4DE470"    GUID, Microphones node
            // -   "8813C83D-33E5-4C78-AEB7-06D2FFE8233C"   GUID, Speakers node
            // -   [Microphone device]                      Special handling due to multiple selected items
            // -   [Speaker device]                         Special handling due to multiple selected items
            // -   [Camera device]                          Special handling due to multiple selected items
            // -   [Microphone folder]                      Special handling due to multiple selected items
            // -   [Speaker folder]                         Special handling due to multiple selected items
            // -   [Camera folder]                          Special handling due to multiple selected items
            // -   [Device type Guid]                       Add a camera/microphone/speaker to the tab
            // -   [ContentTypeBase]                        Content type. Will only have an effect for DESKTOP SETUP mode.
            // -   [PlatformContentType]                    Platform content type. Will only have an effect for DESKTOP SETUP mode.
            TreeViewItemData firstSelectedNode = args.DraggedData[0];
            if (firstSelectedNode == null)
                return;

            System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();
            // A single device node. Metadata devices and ids not found in the configuration leave
            // the data object without a device list.
            if (firstSelectedNode.Identifier is Guid deviceId)
            {
                Device device = ApplicationController.SystemInformation.ServerConfiguration.GetDevice((Guid)deviceId);
                if (device != null && !(device is MetadataDevice)) // Metadata not supported in DD
                {
                    DraggedDeviceIdList draggedDeviceIdList = new DraggedDeviceIdList();
                    draggedDeviceIdList.Add(device.DeviceId);
                    dataObject.SetData(typeof(DraggedDeviceIdList), draggedDeviceIdList);
                }
            }
            else if (firstSelectedNode.Identifier is CameraGroup group)
            {
                List<Camera> cameraIds = new List<Camera>();
                Camera device;

                // Dragging a management server group is refused: the drag starts with no allowed
                // effect and the method returns before the final Copy drag.
                if (group.IsManagementServer)
                {
                    DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.None);
                    return;
                }

                List<TreeViewItemData> cameraNodes;
                // An expanded group already holds its built child nodes. A collapsed one has none,
                // so camera nodes are created without a parent and sorted as expansion would sort
                // them. The ids then follow the order the tree would show. Only direct cameras are
                // collected; subgroup contents are not included.
                if (firstSelectedNode.IsExpanded)
                {
                    cameraNodes = firstSelectedNode.SubItems;
                }
                else
                {
                    cameraNodes = new List<TreeViewItemData>();
                    foreach (Camera cameraDevice in group.Cameras)
                    {
                        TreeViewItemData cameraNode = AddCameraNode(null, cameraDevice);
                        cameraNodes.Add(cameraNode);
                    }
                    cameraNodes.Sort(_nodeComparer);
                }

                IServerConfiguration serverConfiguration = ApplicationController.SystemInformation.ServerConfiguration;
                foreach (TreeViewItemData cameraNode in cameraNodes)
                {
                    try
                    {
                        // Folder children of an expanded group carry a group object rather than a
                        // boxed Guid. Unboxing them throws InvalidCastException, which the empty
                        // catch swallows, so only camera nodes contribute.
                        Guid id = (Guid)cameraNode.Identifier;
                        device = serverConfiguration.GetCamera(id);

                        if (device != null)
                        {
                            cameraIds.Add(device);
                        }
                    }
                    catch (InvalidCastException)
                    { }
                }

                // Ids are added in sorted node order; e.g. a group whose cameras sort as A, B, C
                // yields the list A, B, C under the DraggedDeviceIdList format.
                DraggedDeviceIdList draggedDeviceIdList = new DraggedDeviceIdList();
                foreach (Camera cameraId in cameraIds)
                {
                    draggedDeviceIdList.Add(cameraId.DeviceId);
                }

                dataObject.SetData(typeof(DraggedDeviceIdList), draggedDeviceIdList);
            }
            else if (firstSelectedNode.Identifier is MicrophoneGroup microphoneGroup)
            {
                // Microphone groups can be dragged only in setup. Outside setup, and for a
                // management server group, the drag starts with no allowed effect.
                if (microphoneGroup.IsManagementServer || Workroom.WorkSpaceController.WorkSpaceState != Controllers.WorkSpace.WorkSpaceState.Setup)
                {
                    DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.None);
                    return;
                }

                List<TreeViewItemData> microphoneNodes;
                if (firstSelectedNode.IsExpanded)
                {
                    microphoneNodes = firstSelectedNode.SubItems;
                }
                else
                {
                    microphoneNodes = new List<TreeViewItemData>();
                    foreach (Microphone microphoneDevice in microphoneGroup.Microphones)
                    {
                        TreeViewItemData microphoneNode = AddMicrophoneNode(null, microphoneDevice);
                        microphoneNodes.Add(microphoneNode);
                    }
                    microphoneNodes.Sort(_nodeComparer);
                }

                List<Microphone> draggedMicrophones = new List<Microphone>();
                IServerConfiguration serverConfiguration = ApplicationController.SystemInformation.ServerConfiguration;

                foreach (TreeViewItemData microphoneItem in microphoneNodes)
                {
                    try
                    {
                        Guid guid = (Guid)microphoneItem.Identifier;
                        Microphone device = serverConfiguration.GetMicrophone(guid);
                        if (device != null)
                        {
                            draggedMicrophones.Add(device);
                        }
                    }
                    catch (InvalidCastException)
                    { }
                }

                DraggedDeviceIdList draggedDeviceIdList = new DraggedDeviceIdList();
                foreach (Microphone microphone in draggedMicrophones)
                {
                    draggedDeviceIdList.Add(microphone.DeviceId);
                }

                dataObject.SetData(typeof(DraggedDeviceIdList), draggedDeviceIdList);
            }
            else if (firstSelectedNode.Identifier is SpeakerGroup speakerGroup)
            {
                // Unlike microphone groups, speaker group drags are not limited to setup; only
                // management server groups are refused.
                if (speakerGroup.IsManagementServer)
                {
                    DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.None);
                    return;
                }

                List<TreeViewItemData> speakerNodes;
                if (firstSelectedNode.IsExpanded)
                {
                    speakerNodes = firstSelectedNode.SubItems;
                }
                else
                {
                    speakerNodes = new List<TreeViewItemData>();
                    foreach (Speaker speakerDevice in speakerGroup.Speakers)
                    {
                        TreeViewItemData speakerNode = AddSpeakerNode(null, speakerDevice);
                        speakerNodes.Add(speakerNode);
                    }
                    speakerNodes.Sort(_nodeComparer);
                }

                List<Speaker> draggedSpeakers = new List<Speaker>();
                IServerConfiguration serverConfiguration = ApplicationController.SystemInformation.ServerConfiguration;

                foreach (TreeViewItemData speakerItem in speakerNodes)
                {
                    try
                    {
                        Guid guid = (Guid)speakerItem.Identifier;
                        Speaker device = serverConfiguration.GetSpeaker(guid);
                        if (device != null)
                        {
                            draggedSpeakers.Add(device);
                        }
                    }
                    catch (InvalidCastException)
                    { }
                }

                DraggedDeviceIdList draggedDeviceIdList = new DraggedDeviceIdList();
                foreach (Speaker speaker in draggedSpeakers)
                {
                    draggedDeviceIdList.Add(speaker.DeviceId);
                }

                dataObject.SetData(typeof(DraggedDeviceIdList), draggedDeviceIdList);
            }
            else if (firstSelectedNode.Identifier is PlatformContentType platformContentType)
            {
                // Plugin view items are dragged only in setup, as a serialized
                // PlatformContentTypesDragData that forbids drops outside setup. Outside setup the
                // data object stays empty but the Copy drag still starts.
                if (Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
                {
                    PlatformContentTypesDragData data = new PlatformContentTypesDragData();
                    data.AllowDropInNonSetupMode = false;
                    data.ContentTypes.Add(new PlatformContentTypesDragData.ContentType() { Id = platformContentType.Id.ToString() });
                    dataObject.SetData(data.Serialize());
                }
            }
            else if (firstSelectedNode.Identifier is ContentTypeBase contentType && Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                // A built-in content type is named by its full type name plus its assembly's
                // simple name; e.g. type Ns.Foo in assembly Bar gives "Ns.Foo, Bar".
                DraggedContentTypeList draggedContentTypesList = new DraggedContentTypeList();
                draggedContentTypesList.Add(contentType.GetType()?.ToString() + ", " + contentType.GetType().Assembly.GetName().Name);
                dataObject.SetData(typeof(DraggedContentTypeList), draggedContentTypesList);
            }

            // Every branch except the refused group cases reaches this point and starts a Copy
            // drag with whatever format, if any, was set above.
            DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.Copy);
        }

        /// <summary>
        /// Marks right-button presses handled before the tree view receives them, so its own
        /// right-click handling does not run. The context menu handler selects the clicked node
        /// itself.
        /// </summary>
        private void _systemTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Build next level when a node is about to be expand for the first time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private List<TreeViewItemData> _systemTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // Returns the children of a node expanded for the first time. A missing node or
            // identifier gives an empty list. Folder nodes and device nodes are both added, and
            // the shared comparer then sorts the whole list once at the end.
            List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

            // Identifier in TreeViewItemData property can be one of the following types:
            // -   "04DF6A69-718F-4598-B046-450AFA4DE470"    GUID, Microphones node
            // -   "8813C83D-33E5-4C78-AEB7-06D2FFE8233C"   GUID, Speakers node
            // -   [Cameras group]                          Camera node
            // -   [Microphones group]                      Microphone node
            // -   [Speakers group]                         Speaker node
            // -   [Metadata group]                         Metadata node
            if (args?.Data?.Identifier == null)
            {
                return childNodes;
            }
            TreeViewItemData nodeToExpand = args.Data;

            // A Guid identifier means one of the two audio root nodes. Any other Guid, such as a
            // device node's id, produces no children.
            if (nodeToExpand.Identifier is Guid)
            {
                Guid guid = (Guid)nodeToExpand.Identifier;

                if (guid == _microphonesNodeId)
                {
                    BuildRootMicrophoneGroupsNode(nodeToExpand, childNodes);
                }
                else if (guid == _speakersNodeId)
                {
                    BuildRootSpeakerGroupsNode(nodeToExpand, childNodes);
                }
            }
            else if (nodeToExpand.Identifier is CameraGroup cameraGroup)
            {
                // One level is built at a time: subgroups become folder nodes flagged as having
                // children, and this same handler builds their contents when they are expanded.
                foreach (CameraGroup cameraSubGroupDevice in cameraGroup.CameraGroups)
                {
                    AddFolderNode(cameraSubGroupDevice, nodeToExpand, childNodes);
                }

                foreach (Camera cameraDevice in cameraGroup.Cameras)
                {
                    TreeViewItemData cameraNode = AddCameraNode(nodeToExpand, cameraDevice);
                    childNodes.Add(cameraNode);
                }
            }
            else if (nodeToExpand.Identifier is MicrophoneGroup microphoneGroup)
            {
                foreach (MicrophoneGroup microphoneSubGroupDevice in microphoneGroup.MicrophoneGroups)
                {
                    AddFolderNode(microphoneSubGroupDevice, nodeToExpand, childNodes);
                }

                foreach (Microphone microphoneDevice in microphoneGroup.Microphones)
                {
                    TreeViewItemData microphoneNode = AddMicrophoneNode(nodeToExpand, microphoneDevice);
                    childNodes.Add(microphoneNode);
                }
            }
            else if (nodeToExpand.Identifier is SpeakerGroup speakerGroup)
            {
                foreach (SpeakerGroup speakerSubGroupDevice in speakerGroup.SpeakerGroups)
                {
                    AddFolderNode(speakerSubGroupDevice, nodeToExpand, childNodes);
                }

                foreach (Speaker speakerDevice in speakerGroup.Speakers)
                {
                    TreeViewItemData speakerNode = AddSpeakerNode(nodeToExpand, speakerDevice);
                    childNodes.Add(speakerNode);
                }
            }
            else if (nodeToExpand.Identifier is MetadataDeviceGroup metadataDeviceGroup)
            {
                // Metadata groups follow the same pattern as camera groups: subgroup folders
                // first, then one node per metadata device.
                foreach (MetadataDeviceGroup subMetadataDeviceGroup in metadataDeviceGroup.MetadataDeviceGroups)
                {
                    AddFolderNode(subMetadataDeviceGroup, nodeToExpand, childNodes);
                }

                foreach (MetadataDevice metadataDevice in metadataDeviceGroup.Metadata)
                {
                    TreeViewItemData metadataNode = AddMetadataNode(nodeToExpand, metadataDevice);
                    childNodes.Add(metadataNode);
                }
            }
            else if (nodeToExpand.Identifier is PluginDefinition sharedNode)
            {
                // A shared plugin node gathers view items from every plugin definition with the
                // same SharedNodeId. Each such definition must have a ViewItemPlugins list and
                // pass the feature-flag check, so items from several plugins end up under one
                // node.
                Guid sharedNodeId = sharedNode.SharedNodeId;
                foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                {
                    if (pluginDefinition.ViewItemPlugins != null && pluginDefinition.SharedNodeId == sharedNodeId && ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                    {
                        foreach (ViewItemPlugin viewItemPlugin in pluginDefinition.ViewItemPlugins)
                        {
                            // Items marked HideSetupItem are left out; the rest are wrapped in a
                            // PlatformContentType so the drag handler can recognise them.
                            if (!viewItemPlugin.HideSetupItem)
                            {
                                TreeViewItemData node = new TreeViewItemData(
                                    new PlatformContentType(viewItemPlugin),
                                    viewItemPlugin.Name,
                                    false,
                                    nodeToExpand);
                                TreeViewProperties.SetNodeImage(node, viewItemPlugin.IconSource);
                                childNodes.Add(node);
                            }
                        }
                    }
                }
            }
            childNodes.Sort(_nodeComparer);
            return childNodes;
        }

        /// <summary>
        /// Every selection change re-evaluates which toolbar commands are enabled.
        /// </summary>
        private void _systemTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateToolbarButtons();
        }

        /// <summary>
        /// Builds a menu for the right-clicked node. In setup, only offline mode gets a menu:
        /// cameras, microphones and speakers get rename and delete, and cameras also get relate.
        /// Outside setup, only camera nodes get a menu, with an optional map entry, the send-to
        /// submenu and the smart wall submenu. Other nodes and online setup get no menu from here.
        /// </summary>
        private void _systemTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            // OriginalSource is often a visual inside the item, such as its text block. When it is
            // not itself a TreeViewItem, the nearest TreeViewItem ancestor is used; element stays
            // null when there is none.
            TreeViewItem element = args.OriginalSource as TreeViewItem ?? (args.OriginalSource is DependencyObject source ? global::VideoOS.Platform.UI.Extensions.DependencyObjectExtensions.FindAncestor<TreeViewItem>(source) : null);

            if (Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                if (_isOffline)
                {
                    // Nodes whose identifier text does not parse as a Guid give Guid.Empty, so
                    // group, content-type and plugin nodes get no menu here.
                    Guid deviceid = TryExtractId(args);
                    if (deviceid != Guid.Empty)
                    {
                        Device device = ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceid);
                        // Only the three editable source kinds get a menu. Its items call the same
                        // handlers as the toolbar commands, which act on the tree's selected node.
                        if (device != null && (device is Camera || device is Microphone || device is Speaker))
                        {
                            ContextMenu contextMenu = new ContextMenu();

                            MenuItem item = CreateMenuItem(SystemPanelControlResources.ContextMenuRenameSourceItemText, ContextMenuImageRename,
                                (s, e) =>
                                {
                                    OnRenameCommand();
                                });
                            item.IsEnabled = true;
                            contextMenu.Items.Add(item);

                            item = CreateMenuItem(SystemPanelControlResources.ContextMenuDeleteSourceItemText, ContextMenuImageDelete,
                                (s, e) =>
                                {
                                    OnDeleteCommand();
                                });
                            item.IsEnabled = true;
                            contextMenu.Items.Add(item);

                            if (device is Camera)
                            {
                                item = CreateMenuItem(SystemPanelControlResources.ContextMenuRelateSourceItemText, ContextMenuImageRelate,
                                    (s, e) =>
                                    {
                                        OnRelateCommand();
                                    });
                                item.IsEnabled = true;
                                contextMenu.Items.Add(item);
                            }

                            contextMenu.IsOpen = true;
                            element.ContextMenu = contextMenu;

                            // Selecting the clicked node is what makes the menu items act on it,
                            // because OnRenameCommand, OnDeleteCommand and OnRelateCommand all
                            // read _systemTreeView.SelectedItem.
                            SelectTreeviewItem(args.OriginalSource as FrameworkElement);
                        }
                    }
                }
            }
            else
            {
                // Outside setup the same id extraction applies, but only ids that resolve to a
                // camera and a found TreeViewItem produce a menu.
                Guid deviceId = TryExtractId(args);
                if (deviceId != Guid.Empty)
                {
                    Camera cameraDevice = ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);
                    if (cameraDevice != null && element != null)
                    {
                        // The id is stored so the menu's click handlers, which receive no node,
                        // know which camera to send, map or place.
                        _contextMenuShownForCameraId = cameraDevice.DeviceId;
                        ContextMenu contextMenu = new ContextMenu();

                        // MenuItem: Show device position on SmartMap in new tab
                        if (cameraDevice.HasGisPoint)
                        {
                            MenuItem showDevicePositionOnSmartMapInNewTabItem = BuildShowDevicePositionOnSmartMapInNewTabItem();
                            contextMenu.Items.Add(showDevicePositionOnSmartMapInNewTabItem);
                        }

                        // Menu item: Send camera to
                        var sendCameraTo = BuildSendCameraToMenuItem();
                        contextMenu.Items.Add(sendCameraTo);

                        // MenuItem: Send to smart wall -> list smart walls...
                        SmartWallTopMenuItem sendToSmartWallMenuItem = BuildSendToSmartWallMenuItem();
                        contextMenu.Items.Add(sendToSmartWallMenuItem);

                        // Finally add menu to the tree node and show it
                        contextMenu.PlacementTarget = element;
                        contextMenu.Closed += ContextMenu_Closed;
                        contextMenu.IsOpen = true;
                        element.ContextMenu = contextMenu;
                        SelectTreeviewItem(args.OriginalSource as FrameworkElement);
                    }
                }
            }
        }

        /// <summary>
        /// Delete and F2 act only in offline setup. Delete is ignored while the selected node's
        /// label is being edited, so the key edits the text instead of removing the source. With no
        /// selection, DeleteNode returns before asking anything.
        /// </summary>
        private void _systemTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            TreeViewItemData selectedNode = _systemTreeView.SelectedItem as TreeViewItemData;
            if (e.Key == Key.Delete && _isOffline && Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                if (selectedNode != null && SystemPanelTreeView.GetTextInEditMode(selectedNode))
                {
                    // Ongoing name editing on label - do nothing
                    e.Handled = false;
                }
                else
                {
                    DeleteNode(selectedNode);
                }
            }

            // F2 starts label editing for the selected node through RenameNode, which ignores
            // nodes without a Guid identifier.
            if (e.Key == Key.F2 && _isOffline && Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                if (selectedNode != null)
                {
                    RenameNode(selectedNode);
                }
            }
        }

        /// <summary>
        /// Places the context-menu camera on a smart wall monitor. The monitor is found from the
        /// clicked view's id, and monitors without a parent are ignored. When the camera and its
        /// recorder are known, the placement is logged through the video wall drop logger and the
        /// audit log. The view item is set whether or not logging ran.
        /// </summary>
        private void SendToSmartWallMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            if (_contextMenuShownForCameraId == Guid.Empty)
            {
                return;
            }

            Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(e.View.Id);
            if (monitor != null && monitor.Parent != null)
            {
                Camera sourceCamera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_contextMenuShownForCameraId);
                if (sourceCamera != null && sourceCamera.Recorder != null)
                {
                    // The drop logger is looked up for the master server and may be missing; in
                    // that case only the audit log entry is written.
                    Drop logger = ApplicationController.LogServiceManager.GetVideoWallDropLogger(ControllerManager.ServerCommandController.MasterServerInfo.Id);
                    if (logger != null)
                    {
                        logger.MonitorLayoutCameraPlaced(
                            ControllerManager.ServerCommandController.GetLoginToken(sourceCamera.ServerId),
                            monitor.Id.ToString(),
                            monitor.Name,
                            monitor.Parent.Id.ToString(),
                            monitor.Parent.Name,
                            DateTime.Now,
                            sourceCamera.Name,
                            e.Number.ToString(CultureInfo.InvariantCulture));
                    }

                    AuditServerLogsBodySmartWallCameraPlaced logBodyServerLog = new AuditServerLogsBodySmartWallCameraPlaced(
                        monitor.Id.ToString(),
                        monitor.Name,
                        monitor.Parent.Name,
                        sourceCamera.Name,
                        e.Number);
                    Application.ControllerManager.ApplicationController.AuditLogServiceManager.LogMessage(logBodyServerLog);
                }

                // A fresh camera view item gets the camera as both its default and its current
                // camera before it is sent to the wall.
                CameraViewItem viewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                viewItem.DefaultCameraId = _contextMenuShownForCameraId;
                viewItem.CameraId = _contextMenuShownForCameraId;
                // e.Number is one-based while SetViewItem takes a zero-based index; e.g. clicking
                // position 3 writes index 2.
                ApplicationController.VideoWallManager.SetViewItem(monitor.Parent.Id, monitor.Id, viewItem, e.Number - 1);
            }
        }

        /// <summary>
        /// Shows the context-menu camera temporarily in the clicked position of a local view.
        /// Position numbers are one-based, so position 1 reads ViewItems[0]. Each lookup step, from
        /// view item to content holder to grid, returns early when it yields null.
        /// </summary>
        private void ViewItemButtonClicked(object sender, ViewItemButtonClickedEventArgs e)
        {
            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                ViewItemBase viewItem = e.View.ViewItems[e.Number - 1] as ViewItemBase;
                if (viewItem == null)
                    return;

                ContentHolderBase holder = viewItem.GetContentHolder(e.Workroom);
                if (holder == null)
                    return;

                VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid grid = holder.ContainingGrid;
                if (grid == null)
                    return;

                grid.ShowCameraTemporarily(e.Number - 1, _contextMenuShownForCameraId);
            }
        }
        /// <summary>
        /// Opens the camera in a new floating window, passing the live or playback section and mode
        /// currently selected in the workroom.
        /// </summary>
        private void ContextMenuSendCameraToNewFloatingMenuItem_Click(object sender, EventArgs e)
        {
            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                (Guid selectedSectionId, WorkSpaceMode selectedMode) = WorkSpaceController.GetLiveOrPlaybackSelection(Workroom);
                Workroom.WindowManager.ControllerManager.MultiWindowController.ShowCameraInFloatingWindow(_contextMenuShownForCameraId, null, selectedSectionId, selectedMode);
            }
        }

        /// <summary>
        /// Looks the camera up again at click time and passes it, tagged with the source
        /// "SystemPanelControl", to the smart map action.
        /// </summary>
        private void ContextMenuShowDevicePositionOnSmartMapInNewTabItemMenuItem_Click(object sender, EventArgs e)
        {
            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                IServerConfiguration cfg = ApplicationController.SystemInformation.ServerConfiguration;
                Camera device = cfg.GetCamera(_contextMenuShownForCameraId);

                ActionsManager.Invoke(typeof(ShowDevicePositionOnSmartMapInNewTabAction), [device, "SystemPanelControl"]);
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            _contextMenuShownForCameraId = Guid.Empty;
        }
        #endregion

        #region RemoteClientCommandBase Commands

        /// <summary>
        /// Shows the add-source wizard modally and disposes it after it closes. The tree is not
        /// rebuilt here.
        /// </summary>
        private void OnAddCommand()
        {
            AddSourceWizard addSourceWizard = new AddSourceWizard();
            addSourceWizard.ShowDialog();
            addSourceWizard.Dispose();
            addSourceWizard = null;
        }

        /// <summary>
        /// Rename, delete and relate all act on the tree's current selection, which the context
        /// menu handler selects before showing its menu.
        /// </summary>
        private void OnRenameCommand()
        {
            TreeViewItemData selectedNode = _systemTreeView.SelectedItem as TreeViewItemData;
            if (selectedNode != null)
            {
                RenameNode(selectedNode);
            }
        }

        private void OnDeleteCommand()
        {
            TreeViewItemData selectedNode = _systemTreeView.SelectedItem as TreeViewItemData;
            if (selectedNode != null)
            {
                DeleteNode(selectedNode);
            }
        }

        private void OnRelateCommand()
        {
            TreeViewItemData selectedNode = _systemTreeView.SelectedItem as TreeViewItemData;
            if (selectedNode != null)
            {
                RelateCamera(selectedNode);
            }
        }
        #endregion

        #region TextEditing: Node label edited
        /// <summary>
        /// Before node label edited event, choose the right tree node
        /// Tree node will be entered into edit mode next time paint
        /// </summary>
        /// <param name="sender"></param>
        private void _systemTreeView_BeforeNodeLabelEditedEvent(object sender)
        {
            TreeViewItemData selectedNode = _systemTreeView.SelectedItem as TreeViewItemData;
            if (selectedNode != null)
            {
                RenameNode(selectedNode);
            }
        }

        /// <summary>
        /// Commits or undoes a label edit. Only nodes with a Guid that resolves to a device are
        /// handled. A committed edit is stored through the offline manager only for offline
        /// cameras, microphones and speakers. A cancelled edit restores the header from the device
        /// name.
        /// </summary>
        private void _systemTreeView_AfterNodeLabelEditedEvent(object sender, AfterTextEditingEventArgs args)
        {
            TreeViewItemData treeViewItemData = args.EditedNode;
            if (treeViewItemData != null && treeViewItemData.Identifier is Guid)
            {
                Guid actionId = (Guid)treeViewItemData.Identifier;
                string displayName = treeViewItemData.Header as string;

                Device device = ApplicationController.SystemInformation.ServerConfiguration.GetDevice(actionId);
                if (device != null)
                {
                    if (!args.EditCanceled)
                    {
                        if (device is OfflineCamera || device is OfflineMicrophone || device is OfflineSpeaker)
                        {
                            // Change the name of the editable device
                            ApplicationController.OfflineManager.RenameDevice(device.DeviceId, treeViewItemData.Header.ToString());
                        }
                    }
                    else
                    {
                        // Editing was canceled, restore the device name.
                        treeViewItemData.Header = device.Name;
                    }
                }
            }
        }
        #endregion

        #region Build Tree
        /// <summary>
        /// Create the name and image for Cameras node.
        /// Add the Cameras and sub-groups from the main Cameras node from the server configuration to the TreeView.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="childNodes"></param>
        private void BuildRootCameraGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {

            if (ApplicationController != null && ApplicationController.SystemInformation != null &&
                ApplicationController.SystemInformation.ServerConfiguration != null &&
                ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null)
            {
                List<CameraGroup> items = new List<CameraGroup>(ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
                foreach (CameraGroup group in items)
                {
                    if (_isOffline)
                    {   // do not show management server group
                        foreach (CameraGroup subGroup in group.CameraGroups)
                        {
                            AddFolderNode(subGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        AddFolderNode(group, parentNode, childNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Create the name and image for Microphones node.
        /// Add the Microphones and sub-groups from the main Microphones node from the server configuration to the TreeView.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="childNodes"></param>
        private void BuildRootMicrophoneGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            // Same rules as BuildRootCameraGroupsNode, applied to microphone groups; UpdateTree
            // calls it only when audio nodes are shown.
            if (ApplicationController != null && ApplicationController.SystemInformation != null &&
                ApplicationController.SystemInformation.ServerConfiguration != null &&
                ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups != null)
            {
                List<MicrophoneGroup> items = new List<MicrophoneGroup>(ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups);
                foreach (MicrophoneGroup group in items)
                {
                    if (_isOffline)
                    {   // do not show management server group
                        foreach (MicrophoneGroup subGroup in group.MicrophoneGroups)
                        {
                            AddFolderNode(subGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        AddFolderNode(group, parentNode, childNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Create the name and image for Speakers node.
        /// Add the Speakers and sub-groups from the main Speakers node from the server configuration to the TreeView.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="childNodes"></param>
        private void BuildRootSpeakerGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            // Same rules as BuildRootCameraGroupsNode, applied to speaker groups; it runs right
            // after the microphone builder in UpdateTree.
            if (ApplicationController != null && ApplicationController.SystemInformation != null &&
                ApplicationController.SystemInformation.ServerConfiguration != null &&
                ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups != null)
            {
                List<SpeakerGroup> items = new List<SpeakerGroup>(ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups);
                foreach (SpeakerGroup group in items)
                {
                    if (_isOffline)
                    {   // do not show management server group
                        foreach (SpeakerGroup subGroup in group.SpeakerGroups)
                        {
                            AddFolderNode(subGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        AddFolderNode(group, parentNode, childNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Create the name and image for Metadata node.
        /// Add the MetadataDevices and sub-groups from the main MetadataDeviceGroups node from the server configuration to the TreeView.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="childNodes"></param>
        private void BuildRootMetadataGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            // Unlike the other root builders, the online branch adds nothing. Metadata folders
            // appear only offline, which matches ShowMetadataNodes also requiring offline.
            if (ApplicationController != null && ApplicationController.SystemInformation != null &&
                ApplicationController.SystemInformation.ServerConfiguration != null &&
                ApplicationController.SystemInformation.ServerConfiguration.MetadataDeviceGroups != null)
            {
                List<MetadataDeviceGroup> items = new List<MetadataDeviceGroup>(ApplicationController.SystemInformation.ServerConfiguration.MetadataDeviceGroups);
                foreach (MetadataDeviceGroup group in items)
                {
                    if (_isOffline)
                    {   // do not show management server group
                        foreach (MetadataDeviceGroup subGroup in group.MetadataDeviceGroups)
                        {
                            AddFolderNode(subGroup, parentNode, childNodes);
                        }
                    }
                }
            }
        }
        #endregion

        #region Tree and Toolbar Updates
        /// <summary>
        /// Update toolbar buttons which depends on current selected node
        /// </summary>
        private void UpdateToolbarButtons()
        {
            // Rename and delete are enabled for cameras, microphones and speakers, and relate only
            // for cameras. Non-Guid nodes, the two audio root nodes and an empty selection disable
            // all three. A Guid that resolves to no device, or to another device kind, leaves the
            // previous state as it was.
            TreeViewItemData item = _systemTreeView.SelectedItem as TreeViewItemData;
            if (item != null)
            {
                // The as-cast to Guid? unboxes a boxed Guid and gives null for any other
                // identifier, such as a group or content type.
                Guid? identifier = item.Identifier as Guid?;
                if (identifier != null && identifier != _microphonesNodeId && identifier != _speakersNodeId)
                {
                    Device device = ApplicationController.SystemInformation.ServerConfiguration.GetDevice((Guid)identifier);
                    if (device != null)
                    {
                        if (device is Camera)
                        {
                            SetToolbarButtonEnableStatus(true, true);
                        }
                        else if (device is Microphone || device is Speaker)
                        {
                            SetToolbarButtonEnableStatus(true, false);
                        }
                    }
                }
                else
                {
                    SetToolbarButtonEnableStatus(false, false);
                }
            }
            else
            {
                SetToolbarButtonEnableStatus(false, false);
            }
        }

        /// <summary>
        /// Add is always enabled whatever the selection; the toolbar showing these commands is only
        /// visible in offline setup.
        /// </summary>
        public void SetToolbarButtonEnableStatus(bool enableRenameDeleteButtons, bool enableRelateButton)
        {
            _deleteCommand.Enabled = enableRenameDeleteButtons;
            _renameCommand.Enabled = enableRenameDeleteButtons;
            _relateCommand.Enabled = enableRelateButton;
            _addCommand.Enabled = true;
        }

        /// <summary>
        /// Audio, custom content and plugin nodes appear only in setup, and metadata nodes need
        /// setup and offline. E.g. online live mode sets all four flags false, so UpdateTree builds
        /// only camera folders.
        /// </summary>
        private void UpdatePanelMode()
        {
            UpdateSystemPanelState();

            ShowAudioNodes = Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup;
            ShowMetadataNodes = Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup && _isOffline;
            ShowCustomContentNodes = Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup;
            ShowPluginNodes = Workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup;
        }

        /// <summary>
        /// Setup takes priority over live and playback. In any other state both properties keep
        /// their previous values.
        /// </summary>
        private void UpdateSystemPanelState()
        {
            if (Workroom.WorkSpaceController.WorkSpaceState is Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                if (_isOffline)
                {
                    this.SystemPanelState = SystemPanelState.SetupOffline;
                    IsToolbarVisible = true;
                }
                else
                {
                    this.SystemPanelState = SystemPanelState.SetupOnline;
                    IsToolbarVisible = false;
                }
            }
            else if (Workroom.WorkSpaceController.IsLive)
            {
                this.SystemPanelState = SystemPanelState.Live;
                IsToolbarVisible = false;
            }
            else if (Workroom.WorkSpaceController.IsPlayback)
            {
                this.SystemPanelState = SystemPanelState.Browse;
                IsToolbarVisible = false;
            }
        }
        #endregion

        #region Support Functions
        /// <summary>
        /// Appends a folder node for a group. The stored names of the built-in root groups are
        /// replaced with localized text, and other names are shown as stored.
        /// </summary>
        private void AddFolderNode(Group group, TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            string text = group.Name;

            // Exact, case-sensitive comparison with the server constants; a group named otherwise
            // keeps its own name.
            if (text.Equals(ServerAPIConsts.CamerasConstant))
            {
                text = SystemPanelControlResources.CamerasNodeText;
            }
            else if (text.Equals(ServerAPIConsts.MicrophonesConstant))
            {
                text = SystemPanelControlResources.MicrophoneNodeText;
            }
            else if (text.Equals(ServerAPIConsts.SpeakersConstant))
            {
                text = SystemPanelControlResources.SpeakerNodeText;
            }
            else if (text.Equals(ServerAPIConsts.MetadataConstant))
            {
                text = SystemPanelControlResources.MetadataNodeText;
            }

            TreeViewItemData node = new TreeViewItemData(group, text, true, parentNode); // Only the hasChildren-flag (true) is this value ever used for -> areSubItemsCached

            // Different images depending on node's settings & types
            if (group.IsManagementServer)
            {
                TreeViewProperties.SetNodeImage(node, GetServerImage(group));
            }
            else
            {
                TreeViewProperties.SetNodeImage(node, SystemPanelTreeView.TreeImageGroup);
            }

            childNodes.Add(node);
        }

        /// <summary>
        /// Camera nodes use the device id as their identifier, which the expand, drag, context menu
        /// and toolbar code rely on.
        /// </summary>
        private TreeViewItemData AddCameraNode(TreeViewItemData parentNode, Camera cameraDevice)
        {
            string displayName;
            // A shortcut is merged into the header through BuildDisplayNameWithShortcut; without
            // one the plain camera name is shown.
            if (string.IsNullOrEmpty(cameraDevice.Shortcut))
            {
                displayName = cameraDevice.Name;
            }
            else
            {
                displayName = Utilities.BuildDisplayNameWithShortcut(cameraDevice.Name, cameraDevice.Shortcut);
            }

            TreeViewItemData cameraTreeItem = new TreeViewItemData(cameraDevice.DeviceId, displayName, false, parentNode);
            // PTZ-enabled cameras get their own image. The compare tag holds the display name and
            // shortcut used by the shared comparer.
            TreeViewProperties.SetNodeImage(cameraTreeItem, cameraDevice.PtzSettings.PtzEnabled ? SystemPanelTreeView.TreeImagePtzCamera : SystemPanelTreeView.TreeImageCamera);
            TreeNodeSortComparer.SetCompareTag(cameraTreeItem, new DefaultComparableTreeViewItemTag(displayName, cameraDevice.Shortcut));
            return cameraTreeItem;
        }

        /// <summary>
        /// Microphone and speaker headers use the plain device name without the shortcut, although
        /// the shortcut still goes into the compare tag.
        /// </summary>
        private TreeViewItemData AddMicrophoneNode(TreeViewItemData parentNode, Microphone microphoneDevice)
        {
            TreeViewItemData microphoneTreeItem = new TreeViewItemData(microphoneDevice.DeviceId, microphoneDevice.Name, false, parentNode);
            TreeViewProperties.SetNodeImage(microphoneTreeItem, SystemPanelTreeView.TreeImageMicrophone);
            TreeNodeSortComparer.SetCompareTag(microphoneTreeItem, new DefaultComparableTreeViewItemTag(microphoneDevice.Name, microphoneDevice.Shortcut));
            return microphoneTreeItem;
        }

        private TreeViewItemData AddSpeakerNode(TreeViewItemData parentNode, Speaker speakerDevice)
        {
            TreeViewItemData speakerTreeItem = new TreeViewItemData(speakerDevice.DeviceId, speakerDevice.Name, false, parentNode);
            TreeViewProperties.SetNodeImage(speakerTreeItem, SystemPanelTreeView.TreeImageSpeaker);
            TreeNodeSortComparer.SetCompareTag(speakerTreeItem, new DefaultComparableTreeViewItemTag(speakerDevice.Name, speakerDevice.Shortcut));
            return speakerTreeItem;
        }

        /// <summary>
        /// Metadata nodes follow the microphone pattern with the metadata image; the method is
        /// static because it touches no instance state.
        /// </summary>
        private static TreeViewItemData AddMetadataNode(TreeViewItemData parentNode, MetadataDevice metadataDevice)
        {
            TreeViewItemData metadataTreeItem = new TreeViewItemData(metadataDevice.DeviceId, metadataDevice.Name, false, parentNode);
            TreeViewProperties.SetNodeImage(metadataTreeItem, SystemPanelTreeView.TreeImageMetadata);
            TreeNodeSortComparer.SetCompareTag(metadataTreeItem, new DefaultComparableTreeViewItemTag(metadataDevice.Name, metadataDevice.Shortcut));

            return metadataTreeItem;
        }

        /// <summary>
        /// HasConfiguration on the group's server info selects the connected image; otherwise the
        /// disconnected image is used.
        /// </summary>
        private static VideoOSIconSourceBase GetServerImage(Group group)
        {
            if (group.ServerInfo.HasConfiguration)
            {
                return SystemPanelTreeView.TreeImageServerConnected;
            }
            return SystemPanelTreeView.TreeImageServerDisconnected;
        }

        /// <summary>
        /// Snapshots expansion and selection for each root item, recursing only into expanded
        /// nodes, so the result follows the visible shape of the tree. SetNodeState replays the
        /// snapshot by position. It therefore maps correctly only onto a tree whose roots and
        /// expanded children come in the same order.
        /// </summary>
        internal SystemPanelNodeState GetNodeStateTree()
        {
            // Expanded status must include root nodes as these may have children underneath
            SystemPanelNodeState nodeExpandedStateTree = new SystemPanelNodeState();
            foreach (var item in _systemTreeView.Items)
            {
                if (item is TreeViewItemData)
                {
                    TreeViewItemData data = item as TreeViewItemData;
                    SystemPanelNodeState state = GetNodeState(data);
                    if (state != null) nodeExpandedStateTree.Children.Add(state);
                }
            }
            return nodeExpandedStateTree;
        }

        private SystemPanelNodeState GetNodeState(TreeViewItemData item)
        {
            // Nodes without an identifier give no state and are not added to their parent's
            // children list.
            if (item == null || item.Identifier == null) return null;

            SystemPanelNodeState nodeExpandedState = new SystemPanelNodeState();
            nodeExpandedState.IsExpanded = item.IsExpanded;
            nodeExpandedState.IsSelected = item.IsSelected;
            // The header is kept as text in the snapshot; restoring pairs nodes by index and does
            // not compare it.
            nodeExpandedState.Header = item.Header.ToString();

            if (item.IsExpanded)
            {
                foreach (TreeViewItemData childItem in item.SubItems)
                {
                    SystemPanelNodeState childState = GetNodeState(childItem);
                    if (childState != null) nodeExpandedState.Children.Add(childState);
                }
            }

            return nodeExpandedState;
        }

        /// <summary>
        /// Pairs snapshot children with root items by index, up to the shorter list. E.g. a
        /// snapshot with 5 roots applied to a tree with 3 restores only the first 3.
        /// </summary>
        internal void SetNodeState(SystemPanelNodeState nodeExpandedStateTree)
        {
            // Compare the two states, call recursively, if item is expanded
            for (int i = 0; i < nodeExpandedStateTree.Children.Count && i < _systemTreeView.Items.Count; i++)
            {
                if (_systemTreeView.Items[i] is TreeViewItemData)
                {
                    SetNodeState(nodeExpandedStateTree.Children[i], _systemTreeView.Items[i] as TreeViewItemData);
                }
            }
        }

        /// <summary>
        /// Selection and expansion are set before descending. The loop is bounded by
        /// SubItems.Count, so children that are not built get no state.
        /// </summary>
        private void SetNodeState(SystemPanelNodeState nodeExpandedState, TreeViewItemData item)
        {
            // Compare the two states, call recursively, if item is expanded
            item.IsSelected = nodeExpandedState.IsSelected;
            item.IsExpanded = nodeExpandedState.IsExpanded;
            if (nodeExpandedState.IsExpanded)
            {
                for (int i = 0; i < nodeExpandedState.Children.Count && i < item.SubItems.Count; i++)
                {
                    SetNodeState(nodeExpandedState.Children[i], item.SubItems[i]);
                }
            }
        }

        /// <summary>
        /// Removes an offline source after the user answers Yes. The setup and null checks come
        /// before the question. Identifiers that do not parse as a Guid are dropped only after the
        /// question has been answered.
        /// </summary>
        private void DeleteNode(TreeViewItemData deleteNode)
        {
            // Only available in setup mode

            if (Workroom.WorkSpaceController.WorkSpaceState != Controllers.WorkSpace.WorkSpaceState.Setup)
                return;

            if (deleteNode == null)
            {
                return;
            }

            // Confirm with user before deleting
            WpfMessageBoxResult res = WpfMessageBox.Show(null,
                                                SystemPanelControlResources.DeleteDeviceConfirmationMessageBoxText,
                                                SystemPanelControlResources.DeleteConfirmationMessageBoxTitle,
                                                WpfMessageBoxButton.YesNo,
                                                VideoOS.Common.Definition.WpfMessageBoxImage.Question);
            if (res != WpfMessageBoxResult.Yes)
                return;

            Guid actionId = Guid.Empty;
            // A boxed Guid's text parses back to the same id; any other identifier leaves actionId
            // at Guid.Empty.
            Guid.TryParse(deleteNode.Identifier.ToString(), out actionId);
            if (actionId == Guid.Empty)
                return;

            ApplicationController.OfflineManager.RemoveDevice(actionId);

            // Refresh to reflect offline source configuration.
            ApplicationController.OfflineManager.FireSystemInformationChangedEvent();
        }

        /// <summary>
        /// Builds the send-to submenu. The main window's view comes first and is added without the
        /// IsSendCameraEnabled check. Full-screen and floating window views follow when they pass
        /// that check. A separator is added when any window entry exists, then the
        /// new-floating-window entry. All entries share one button enabler, and their position
        /// clicks go to ViewItemButtonClicked.
        /// </summary>
        private MenuItem BuildSendCameraToMenuItem()
        {
            // Stays null, so SetupMenuItem leaves these sub-entries without an icon.
            ImageSource image = null;
            MenuItem sendCameraTo = CreateMenuItem(SystemPanelControlResources.ContextMenuSendCameraToViewPosItemText, ContextMenuImageMultiWindow, null);
            CameraAndEmptyViewItemButtonEnabler buttonEnabler = new CameraAndEmptyViewItemButtonEnabler();

            var multiWindowController = Workroom.WindowManager.ControllerManager.MultiWindowController;

            // MainWindow
            VideoOS.RemoteClient.Application.Data.Configuration.View mainWindowView = multiWindowController.GetMainWindowDisplayedView();
            if (mainWindowView != null)
            {
                VisualizedViewMenuItem item = CreateVisualizedViewMenuItem(string.Format(CultureInfo.InvariantCulture, SystemPanelControlResources.ContextMenuSendCameraToMainWindowItemText, Utilities.BuildDisplayNameWithShortcut(mainWindowView.DisplayName, mainWindowView.Shortcut)), image, null);
                item.ItemButtonEnabler = buttonEnabler;
                item.Initialize(Application.MainWindowManager.WorkroomController.SelectedWorkroom, mainWindowView);
                // SetResourceReference looks the ScMenuItem style up dynamically by key, so the
                // entries follow later changes to that resource.
                item.SetResourceReference(StyleProperty, "ScMenuItem");
                item.ViewItemButtonClicked += ViewItemButtonClicked;
                sendCameraTo.Items.Add(item);
            }

            // Fullscreen
            foreach (Guid id in multiWindowController.GetFullScreenWindowIds())
            {
                VideoOS.RemoteClient.Application.Data.Configuration.View view = multiWindowController.GetDisplayedView(id);
                if (view != null && IsSendCameraEnabled(view, buttonEnabler))
                {
                    VisualizedViewMenuItem item = CreateVisualizedViewMenuItem(string.Format(CultureInfo.InvariantCulture, SystemPanelControlResources.ContextMenuSendCameraToFullscreenWindowItemText, Utilities.BuildDisplayNameWithShortcut(view.DisplayName, view.Shortcut)), image, null);
                    item.ItemButtonEnabler = buttonEnabler;
                    item.Initialize(multiWindowController.GetWindowManager(id).WorkroomController.SelectedWorkroom, view);
                    item.SetResourceReference(StyleProperty, "ScMenuItem");
                    item.ViewItemButtonClicked += ViewItemButtonClicked;
                    sendCameraTo.Items.Add(item);
                }
            }

            // Floating
            foreach (Guid id in multiWindowController.GetFloatingWindowIds())
            {
                VideoOS.RemoteClient.Application.Data.Configuration.View view = multiWindowController.GetDisplayedView(id);
                if (view != null && IsSendCameraEnabled(view, buttonEnabler))
                {
                    VisualizedViewMenuItem item = CreateVisualizedViewMenuItem(string.Format(CultureInfo.InvariantCulture, SystemPanelControlResources.ContextMenuSendCameraToFloatingWindowItemText, Utilities.BuildDisplayNameWithShortcut(view.DisplayName, view.Shortcut)), image, null);
                    item.ItemButtonEnabler = buttonEnabler;
                    item.Initialize(multiWindowController.GetWindowManager(id).WorkroomController.SelectedWorkroom, view);
                    item.SetResourceReference(StyleProperty, "ScMenuItem");
                    item.ViewItemButtonClicked += ViewItemButtonClicked;
                    sendCameraTo.Items.Add(item);
                }
            }

            // The separator only appears when at least one window entry comes before the
            // new-floating-window item.
            if (sendCameraTo.Items.Count > 0)
            {
                sendCameraTo.Items.Add(new Separator());
            }

            // Open floating window
            VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin openFloatingWindow = ActionsManager.GetAction(typeof(MultiWindowOpenFloatingWindowAction));
            var multiWindowOpenFloatingItem = CreateMenuItem(
                SystemPanelControlResources.ContextMenuSendCameraToNewFloatingWindowItemText,
                image,
                ContextMenuSendCameraToNewFloatingMenuItem_Click);
            // The entry is disabled when no MultiWindowOpenFloatingWindowAction is registered with
            // the actions manager.
            multiWindowOpenFloatingItem.IsEnabled = openFloatingWindow != null;
            sendCameraTo.Items.Add(multiWindowOpenFloatingItem);

            return sendCameraTo;
        }

        private MenuItem BuildShowDevicePositionOnSmartMapInNewTabItem()
        {
            var item = CreateMenuItem(Strings.SearchItemToolButtonOpenSmartMap, ContextMenuImageShowDevicePositionOnSmartMapInNewTab, ContextMenuShowDevicePositionOnSmartMapInNewTabItemMenuItem_Click);
            return item;
        }

        /// <summary>
        /// A view qualifies when it is not a smart wall view and the enabler accepts at least one
        /// of its items; the first accepted item ends the scan.
        /// </summary>
        private bool IsSendCameraEnabled(VideoOS.RemoteClient.Application.Data.Configuration.View view, CameraAndEmptyViewItemButtonEnabler buttonEnabler)
        {
            if (view.ViewType != VideoOS.RemoteClient.Application.Data.Configuration.View.ViewTypes.SmartWall)
            {
                foreach (ViewItemBase viewItem in view.ViewItems)
                {
                    if (buttonEnabler.ItemIsEnabled(viewItem))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private SmartWallTopMenuItem BuildSendToSmartWallMenuItem()
        {
            // The label is formatted with the current culture from the smart wall name supplied by
            // the OEM resource controller. Monitor clicks go to
            // SendToSmartWallMenuItem_MonitorClick.
            SmartWallTopMenuItem sendToSmartWallMenuItem = CreateSmartWallTopMenuItem(string.Format(CultureInfo.CurrentCulture, SystemPanelControlResources.ContextMenuVideoWallItemText, OemResourceController.Instance.SmartWallName), ContextMenuVideoWallImage);
            sendToSmartWallMenuItem.Initialize(true);
            sendToSmartWallMenuItem.MonitorClick += SendToSmartWallMenuItem_MonitorClick;
            return sendToSmartWallMenuItem;
        }

        /// <summary>
        /// Reads the identifier from the DataContext of the right-clicked element. A source that is
        /// not a FrameworkElement, a DataContext that is not TreeViewItemData, or identifier text
        /// that is not a Guid all give Guid.Empty.
        /// </summary>
        private Guid TryExtractId(ContextMenuEventArgs e)
        {
            var frameworkElement = e.OriginalSource as FrameworkElement;
            if (frameworkElement == null)
            {
                return Guid.Empty;
            }

            var treeViewItemData = frameworkElement.DataContext as TreeViewItemData;
            if (treeViewItemData == null)
            {
                return Guid.Empty;
            }

            Guid id = Guid.Empty;
            Guid.TryParse(treeViewItemData.Identifier.ToString(), out id);

            return id;
        }

        private static VisualizedViewMenuItem CreateVisualizedViewMenuItem(object header, ImageSource icon, RoutedEventHandler handler)
        {
            VisualizedViewMenuItem item = new VisualizedViewMenuItem();
            SetupMenuItem(item, header, icon, handler);
            return item;
        }

        /// <summary>
        /// The WinForms image is converted to a WPF bitmap source on every call and then handled
        /// like any other icon.
        /// </summary>
        private static MenuItem CreateMenuItem(object header, System.Drawing.Image icon, RoutedEventHandler handler)
        {
            return CreateMenuItem(header, (ImageSource)BitmapConverter.ConvertImageToBitmapSource(icon), handler);
        }
        private static SmartWallTopMenuItem CreateSmartWallTopMenuItem(object header, ImageSource icon)
        {
            SmartWallTopMenuItem item = new SmartWallTopMenuItem();
            SetupMenuItem(item, header, icon, null);
            return item;
        }

        private static MenuItem CreateMenuItem(object header, ImageSource icon, RoutedEventHandler handler)
        {
            MenuItem item = new MenuItem();
            SetupMenuItem(item, header, icon, handler);
            return item;
        }

        /// <summary>
        /// Applies the shared font size and minimum width, attaches the click handler when one is
        /// given, sets the header and, for a non-null icon, wraps it in an Image inside a Border.
        /// </summary>
        private static void SetupMenuItem(MenuItem menuItem, object header, ImageSource icon, RoutedEventHandler handler)
        {
            menuItem.FontSize = _contextMenuFontSize;
            menuItem.MinWidth = _contextMenuMinWidth;
            if (handler != null)
            {
                menuItem.Click += new RoutedEventHandler(handler.Invoke);
            }

            menuItem.Header = header;

            Border border = new Border();
            var hasIcon = false;

            if (icon != null)
            {
                Image image = new Image();
                image.Source = icon;
                border.Child = image;
                hasIcon = true;
            }

            // With a null icon the item's Icon is left unset, so no empty Border is shown.
            if (hasIcon)
            {
                menuItem.Icon = border;
            }
        }

        /// <summary>
        /// Puts a device node's label into edit mode; nodes without a Guid identifier, such as
        /// folders, are ignored. The AfterTextEditingEvent handler commits or restores the name
        /// when editing ends.
        /// </summary>
        private void RenameNode(TreeViewItemData nodeToRename)
        {
            if (nodeToRename != null && nodeToRename.Identifier is Guid)
            {
                Guid actionId = (Guid)nodeToRename.Identifier;

                SystemPanelTreeView.SetTextInEditMode(nodeToRename, true);
            }
        }

        /// <summary>
        /// Opens the link-devices dialog for a camera. The dialog controller is resolved from the
        /// IoC helper, and the window context is taken from the main window. A Guid that is not a
        /// camera opens nothing.
        /// </summary>
        private void RelateCamera(TreeViewItemData nodeToRelate)
        {
            if (nodeToRelate != null)
            {
                Guid actionId = (Guid)nodeToRelate.Identifier;
                Camera cam = ApplicationController.SystemInformation.ServerConfiguration.GetCamera(actionId);
                if (cam != null)
                {
                    LinkDevicesToCameraViewModel viewModel = new LinkDevicesToCameraViewModel(cam, ApplicationController.SystemInformation.ServerConfiguration);
                    IDialogController dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
                    dialogController.ShowDialog(viewModel, dialogController.GetWindowContextFromMainWindow());
                }
            }
        }

        /// <summary>
        /// Marks the clicked element's node data as selected; a null element or a DataContext that
        /// is not TreeViewItemData changes nothing.
        /// </summary>
        private void SelectTreeviewItem(FrameworkElement element)
        {
            TreeViewItemData data = element?.DataContext as TreeViewItemData;
            if (data != null)
            {
                data.IsSelected = true;
            }
        }

        #endregion

        #region UpdateTree
        /// <summary>
        /// Rebuilds the root level from scratch. Camera folders need CameraViewItem among the
        /// plugin types, and audio folders need AudioViewItem plus the audio flag. Metadata
        /// folders, custom content types and plugin view items follow their flags, and plugin nodes
        /// also need a logged-on environment. The list is sorted once and installed as a new
        /// collection, which replaces the old nodes with their expansion and selection.
        /// </summary>
        protected void UpdateTree()
        {
            if (ViewItemBase.PluginTypes != null)
            {
                List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

                if (ViewItemBase.PluginTypes.Contains(typeof(CameraViewItem)))
                {
                    BuildRootCameraGroupsNode(null, childNodes);
                }

                if (_showAudioNodes && ViewItemBase.PluginTypes.Contains(typeof(AudioViewItem)))
                {
                    BuildRootMicrophoneGroupsNode(null, childNodes);
                    BuildRootSpeakerGroupsNode(null, childNodes);
                }

                if (_showMetadataNodes)
                {
                    BuildRootMetadataGroupsNode(null, childNodes);
                }

                if (_showCustomContentNodes)
                {
                    // Custom content types appear only when their plugin license is valid and they
                    // are not marked HideSetupItem; each becomes a root node with no parent.
                    foreach (ContentTypeBase contentType in ContentTypesManager.CustomContentTypes)
                    {
                        if (contentType.PluginLicenseOk && !contentType.HideSetupItem)
                        {
                            TreeViewItemData node = new TreeViewItemData(contentType, contentType.TreeNodeText, false);
                            TreeViewProperties.SetNodeImage(node, contentType.TreeNodeIconSource);
                            childNodes.Add(node);
                        }
                    }
                }

                // Plugin nodes
                if (_showPluginNodes && VideoOS.Platform.EnvironmentManager.Instance.ApplicationLoggedOn)
                {
                    // Keyed by SharedNodeId; holds the root node created for each shared id during
                    // this rebuild only.
                    Hashtable sharedNodes = new Hashtable();

                    // Add any plugin provided views
                    foreach (PluginDefinition pluginDefinition in VideoOS.Platform.EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        // The feature-flag check is made on the environment manager cast to
                        // SCEnvironmentManager, and definitions that fail it add nothing.
                        if (((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                        {
                            if (pluginDefinition.ViewItemPlugins != null)
                            {
                                foreach (ViewItemPlugin viewItemPlugin in pluginDefinition.ViewItemPlugins)
                                {
                                    if (!viewItemPlugin.HideSetupItem)
                                    {
                                        if (pluginDefinition.SharedNodeId != Guid.Empty)
                                        {
                                            // Shared Nodes functionality allows for plugins to add viewIemPlugins to the system. The idea is that
                                            // plugins can add viewItemPlugins to nodes added by other plugins. In order to create these common nodes,
                                            // a unique ID needs to be provided by the plugins that wants to add nodes. Plugins adding ViewItemPlugins
                                            // to the node, need to set the same unique node ID in their plugin definitions. Any plugin definitions
                                            // with ViewItemPlugins and the same shared node ID, will add the ViewItemPlugins to the existing node.

                                            TreeViewItemData parentNode = (TreeViewItemData)sharedNodes[pluginDefinition.SharedNodeId];

                                            // If no node exists, add the node to childnodes and to sharedNodes table
                                            if (parentNode == null)
                                            {
                                                // The first definition seen with a shared id becomes
                                                // the node's identifier and name. The expand handler
                                                // reads only its SharedNodeId, so every matching
                                                // definition's items still appear as children.
                                                parentNode = new TreeViewItemData(pluginDefinition, pluginDefinition.SharedNodeName, true);
                                                childNodes.Add(parentNode);
                                                sharedNodes[pluginDefinition.SharedNodeId] = parentNode;
                                            }

                                            // This runs once for each visible view item of each
                                            // definition with an icon. The image shown is
                                            // therefore the last such icon in enumeration order.
                                            if (pluginDefinition.Icon != null)
                                            {
                                                TreeViewProperties.SetNodeImage(parentNode,
                                                    new VideoOSIconBitmapSource()
                                                    {
                                                        BitmapSource = BitmapConverter.ConvertImageToBitmapSource(pluginDefinition.Icon)
                                                    });
                                            }
                                        }
                                        else
                                        {
                                            // A plugin without a shared id puts each visible view
                                            // item directly at the root, wrapped in a
                                            // PlatformContentType for the drag handler.
                                            TreeViewItemData node = new TreeViewItemData(
                                                new PlatformContentType(viewItemPlugin),
                                                viewItemPlugin.Name,
                                                false);
                                            TreeViewProperties.SetNodeImage(node, viewItemPlugin.IconSource);
                                            childNodes.Add(node);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                childNodes.Sort(_nodeComparer);

                _systemTreeView.ItemsSource = null;
                _systemTreeView.ItemsSource = new ObservableCollection<TreeViewItemData>(childNodes);
            }

            // Runs whether or not the tree was rebuilt, so the command states match the current
            // selection.
            UpdateToolbarButtons();
        }
        #endregion

        #region IDisposable
        // To detect redundant calls
        private bool _disposed;

        /// <summary>
        /// Only the disposing path does work, and the flag turns repeated calls into no-ops. It
        /// detaches the tree view, application controller and workspace handlers attached in the
        /// constructor. The Loaded lambda, attached to this control's own tree view, is left in
        /// place.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;

                _systemTreeView.BeforeTextEditingEvent -= _systemTreeView_BeforeNodeLabelEditedEvent;
                _systemTreeView.AfterTextEditingEvent -= _systemTreeView_AfterNodeLabelEditedEvent;
                _systemTreeView.SelectedItemsDraggedEvent -= _systemTreeView_SelectedItemsDraggedEvent;
                _systemTreeView.ItemHasBeenExpandedSynchronousEvent -= _systemTreeView_ItemHasBeenExpandedSynchronousEvent;
                _systemTreeView.ContextMenuOpening -= _systemTreeView_ContextMenuOpening;
                _systemTreeView.SelectedItemChanged -= _systemTreeView_SelectedItemChanged;
                _systemTreeView.KeyDown -= _systemTreeView_KeyDown;
               _systemTreeView.PreviewMouseRightButtonDown -= _systemTreeView_PreviewMouseRightButtonDown;

                ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                ApplicationController.DrarivelSmartClientLoggedOnOffEvent -= ApplicationController_DrarivelSmartClientLoggedOnOffEvent;

                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            }
        }

        /// <summary>
        /// Standard dispose pattern: Dispose(true) releases the subscriptions, then
        /// GC.SuppressFinalize skips finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
