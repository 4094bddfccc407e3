extern alias lpr;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Common.CommandApi;
using lpr::VideoOS.LPRPlugin.Communication;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Structs;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ServerCommand;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.LPR;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.UI.Panel.Controls.SystemSubPanel;
using VideoOS.RemoteClient.Application.UI.Offline.AddSource;
using VideoOS.Log.SmartClient_en_US.SmartClient;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Administration;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Utils.Properties;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataObject = System.Windows.Forms.DataObject;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using Drop = VideoOS.Log.SmartClient_en_US.SmartClient.VideoWall.Drop;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MenuItem = System.Windows.Controls.MenuItem;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;
using MonitorClickedEventArgs = VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf.MonitorClickedEventArgs;
using Size = System.Windows.Size;
using SmartWallTopMenuItem = VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf.SmartWallTopMenuItem;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using Utilities = VideoOS.RemoteClient.Application.Common.Utilities;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// System panel control
    /// </summary>
    public class SystemPanelControl : PanelControlBase
    {
        /// <summary>
        /// The panel control id
        /// </summary>
        public static readonly Guid Id = new Guid("36A7DA3F-D817-4302-8043-8781E815FF43");

        /// <summary>
        /// Static constructor
        /// </summary>
        static SystemPanelControl()
        {
            // The factory is registered by Id so the panel framework can create this panel from
            // just a ControllerManager.
            RegisterFactoryMethod(Id, delegate(ControllerManager cm)
            {
                return new SystemPanelControl(cm);
            });
        }

        /// <summary>
        /// Id of camera folder node
        /// </summary>
        private Guid _camerasNodeId = new Guid("66029965-13B8-4dff-8B71-02635C7A5B79");

        /// <summary>
        /// Id of microphone folder node
        /// </summary>
        private Guid _microphonesNodeId = new Guid("04DF6A69-718F-4598-B046-450AFA4DE470");

        /// <summary>
        /// Id of speaker folder node
        /// </summary>
        private Guid _speakersNodeId = new Guid("8813C83D-33E5-4C78-AEB7-06D2FFE8233C");

        /// <summary>
        /// The node sort comparer
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, true, true);

        /// <summary>
        /// Font size to use in custom context menus in System panel (when changing camera view items by drag/dropping a camera onto a tile etc)
        /// </summary>
        private const double _contextMenuFontSize = 12.0;

        /// <summary>
        /// Minimum width of custom context menus in System panel (when changing camera view items by drag/dropping a camera onto a tile etc)
        /// </summary>
        private const double _contextMenuMinWidth = 120.0;


        /// <summary>
        /// Whether to show camera nodes in the tree, and if so whether to show them in a flat folder or divided into camera groups
        /// </summary>
        private ShowCameraNodesMode _showCameraNodes = ShowCameraNodesMode.AsCameraGroups;
        /// <summary>
        /// Whether to show audio nodes in the tree
        /// </summary>
        private bool _showAudioNodes = true;
        /// <summary>
        /// Whether to show custom content nodes in the tree
        /// </summary>
        private bool _showCustomContentNodes = true;
        /// <summary>
        /// Whether to show plugin nodes in the tree
        /// </summary>
        private bool _showPluginNodes = true;

        /// <summary>
        /// Id of the camera which a ContextMenu is currently shown for
        /// </summary>
        private Guid _contextMenuShownForCameraId = Guid.Empty;
      
        /// <summary>
        /// Device modification context menu, generic
        /// </summary>
        private ContextMenu _deviceModificationContextMenu = new ContextMenu();

        /// <summary>
        /// Whether we are in offline mode
        /// </summary>
        private bool _isOffline = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager">controller manager/wrapper</param>
        public SystemPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new SystemPanelControlForm())
        {
            // Offline is read only once, here, so it does not follow later changes to
            // ApplicationController.IsOffline. BuildRoot*GroupsNode reads the live value instead.
            _isOffline = _controllerManager.ApplicationController.IsOffline;
            var systemPanelControlForm = (SystemPanelControlForm) _uiComponentForm;
            systemPanelControlForm.SystemInformationTreeView.SelectedItemsDraggedEvent +=
                SystemInformationTreeView_SelectedItemsDraggedEvent;
            systemPanelControlForm.SystemInformationTreeView.ItemHasBeenExpandedSynchronousEvent +=
                SystemInformationTreeView_ItemHasBeenExpandedSynchronousEvent;
            systemPanelControlForm.SystemInformationTreeView.ContextMenuOpening +=
                SystemInformationTreeView_ContextMenuOpening;
            systemPanelControlForm.SystemInformationTreeView.SelectedItemChanged +=
                SystemInformationTreeView_SelectedItemChanged;
            systemPanelControlForm.SystemInformationTreeView.KeyDown +=
                SystemInformationTreeView_KeyDown;
            systemPanelControlForm.AddClickedEvent += new EventHandler(systemPanelControlForm_AddClickedEvent);
            systemPanelControlForm.RenameClickedEvent += new EventHandler(systemPanelControlForm_RenameClickedEvent);
            systemPanelControlForm.DeleteClickedEvent += new EventHandler(systemPanelControlForm_DeleteClickedEvent);
            systemPanelControlForm.RelateClickedEvent += new EventHandler(systemPanelControlForm_RelateClickedEvent);
            systemPanelControlForm.BeforeNodeLabelEditedEvent += new SystemPanelControlForm.BeforeNodeLabelEditedHandler(systemPanelControlForm_BeforeNodeLabelEditedEvent);
            systemPanelControlForm.AfterNodeLabelEditedEvent += new SystemPanelControlForm.AfterNodeChangedHandler(systemPanelControlForm_AfterNodeLabelEditedEvent);
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.DrarivelSmartClientLoggedOnOffEvent += ApplicationController_DrarivelSmartClientLoggedOnOffEvent;
            _controllerManager.WorkSpaceController.WorkSpaceChangedEvent += WorkSpaceController_WorkSpaceChangedEvent;
            _controllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;

            // The mode has to be set before the tree is built, because UpdatePanelMode decides
            // which node kinds UpdateTree includes.
            UpdatePanelMode();
            UpdateTree();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdatePanelMode();
            UpdateTree();
        }

        private void WorkSpaceController_WorkSpaceChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdatePanelMode();
            UpdateTree();
        }

        /// <summary>
        /// Called when system information have been changed in the controller
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void ApplicationController_SystemInformationChangedEvent(object sender, System.EventArgs e)
        {
            UpdateTree();
        }

       /// <summary>
        /// Called when drarivel smart client have been logged on/off or drarivel customized indicator as well as features have beed loaded. 
        /// </summary>
        private void ApplicationController_DrarivelSmartClientLoggedOnOffEvent(object sender, System.EventArgs e)
        {
            UpdateTree();
        }

        /// <summary>
        /// Called when the user starts dragging nodes from this tree
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void SystemInformationTreeView_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            LoadAndGrowTreeView tree = sender as LoadAndGrowTreeView;
            if (args != null && args.DraggedData != null && args.DraggedData.Count > 0 && tree != null)
            {
                ApplicationController.ApplicationModeType currentMode = _controllerManager.ApplicationController.ApplicationMode;

                TreeViewItemData item = args.DraggedData[0];
                if (item != null)
                {
                    DataObject dataObject = new DataObject();

                    object dataObjectContents = null;
                    if (item.Identifier is Guid)
                    {
                        Guid id = (Guid) item.Identifier;

                        // Check if it's a camera or the folder of cameras node
                        Device deviceItem = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(id);
                        if (deviceItem != null)
                        {
                            if (deviceItem is Camera)
                            {
                                // The same camera goes in one of two formats depending on mode.
                                // The comments in the two branches are identical, but only the
                                // Setup branch sends the Camera object.
                                if (currentMode == ApplicationController.ApplicationModeType.SetupMode)
                                {
                                    // Single camera - can be used for creating a single camera tile in View mode, or associating a camera with e.g. LPR in Setup
                                    dataObjectContents = new ReadOnlyCollection<Camera>(new List<Camera>() {(Camera) deviceItem});
                                    dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);
                                }
                                else
                                {
                                    // Single camera - can be used for creating a single camera tile in View mode, or associating a camera with e.g. LPR in Setup
                                    DraggedCameraIdList dragDropCameraList = new DraggedCameraIdList();
                                    dragDropCameraList.Add(((Camera) deviceItem).DeviceId);
                                    dataObject.SetData(typeof (DraggedCameraIdList), dragDropCameraList);
                                }
                            }
                            else if (deviceItem is Microphone)
                            {
                                // Single microphone - can be used for creating a single audio tile, or associating a microphone with e.g. LPR
                                dataObjectContents = new ReadOnlyCollection<Microphone>(new List<Microphone>() {(Microphone) deviceItem});
                                dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);
                            }
                            else if (deviceItem is Speaker)
                            {
                                // Single speaker - can be used for creating a single audio tile, or associating a speaker with e.g. LPR
                                dataObjectContents = new ReadOnlyCollection<Speaker>(new List<Speaker>() {(Speaker) deviceItem});
                                dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);
                            }
                        }
                        else if (id == LPRManager.LPRSystemOverviewNodeId && currentMode == ApplicationController.ApplicationModeType.SetupMode)
                        {
                            dataObject.SetData(LPRManager.LPRSystemOverviewNodeId);
                        }
                    }
                    else if (item.Identifier is CameraGroup)
                    {
                        List<Camera> cameraList = new List<Camera>();

                        // Audio nodes handled separately - only camera nodes supported 
                        CameraGroup cameraGroup = item.Identifier as CameraGroup;
                        // A management server group cannot be dragged. Starting the drag with
                        // DragDropEffects.None and an empty DataObject stops a drop from being
                        // accepted.
                        if (cameraGroup.IsManagementServer)
                        {
                            _uiComponentForm.DoDragDrop(dataObject, DragDropEffects.None);
                            return;
                        }

                        List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

                        // When the group is expanded, its already-built children are reused, and
                        // these include sub-group folders. Those children fail the Guid cast below
                        // and are skipped. When it is collapsed, only the direct cameras are built
                        // here, so cameras in nested sub-groups are never included either way.
                        if (item.IsExpanded)
                        {
                            childNodes = item.SubItems;
                        }
                        else
                        {
                            // Add list of cameras in the selected group
                            foreach (Camera camera in cameraGroup.Cameras)
                            {
                                // A null parent is passed because these nodes exist only to gather
                                // device ids and are never attached to the tree.
                                TreeViewItemData cameraNode = AddCameraNode(null, camera);

                                childNodes.Add(cameraNode);
                            }
                            // The sort matches the order a user sees after expanding, so the
                            // dragged list keeps the displayed order.
                            childNodes.Sort(_nodeComparer);
                        }

                        ServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                        foreach (TreeViewItemData childItem in childNodes)
                        {
                            try
                            {
                                // Sub-group folder nodes carry a group as their identifier, so the
                                // unboxing cast throws InvalidCastException; catching it is how
                                // folders are skipped.
                                Guid id = (Guid)childItem.Identifier;

                                Camera cameraDevice = serverConfiguration.GetCamera(id);
                                if (cameraDevice != null)
                                {
                                    cameraList.Add(cameraDevice);
                                }
                            }
                            catch (InvalidCastException)
                            {
                                // Not a camera/device
                                continue;
                            }
                        }

                        // In Setup the receiver gets the Camera objects themselves under the
                        // ContentTypeBase key. In other modes it gets only ids in a
                        // DraggedCameraIdList. A drop target has to read whichever format matches
                        // the current mode.
                        if (currentMode == ApplicationController.ApplicationModeType.SetupMode)
                        {
                            dataObjectContents = new ReadOnlyCollection<Camera>(cameraList);
                            dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);
                        }
                        else
                        {
                            DraggedCameraIdList dragDropCameraList = new DraggedCameraIdList();
                            foreach (Camera camera in cameraList)
                            {
                                dragDropCameraList.Add(camera.DeviceId);
                            }
                            dataObject.SetData(typeof (DraggedCameraIdList), dragDropCameraList);
                        }
                    }
                    else if (item.Identifier is MicrophoneGroup)
                    {
                        MicrophoneGroup microphoneGroup = item.Identifier as MicrophoneGroup;
                        // Microphone groups can be dragged only in Setup mode. Outside Setup the
                        // drag starts with no effect.
                        if (microphoneGroup.IsManagementServer || currentMode != ApplicationController.ApplicationModeType.SetupMode)
                        {
                            _uiComponentForm.DoDragDrop(dataObject, DragDropEffects.None);
                            return;
                        }

                        List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

                        if (item.IsExpanded)
                        {
                            childNodes = item.SubItems;
                        }
                        else
                        {
                            // Add list of microphones in the selected group
                            foreach (Microphone microphone in microphoneGroup.Microphones)
                            {
                                TreeViewItemData microphoneNode = AddMicrophoneNode(null, microphone);
                                childNodes.Add(microphoneNode);
                            }
                            childNodes.Sort(_nodeComparer);
                        }

                        List<Microphone> microphoneList = new List<Microphone>();

                        ServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                        foreach (TreeViewItemData childItem in childNodes)
                        {
                            try
                            {
                                Guid id = (Guid)childItem.Identifier;

                                Microphone microphoneDevice = serverConfiguration.GetMicrophone(id);
                                if (microphoneDevice != null)
                                {
                                    microphoneList.Add(microphoneDevice);
                                }
                            }
                            catch (InvalidCastException)
                            {
                                // Not a microphone/device
                                continue;
                            }
                        }

                        // Always true here, because the check above already returned when not in
                        // Setup mode.
                        if (currentMode == ApplicationController.ApplicationModeType.SetupMode)
                        {
                            dataObjectContents = new ReadOnlyCollection<Microphone>(microphoneList);
                            dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);
                        }

                    }
                    else if (item.Identifier is SpeakerGroup)
                    {
                        SpeakerGroup group = item.Identifier as SpeakerGroup;
                        // Speaker groups have no mode check, unlike microphone groups, so they can
                        // be dragged in every mode.
                        if (group.IsManagementServer)
                        {
                            _uiComponentForm.DoDragDrop(dataObject, DragDropEffects.None);
                            return;
                        }

                        List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

                        if (item.IsExpanded)
                        {
                            childNodes = item.SubItems;
                        }
                        else
                        {
                            // Add list of speakers in the selected group
                            foreach (Speaker speaker in group.Speakers)
                            {
                                TreeViewItemData speakerNode = AddSpeakerNode(null, speaker);

                                childNodes.Add(speakerNode);
                            }
                            childNodes.Sort(_nodeComparer);
                        }

                        List<Speaker> speakerList = new List<Speaker>();

                        ServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                        foreach (TreeViewItemData childItem in childNodes)
                        {
                            try
                            {
                                Guid id = (Guid)childItem.Identifier;

                                Speaker speakerDevice = serverConfiguration.GetSpeaker(id);
                                if (speakerDevice != null)
                                {
                                    speakerList.Add(speakerDevice);
                                }
                            }
                            catch (InvalidCastException)
                            {
                                // Not a speaker/device
                                continue;
                            }
                        }

                        dataObjectContents = new ReadOnlyCollection<Speaker>(speakerList);
                        dataObject.SetData(typeof (ContentTypeBase).FullName, dataObjectContents);

                    }
                    else if (item.Identifier is ContentTypeBase && currentMode == ApplicationController.ApplicationModeType.SetupMode)
                    {
                        // Custom content type
                        dataObject.SetData(typeof (ContentTypeBase).FullName, item.Identifier);
                    }

                    // For a node that matched none of the branches, such as a non-Setup LPR node
                    // or custom content, an empty DataObject is still dragged with the Copy
                    // effect.
                    _uiComponentForm.DoDragDrop(dataObject, DragDropEffects.Copy);
                }
            }
         }

        /// <summary>
        /// Called when building children for a root folder node
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private List<TreeViewItemData> SystemInformationTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

            if (args != null && args.Data != null && args.Data.Identifier != null)
            {
                TreeViewItemData item = args.Data;

                if (item.Identifier is Guid)
                {
                    Guid id = (Guid) item.Identifier;
                    if (id == _camerasNodeId)
                    {
                        // "Cameras node" expanded synchronously, build sub-nodes
                        BuildRootCameraGroupsNode(item, childNodes);
                    }
                    else if (id == _microphonesNodeId)
                    {
                        // "Microphone node" expanded synchronously, build sub-nodes
                        BuildRootMicrophoneGroupsNode(item, childNodes);
                    }
                    else if (id == _speakersNodeId)
                    {
                        // "Speaker node" expanded synchronously, build sub-nodes
                        BuildRootSpeakerGroupsNode(item, childNodes);
                    }
                }
                else if (item.Identifier is CameraGroup)
                {
                    // Subelements of "CameraGroup" objects are: cameras and new sub "CameraGroup" objects
                    
                    CameraGroup cameraGroup = item.Identifier as CameraGroup;

                    // Add list of new folders in the selected group
                    foreach (CameraGroup childCameraGroup in cameraGroup.CameraGroups)
                    {
                        AddFolderNode(childCameraGroup, item, childNodes);
                    }

                    // Add list of cameras in the selected group
                    foreach (Camera camera in cameraGroup.Cameras)
                    {
                        TreeViewItemData cameraNode = AddCameraNode(item, camera);

                        childNodes.Add(cameraNode);
                    }
                }
                else if (item.Identifier is MicrophoneGroup)
                {
                    // Subelements of "MicrophoneGroup" objects are: microphones and new sub "MicrophoneGroup" objects
                    
                    MicrophoneGroup group = item.Identifier as MicrophoneGroup;

                    // Add list of new folders in the selected group
                    foreach (MicrophoneGroup childCameraGroup in group.MicrophoneGroups)
                    {
                        AddFolderNode(childCameraGroup, item, childNodes);
                    }

                    // Add list of microphones in the selected group
                    foreach (Microphone microphone in group.Microphones)
                    {
                        TreeViewItemData microphoneNode = AddMicrophoneNode(item, microphone);

                        childNodes.Add(microphoneNode);
                    }
                }
                else if (item.Identifier is SpeakerGroup)
                {
                    // Subelements of "SpeakerGroup" objects are: speakers and new sub "SpeakerGroup" objects
                    
                    SpeakerGroup group = item.Identifier as SpeakerGroup;

                    // Add list of new folders in the selected group
                    foreach (SpeakerGroup childCameraGroup in group.SpeakerGroups)
                    {
                        AddFolderNode(childCameraGroup, item, childNodes);
                    }

                    // Add list of speakers in the selected group
                    foreach (Speaker speaker in group.Speakers)
                    {
                        TreeViewItemData speakerNode = AddSpeakerNode(item, speaker);
                        childNodes.Add(speakerNode);
                    }
                }
                else if (item.Identifier is PluginDefinition)
                {
                    // Plugin definition tree node has been expanded
                    Guid sharedNodeId = ((PluginDefinition) item.Identifier).SharedNodeId;

                    // This lists definitions through PluginManager rather than
                    // EnvironmentManager.AllPluginDefinitions, which UpdateTree uses, and it does
                    // not filter on HideSetupItem the way UpdateTree does.
                    foreach (PluginDefinition pluginDef in PluginManager.GetPluginDefinitions())
                    {
                        if (pluginDef.ViewItemPlugins != null && pluginDef.SharedNodeId == sharedNodeId && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDef))
                        {
                            foreach (ViewItemPlugin plugin in pluginDef.ViewItemPlugins)
                            {
                                TreeViewItemData pluginNode = new TreeViewItemData(new PlatformContentType(plugin), plugin.Name, false, item);
                                TreeViewProperties.SetNodeImage(pluginNode, BitmapConverter.ConvertImageToImageSource(plugin.Icon));
                                childNodes.Add(pluginNode);
                            }
                        }
                    }
                }
            }

            // Every expanded level is sorted with the same comparer as the roots, which is what
            // keeps positional state restore consistent.
            childNodes.Sort(_nodeComparer);
            return childNodes;
        }

        /// <summary>
        /// Called when selected item changes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void SystemInformationTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateToolbarButtons();
        }

        /// <summary>
        /// Called when the context menu of the tree is about to open
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void SystemInformationTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            TreeViewHelper helper = new TreeViewHelper();
            TreeViewItem viewItem = helper.FindTreeViewItem(e.OriginalSource);
            
            if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                // Setup work space
                if (_isOffline)
                {
                    // Build the context menu and allow deletion
                    Guid id = TryExtractId(e);

                    if (id != Guid.Empty)
                    {
                        Device deviceItem = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(id);
                        if (deviceItem != null && (deviceItem is Camera || deviceItem is Microphone || deviceItem is Speaker))
                        {
                            // build the context menu when offline and a device is selected
                            ContextMenu contextMenu = new ContextMenu();
                            MenuItem menuItem = CreateMenuItem(SystemPanelControlResources.ContextMenuRenameSourceItemText, SystemPanelControlForm.ContextMenuImageRename, systemPanelControlForm_RenameClickedEvent);
                            menuItem.IsEnabled = true;
                            contextMenu.Items.Add(menuItem);
                            menuItem = CreateMenuItem(SystemPanelControlResources.ContextMenuDeleteSourceItemText, SystemPanelControlForm.ContextMenuImageDelete, systemPanelControlForm_DeleteClickedEvent);
                            menuItem.IsEnabled = true;
                            contextMenu.Items.Add(menuItem);

                            if (deviceItem is Camera)
                            {
                                menuItem = CreateMenuItem(SystemPanelControlResources.ContextMenuRelateSourceItemText, SystemPanelControlForm.ContextMenuImageRelate, systemPanelControlForm_RelateClickedEvent);
                                menuItem.IsEnabled = true;
                                contextMenu.Items.Add(menuItem);
                            }

                            contextMenu.IsOpen = true;
                            // The new menu replaces any previous menu on the item each time it
                            // opens. viewItem is not checked for null on this path, while the view
                            // branch below does check it.
                            viewItem.ContextMenu = contextMenu;
                            FrameworkElement frameworkElement = e.OriginalSource as FrameworkElement;
                            if (frameworkElement != null)
                            {
                                TreeViewItemData treeViewItemData = frameworkElement.DataContext as TreeViewItemData;
                                if (treeViewItemData != null)
                                {
                                    // If you happen to click a context menu for an item which is not selected, that's not what you want
                                    // when you right-click => select this item first
                                    treeViewItemData.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // View work space - build send to -menu when relevant

                // _contextMenuShownForCameraId set when building a menu for returning all devices, and cleared when menu closed

                // Idea: Find which device was right-clicked, and open a send to -camera menu if that device is a camera (ok with null/empty values fed in)
                Guid id = TryExtractId(e);

                if (id != Guid.Empty)
                {
                    Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(id);
                    if (cameraDevice != null && viewItem != null)
                    {
                        // A camera was right-clicked
                        _contextMenuShownForCameraId = cameraDevice.DeviceId;

                        ContextMenu contextMenu = new ContextMenu();

                        MenuItem sendCameraToMenu = BuildSendCameraToMenuItem(cameraDevice);
                        SmartWallTopMenuItem smartWallMenu = BuildSendToSmartWallMenuItem();

                        contextMenu.Items.Add(sendCameraToMenu);
                        contextMenu.Items.Add(smartWallMenu);

                        contextMenu.PlacementTarget = viewItem;
                        // Only this view-mode menu clears the stored id on close. The offline
                        // setup menu never sets the id at all.
                        contextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);

                        contextMenu.IsOpen = true;
                        viewItem.ContextMenu = contextMenu;
                    }
                }
            }
        }

        /// <summary>
        /// Called when clicking the Delete key or the F2 key
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void SystemInformationTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)_uiComponentForm).SystemInformationTreeView;
            TreeViewItemData selectedNode = tree.SelectedItem as TreeViewItemData;

            // Delete and rename by keyboard are allowed only when offline and in Setup mode, the
            // same conditions as the context menu.
            if (e.Key == Key.Delete && _isOffline && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                // check if in edit mode
                if (selectedNode != null && SystemPanelTreeView.GetTextInEditMode(selectedNode))
                {
                    // do not delete if is edit mode -> causes hang and app. crash
                    // do not intercept
                    e.Handled = false;
                    return;
                }
                
                DeleteNode(selectedNode);
            }

            if (e.Key == Key.F2 && _isOffline && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.SetupMode)
            {
                if (selectedNode != null)
                {
                    RenameNode(selectedNode);
                }
            }
        }
        /// <summary>
        /// Clicked one of the monitors in the Send to Smart Wall -> Monitors sub-menu
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void SendToSmartWallMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            // _contextMenuShownForCameraId was stored when the menu item was created

            if (_contextMenuShownForCameraId == Guid.Empty)
            {
                // Sanity check failed, just return
                return;
            }

            // Create requests to sets the monitor in the video wall to the selected camera
            Monitor monitor = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitor(e.View.Id);

            if (monitor != null)
            {
                // log start
                Drop log = Application.ControllerManager.ApplicationController.LogServiceManager.GetVideoWallDropLogger(Application.ControllerManager.ServerCommandController.MasterServerInfo.Id);
                // logger can be null (disconnected)
                if (log != null && monitor.Parent != null)
                {
                    // The camera is looked up again because it may have been removed after the
                    // menu was built. The log entry is written only when the camera and its
                    // Recorder are both present.
                    Camera cam = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_contextMenuShownForCameraId);
                    if (cam != null)
                    {
                        // cam can be null or Recorder can be null
                        if (cam.Recorder != null)
                        {
                            log.MonitorLayoutCameraPlaced(Application.ControllerManager.ServerCommandController.GetLoginToken(cam.ServerId),
                                                          monitor.Id.ToString(),
                                                          monitor.Name,
                                                          monitor.Parent.Id.ToString(),
                                                          monitor.Parent.Name,
                                                          DateTime.Now,
                                                          cam.Name,
                                                          e.Number.ToString());
                        }
                    }
                }
                // log end

                // Set a camera in Live mode into the clicked monitor in the smart wall
                CameraContentType.CameraViewItem viewitem =
                    (CameraContentType.CameraViewItem) ContentTypesManager.CameraContentType.GenerateViewItem();
                viewitem.DefaultCameraId = _contextMenuShownForCameraId;
                viewitem.CameraId = _contextMenuShownForCameraId;
                // The menu reports a 1-based tile number, while the video wall expects a 0-based
                // index, so tile 1 becomes index 0. This line runs even when logging was skipped,
                // and it dereferences monitor.Parent, which the logging block checked for null.
                Application.ControllerManager.ApplicationController.VideoWallManager.SetViewItem(monitor.Parent.Id, monitor.Id, viewitem, e.Number - 1);
            }
        }

        /// <summary>
        /// Clicked one of the view item entities in a view to send a camera somewhere
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void ViewItemButtonClicked(object sender, ViewItemButtonClickedEventArgs e)
        {
            // Try to show the camera which was used to build this menu in the right place.
            // _contextMenuShownForCameraId which was set when the menu item was created, cleared when menu closed

            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                // The 1-based tile number is turned into a 0-based index into ViewItems, so
                // e.Number must be between 1 and ViewItems.Count. A tile whose item is not a
                // ViewItemBase is ignored.
                ViewItemBase viewItem = e.View.ViewItems[e.Number - 1] as ViewItemBase;
                if (viewItem == null)
                {
                    return;
                }
                ContentHolderBase contentHolder = viewItem.GetContentHolder(e.WindowId);

                if (contentHolder == null)
                {
                    return;
                }

                ContentGrid contentGrid = contentHolder.ContainingGrid;

                if (contentGrid == null)
                {
                    return;
                }

                // The tile number is 1-based, so tile 3 maps to grid index 2. The camera is shown
                // temporarily and the view definition is not changed.
                contentGrid.ShowCameraTemporarily(e.Number - 1, _contextMenuShownForCameraId);
            }
        }

        /// <summary>
        /// Open a new floating window, send camera to it
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void ContextMenuSendCameraToNewFloatingMenuItem_Click(object sender, System.EventArgs e)
        {
            // _contextMenuShownForCameraId which was set when the menu item was created, cleared when menu closed
            if (_contextMenuShownForCameraId != Guid.Empty)
            {
                _controllerManager.MultiWindowController.ShowCameraInFloatingWindow(_contextMenuShownForCameraId);
            }
        }

        /// <summary>
        /// Called when the context menu is closed, known place to clear the camera id which a context menu was originally built for
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void ContextMenu_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
            _contextMenuShownForCameraId = Guid.Empty;
        }

        /// <summary>
        /// Add source clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void systemPanelControlForm_AddClickedEvent(object sender, EventArgs e)
        {
            AddSourceWizard wizard = new AddSourceWizard();
            wizard.ShowDialog();
            // The wizard is modal, so it is disposed only after the user closes it. Any new source
            // appears through the system information change event, not here.
            wizard.Dispose();
            wizard = null;
        }

        /// <summary>
        /// Rename clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void  systemPanelControlForm_RenameClickedEvent(object sender, EventArgs e)
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;
            TreeViewItemData nodeToRename = tree.SelectedItem as TreeViewItemData;

            if (nodeToRename != null)
            {
                RenameNode(nodeToRename);
            }
        }

        /// <summary>
        /// Delete clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void systemPanelControlForm_DeleteClickedEvent(object sender, EventArgs e)
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;
            TreeViewItemData nodeToDelete = tree.SelectedItem as TreeViewItemData;

            DeleteNode(nodeToDelete);
        }

        /// <summary>
        /// Relate clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        void systemPanelControlForm_RelateClickedEvent(object sender, EventArgs e)
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;
            TreeViewItemData nodeToRelate = tree.SelectedItem as TreeViewItemData;

            if (nodeToRelate != null)
            {
                RelateCamera(nodeToRelate);
            }
        }

        /// <summary>
        /// Before node label edited event
        /// </summary>
        /// <param name="sender">sender</param>
        void systemPanelControlForm_BeforeNodeLabelEditedEvent(object sender)
        {
            // find selected node to start renaming on
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;
            if (tree != null)
            {
                TreeViewItemData nodeToRename = tree.SelectedItem as TreeViewItemData;

                RenameNode(nodeToRename);
            }
        }

        /// <summary>
        /// After node label edited event - apply changes that were selected
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">event arguments</param>
        void systemPanelControlForm_AfterNodeLabelEditedEvent(object sender, AfterTextEditingEventArgs args)
        {
            TreeViewItemData nodeToRename = args.EditedNode;
            if (nodeToRename != null && nodeToRename.Identifier is Guid)
            {
                Guid id = (Guid) nodeToRename.Identifier;
                // The node header already holds the text the user typed. Rename reaches the
                // offline manager only for offline devices; online devices keep the edited header
                // but are not renamed.
                var name = nodeToRename.Header;

                Device deviceItem = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(id);

                if (deviceItem != null)
                {
                    if (!args.EditCanceled)
                    {
                        if (deviceItem is OfflineCamera || deviceItem is OfflineMicrophone || deviceItem is OfflineSpeaker)
                        {
                            _controllerManager.ApplicationController.OfflineManager.RenameDevice(deviceItem.DeviceId, name.ToString());                            
                        }
                    }
                    else
                    {
                        // reset name
                        nodeToRename.Header = deviceItem.Name;
                    }
                }
            }
        }

       /// <summary>
        /// Add root camera group nodes
        /// </summary>
        /// <param name="parentNode">parent node to add to</param>
        /// <param name="childNodes">child node collection to add to</param>
        private void BuildRootCameraGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            // Every link in the chain is checked because this method runs from the constructor and
            // from events, possibly before a configuration has been loaded. If any link is null,
            // nothing is added.
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups != null)
            {
                // The loop runs over a copy, so changes to the configuration's group collection
                // during the loop do not affect it.
                List<CameraGroup> cameraGroups = new List<CameraGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
                foreach (CameraGroup cameraGroup in cameraGroups)
                {
                    // creation of the folder should be tied to the camera state [offline folder for offline sources, live for all others]                    
                    if (_controllerManager.ApplicationController.IsOffline)
                    {
                        // correctly handles off-dir, making live folders appear first
                        // for offline the add source folder is on root level
                        foreach (var childCameraGroup in cameraGroup.CameraGroups)
                        {
                            AddFolderNode(childCameraGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        // for online the add source folder is the parent of the online camera group
                        AddFolderNode(cameraGroup, parentNode, childNodes);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Add root microphone group nodes
        /// </summary>
        /// <param name="parentNode">parent node to add to</param>
        /// <param name="childNodes">child node collection to add to</param>
        private void BuildRootMicrophoneGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups != null)
            {
                List<MicrophoneGroup> microphoneGroups = new List<MicrophoneGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups);
                foreach (MicrophoneGroup cameraGroup in microphoneGroups)
                {
                    // creation of the folder should be tied to the camera state [offline folder for offline sources, live for all others]                    
                    if (_controllerManager.ApplicationController.IsOffline)
                    {
                        // correctly handles off-dir, making live folders appear first
                        // for offline the add source folder is on root level
                        foreach (var childCameraGroup in cameraGroup.MicrophoneGroups)
                        {
                            AddFolderNode(childCameraGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        // for online the add source folder is the parent of the online camera group
                        AddFolderNode(cameraGroup, parentNode, childNodes);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Add root speaker group nodes
        /// </summary>
        /// <param name="parentNode">parent node to add to</param>
        /// <param name="childNodes">child node collection to add to</param>
        private void BuildRootSpeakerGroupsNode(TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.SystemInformation != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups != null)
            {
                List<SpeakerGroup> speakerGroups = new List<SpeakerGroup>(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups);
                foreach (SpeakerGroup cameraGroup in speakerGroups)
                {
                    // creation of the folder should be tied to the camera state [offline folder for offline sources, live for all others]                    
                    if (_controllerManager.ApplicationController.IsOffline)
                    {
                        // correctly handles off-dir, making live folders appear first
                        // for offline the add source folder is on root level
                        foreach (var childCameraGroup in cameraGroup.SpeakerGroups)
                        {
                            AddFolderNode(childCameraGroup, parentNode, childNodes);
                        }
                    }
                    else
                    {
                        // for online the add source folder is the parent of the online camera group
                        AddFolderNode(cameraGroup, parentNode, childNodes);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Enable/Disable Add/Rename/Delete Toolbar buttons
        /// </summary>
        private void UpdateToolbarButtons()
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;
            TreeViewItemData selected = tree.SelectedItem as TreeViewItemData;
            if (selected != null)
            {
                // only enable for cameras, otherwise disable the buttons
                Guid? nodeid = selected.Identifier as Guid?;
                // Nullable comparison: a non-Guid identifier gives null, which leaves the check at
                // the end, and the three synthetic root folders are excluded too.
                if (nodeid != null && nodeid != _camerasNodeId && nodeid != _microphonesNodeId && nodeid != _speakersNodeId)
                {
                    Device deviceItem = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice((Guid) nodeid);
                    if (deviceItem != null)
                    {
                        if (deviceItem is Camera)
                        {
                            // clicked a camera => enable all
                            ((SystemPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(true, true);
                            return;
                        }
                        // clicked a microphone or speaker => enable some
                        else if (deviceItem is Microphone || deviceItem is Speaker)
                        {
                            ((SystemPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(true, false);
                        }
                    }
                    // If the Guid does not match a device, or the node is the LPR node, this
                    // returns without changing the buttons, so whatever state they had before is
                    // kept.
                    return;
                }
            }
            // not on camera level or nothing selected => disable all buttons
            ((SystemPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false);
        }

        /// <summary>
        /// Update panel to changed mode
        /// </summary>
        private void UpdatePanelMode()
        {
            ((SystemPanelControlForm)_uiComponentForm).SetMode(_controllerManager.ApplicationController.ApplicationMode, _isOffline);
            // Audio, custom content and plug-in nodes appear only in the Setup work space. These
            // setters do not rebuild the tree, so callers call UpdateTree afterwards.
            ShowAudioNodes = _controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
            ShowCustomContentNodes = _controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
            ShowPluginNodes = _controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
        }
        
        /// <summary>
        /// Add folder node (camera/microphone/speaker)
        /// </summary>
        /// <param name="group">group</param>
        /// <param name="parentNode">parent node</param>
        /// <param name="childNodes">collection of child nodes to add to</param>
        private void AddFolderNode(Group group, TreeViewItemData parentNode, List<TreeViewItemData> childNodes)
        {
            string header = group.Name;
            // The constant group name is replaced with the localized camera folder text; every
            // other group name is shown as it is.
            if (header.Equals(DataConvert.CamerasConstant)) header = SystemPanelControlResources.CamerasNodeText;
            TreeViewItemData node = new TreeViewItemData(group, header, true, parentNode);
            if (group.IsManagementServer)
            {
                // management server sub elements is special - shows if the management server is connected or disconnected
                TreeViewProperties.SetNodeImage(node, GetServerImage(group));
            }
            else
            {
                TreeViewProperties.SetNodeImage(node, SystemPanelTreeView.TreeImageGroup);
            }
            childNodes.Add(node);
        }

        /// <summary>
        /// Add camera node
        /// </summary>
        /// <param name="parentNode">parent node</param>
        /// <param name="cameraDevice">camera device</param>
        /// <returns>tree view item data, or null</returns>
        private TreeViewItemData AddCameraNode(TreeViewItemData parentNode, Camera cameraDevice)
        {
            string displayName;
            // With no shortcut, the plain name is shown. Otherwise the display name combines the
            // name and the shortcut, and the compare tag gets both so the comparer can use the
            // shortcut when sorting.
            if (string.IsNullOrEmpty(cameraDevice.Shortcut))
            {
                displayName = cameraDevice.Name;
            }
            else
            {
                displayName = Utilities.BuildDisplayNameWithShortcut(cameraDevice.Name, cameraDevice.Shortcut);
            }

            TreeViewItemData cameraNode = new TreeViewItemData(cameraDevice.DeviceId, displayName, false,
                                                               parentNode);
            TreeViewProperties.SetNodeImage(cameraNode, SystemPanelTreeView.TreeImageCamera);
            TreeNodeSortComparer.SetCompareTag(cameraNode, new DefaultComparableTreeViewItemTag(displayName, cameraDevice.Shortcut));
            return cameraNode;
        }

        /// <summary>
        /// Add microphone node
        /// </summary>
        /// <param name="parentNode">parent node</param>
        /// <param name="microphoneDevice">microphone device</param>
        /// <returns>tree view item data, or null</returns>
        private TreeViewItemData AddMicrophoneNode(TreeViewItemData parentNode, Microphone microphoneDevice)
        {
            TreeViewItemData microphoneNode = new TreeViewItemData(microphoneDevice.DeviceId, microphoneDevice.Name, false, parentNode);
            TreeViewProperties.SetNodeImage(microphoneNode, SystemPanelTreeView.TreeImageMicrophone);
            TreeNodeSortComparer.SetCompareTag(microphoneNode, new DefaultComparableTreeViewItemTag(microphoneDevice.Name, microphoneDevice.Shortcut));
            return microphoneNode;
        }

        /// <summary>
        /// Add speaker node
        /// </summary>
        /// <param name="parentNode">parent node</param>
        /// <param name="speakerDevice">speaker device</param>
        /// <returns>tree view item data, or null</returns>
        private TreeViewItemData AddSpeakerNode(TreeViewItemData parentNode, Speaker speakerDevice)
        {
            TreeViewItemData speakerNode = new TreeViewItemData(speakerDevice.DeviceId, speakerDevice.Name, false, parentNode);
            TreeViewProperties.SetNodeImage(speakerNode, SystemPanelTreeView.TreeImageSpeaker);
            TreeNodeSortComparer.SetCompareTag(speakerNode, new DefaultComparableTreeViewItemTag(speakerDevice.Name, speakerDevice.Shortcut));
            return speakerNode;
        }

        /// <summary>
        /// Retrieves image to use for a management server node to indicate
        /// whether the machine is connected and has a configuration or is disconnected or can't be configured
        /// </summary>
        /// <param name="group">Group representing a server machine</param>
        /// <returns></returns>
        private static ImageSource GetServerImage(Group group)
        {
            // A management server shows as disconnected whenever it has no configuration.
            // group.ServerInfo must not be null here.
            if (!group.ServerInfo.HasConfiguration)
            {
                return SystemPanelTreeView.TreeImageServerDisconnected;
            }
            return SystemPanelTreeView.TreeImageServerConnected;
        }

        /// <summary>
        /// Get the node state
        /// </summary>
        /// <returns></returns>
        internal SystemPanelNodeState GetNodeStateTree()
        {
            SystemPanelNodeState nodeExpandedState = new SystemPanelNodeState();

            LoadAndGrowTreeView tree = ((SystemPanelControlForm)_uiComponentForm).SystemInformationTreeView;
            foreach (object child in tree.Items)
            {
                if (child is TreeViewItemData)
                {
                    TreeViewItemData item = child as TreeViewItemData;
                    SystemPanelNodeState childExpandedState = GetNodeState(item);
                    if (childExpandedState != null)
                    {
                        nodeExpandedState.Children.Add(childExpandedState);
                    }
                }
            }

            return nodeExpandedState;
        }

        private SystemPanelNodeState GetNodeState(TreeViewItemData item)
        {
            if (item == null || item.Identifier == null)
            {
                return null;
            }

            SystemPanelNodeState nodeExpandedState = new SystemPanelNodeState();
            nodeExpandedState.IsExpanded = item.IsExpanded;
            nodeExpandedState.IsSelected = item.IsSelected;
            // The header is recorded only for information; restoring state matches nodes by
            // position, not by header.
            nodeExpandedState.Header = item.Header.ToString();

            // Children of a collapsed node are not recorded, since they may not have been built
            // yet. SetNodeState relies on this and only descends into expanded nodes.
            if (item.IsExpanded)
            {
                foreach (TreeViewItemData irem in item.SubItems)
                {
                    SystemPanelNodeState childExpandedState = GetNodeState(irem);
                    if (childExpandedState != null)
                    {
                        nodeExpandedState.Children.Add(childExpandedState);
                    }
                }
            }

            return nodeExpandedState;
        }

        /// <summary>
        /// Set the node state
        /// </summary>
        /// <param name="nodeExpandedStateTree"></param>
        internal void SetNodeState(SystemPanelNodeState nodeExpandedStateTree)
        {
            LoadAndGrowTreeView tree = ((SystemPanelControlForm)_uiComponentForm).SystemInformationTreeView;
            // State is matched to nodes by position, not by identity, so the restore is only
            // correct when the tree has been rebuilt in the same sorted order it had when the
            // state was captured. Extra entries on either side are ignored.
            for (int i = 0; i < nodeExpandedStateTree.Children.Count && i < tree.Items.Count; i++)
            {
                if (tree.Items[i] is TreeViewItemData)
                {
                    SetNodeState(nodeExpandedStateTree.Children[i], tree.Items[i] as TreeViewItemData);
                }
            }
        }

        private void SetNodeState(SystemPanelNodeState nodeExpandedState, TreeViewItemData item)
        {
            item.IsSelected = nodeExpandedState.IsSelected;
            item.IsExpanded = nodeExpandedState.IsExpanded;
            if (nodeExpandedState.IsExpanded)
            {
                // Children are restored only under nodes recorded as expanded, because only
                // expanded nodes had their children captured. Setting IsExpanded first lets the
                // tree build SubItems before they are indexed here.
                for (int i = 0; i < nodeExpandedState.Children.Count && i < item.SubItems.Count; i++)
                {
                    SetNodeState(nodeExpandedState.Children[i], item.SubItems[i]);
                }
            }
        }

        /// <summary>
        /// Removes a device through selection in the ConfigurationPanel. Only enabled for offline mode.
        /// </summary>
        /// <param name="deleteNode"></param>
        private void DeleteNode(TreeViewItemData deleteNode)
        {
           // only available in offline edit mode
            if (_controllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.SetupMode) return;

            if (deleteNode == null) return;

            DialogResult result = Utils.ShowMessageYesNoButtons(SystemPanelControlResources.DeleteConfirmationMessageBoxTitle,
                SystemPanelControlResources.DeleteDeviceConfirmationMessageBoxText, (IWin32Window)null);
            if (result != DialogResult.Yes) return;

            Guid id = Guid.Empty;
            // Folder, plug-in and LPR nodes carry identifiers that do not parse as a Guid, so id
            // stays Guid.Empty and the method returns without removing anything. The braces below
            // are a plain block, not the body of a condition. The confirmation dialog has already
            // been shown by this point.
            Guid.TryParse(deleteNode.Identifier.ToString(), out id);
            {
                if (id == Guid.Empty) return;
                _controllerManager.ApplicationController.OfflineManager.RemoveDevice(id);
                // The removal does not update the tree by itself. Firing the change event makes
                // ApplicationController_SystemInformationChangedEvent call UpdateTree.
                _controllerManager.ApplicationController.OfflineManager.FireSystemInformationChangedEvent();
            }
        }
        
        /// <summary>
        /// Build a sub-menu for the "send camera to" menu
        /// </summary>
        /// <param name="camera">the camera</param>
        /// <returns>sub-menu</returns>
        private MenuItem BuildSendCameraToMenuItem(Camera camera)
        {
            MenuItem sendCameraToViewPosMenu = CreateMenuItem(SystemPanelControlResources.ContextMenuSendCameraToViewPosItemText, SystemPanelControlForm.ContextMenuImageMultiWindow, null);
         
            // One enabler instance is shared by all view entries in the menu.
            var enabler = new CameraAndEmptyViewItemButtonEnabler();

            View mainWindowView = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
            if (mainWindowView != null)
            {
                // The main window entry passes Guid.Empty as its window id, while full screen and
                // floating entries pass their real window ids. ViewItemButtonClicked uses that id
                // to find the content holder.
                VisualizedViewMenuItem viewInMainWindowMenuItem =new VisualizedViewMenuItem(CreateMenuItem(string.Format(SystemPanelControlResources.ContextMenuSendCameraToMainWindowItemText, Utilities.BuildDisplayNameWithShortcut(mainWindowView.DisplayName, mainWindowView.Shortcut)), null, null));
                viewInMainWindowMenuItem.ItemButtonEnabler = enabler;
                viewInMainWindowMenuItem.Initialize(Guid.Empty, mainWindowView);
                viewInMainWindowMenuItem.ViewItemButtonClicked += (object obj, ViewItemButtonClickedEventArgs args) => { ViewItemButtonClicked(obj, args); };
                sendCameraToViewPosMenu.Items.Add(viewInMainWindowMenuItem);
            }

            foreach (Guid windowId in _controllerManager.MultiWindowController.GetFullScreenWindowIds())
            {
                View fsView = _controllerManager.MultiWindowController.GetDisplayedView(windowId);
                VisualizedViewMenuItem viewInFsWindowMenuItem = new VisualizedViewMenuItem(CreateMenuItem(string.Format(SystemPanelControlResources.ContextMenuSendCameraToFullscreenWindowItemText, Utilities.BuildDisplayNameWithShortcut(fsView.DisplayName, fsView.Shortcut)), null, null));
                viewInFsWindowMenuItem.ItemButtonEnabler = enabler;
                viewInFsWindowMenuItem.Initialize(windowId, fsView);
                viewInFsWindowMenuItem.ViewItemButtonClicked += (object obj, ViewItemButtonClickedEventArgs args) => { ViewItemButtonClicked(obj, args); };
                sendCameraToViewPosMenu.Items.Add(viewInFsWindowMenuItem);
            }

            foreach (Guid windowId in _controllerManager.MultiWindowController.GetFloatingWindowIds())
            {
                View floatingView = _controllerManager.MultiWindowController.GetDisplayedView(windowId);
                VisualizedViewMenuItem viewInFloatingWindowMenuItem = new VisualizedViewMenuItem(CreateMenuItem(string.Format(SystemPanelControlResources.ContextMenuSendCameraToFloatingWindowItemText, Utilities.BuildDisplayNameWithShortcut(floatingView.DisplayName, floatingView.Shortcut)), null, null));
                viewInFloatingWindowMenuItem.ItemButtonEnabler = enabler;
                viewInFloatingWindowMenuItem.Initialize(windowId, floatingView);
                viewInFloatingWindowMenuItem.ViewItemButtonClicked += (object obj, ViewItemButtonClickedEventArgs args) => { ViewItemButtonClicked(obj, args); };
                sendCameraToViewPosMenu.Items.Add(viewInFloatingWindowMenuItem);
            }

            // Add separator between static view positions and the open deferred view menu
            if (sendCameraToViewPosMenu.Items.Count > 0)
            {
                sendCameraToViewPosMenu.Items.Add(new Separator());
            }

            IActionPlugin action = ActionsManager.GetAction(typeof (MultiWindowOpenFloatingWindowAction));
            
            MenuItem sendCameraToFloatingWindowMenuItem = CreateMenuItem(SystemPanelControlResources.ContextMenuSendCameraToNewFloatingWindowItemText, null, ContextMenuSendCameraToNewFloatingMenuItem_Click);
            // Sending to a new floating window is disabled when the floating-window action is not
            // registered.
            sendCameraToFloatingWindowMenuItem.IsEnabled = action != null;
            sendCameraToViewPosMenu.Items.Add(sendCameraToFloatingWindowMenuItem);

            return sendCameraToViewPosMenu;            
        }

        /// <summary>
        /// Build the "send to Smart Wall" menu item, in the same style as BuildSendCameraToMenuItem above
        /// </summary>
        /// <returns></returns>
        private SmartWallTopMenuItem BuildSendToSmartWallMenuItem()
        {
            SmartWallTopMenuItem smartWallMenu = new SmartWallTopMenuItem(CreateMenuItem(SystemPanelControlResources.ContextMenuVideoWallItemText, SystemPanelControlForm.ContextMenuVideoWallImage, null));
            smartWallMenu.Initialize();

            smartWallMenu.MonitorClick += SendToSmartWallMenuItem_MonitorClick;

            return smartWallMenu;   
        }

        /// <summary>
        /// Attempt to retrieve the the ID of the clicked item, from a call from the ContextMenuOpening event
        /// </summary>
        /// <param name="e">ContextMenuEventArgs</param>
        /// <returns>A valid GUID, or Guid.Empty</returns>
        private Guid TryExtractId(ContextMenuEventArgs e)
        {
            FrameworkElement frameworkElement = e.OriginalSource as FrameworkElement;

            if (frameworkElement == null)
            {
                return Guid.Empty;
            }

            TreeViewItemData treeViewItemData = frameworkElement.DataContext as TreeViewItemData;
            if (treeViewItemData == null)
            {
                return Guid.Empty;
            }

            // find real id of device item
            Guid id = Guid.Empty;
            // The identifier can be a Guid, a group, a content type or a plug-in definition.
            // Anything whose text does not parse as a Guid gives Guid.Empty, and callers treat
            // that as "no device".
            Guid.TryParse(treeViewItemData.Identifier.ToString(), out id);

            return id;
        }
        /// <summary>
        /// Build a menu item from parameters
        /// </summary>
        /// <param name="header">header</param>
        /// <param name="icon">icon</param>
        /// <param name="handler">handler</param>
        /// <returns></returns>
        private static MenuItem CreateMenuItem(
            object header, System.Drawing.Image icon, RoutedEventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.FontSize = _contextMenuFontSize;
            menuItem.MinWidth = _contextMenuMinWidth;
            if (handler != null)
            {
                // handler.Invoke is wrapped in a new delegate of the same type. Passing null adds
                // no click handler, which is how sub-menu headers are built.
                menuItem.Click += new RoutedEventHandler(handler.Invoke);
            }
            menuItem.Header = header;
            Border border = new Border();
            bool setIcon = false;
            if (icon != null)
            {
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Source = BitmapConverter.ConvertImageToImageSource(icon);
                border.Child = image;
                setIcon = true;
            }
            // The icon is set only when an image exists, so an item without an image gets no empty
            // border as its icon.
            if (setIcon)
            {
                menuItem.Icon = border;
            }
            return menuItem;
        }
        
        /// <summary>
        /// Rename a node through selection in the ConfigurationPanel. Only enabled for offline mode.
        /// </summary>
        /// <param name="nodeToRename"></param>
        private void RenameNode(TreeViewItemData nodeToRename)
        {
            if (nodeToRename != null && nodeToRename.Identifier is Guid)
            {
                // directly enter edit mode (we need a button press event to open a window, otherwise problems occur)
                SystemPanelTreeView.SetTextInEditMode(nodeToRename, true);
            }
         }
               
        /// <summary>
        /// Relate a camera through selection in the ConfigurationPanel. Only enabled for offline mode.
        /// </summary>
        /// <param name="nodeToRelate"></param>
        private void RelateCamera(TreeViewItemData nodeToRelate)
        {
            if (nodeToRelate != null)
            {
                // The unboxing cast throws for a node whose identifier is not a Guid. Callers
                // reach this only with a selected node, which in practice is a camera from the
                // offline menu.
                Guid id = (Guid)nodeToRelate.Identifier;
                Camera deviceItem = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(id);
                if (deviceItem != null)
                { 
                    SystemSelectSourceForm dialog = new SystemSelectSourceForm(_controllerManager);
                    dialog.CameraId = deviceItem.DeviceId;
                    dialog.ShowDialog();
                }
            }
         }


         /// <summary>
         /// Update our tree control
         /// </summary>
         protected void UpdateTree()
         {
             if (ViewItemBase.PluginTypes != null)
             {
                 LoadAndGrowTreeView tree = ((SystemPanelControlForm)this._uiComponentForm).SystemInformationTreeView;

                 List<TreeViewItemData> childNodes = new List<TreeViewItemData>();

                 // Cameras appear only when the camera view item type is registered. When the mode
                 // is HideCameras, neither branch adds anything.
                 if (ViewItemBase.PluginTypes.Contains(typeof (CameraContentType.CameraViewItem)))
                 {
                     if (_showCameraNodes == ShowCameraNodesMode.AsCameraFolder)
                     {
                         // In this mode a single synthetic folder is created, and its children are
                         // built lazily in BuildRootCameraGroupsNode when it expands, identified
                         // by _camerasNodeId.
                         TreeViewItemData cameraNode = new TreeViewItemData(_camerasNodeId, SystemPanelControlResources.CamerasNodeText, true, null);
                         cameraNode.IsExpanded = true;
                         TreeViewProperties.SetNodeImage(cameraNode, SystemPanelTreeView.TreeImageGroup);
                         childNodes.Add(cameraNode);
                     }
                     else if (_showCameraNodes == ShowCameraNodesMode.AsCameraGroups)
                     {
                         BuildRootCameraGroupsNode(null, childNodes);
                     }
                 }
                 if (_showAudioNodes && ViewItemBase.PluginTypes.Contains(typeof (AudioContentType.AudioViewItem)))
                 {
                     BuildRootMicrophoneGroupsNode(null, childNodes);
                     BuildRootSpeakerGroupsNode(null, childNodes);
                 }
                 if(_showCustomContentNodes)
                 {
                     // The LPR node appears only when at least one site exists. Guid.Empty is
                     // passed as the argument to GetSites.
                     if (LPRManager.GetSites(Guid.Empty).Any<SiteInfo>())
                     {
                        TreeViewItemData lprOverviewNode = new TreeViewItemData(LPRManager.LPRSystemOverviewNodeId, SystemPanelControlResources.LPRNodeText, false, null);
                        TreeViewProperties.SetNodeImage(lprOverviewNode, SystemPanelTreeView.TreeImageLPR);
                        childNodes.Add(lprOverviewNode);
                    }

                     foreach (ContentTypeBase contentType in ContentTypesManager.CustomContentTypes)
                     {
                         if (contentType.PluginLicenseOk && !contentType.HideSetupItem)
                         {
                             TreeViewItemData node = new TreeViewItemData(contentType, contentType.TreeNodeText, false, null);
                             TreeViewProperties.SetNodeImage(node, BitmapConverter.ConvertImageToImageSource(contentType.TreeNodeImage));
                             childNodes.Add(node);
                         }
                     }
                }

                 if (_showPluginNodes && EnvironmentManager.Instance.ApplicationLoggedOn)
                 {
                     Hashtable pluginNodes = new Hashtable();
                     
                     // Iterate through all registered plugin definitions and add view items from them to view item tree
                     foreach (PluginDefinition pluginDef in EnvironmentManager.Instance.AllPluginDefinitions)
                     {
                         if (((SCEnvironmentManager) EnvironmentManager.Instance).CheckFeatureFlag(pluginDef) && pluginDef.ViewItemPlugins != null)
                         {
                             foreach (ViewItemPlugin plugin in pluginDef.ViewItemPlugins)
                             {
                                 if (!plugin.HideSetupItem)
                                 {
                                     // Plug-ins that share a SharedNodeId are gathered under one
                                     // folder. The first definition seen supplies that folder's
                                     // name, and each later one with an icon replaces the folder's
                                     // image. The plug-in children themselves are built when the
                                     // folder expands.
                                     if (pluginDef.SharedNodeId != Guid.Empty) // Shared node
                                     {
                                         // Create a parent node for this category if it doesn't already exist
                                         TreeViewItemData pluginDefNode = (TreeViewItemData)pluginNodes[pluginDef.SharedNodeId];
                                         if (pluginDefNode == null)
                                         {
                                             pluginDefNode = new TreeViewItemData(pluginDef, pluginDef.Name, true, null);
                                             childNodes.Add(pluginDefNode);
                                             pluginNodes[pluginDef.SharedNodeId] = pluginDefNode;
                                         }
                                         if (pluginDef.Icon != null)
                                         {
                                            TreeViewProperties.SetNodeImage(pluginDefNode, BitmapConverter.ConvertImageToImageSource(pluginDef.Icon));
                                         }
                                     }
                                     else
                                     {
                                         TreeViewItemData pluginNode = new TreeViewItemData(new PlatformContentType(plugin), plugin.Name, false, null);
                                         TreeViewProperties.SetNodeImage(pluginNode, BitmapConverter.ConvertImageToImageSource(plugin.Icon));
                                         childNodes.Add(pluginNode);
                                     }
                                 }
                             }
                         }
                     }
                }
                 // A single sort is applied across all roots, so the add order above does not
                 // decide what the user sees.
                 childNodes.Sort(_nodeComparer);

                 // Effectively force a repaint of tree view items - LoadAndGrow tree view does not pick up on Clear()ing, but on new source nodes
                 tree.ItemsSource = null;
                 tree.ItemsSource = new ObservableCollection<TreeViewItemData>(childNodes);
             }

            UpdateToolbarButtons();
        }
        #region Public properties
        /// <summary>
        /// Gets or sets whether to show camera nodes in the tree, and if so whether to show them in a flat folder or divided into camera groups
        /// </summary>
        public ShowCameraNodesMode ShowCameraNodes
        {
            set { _showCameraNodes = value; }
            get { return _showCameraNodes; }
        }

        /// <summary>
        /// Gets or sets whether to show audio nodes in the tree
        /// </summary>
        public bool ShowAudioNodes
        {
            set { _showAudioNodes = value; }
            get { return _showAudioNodes; }
        }

        /// <summary>
        /// Gets or sets whether to show custom content nodes in the tree
        /// </summary>
        public bool ShowCustomContentNodes
        {
            set { _showCustomContentNodes = value; }
            get { return _showCustomContentNodes; }
        }

        /// <summary>
        /// Gets or sets whether to show plugin nodes in the tree
        /// </summary>
        public bool ShowPluginNodes
        {
            set { _showPluginNodes = value; }
            get { return _showPluginNodes; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the panel control id used to identify active panels
        /// </summary>
        public override Guid PanelControlId
        {
            get { return Id; }
        }
        #endregion

        #region Public defined enumerations

        /// <summary>
        /// How camera nodes are shown in the tree:
        /// Hidden (HideCameras), as a single folder with all cameras included (AsCameraFolder) or as a tree divided into camera groups, 
        /// which maps to the configuration of camera groups in the server (AsCameraGroups)
        /// </summary>
        public enum ShowCameraNodesMode
        {
            /// <summary>
            /// Hide camera node entirely
            /// </summary>
            HideCameras,
            /// <summary>
            /// Show a single folder node with all cameras in it
            /// </summary>
            AsCameraFolder,
            /// <summary>
            /// Show camera groups, matching the configuration in the server
            /// </summary>
            AsCameraGroups
        }
        #endregion
    }
}
