/*
 * Shows a lazily loaded tree of items that can be dragged onto overlay buttons, starting from four
 * fixed root nodes: application, camera and PTZ actions, plus devices. When a node is expanded,
 * the tree calls Tree_ItemHasBeenExpandedSynchronousEvent. That handler picks the kind of children
 * to build from the node's identifier object, reading either the ActionsManager or the server
 * configuration. When a node is dragged, its identifier is turned into an
 * IOverlayButtonCapability, either directly or by finding the action that matches a preset, event
 * type or output, and a copy drag-drop is started with it. The whole tree is rebuilt from its
 * roots each time the application controller reports a change in system information.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Panel.Controls.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class OverlayButtonsPanelControl : PanelControlBase
    {
        /// <summary>
        /// Plain sentinel objects that carry no data. The expansion handler compares node
        /// identifiers against them by reference to recognise the four root nodes, so each root
        /// needs its own instance.
        /// </summary>
        private static readonly object _uninitializedApplicationGroupNodeTag = new object();
        private static readonly object _uninitializedCameraGroupNodeTag = new object();
        private static readonly object _uninitializedPtzGroupNodeTag = new object();
        private static readonly object _uninitializedDeviceGroupNodeTag = new object();

        /// <summary>
        /// These images are static and shared by all instances, but each constructor call assigns
        /// them again from the tree's resources. TryFindResource combined with "as BitmapImage"
        /// leaves a field null when the resource is missing or is not a BitmapImage.
        /// </summary>
        private static ImageSource TreeImageGroup;
        private static ImageSource TreeImageOutput;
        private static ImageSource TreeImageEvent;
        private static ImageSource TreeImageCamera;
        private static ImageSource TreeImagePTZ;
        private static ImageSource TreeImageApplication;
        private static ImageSource TreeImageDevice;
        private static ImageSource TreeImageServerConnected;
        private static ImageSource TreeImageServerDisconnected;

        private LoadAndGrowTreeView _growingTree;

        private System.Resources.ResourceManager _stringResourceManager;

        /// <summary>
        /// EventGroupName compares group names against this text and against
        /// DataConvert.GlobalConstant, and replaces either match with a localized label.
        /// </summary>
        internal readonly string _serverEventGroupName = "All EventTypes (Corporate)";
        /// <summary>
        /// Every child list returned from the expansion handler is sorted with this comparer, so
        /// on-screen order comes from the comparer rather than from the order nodes were added.
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(false, true, true);

        /// <summary>
        /// This fixed id is used both as the factory registration key in the static constructor and
        /// as the value of PanelControlId, so the two always agree.
        /// </summary>
        public static readonly Guid Id = new Guid("933D2F7C-0879-478D-B7AF-C751589568B4");
        public override Guid PanelControlId
        {
            get { return Id; }
        }

        #region Initialization

        /// <summary>
        /// Registers a factory keyed by Id, so the base class can create this panel from a
        /// ControllerManager without calling the constructor directly.
        /// </summary>
        static OverlayButtonsPanelControl()
        {
            RegisterFactoryMethod(Id, delegate(ControllerManager cm) { return new OverlayButtonsPanelControl(cm); });
        }

        /// <summary>
        /// The order matters here. The images and the resource manager must exist before InitTree
        /// runs, because the root nodes use the images and later expansions call EventGroupName,
        /// which reads _stringResourceManager. The tree handlers are attached before any node
        /// exists.
        /// </summary>
        public OverlayButtonsPanelControl(ControllerManager controllerManager) : base(controllerManager, new OverlayButtonsPanelControlForm())
        {
            // This assumes _uiComponentForm is the OverlayButtonsPanelControlForm passed to the
            // base constructor; the cast throws otherwise.
            OverlayButtonsPanelControlForm thisUC = (OverlayButtonsPanelControlForm) _uiComponentForm;
            _growingTree = thisUC.OverlayButtonsTreeView;
            _growingTree.SelectedItemsDraggedEvent += Tree_SelectedItemsDraggedEvent;
            _growingTree.ItemHasBeenExpandedSynchronousEvent += Tree_ItemHasBeenExpandedSynchronousEvent;

            TreeImageGroup = _growingTree.TryFindResource("ScTreeGroupImage") as BitmapImage;
            TreeImageOutput = _growingTree.TryFindResource("ScTreeOutputImage") as BitmapImage;
            TreeImageEvent = _growingTree.TryFindResource("ScTreeEventImage") as BitmapImage;
            TreeImageCamera = _growingTree.TryFindResource("ScTreeCameraImage") as BitmapImage;
            TreeImagePTZ = _growingTree.TryFindResource("ScTreePTZImage") as BitmapImage;
            TreeImageDevice = _growingTree.TryFindResource("ScTreeDeviceImage") as BitmapImage;
            TreeImageApplication = _growingTree.TryFindResource("ScTreeApplication") as BitmapImage;
            TreeImageServerConnected = _growingTree.TryFindResource("ScTreeServerSiteImage") as BitmapImage;
            TreeImageServerDisconnected = _growingTree.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;

            // After this subscription, every system information change calls InitTree, which
            // replaces the whole tree and discards any children loaded by earlier expansions.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            // The base name is the executing assembly's name followed by
            // ".UI.Panel.resources.Strings"; for an assembly named "Client" that gives
            // "Client.UI.Panel.resources.Strings".
            _stringResourceManager = new ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());

            InitTree();
        }

        #endregion

        #region TreeView handling

        /// <summary>
        /// Only the first dragged item is used, even when several are selected. Nothing happens for
        /// a null argument or an empty selection.
        /// </summary>
        private void Tree_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            if (args != null && args.DraggedData != null && args.DraggedData.Count > 0)
            {
                TreeViewItemData nodeData = args.DraggedData[0];
                object selectedObject = nodeData.Identifier;
                IOverlayButtonCapability capObject = null;

                // Children of the application, camera and PTZ groups carry the action object
                // itself as their identifier, so it can be dragged without a lookup.
                if (selectedObject is IOverlayButtonCapability)
                {
                    capObject = (IOverlayButtonCapability) selectedObject;
                }
                else if (selectedObject is CameraPresetTag)
                {
                    // A preset node has no action of its own. The first PresetAction whose camera
                    // DeviceId and preset name both match is used instead, and the name comparison
                    // is ordinal and case-sensitive.
                    CameraPresetTag tag = (CameraPresetTag) selectedObject;
                    foreach (PresetAction action in ActionsManager.GetActions(typeof(PresetAction)))
                    {
                        Guid cameraId = action.Camera.DeviceId;
                        if (cameraId.Equals(tag.Camera.DeviceId) &&
                            action.Preset.Name.Equals(tag.Preset.Name))
                        {
                            capObject = action;
                            break;
                        }
                    }
                }
                else if (selectedObject is EventType)
                {
                    // Event type nodes are matched to the first EventAction with the same
                    // EventTypeId.
                    EventType tag = (EventType) selectedObject;
                    foreach (EventAction action in ActionsManager.GetActions(typeof(EventAction)))
                    {
                        Guid etid = action.EventType.EventTypeId;
                        if (etid.Equals(tag.EventTypeId))
                        {
                            capObject = action;
                            break;
                        }
                    }
                }
                else if (selectedObject is Output)
                {
                    // Output nodes are matched to the first OutputAction whose output has the same
                    // DeviceId.
                    Output tag = (Output) selectedObject;
                    foreach (OutputAction action in ActionsManager.GetActions(typeof(OutputAction)))
                    {
                        if (action.Output.DeviceId.Equals(tag.DeviceId))
                        {
                            capObject = action;
                            break;
                        }
                    }
                }

                // If no matching action is found, or the identifier is of any other type, for
                // example a group, no drag is started and nothing is reported.
                if (capObject != null)
                {
                    // The data is stored under the interface's full type name, so a drop target
                    // must ask for that same format string to get the capability back.
                    var dataObj = new DataObject(typeof (IOverlayButtonCapability).FullName, capObject);

                    // DoDragDrop blocks until the drop completes or is cancelled, and only a copy
                    // effect is offered.
                    _uiComponentForm.DoDragDrop(dataObj, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Builds the children of the expanded node each time it is called, choosing the branch by
        /// the node's identifier. Each child gets the expanded node as its parent. An identifier
        /// that matches no branch, including null, produces an empty list.
        /// </summary>
        private List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> retval = new List<TreeViewItemData>();

            if (args != null && args.Data != null)
            {
                TreeViewItemData data = args.Data;
                object tag = data.Identifier;
                if (tag != null)
                {
                    if (tag == _uninitializedApplicationGroupNodeTag)
                    {
                        // Only actions in the application group are listed here. Entries that are
                        // not IAction are skipped, because the node text and icon come from
                        // IAction.
                        IList plugins = ActionsManager.GetActions(typeof (IOverlayButtonCapability), false, ActionGroupManager.ApplicationGroup);
                        foreach (IOverlayButtonCapability plugin in plugins)
                        {
                            IAction action = plugin as IAction;
                            if (action != null)
                            {
                                AddNode(plugin, action.DisplayName, false, BitmapConverter.ConvertImageToImageSource(action.Icon), data, retval);
                            }
                        }
                    }
                    else if (tag == _uninitializedCameraGroupNodeTag)
                    {
                        // Same as the application branch, but for actions registered in the camera
                        // group.
                        IList plugins = ActionsManager.GetActions(typeof (IOverlayButtonCapability), false, ActionGroupManager.CameraGroup);
                        foreach (IOverlayButtonCapability plugin in plugins)
                        {
                            IAction action = plugin as IAction;
                            if (action != null)
                            {
                                AddNode(plugin, action.DisplayName, false, BitmapConverter.ConvertImageToImageSource(action.Icon), data, retval);
                            }
                        }
                    }
                    else if (tag == _uninitializedPtzGroupNodeTag)
                    {
                        // Same as the application branch, but for actions registered in the PTZ
                        // group.
                        IList plugins = ActionsManager.GetActions(typeof (IOverlayButtonCapability), false, ActionGroupManager.PtzGroup);
                        foreach (IOverlayButtonCapability plugin in plugins)
                        {
                            IAction action = plugin as IAction;
                            if (action != null)
                            {
                                AddNode(plugin, action.DisplayName, false, BitmapConverter.ConvertImageToImageSource(action.Icon), data, retval);
                            }
                        }
                    }
                    else if (tag == _uninitializedDeviceGroupNodeTag)
                    {
                        // Top-level camera groups under the Devices root. Management-server groups
                        // are always listed, with an image that shows whether their configuration
                        // is loaded. Other groups appear only if they hold at least one subgroup
                        // or camera, so empty groups are hidden.
                        ReadOnlyCollection<CameraGroup> cgList = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups;
                        foreach (CameraGroup cg in cgList)
                        {
                            if (cg.IsManagementServer)
                            {
                                AddNode(cg, cg.Name, true, GetServerImage(cg), data, retval);
                            }
                            else if ((cg.CameraGroups != null && cg.CameraGroups.Count > 0) || (cg.Cameras != null && cg.Cameras.Count > 0))
                            {
                                AddNode(cg, cg.Name, true, TreeImageGroup, data, retval);
                            }
                        }
                    }
                    else if (tag is CameraGroup)
                    {
                        // Child management servers are always listed. Plain child groups are
                        // listed only when the expanded group is not itself a management server,
                        // because a management server's content is reached through its Presets,
                        // Events and Outputs containers instead.
                        CameraGroup cg = (CameraGroup) tag;
                        if (cg.CameraGroups != null)
                        {
                            foreach (CameraGroup cameraGroup in cg.CameraGroups)
                            {
                                if (cameraGroup.IsManagementServer)
                                {
                                    AddNode(cameraGroup, cameraGroup.Name, true, GetServerImage(cameraGroup), data, retval);
                                }
                                else
                                {
                                    // Group is not from management server
                                    if (!cg.IsManagementServer)
                                    {
                                        if ((cameraGroup.CameraGroups != null && cameraGroup.CameraGroups.Count > 0) ||
                                            (cameraGroup.Cameras != null && cameraGroup.Cameras.Count > 0))
                                        {
                                            AddNode(cameraGroup, cameraGroup.Name, true, TreeImageGroup, data, retval);
                                        }
                                    }
                                    //else management server has its own container for event/output/preset
                                }
                            }
                        }

                        // add preset/event/output container
                        if (cg.IsManagementServer)
                        {
                            // Adds between zero and three container nodes, one for each kind of
                            // content this server actually has.
                            AddEventOutputAndPresetNodes(cg.ServerId, data, retval);
                        }

                        // add camera
                        foreach (Camera camera in cg.Cameras)
                        {
                            // A camera is listed only if it has at least one PTZ preset, because
                            // only presets can be dragged from beneath it. A camera with 3 presets
                            // appears and expands into 3 preset nodes; a camera with 0 presets is
                            // hidden.
                            if (camera.PtzSettings.Presets.Count > 0)
                            {
                                AddNode(camera, camera.Name, true, TreeImageCamera, data, retval);
                            }
                        }
                    }
                    else if (tag is PresetEventOutputTag)
                    {
                        // The flags select the content: IsEvent is checked first, then IsOutput,
                        // and when neither is set the container holds camera groups for presets.
                        PresetEventOutputTag info = (PresetEventOutputTag) tag;
                        ServerConfiguration serverConfig = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;

                        if (info.IsEvent)//add group or event
                        {
                            // Lists the server's non-empty, non-management-server event type
                            // groups. Their names go through EventGroupName, so the built-in "all
                            // event types" groups get a localized label.
                            List<EventTypeGroup> cgList = serverConfig.GetEventTypeGroups(info.ServerId);
                            if (cgList != null)
                            {
                                foreach (EventTypeGroup cg in cgList)
                                {
                                    if (!cg.IsManagementServer)
                                    {
                                        if ((cg.EventTypeGroups != null && cg.EventTypeGroups.Count > 0) || (cg.EventTypes != null && cg.EventTypes.Count > 0))
                                        {
                                            AddNode(cg, EventGroupName(cg.Name), true, TreeImageGroup, data, retval);
                                        }
                                    }
                                }
                            }
                        }
                        else if (info.IsOutput) //add group or output
                        {
                            // Same filtering as for events, but over the server's output groups.
                            // Names are shown unchanged.
                            List<OutputGroup> cgList = serverConfig.GetOutputGroups(info.ServerId);
                            if (cgList != null)
                            {
                                foreach (OutputGroup cg in cgList)
                                {
                                    if (!cg.IsManagementServer)
                                    {
                                        if ((cg.OutputGroups != null && cg.OutputGroups.Count > 0) || (cg.Outputs != null && cg.Outputs.Count > 0))
                                        {
                                            AddNode(cg, cg.Name, true, TreeImageGroup, data, retval);
                                        }
                                    }
                                }
                            }
                        }
                        else //add group or camera
                        {
                            List<CameraGroup> cgList = serverConfig.GetCameraGroups(info.ServerId);
                            if (cgList != null)
                            {
                                foreach (CameraGroup cg in cgList)
                                {
                                    if (!cg.IsManagementServer)
                                    {
                                        if ((cg.CameraGroups != null && cg.CameraGroups.Count > 0) || (cg.Cameras != null && cg.Cameras.Count > 0))
                                        {
                                            string name = cg.Name;
                                            // The built-in cameras group, recognised by
                                            // DataConvert.CamerasConstant, is shown with localized
                                            // text; every other group keeps its own name.
                                            if ( name.Equals(DataConvert.CamerasConstant))
                                            {
                                                name = SystemPanelControlResources.CamerasNodeText;
                                            }
                                            AddNode(cg, name, true, TreeImageGroup, data, retval);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (tag is Camera)
                    {
                        Camera camera = (Camera)tag;
                        foreach (Preset preset in camera.PtzSettings.Presets)
                        {
                            // Each preset becomes a leaf node. Its identifier pairs the camera
                            // with the preset so the drag handler can find the PresetAction by
                            // camera DeviceId and preset name.
                            AddNode(new CameraPresetTag(camera, preset), preset.Name, false, TreeImagePTZ, data, retval);
                        }
                    }
                    else if (tag is EventTypeGroup)
                    {
                        // Non-empty subgroups are listed first and use the server image when they
                        // are management servers. The group's event types follow as leaves that
                        // can be dragged.
                        EventTypeGroup cg = (EventTypeGroup)tag;
                        if (cg.EventTypeGroups != null)
                        {
                            foreach (EventTypeGroup childCg in cg.EventTypeGroups)
                            {
                                if ((childCg.EventTypeGroups != null && childCg.EventTypeGroups.Count > 0) || (childCg.EventTypes != null && childCg.EventTypes.Count > 0))
                                {
                                    if (childCg.IsManagementServer)
                                    {
                                        AddNode(childCg, EventGroupName(childCg.Name), true, GetServerImage(childCg), data, retval);
                                    }
                                    else
                                    {
                                        AddNode(childCg, EventGroupName(childCg.Name), true, TreeImageGroup, data, retval);
                                    }
                                }
                            }
                        }
                        foreach (EventType eventType in cg.EventTypes)
                        {
                            AddNode(eventType, eventType.Name, false, TreeImageEvent, data, retval);
                        }
                    }
                    else if (tag is OutputGroup)
                    {
                        // Same structure as the event branch: non-empty output subgroups, then the
                        // group's outputs as leaves that can be dragged.
                        OutputGroup cg = (OutputGroup)tag;
                        if (cg.OutputGroups != null)
                        {
                            foreach (OutputGroup childCg in cg.OutputGroups)
                            {
                                if ((childCg.OutputGroups != null && childCg.OutputGroups.Count > 0) || (childCg.Outputs != null && childCg.Outputs.Count > 0))
                                {
                                    if (childCg.IsManagementServer)
                                    {
                                        AddNode(childCg, childCg.Name, true, GetServerImage(childCg), data, retval);
                                    }
                                    else
                                    {
                                        AddNode(childCg, childCg.Name, true, TreeImageGroup, data, retval);
                                    }
                                }
                            }
                        }
                        foreach (Output input in cg.Outputs)
                        {
                            AddNode(input, input.Name, false, TreeImageOutput, data, retval);
                        }
                    }
                }
            }
            // Sorting happens once over all the children built above, whichever branch produced
            // them.
            retval.Sort(_nodeComparer);

            return retval;
        }

        #endregion

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            InitTree();
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the tree drop its current items before the new
        /// root list is assigned. All four roots have no parent and are marked as possibly having
        /// children, so the tree offers to expand them and then asks the expansion handler for
        /// their content.
        /// </summary>
        private void InitTree()
        {
            if (_growingTree != null)
            {
                List<TreeViewItemData> data = new List<TreeViewItemData>();
                _growingTree.ItemsSource = null;
                AddNode(_uninitializedApplicationGroupNodeTag, OverlayButtonsPanelControlResources.ApplicationNodeText, true, TreeImageApplication, null, data);
                AddNode(_uninitializedCameraGroupNodeTag, OverlayButtonsPanelControlResources.CameraNodeText, true, TreeImageCamera, null, data);
                AddNode(_uninitializedPtzGroupNodeTag, OverlayButtonsPanelControlResources.PtzNodeText, true, TreeImagePTZ, null, data);
                AddNode(_uninitializedDeviceGroupNodeTag, OverlayButtonsPanelControlResources.DeviceNodeText, true, TreeImageDevice, null, data);
                _growingTree.ItemsSource = data;
            }
        }

        /// <summary>
        /// Only appends the new node to the given list and does not attach it to the parent's
        /// children. The expansion handler returns that list, and InitTree assigns it as
        /// ItemsSource. The image is attached through the TreeViewProperties attached property
        /// rather than stored on the node.
        /// </summary>
        private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, ImageSource nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            TreeViewItemData newNode = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            TreeViewProperties.SetNodeImage(newNode, nodeImage);
            addNodeToThisCollection.Add(newNode);
        }

        /// <summary>
        /// Each container is added only when the server configuration returns at least one group of
        /// that kind for serverId. The tag flags encode the kind: (false, false) for presets,
        /// (true, false) for events, (false, true) for outputs.
        /// </summary>
        private void AddEventOutputAndPresetNodes(Guid serverId, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            ServerConfiguration serverConfig = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            // add preset
            List<CameraGroup> cgList = serverConfig.GetCameraGroups(serverId);
            if (cgList != null && cgList.Count > 0)
            {
                PresetEventOutputTag info = new PresetEventOutputTag(serverId, false, false);
                AddNode(info, OverlayButtonsPanelControlResources.PtzPresetsNodeText, true, TreeImagePTZ, parent, addNodeToThisCollection);
            }

            //add event
            List<EventTypeGroup> etgList = serverConfig.GetEventTypeGroups(serverId);
            if (etgList != null && etgList.Count > 0)
            {
                PresetEventOutputTag info = new PresetEventOutputTag(serverId, true, false);
                AddNode(info, OverlayButtonsPanelControlResources.EventsNodeText, true, TreeImageEvent, parent, addNodeToThisCollection);
            }

            //add output
            List<OutputGroup> ogList = serverConfig.GetOutputGroups(serverId);
            if (ogList != null && ogList.Count > 0)
            {
                PresetEventOutputTag info = new PresetEventOutputTag(serverId, false, true);
                AddNode(info, OverlayButtonsPanelControlResources.OutputsNodeText, true, TreeImageOutput, parent, addNodeToThisCollection);
            }
        }

        /// <summary>
        /// Used as a preset node's identifier because a Preset alone does not say which camera it
        /// belongs to, and the drag handler needs both.
        /// </summary>
        private class CameraPresetTag
        {
            public Preset Preset;
            public Camera Camera;

            public CameraPresetTag(Camera camera, Preset preset)
            {
                Camera = camera;
                Preset = preset;
            }
        }

        /// <summary>
        /// Identifies a per-server container node. The expansion handler reads ServerId and the two
        /// flags to decide which of the server's groups to list.
        /// </summary>
        internal class PresetEventOutputTag
        {
            public Guid ServerId { get; set; }
            public bool IsEvent { get; set; }
            public bool IsOutput { get; set; }

            public PresetEventOutputTag(Guid serverId, bool isEvent, bool isOutput)
            {
                ServerId = serverId;
                IsEvent = isEvent;
                IsOutput = isOutput;
            }
        }

        /// <summary>
        /// Returns the error image when the group's server has no configuration, and the connected
        /// image otherwise.
        /// </summary>
        private static ImageSource GetServerImage(Group group)
        {
            if (!group.ServerInfo.HasConfiguration)
            {
                return TreeImageServerDisconnected;
            }
            return TreeImageServerConnected;
        }

        /// <summary>
        /// Translates the hard coded names of the groups holding all event types.
        /// </summary>
        private string EventGroupName(string originalEventGroupName)
        {
            // The comparison is ordinal and case-sensitive. "All EventTypes (Corporate)" and the
            // global constant both become the localized "AllEventTypes" string, which
            // ResourceManager returns as null if the key is missing.
            if (originalEventGroupName == _serverEventGroupName || originalEventGroupName == DataConvert.GlobalConstant)
            {
                return _stringResourceManager.GetString("AllEventTypes");
            }

            // Any other name, including user-created group names, is shown unchanged.
            return originalEventGroupName;
        }
    }
}
