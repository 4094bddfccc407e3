/*
 * Shows a tree of items that can be dragged onto a view as overlay buttons, and starts that drag.
 * On each Loaded event the control builds the top-level nodes; deeper levels are built only when a
 * node is expanded, through a handler that the tree calls synchronously and that returns the
 * sorted children for the node's identifier. Each node's identifier is a sentinel object, a
 * configuration object (group, camera, event type, output) or a tag class, and both the expansion
 * handler and the drag handler switch on its type. A drag resolves the first dragged node to an
 * action and passes that action's FullName in a DraggedOverlayButtonList. A system-information
 * change rebuilds the tree, and Dispose removes the three event subscriptions made in the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VideoOS.Common.CommandApi;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using static VideoOS.RemoteClient.Application.Data.Configuration.View;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using DragDropEffects = System.Windows.DragDropEffects;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls;

public partial class OverlayButtonsControl : UserControl, IDisposable
{
	/// <summary>
	/// Identifier for a preset leaf under a camera; the drag handler looks for the PresetAction
	/// whose camera DeviceId and preset Name both equal this pair.
	/// </summary>
	private class CameraPresetTag
	{
		public Camera Camera;

		public Preset Preset;

		public CameraPresetTag(Camera camera, Preset preset)
		{
			Camera = camera;
			Preset = preset;
		}
	}

	/// <summary>
	/// Identifier for the per-server category nodes made by AddEventOutputAndPresetNodes. IsEvent
	/// set lists event type groups, IsOutput set lists output groups, and both false lists camera
	/// groups, which lead to PTZ presets.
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
	/// Static, so it is shared by every instance: the images are looked up on the first Loaded of
	/// any instance and reused afterwards.
	/// </summary>
	private static bool ImagesLoaded = false;

	private static BitmapSource TreeImageGroup;

	private static BitmapSource TreeImageOutput;

	private static BitmapSource TreeImageEvent;

	private static BitmapSource TreeImageCamera;

	private static BitmapSource TreeImagePTZ;

	private static BitmapSource TreeImageApplication;

	private static BitmapSource TreeImageDevice;

	private static BitmapSource TreeImageServerConnected;

	private static BitmapSource TreeImageServerDisconnected;

	private IWorkroom _workroom;

	private IControllerManager _controllerManager;

	/// <summary>
	/// Sentinel identifiers for the four fixed top-level nodes; the expansion handler recognizes
	/// them by reference equality, so only these exact instances match.
	/// </summary>
	private readonly object _uninitializedApplicationGroupNodeTag = new object();

	private readonly object _uninitializedCameraGroupNodeTag = new object();

	private readonly object _uninitializedPtzGroupNodeTag = new object();

	private readonly object _uninitializedDeviceGroupNodeTag = new object();

	/// <summary>
	/// Group names equal to this value, or to ServerAPIConsts.GlobalConstant, are shown with the
	/// localized all-event-types text by EventGroupName.
	/// </summary>
	internal readonly string _serverEventGroupName = "All EventTypes (Corporate)";

	/// <summary>
	/// Sorts the child lists returned on expansion; the top-level list built in InitTree is not
	/// sorted with it.
	/// </summary>
	private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(false, true, true);

	private bool _disposed;

	public OverlayButtonsControl([NotNull] IWorkroom workroom)
	{
		workroom.NullCheck("");
		_workroom = workroom;
		_controllerManager = _workroom.WindowManager.ControllerManager;
		// _growingTree is created by InitializeComponent, so the subscriptions below must come
		// after this call.
		InitializeComponent();
		_growingTree.SelectedItemsDraggedEvent += Tree_SelectedItemsDraggedEvent;
		_growingTree.ItemHasBeenExpandedSynchronousEvent += Tree_ItemHasBeenExpandedSynchronousEvent;
		// Held until Dispose; without the unsubscribe there, the controller would keep this
		// control reachable.
		_controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
		// The tree is rebuilt on every Loaded, while the static images are only loaded once.
		Loaded += delegate
		{
			if (!ImagesLoaded)
			{
				// TryFindResource returns null for a missing key and the cast gives null for any
				// non-BitmapImage resource; AddNode then simply sets no image.
				TreeImageGroup = _growingTree.TryFindResource("ScTreeGroupImage") as BitmapImage;
				TreeImageOutput = _growingTree.TryFindResource("ScTreeOutputImage") as BitmapImage;
				TreeImageEvent = _growingTree.TryFindResource("ScTreeEventImage") as BitmapImage;
				TreeImageCamera = _growingTree.TryFindResource("ScTreeCameraImage") as BitmapImage;
				TreeImagePTZ = _growingTree.TryFindResource("ScTreePTZImage") as BitmapImage;
				TreeImageDevice = _growingTree.TryFindResource("ScTreeDeviceImage") as BitmapImage;
				TreeImageApplication = _growingTree.TryFindResource("ScTreeApplication") as BitmapImage;
				TreeImageServerConnected = _growingTree.TryFindResource("ScTreeServerSiteImage") as BitmapImage;
				TreeImageServerDisconnected = _growingTree.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;
				ImagesLoaded = true;
			}
			InitTree();
		};
	}

	/// <summary>
	/// Only the first dragged item is used, and nothing happens unless a view is currently
	/// selected.
	/// </summary>
	private void Tree_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
	{
		if (args != null && args.DraggedData != null && args.DraggedData.Any() && _workroom.ViewSelector.SelectedView != null)
		{
			TreeViewItemData treeViewItemData = args.DraggedData[0];
			object identifier = treeViewItemData.Identifier;
			object obj = null;
			IOverlayButtonCapability overlayButtonCapability = null;
            // Action nodes carry the action itself. Preset, event type and output leaves are
            // matched to an existing action: the first PresetAction with equal camera DeviceId and
            // preset Name, the first EventAction with equal EventTypeId, or the first OutputAction
            // with equal output DeviceId. Group and sentinel nodes match nothing, so no drag
            // starts for them.
            if (identifier is IOverlayButtonCapability overlayButtonCapability2)
            {
                overlayButtonCapability = overlayButtonCapability2;
            }
            else if (identifier is CameraPresetTag cameraPresetTag)
            {
                foreach (PresetAction action in ActionsManager.GetActions(typeof(PresetAction)))
                {
                    Guid deviceId = action.Camera.DeviceId;
                    if (deviceId.Equals(cameraPresetTag.Camera.DeviceId) && action.Preset.Name.Equals(cameraPresetTag.Preset.Name))
                    {
                        overlayButtonCapability = action;
                        break;
                    }
                }
            }
            else if (identifier is EventType eventType)
            {
                foreach (EventAction action2 in ActionsManager.GetActions(typeof(EventAction)))
                {
                    Guid eventTypeId = action2.EventType.EventTypeId;
                    if (eventTypeId.Equals(eventType.EventTypeId))
                    {
                        overlayButtonCapability = action2;
                        break;
                    }
                }
            }
            else if (identifier is Output output)
            {
                foreach (OutputAction action3 in ActionsManager.GetActions(typeof(OutputAction)))
                {
                    Guid deviceId2 = action3.Output.DeviceId;
                    if (deviceId2.Equals(output.DeviceId))
                    {
                        overlayButtonCapability = action3;
                        break;
                    }
                }
            }
			if (overlayButtonCapability != null)
			{
				// The action's FullName, not the action object, is what travels in the drag data.
				obj = ((IAction)overlayButtonCapability).FullName;
			}
			if (obj != null)
			{
				System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();
				DraggedOverlayButtonList draggedOverlayButtonList = new DraggedOverlayButtonList();
				draggedOverlayButtonList.Add(obj);
				dataObject.SetData(typeof(DraggedOverlayButtonList), draggedOverlayButtonList);
				ViewTypes viewType = _workroom.ViewSelector.SelectedView.ViewType;
				// A SmartWall view gets DragDropEffects.None, so the drop is refused there; any
				// other view type allows Copy.
				DragDropEffects allowedEffects = ((viewType == ViewTypes.SmartWall) ? DragDropEffects.None : DragDropEffects.Copy);
				DragDropHelper.DoDragDropSafe(this, dataObject, allowedEffects);
			}
		}
	}

	/// <summary>
	/// Returns the children of the node being expanded. For null args, null data, a null identifier
	/// or an unknown identifier type the list stays empty. Every result is sorted with
	/// _nodeComparer just before it is returned.
	/// </summary>
	private List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
	{
		List<TreeViewItemData> list = new List<TreeViewItemData>();
		if (args != null && args.Data != null)
		{
			TreeViewItemData data = args.Data;
			object identifier = data.Identifier;
			if (identifier != null)
			{
				if (identifier == _uninitializedApplicationGroupNodeTag)
				{
					// The three action sentinels list the overlay-button actions of one action
					// group each as leaves without an image; items that do not also implement
					// IAction get no node.
					IList actions = ActionsManager.GetActions(typeof(IOverlayButtonCapability), false, ActionGroupManager.ApplicationGroup);
					foreach (IOverlayButtonCapability item in actions)
					{
						IAction action = item as IAction;
						if (action != null)
						{
							AddNode(item, action.DisplayName, hasPossibleSubitems: false, null, data, list);
						}
					}
				}
				else if (identifier == _uninitializedCameraGroupNodeTag)
				{
					IList actions2 = ActionsManager.GetActions(typeof(IOverlayButtonCapability), false, ActionGroupManager.CameraGroup);
					foreach (IOverlayButtonCapability item2 in actions2)
					{
						IAction action2 = item2 as IAction;
						if (action2 != null)
						{
							AddNode(item2, action2.DisplayName, hasPossibleSubitems: false, null, data, list);
						}
					}
				}
				else if (identifier == _uninitializedPtzGroupNodeTag)
				{
					IList actions3 = ActionsManager.GetActions(typeof(IOverlayButtonCapability), false, ActionGroupManager.PtzGroup);
					foreach (IOverlayButtonCapability item3 in actions3)
					{
						IAction action3 = item3 as IAction;
						if (action3 != null)
						{
							AddNode(item3, action3.DisplayName, hasPossibleSubitems: false, null, data, list);
						}
					}
				}
				else if (identifier == _uninitializedDeviceGroupNodeTag)
				{
					// Top-level camera groups: management servers are always shown with a
					// connected or disconnected server image, while other groups appear only when
					// they contain subgroups or cameras, so empty groups are hidden.
					ReadOnlyCollection<CameraGroup> cameraGroups = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups;
					foreach (CameraGroup item4 in cameraGroups)
					{
						if (item4.IsManagementServer)
						{
							AddNode(item4, item4.Name, hasPossibleSubitems: true, GetServerImage(item4), data, list);
						}
						else if ((item4.CameraGroups != null && item4.CameraGroups.Count > 0) || (item4.Cameras != null && item4.Cameras.Count > 0))
						{
							AddNode(item4, item4.Name, hasPossibleSubitems: true, TreeImageGroup, data, list);
						}
					}
				}
				else if (identifier is CameraGroup cameraGroup)
				{
					if (cameraGroup.CameraGroups != null)
					{
						foreach (CameraGroup cameraGroup2 in cameraGroup.CameraGroups)
						{
							if (cameraGroup2.IsManagementServer)
							{
								AddNode(cameraGroup2, cameraGroup2.Name, hasPossibleSubitems: true, GetServerImage(cameraGroup2), data, list);
							}
							else if (!cameraGroup.IsManagementServer && ((cameraGroup2.CameraGroups != null && cameraGroup2.CameraGroups.Count > 0) || (cameraGroup2.Cameras != null && cameraGroup2.Cameras.Count > 0)))
							{
								AddNode(cameraGroup2, cameraGroup2.Name, hasPossibleSubitems: true, TreeImageGroup, data, list);
							}
						}
					}
					if (cameraGroup.IsManagementServer)
					{
						AddEventOutputAndPresetNodes(cameraGroup.ServerId, data, list);
					}
					foreach (Camera camera in cameraGroup.Cameras)
					{
						// Only cameras with at least one PTZ preset are listed; expanding one
						// yields its presets.
						if (camera.PtzSettings.Presets.Count > 0)
						{
							AddNode(camera, camera.Name, hasPossibleSubitems: true, TreeImageCamera, data, list);
						}
					}
				}
				else if (identifier is PresetEventOutputTag presetEventOutputTag)
				{
					IServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
					// IsEvent is tested before IsOutput; with neither flag set the server's camera
					// groups are listed. In all three cases, management-server groups and empty
					// groups are skipped.
					if (presetEventOutputTag.IsEvent)
					{
						List<EventTypeGroup> eventTypeGroups = serverConfiguration.GetEventTypeGroups(presetEventOutputTag.ServerId);
						if (eventTypeGroups != null)
						{
							foreach (EventTypeGroup item5 in eventTypeGroups)
							{
								if (!item5.IsManagementServer && ((item5.EventTypeGroups != null && item5.EventTypeGroups.Count > 0) || (item5.EventTypes != null && item5.EventTypes.Count > 0)))
								{
									AddNode(item5, EventGroupName(item5.Name), hasPossibleSubitems: true, TreeImageGroup, data, list);
								}
							}
						}
					}
					else if (presetEventOutputTag.IsOutput)
					{
						List<OutputGroup> outputGroups = serverConfiguration.GetOutputGroups(presetEventOutputTag.ServerId);
						if (outputGroups != null)
						{
							foreach (OutputGroup item6 in outputGroups)
							{
								if (!item6.IsManagementServer && ((item6.OutputGroups != null && item6.OutputGroups.Count > 0) || (item6.Outputs != null && item6.Outputs.Count > 0)))
								{
									AddNode(item6, item6.Name, hasPossibleSubitems: true, TreeImageGroup, data, list);
								}
							}
						}
					}
					else
					{
						List<CameraGroup> cameraGroups2 = serverConfiguration.GetCameraGroups(presetEventOutputTag.ServerId);
						if (cameraGroups2 != null)
						{
							foreach (CameraGroup item7 in cameraGroups2)
							{
								if (!item7.IsManagementServer && ((item7.CameraGroups != null && item7.CameraGroups.Count > 0) || (item7.Cameras != null && item7.Cameras.Count > 0)))
								{
									AddNode(item7, item7.Name, hasPossibleSubitems: true, TreeImageGroup, data, list);
								}
							}
						}
					}
				}
				else if (identifier is Camera camera2)
				{
					foreach (Preset preset in camera2.PtzSettings.Presets)
					{
						// A new CameraPresetTag per preset lets the drag handler recover both the
						// camera and the preset.
						AddNode(new CameraPresetTag(camera2, preset), preset.Name, hasPossibleSubitems: false, TreeImagePTZ, data, list);
					}
				}
				else if (identifier is EventTypeGroup eventTypeGroup)
				{
					if (eventTypeGroup.EventTypeGroups != null)
					{
						foreach (EventTypeGroup eventTypeGroup2 in eventTypeGroup.EventTypeGroups)
						{
							// A child event group is listed only when it has subgroups or event
							// types; server groups get the server image, others the group image.
							if ((eventTypeGroup2.EventTypeGroups != null && eventTypeGroup2.EventTypeGroups.Count > 0) || (eventTypeGroup2.EventTypes != null && eventTypeGroup2.EventTypes.Count > 0))
							{
								if (eventTypeGroup2.IsManagementServer)
								{
									AddNode(eventTypeGroup2, EventGroupName(eventTypeGroup2.Name), hasPossibleSubitems: true, GetServerImage(eventTypeGroup2), data, list);
								}
								else
								{
									AddNode(eventTypeGroup2, EventGroupName(eventTypeGroup2.Name), hasPossibleSubitems: true, TreeImageGroup, data, list);
								}
							}
						}
					}
					foreach (EventType eventType in eventTypeGroup.EventTypes)
					{
						// Event types are leaves; dragging one resolves to the EventAction with
						// the same EventTypeId.
						AddNode(eventType, eventType.Name, hasPossibleSubitems: false, TreeImageEvent, data, list);
					}
				}
				else if (identifier is OutputGroup outputGroup)
				{
					if (outputGroup.OutputGroups != null)
					{
						foreach (OutputGroup outputGroup2 in outputGroup.OutputGroups)
						{
							if ((outputGroup2.OutputGroups != null && outputGroup2.OutputGroups.Count > 0) || (outputGroup2.Outputs != null && outputGroup2.Outputs.Count > 0))
							{
								if (outputGroup2.IsManagementServer)
								{
									AddNode(outputGroup2, outputGroup2.Name, hasPossibleSubitems: true, GetServerImage(outputGroup2), data, list);
								}
								else
								{
									AddNode(outputGroup2, outputGroup2.Name, hasPossibleSubitems: true, TreeImageGroup, data, list);
								}
							}
						}
					}
					foreach (Output output in outputGroup.Outputs)
					{
						// Outputs are added with a null image, so AddNode gives them no icon.
						AddNode(output, output.Name, hasPossibleSubitems: false, null, data, list);
					}
				}
				else if (identifier is IActionGroup actionGroup)
				{
					// Builds the direct children of an action group. Actions whose Group is this
					// group become leaves. For deeper actions the parent chain is climbed to the
					// ancestor whose parent is this group, and that ancestor is added once through
					// the HashSet. Example: an action in C, with C under B and B under A;
					// expanding A checks C (parent B, no), then B (parent A, yes), so B is added.
					// Actions outside A's subtree add nothing.
					HashSet<IActionGroup> hashSet = new HashSet<IActionGroup>();
					List<DRARIVELClientAction> list2 = new List<DRARIVELClientAction>();
					foreach (DRARIVELClientAction item8 in ActionsManager.GetActions(typeof(DRARIVELClientAction)).Cast<DRARIVELClientAction>().ToList())
					{
						if (item8.Group == actionGroup)
						{
							list2.Add(item8);
							continue;
						}
						for (IActionGroup actionGroup2 = item8.Group; actionGroup2 != null; actionGroup2 = actionGroup2.ParentGroup)
						{
							if (actionGroup2.ParentGroup == actionGroup)
							{
								hashSet.Add(actionGroup2);
								break;
							}
						}
					}
					foreach (IActionGroup item9 in hashSet)
					{
						AddNode(item9, item9.DisplayName, hasPossibleSubitems: true, item9.Icon, data, list);
					}
					foreach (DRARIVELClientAction item10 in list2)
					{
						AddNode(item10, item10.DisplayName, hasPossibleSubitems: false, item10.IconSource, data, list);
					}
				}
			}
		}
		list.Sort(_nodeComparer);
		return list;
	}

	private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
	{
		InitTree();
	}

	private void InitTree()
	{
		if (_growingTree != null)
		{
			List<TreeViewItemData> list = new List<TreeViewItemData>();
			// Clearing ItemsSource before building means a fresh list is assigned below rather
			// than the old one being changed.
			_growingTree.ItemsSource = null;
			AddNode(_uninitializedApplicationGroupNodeTag, OverlayButtonsPanelControlResources.ApplicationNodeText, hasPossibleSubitems: true, TreeImageApplication, null, list);
			AddNode(_uninitializedCameraGroupNodeTag, OverlayButtonsPanelControlResources.CameraNodeText, hasPossibleSubitems: true, TreeImageCamera, null, list);
			AddNode(_uninitializedPtzGroupNodeTag, OverlayButtonsPanelControlResources.PtzNodeText, hasPossibleSubitems: true, TreeImagePTZ, null, list);
			AddNode(_uninitializedDeviceGroupNodeTag, OverlayButtonsPanelControlResources.DeviceNodeText, hasPossibleSubitems: true, TreeImageDevice, null, list);
			HashSet<IActionGroup> hashSet = new HashSet<IActionGroup>();
			// One top-level node is added for each distinct root group of these actions, after the
			// four fixed sentinel nodes.
			List<DRARIVELClientAction> list2 = ActionsManager.GetActions(typeof(DRARIVELClientAction)).Cast<DRARIVELClientAction>().ToList();
			foreach (DRARIVELClientAction item in list2)
			{
				IActionGroup actionGroup = item.Group;
				// Climbs to the topmost group; actions that share a root add one node, because the
				// HashSet drops repeats.
				while (actionGroup.ParentGroup != null)
				{
					actionGroup = actionGroup.ParentGroup;
				}
				hashSet.Add(actionGroup);
			}
			foreach (IActionGroup item2 in hashSet)
			{
				AddNode(item2, item2.DisplayName, hasPossibleSubitems: true, item2.Icon, null, list);
			}
			_growingTree.ItemsSource = list;
		}
	}

	/// <summary>
	/// Creates a node linked to its parent and appends it to the given list. A BitmapImage is
	/// wrapped in a VideoOSIconBitmapSource, a VideoOSIconSourceBase is used as it is, and null or
	/// any other type leaves the node without an image.
	/// </summary>
	private static void AddNode(object identifier, string nodeText, bool hasPossibleSubitems, object nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
	{
		TreeViewItemData treeViewItemData = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
		if (nodeImage is BitmapImage bitmapSource)
		{
			TreeViewProperties.SetNodeImage(treeViewItemData, new VideoOSIconBitmapSource
			{
				BitmapSource = bitmapSource
			});
		}
		else if (nodeImage is VideoOSIconSourceBase nodeImage2)
		{
			TreeViewProperties.SetNodeImage(treeViewItemData, nodeImage2);
		}
		addNodeToThisCollection.Add(treeViewItemData);
	}

	/// <summary>
	/// Adds up to three category nodes for a management server (PTZ presets, events, outputs), each
	/// only when the server returns at least one group of that kind. Each node's tag carries the
	/// server id that is queried again when the node expands.
	/// </summary>
	private void AddEventOutputAndPresetNodes(Guid serverId, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
	{
		IServerConfiguration serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
		List<CameraGroup> cameraGroups = serverConfiguration.GetCameraGroups(serverId);
		if (cameraGroups != null && cameraGroups.Count > 0)
		{
			PresetEventOutputTag identifier = new PresetEventOutputTag(serverId, isEvent: false, isOutput: false);
			AddNode(identifier, OverlayButtonsPanelControlResources.PtzPresetsNodeText, hasPossibleSubitems: true, TreeImagePTZ, parent, addNodeToThisCollection);
		}
		List<EventTypeGroup> eventTypeGroups = serverConfiguration.GetEventTypeGroups(serverId);
		if (eventTypeGroups != null && eventTypeGroups.Count > 0)
		{
			PresetEventOutputTag identifier2 = new PresetEventOutputTag(serverId, isEvent: true, isOutput: false);
			AddNode(identifier2, OverlayButtonsPanelControlResources.EventsNodeText, hasPossibleSubitems: true, TreeImageEvent, parent, addNodeToThisCollection);
		}
		List<OutputGroup> outputGroups = serverConfiguration.GetOutputGroups(serverId);
		if (outputGroups != null && outputGroups.Count > 0)
		{
			PresetEventOutputTag identifier3 = new PresetEventOutputTag(serverId, isEvent: false, isOutput: true);
			AddNode(identifier3, OverlayButtonsPanelControlResources.OutputsNodeText, hasPossibleSubitems: true, TreeImageOutput, parent, addNodeToThisCollection);
		}
	}

	/// <summary>
	/// A server whose ServerInfo has no configuration gets the error image; otherwise it gets the
	/// connected image.
	/// </summary>
	private static BitmapSource GetServerImage(Group group)
	{
		if (!group.ServerInfo.HasConfiguration)
		{
			return TreeImageServerDisconnected;
		}
		return TreeImageServerConnected;
	}

	/// <summary>
	/// Swaps either known all-events group name for localized display text; any other name is
	/// returned unchanged.
	/// </summary>
	private string EventGroupName(string originalEventGroupName)
	{
		if (originalEventGroupName == _serverEventGroupName || originalEventGroupName == ServerAPIConsts.GlobalConstant)
		{
			return EventPanelControlResources.AllEventTypes;
		}
		return originalEventGroupName;
	}

	protected virtual void Dispose(bool disposing)
	{
		// A repeated call, or a call with disposing false, does nothing; only event subscriptions
		// are released here.
		if (_disposed || !disposing)
		{
			return;
		}
		_disposed = true;
		// The tree's handlers are removed only when the tree exists; the controller subscription
		// is always removed.
		if (_growingTree != null)
		{
			_growingTree.SelectedItemsDraggedEvent -= Tree_SelectedItemsDraggedEvent;
			_growingTree.ItemHasBeenExpandedSynchronousEvent -= Tree_ItemHasBeenExpandedSynchronousEvent;
		}
		_controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		// Finalization is suppressed because Dispose(false) has no work to do.
		GC.SuppressFinalize(this);
	}
}
