namespace VideoOS.Administration.Controls
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Globalization;
	using System.Linq;

	using VideoOS.Administration.Client;
	using VideoOS.Administration.Controls.Properties;
	using VideoOS.Administration.WpfControls;
	using VideoOS.Common.Integration;
	using VideoOS.Common.Integration.Configuration;

	using Infragistics.Shared;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinTree;

	/// <summary>
	/// A rendering of Configuration structure in a tree with device group, device, input and output.
	/// </summary>
	public class DevicesTree : TreeBase
	{
		private ConfigurationManager _configurationManager;
		private string[] _devicetypes;
		private DeviceFilters _deviceFilter;
		private bool _allowLabelEdit;
		private bool _doubleClickExpands;
		private bool _showBuiltInGroups;
		private bool _groupsOnly;
		private bool _enableDeviceAndBuiltInNodes;

		// Map from device Guid to node objects displaying this device's data.
		private Hashtable _deviceIDsToTreeNodes = new Hashtable();
		private object lockObject = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="DevicesTree"/> class.
		/// </summary>
		public DevicesTree()
		{
		}

		#region Initialization
		/// <summary>
		/// Initializes the tree.
		/// </summary>
		/// <param name="configurationManager">Manager object from the configuration API.</param>
		/// <param name="deviceType">Type of device that will be shown</param>
		/// <param name="deviceFilter">Additional filter for device shown.</param>
		/// <param name="allowLabelEdit">Indicates whether the user should be allowed to edit the labels of the nodes in the device tree.</param>
		/// <param name="doubleClickExpands">Indicates whether node should be expanded by double click.</param>
		/// <param name="showBuiltInGroups">Should built-in groups be shown.</param>
		/// <param name="groupsOnly">Show device groups only, no devices.</param>
		/// <param name="enableDeviceAndBuiltInNodes">Set wheter device and built in nodes should be enabled and selectable in the device tree</param>
		public void Load(ConfigurationManager configurationManager, string deviceType, DeviceFilters deviceFilter, bool allowLabelEdit, bool doubleClickExpands, bool showBuiltInGroups, bool groupsOnly, bool enableDeviceAndBuiltInNodes = true)
		{
			Load(configurationManager, new string[] { deviceType }, deviceFilter, allowLabelEdit, doubleClickExpands, showBuiltInGroups, groupsOnly, enableDeviceAndBuiltInNodes);
		}
		/// <summary>
		/// Initializes the tree.
		/// </summary>
		/// <param name="configurationManager">Manager object from the configuration API.</param>
		/// <param name="deviceTypes">Types of device that will be shown. If null all types are shown.</param>
		/// <param name="deviceFilter">Additional filter for device shown.</param>
		/// <param name="allowLabelEdit">Indicates whether the user should be allowed to edit the labels of the nodes in the device tree.</param>
		/// <param name="doubleClickExpands">Indicates whether node should be expanded by double click.</param>
		/// <param name="showBuiltInGroups">Should built-in groups be shown.</param>
		/// <param name="groupsOnly">Show device groups only, no devices.</param>
		/// <param name="enableDeviceAndBuiltInNodes">Set wheter device and built in nodes should be enabled and selectable in the device tree</param>
		public void Load(ConfigurationManager configurationManager, string[] deviceTypes, DeviceFilters deviceFilter, bool allowLabelEdit, bool doubleClickExpands, bool showBuiltInGroups, bool groupsOnly, bool enableDeviceAndBuiltInNodes = true)
		{
			// CheckOnExpand shows a plus mark on every node until it is expanded for the first
			// time. Children are built only then, in OnBeforeExpand, so a node must look
			// expandable before any children exist.
			Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand; // Force plusmark -> children will only be loaded when openeninge node.

			lock (lockObject)
			{
				// These icons are static and shared by every DeviceGroupInfoTree and
				// VirtualDeviceGroupInfoTree. They must be set before any group node below calls
				// RenderIcon.
				DeviceGroupInfoTree.CollapsedIcon = GetImageListBitmap(IconDefinition.Recorder);
				DeviceGroupInfoTree.ExpandedIcon = GetImageListBitmap(IconDefinition.Recorders);
				DeviceGroupInfoTree.BuiltInOverlay = GetImageListBitmap(IconDefinition.Alert);

				DeviceGroupInfoTree.BuiltInOverlayExpanded = GetImageListBitmap(IconDefinition.Alert);
				VirtualDeviceGroupInfoTree.AddedCollapsedIcon = GetImageListBitmap(IconDefinition.CommonAdd);
				VirtualDeviceGroupInfoTree.AddedExpandedIcon = GetImageListBitmap(IconDefinition.CommonAdd);
			}

			_configurationManager = configurationManager;
			_devicetypes = deviceTypes ?? configurationManager.RegisteredDeviceTypes.Keys.Cast<string>().ToArray();
			_deviceFilter = deviceFilter;
			_allowLabelEdit = allowLabelEdit;
			_doubleClickExpands = doubleClickExpands;
			_showBuiltInGroups = showBuiltInGroups;
			_groupsOnly = groupsOnly;
			_enableDeviceAndBuiltInNodes = enableDeviceAndBuiltInNodes;

			// The map is cleared together with the nodes, so no device ID keeps pointing at a node
			// from an earlier load.
			_deviceIDsToTreeNodes.Clear();
			Nodes.Clear();
			// Update repaints the emptied tree now. BeginUpdate then suspends painting while the
			// new type nodes are built.
			Update();

			BeginUpdate();
			foreach (string devicetype in _devicetypes)
			{
				// The device type node gets a random key so it never matches a device group ID,
				// which FindDeviceGroupNode uses as a key.
				UltraTreeNode devicetypeNode = new UltraTreeNode(Guid.NewGuid().ToString(), Localization.MapDeviceTypeToString(devicetype, Localization.StringNodeType.PLURAL));
				RegisteredDeviceType rdt = _configurationManager.RegisteredDeviceTypes[devicetype];
				devicetypeNode.LeftImages.Add(rdt.PrimaryIconNumber);
				// The Tag carries only the registered sort order. With no info object, this node
				// gets no icon refresh and is never lazily loaded.
				devicetypeNode.Tag = new IntNodeSort(rdt.SortOrder);
				Nodes.Add(devicetypeNode);
				if (!_doubleClickExpands)
				{
					devicetypeNode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
				}
				// Only device groups whose DeviceType matches this node, ignoring case, are placed
				// under it. Their own children wait until they are expanded.
				foreach (DeviceGroup d in _configurationManager.DeviceGroups)
				{
					// Create corresponding node in the tree
					if (String.Equals(d.DeviceType, devicetype, StringComparison.OrdinalIgnoreCase))
					{
						CreateDeviceGroupNode(devicetypeNode, d);
					}
				}
				// NOTE: expanding the node will trigger OnBeforeExpand which will create the children of the node.
				// This behaviour is different than creating a node and then calling node.Expand.
				// The node remains collapsed when only programmatically created. It will be expanded however when given new node element below (if not displayed in viewport already, ExpandAll did not work for me).
				devicetypeNode.Expanded = true;
			}
			EndUpdate();

			// With a null group, the first device type node becomes the selected and active node.
			SelectDeviceGroupNode(null);
		}

		/// <summary>
		/// Builds one device leaf. The same device may end up as several nodes, one per group that
		/// holds it.
		/// </summary>
		private void CreateDeviceNode(UltraTreeNode parentNode, Device d)
		{
			// When a filter flag is set, a device without that capability gets no node and is not
			// entered in the ID map. For example, with Ptz set, a camera where IsPtzEnabled is
			// false is skipped.
			if ((_deviceFilter.HasFlag(DeviceFilters.Ptz) && !d.SettingUtilities.IsPtzEnabled) ||
				(_deviceFilter.HasFlag(DeviceFilters.EdgeStorage) && !d.SettingUtilities.IsEdgeStorageSupported))
			{
				return;
			}

			// The key is random because one device can be shown under several groups and node keys
			// must be unique. Devices are found through _deviceIDsToTreeNodes, not by key.
			UltraTreeNode node = new UltraTreeNode(Guid.NewGuid().ToString(), d.Name);
			RegisteredDeviceType rdt = _configurationManager.RegisteredDeviceTypes[d.DeviceType];
			// Need Tag for calculating sub tree sort order
			DeviceInfoTree dit = new DeviceInfoTree(d, GetImageListBitmap(rdt.PrimaryIconNumber), rdt.SortOrder);
			// RenderIcon(null) gives the icon without a live stream state. UpdateNodeIcon replaces
			// it later.
			node.LeftImages.Add(dit.RenderIcon(null));
			node.Tag = dit;

			// Do not allow user to expand nodes without expand icon.
			node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;

			if (_allowLabelEdit)
			{
				node.Override.LabelEdit = DefaultableBoolean.True;
			}

			parentNode.Nodes.Add(node);
			// Enabled is set after the node is added to its parent. When false, the node cannot be
			// selected.
			node.Enabled = _enableDeviceAndBuiltInNodes;		// Typically to make it not selectable...

			// need to add in multiple tables
			if (_deviceIDsToTreeNodes[d.ID] == null)
			{
				_deviceIDsToTreeNodes[d.ID] = new ArrayList();
			}
			((ArrayList)_deviceIDsToTreeNodes[d.ID]).Add(node);
		}

		/// <summary>
		/// Built-in groups are skipped entirely unless _showBuiltInGroups is set.
		/// </summary>
		private void CreateDeviceGroupNode(UltraTreeNode parentNode, DeviceGroup devicegroup)
		{
			// Hide/show "System" device groups
			if (!devicegroup.BuiltIn || _showBuiltInGroups)
			{
				// The node key is the group ID in string form. FindDeviceGroupNode,
				// RemoveDeviceGroupNode, UpdateNodes and CreateVirtualDeviceGroupNode all depend
				// on this.
				UltraTreeNode node = new UltraTreeNode(devicegroup.ID.ToString(), devicegroup.Name);
				DeviceGroupInfoTree dgt = new DeviceGroupInfoTree(devicegroup);
				node.Tag = dgt;
				node.LeftImages.Add(dgt.RenderIcon(false));

				if (_allowLabelEdit && !devicegroup.BuiltIn)
				{
					node.Override.LabelEdit = DefaultableBoolean.True;
				}

				if (!_doubleClickExpands)
				{
					node.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
				}
				// A built-in group never shows an expander. EnsureDeviceGroupChildrenCreated also
				// returns early for it, so it never gets children.
				if (devicegroup.BuiltIn)
				{
					// this is to avoid that you can expand the Recording server/ evidence lock
					node.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
					node.Enabled = _enableDeviceAndBuiltInNodes;
				}

				parentNode.Nodes.Add(node);
			}
		}

		/// <summary>
		/// Creates a temporary group node with a random key and returns that key.
		/// </summary>
		private string CreateVirtualDeviceGroupNode(UltraTreeNode parentNode, string name)
		{
			UltraTreeNode node = new UltraTreeNode(Guid.NewGuid().ToString(), name);
			Guid id = Guid.Empty;
			// The parent's key is read as a Guid only when the parent is a group node or virtual
			// group node. Under a device type node, the parent id stays Guid.Empty.
			if (parentNode.Tag is DeviceGroupInfoTree || parentNode.Tag is VirtualDeviceGroupInfoTree)
			{
				id = new Guid(parentNode.Key);
			}
			VirtualDeviceGroupInfoTree vdg = new VirtualDeviceGroupInfoTree(node, id);
			node.Tag = vdg;
			node.LeftImages.Add(vdg.RenderIcon(false));

			// Virtual groups can always be renamed, whatever _allowLabelEdit is set to.
			node.Override.LabelEdit = DefaultableBoolean.True;

			if (!_doubleClickExpands)
			{
				node.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
			}

			parentNode.Nodes.Add(node);
			return node.Key;
		}

		/// <summary>
		/// Insert new device group in tree. Not necessary if the device group was fetched from configuration from the tree - then it would already have been inserted.
		/// </summary>
		/// <param name="devicegroup">Device group to insert as node.</param>
		public void InsertDeviceGroupInTree(DeviceGroup devicegroup)
		{
			if (devicegroup == null)
			{
				throw new ArgumentNullException("devicegroup");
			}
			UltraTreeNode parentNode;
			// A group on top level.
			if (devicegroup.Parent == null)
			{
				// A top-level group always goes under the first device type node, whatever its own
				// DeviceType is. This throws if the tree has no nodes.
				parentNode = Nodes[0];
				CreateDeviceGroupNode(parentNode, devicegroup);
				return;
			}
			DeviceGroup parentGroup = devicegroup.Parent;
			// Nothing is inserted if the parent group has no node, or if that node is not a
			// DeviceGroupInfoTree.
			parentNode = FindDeviceGroupNode(parentGroup.ID);
			if (parentNode == null)
			{
				return;
			}
			DeviceGroupInfoTree dgit = parentNode.Tag as DeviceGroupInfoTree;
			if (dgit == null)
			{
				return;
			}
			// A loaded parent only needs the new node. An unloaded parent gets all its children
			// from configuration, including this group, and is marked as loaded.
			if (dgit.ChildrenLoaded)
			{
				CreateDeviceGroupNode(parentNode, devicegroup);
			}
			else
			{
				// This should not be necessary (child node should have been loaded when refreshing the tree) - but it cannot hurt to try...
				EnsureDeviceGroupChildrenCreated(parentNode, dgit, Forms.TreeNodeExpanding);
			}
		}

		/// <summary>
		/// Insert a virtual group node in the tree.
		/// NOTE: Only a virtual group node can be inserted. Registering it in the virtualGroups list is up for the calling code to do.
		/// </summary>
		/// <param name="parentNode">Node to insert the virtual group node beneath. Will assume/require that a sub tree exists and that it is loaded - can throw exception if this is not the case.</param>
		/// <param name="name">New name of the node/device group</param>
		/// <returns>Key of the new node.</returns>
		public string InsertVirtualDeviceGroupInTree(UltraTreeNode parentNode, string name)
		{
			if (parentNode == null)
			{
				throw new ArgumentNullException("parentNode");
			}
			// Expanding
			EnsureDeviceGroupChildrenCreated(parentNode, parentNode.Tag as DeviceGroupInfoTree, Forms.TreeNodeExpanding);
			return CreateVirtualDeviceGroupNode(parentNode, name);		// Return the new created node/group
		}

		/// <summary>
		/// Find all virtual device groups in tree.
		/// </summary>
		/// <returns>All virtual groups.</returns>
		public VirtualDeviceGroupInfoTree[] FindAllVirtualGroups()
		{
			List<VirtualDeviceGroupInfoTree> list = new List<VirtualDeviceGroupInfoTree>();
			foreach (UltraTreeNode node in Nodes)
			{
				AddVirtualDeviceGroupsToListRecursive(list, node);
			}
			return list.ToArray();
		}
		private void AddVirtualDeviceGroupsToListRecursive(List<VirtualDeviceGroupInfoTree> list, UltraTreeNode node)
		{
			VirtualDeviceGroupInfoTree vdg = node.Tag as VirtualDeviceGroupInfoTree;
			if (vdg != null)
			{
				list.Add(vdg);
			}

			foreach (UltraTreeNode childNode in node.Nodes)
			{
				AddVirtualDeviceGroupsToListRecursive(list, childNode);
			}
		}

		/// <summary>
		/// Check for a child group with a specific name.
		/// </summary>
		/// <param name="parentNode">Node to check in.</param>
		/// <param name="name">Group name to check for.</param>
		/// <returns>True if a child group with the specified name exists.</returns>
		public bool NodeHasChildWithName(UltraTreeNode parentNode, string name)
		{
			if (parentNode == null)
			{
				throw new ArgumentNullException("parentNode");
			}
			// Expanding
			EnsureDeviceGroupChildrenCreated(parentNode, parentNode.Tag as DeviceGroupInfoTree, Forms.TreeNodeExpanding);
			foreach (UltraTreeNode node in parentNode.Nodes)
			{
				if (String.Equals(node.Text, name, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Selects the node, given the group. If group is null the root node is selected.
		/// </summary>
		/// <param name="deviceGroup">The device group to select.</param>
		public void SelectDeviceGroupNode(DeviceGroup deviceGroup)
		{
			UltraTreeNode node;
			if (deviceGroup == null)
			{
				node = Nodes[0];
			}
			else
			{
				node = FindDeviceGroupNode(deviceGroup.ID);
			}
			if (node == null)
			{
				return;
			}
			// The node is deselected before being selected, so selecting it again takes effect
			// even when it was already selected.
			if (node.Selected)
			{
				node.Selected = false;
			}
			node.Selected = true;
			// The active node is only assigned when it differs from the current one.
			if (ActiveNode != node)
			{
				ActiveNode = node;
			}
			node.BringIntoView();
		}

		/// <summary>
		/// Removes the node of the given group and unregisters the device nodes below it.
		/// </summary>
		/// <param name="deviceGroup">The device group to remove.</param>
		public void RemoveDeviceGroupNode(DeviceGroup deviceGroup)
		{
			if (deviceGroup == null)
			{
				throw new ArgumentNullException("deviceGroup");
			}
			UltraTreeNode node = FindDeviceGroupNode(deviceGroup.ID);
			if (node != null)
			{
				RecursiveRemoveDevices(node);
				node.Remove();
			}
		}

		/// <summary>
		/// This only unregisters device nodes from the ID map. The nodes themselves are removed by
		/// the caller together with the group node. Subgroups that were never loaded hold no device
		/// nodes.
		/// </summary>
		private void RecursiveRemoveDevices(UltraTreeNode groupNode)
		{
			foreach (UltraTreeNode node in groupNode.Nodes)
			{
				if (node.Tag is DeviceGroupInfoTree)
				{
					RecursiveRemoveDevices(node);
				}
				else if (node.Tag is DeviceInfoTree)
				{
					Device d = ((DeviceInfoTree)node.Tag).Device;
					ArrayList a = (ArrayList)_deviceIDsToTreeNodes[d.ID];
					if (a != null)
					{
						a.Remove(node);
						if (a.Count == 0)
						{
							_deviceIDsToTreeNodes.Remove(d.ID);
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		private UltraTreeNode FindDeviceGroupNode(Guid deviceGroupId)
		{
			// device group id == node key
			return GetNodeByKey(deviceGroupId.ToString());
		}

		/// <summary>
		/// Locate a device node with the given id on the specified level of the tree
		/// </summary>
		/// <param name="nodes">Nodes on a specific level.</param>
		/// <param name="id">Device id to search for.</param>
		/// <returns>Found node.</returns>
		private UltraTreeNode FindFirstChildDeviceNodeWithId(TreeNodesCollection nodes, Guid id)
		{
			// Direct children are searched first, then each child group, so the shallowest match
			// wins. Groups that were not loaded, and virtual groups, are not searched.
			foreach (UltraTreeNode node in nodes)
			{
				if (node.Tag is DeviceInfoTree)
				{
					if (((DeviceInfoTree)node.Tag).Device.ID == id)
					{
						return node;
					}
				}
			}
			foreach (UltraTreeNode node in nodes)
			{
				if (node.Tag is DeviceGroupInfoTree)
				{
					UltraTreeNode foundNode = FindFirstChildDeviceNodeWithId(node.Nodes, id);
					if (foundNode != null)
					{
						return foundNode;
					}
				}
			}
			// Could really be here if a device has been moved from this group, but client still has the old group info.
			return null;
		}

		/// <summary>
		/// Select a device node that is likely to be there in a sub node of the currently selected node.
		/// This is a simple special-case of used in ConfigurationForm.
		/// </summary>
		/// <param name="ID">Device ID</param>
		public void SelectDeviceNodeChildOfCurrentlySelected(Guid ID)
		{
			UltraTreeNode foundNode = null;
			// This searches only when exactly one device group node is selected. Otherwise nothing
			// changes.
			if (SelectedNodes.Count == 1 && SelectedNodes[0].Tag is DeviceGroupInfoTree)
			{
				foundNode = FindFirstChildDeviceNodeWithId(SelectedNodes[0].Nodes, ID);
			}

			if (foundNode != null)
			{
				foundNode.Selected = true;
				ActiveNode = foundNode;
				foundNode.BringIntoView(false);
			}
		}

		/// <summary>
		/// Determine the type of node.
		/// </summary>
		/// <param name="node">The node to determine type of.</param>
		/// <returns>DEVICE_TYPE if node in question is of a specific device type. If null, null is returned (only used for virtual device groups).</returns>
		public static string GetType(UltraTreeNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// The node's tag decides the result. A device gives its own type and a group gives the
			// group type. Any other tag, or none, gives null.
			if (node.Tag is DeviceInfoTree)
			{
				return ((DeviceInfoTree)node.Tag).Device.DeviceType;
			}
			if (node.Tag is DeviceGroupInfoTree)
			{
				return ((DeviceGroupInfoTree)node.Tag).DeviceGroup.DeviceType;
			}
			// Not a Device node and not a DeviceGroup node - must be a virtual group node.
			return null;
		}

		/// <summary>
		/// Gets the devices for the specified node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>List of devices below this node.</returns>
		public Device[] GetDeviceList(UltraTreeNode node)
		{
			// The HashSet removes duplicates, so a device under several subgroups is listed once.
			// The order of the result is not defined.
			HashSet<Device> list = new HashSet<Device>();
			GetDeviceListInternal(node, list);
			Device[] rList = new Device[list.Count];
			list.CopyTo(rList);
			return rList;
		}

		private void GetDeviceListInternal(UltraTreeNode node, HashSet<Device> devices)
		{
			// Walking the tree loads every group it reaches, showing the TreeNodeLoading text
			// while doing so. A virtual group node passed in yields an empty array.
			if (node.Tag is DeviceGroupInfoTree)
			{
				DeviceGroupInfoTree deviceGroupInfo = node.Tag as DeviceGroupInfoTree;
				EnsureDeviceGroupChildrenCreated(node, deviceGroupInfo, Forms.TreeNodeLoading);
				foreach (UltraTreeNode child in node.Nodes)
				{
					GetDeviceListInternal(child, devices);
				}
			}
			else if (node.Tag is DeviceInfoTree)
			{
				devices.Add(((DeviceInfoTree)node.Tag).Device);
			}
		}

		/// <summary>
		/// All nodes are cached and recursively traversing is costly - have to do it anyway if devicegroups are to be removed.
		/// </summary>
		/// <param name="node">Node to update icons for</param>
		public void UpdateIconsOnNodeAndBelow(UltraTreeNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// Only the first left image is replaced. A null icon keeps the current image.
			if (node.Tag is IconInfo)		// Works for Device and DeviceGroups
			{
				Bitmap nodeIcon = (node.Tag as IconInfo).RenderIcon(null);
				if (nodeIcon != null)
				{
					node.LeftImages[0] = nodeIcon;
				}
			}
			foreach (UltraTreeNode childNode in node.Nodes)
			{
				UpdateIconsOnNodeAndBelow(childNode);
			}
		}

		/// <summary>
		/// Update the icon of the tree node displaying this device's data.
		/// </summary>
		/// <param name="deviceID">The device ID for what to update.</param>
		/// <param name="onlyIfVisible">Only update visible nodes (parent folders must be expanded).</param>
		/// <param name="e">The new state</param>
		public void UpdateIconFromDeviceID(Guid deviceID, bool onlyIfVisible, LiveStreamStatusEventArgs e)
		{
			// Devices without nodes, whether filtered, never loaded or already removed, are
			// ignored.
			if (_deviceIDsToTreeNodes[deviceID] == null)
			{
				return;
			}
			foreach (UltraTreeNode node in (ArrayList)_deviceIDsToTreeNodes[deviceID])
			{
				UpdateNodeIcon(node.Key, onlyIfVisible, e);
			}
		}

		/// <summary>
		/// Refreshes the device list for a specific device group.
		/// </summary>
		/// <param name="devicegroup">The device group to update list of devices for</param>
		public void UpdateDevicesInGroup(DeviceGroup devicegroup)
		{
			if (devicegroup == null)
			{
				throw new ArgumentNullException("devicegroup");
			}
			UltraTreeNode groupNode = FindDeviceGroupNode(devicegroup.ID); // obtain node for the group
			if (groupNode != null)
			{
				// The loop goes backwards because nodes are removed by index during it. Subgroup
				// nodes are kept.
				for (int i = groupNode.Nodes.Count - 1; i >= 0; i--)
				{
					UltraTreeNode node = groupNode.Nodes[i];
					if (node.Tag is DeviceInfoTree)
					{ // clear all devices from node
						Device device = ((DeviceInfoTree)node.Tag).Device;
						ArrayList a = (ArrayList)_deviceIDsToTreeNodes[device.ID];
						if (a != null)
						{
							a.Remove(node);
							if (a.Count == 0)
							{
								_deviceIDsToTreeNodes.Remove(device.ID);
							}
						}
						groupNode.Nodes[i].Remove();
					}
				}

				// Devices are rebuilt only when the group was loaded. Otherwise the first expand
				// reads them from configuration.
				if ((groupNode.Tag as DeviceGroupInfoTree).ChildrenLoaded)
				{// re-add all
					foreach (Device device in devicegroup.Devices)
					{
						CreateDeviceNode(groupNode, device);
					}
				}
				// Expanding an unloaded group triggers OnBeforeExpand, which loads all its
				// children.
				groupNode.Expanded = true;
			}
		}
		/// <summary>
		/// Updates node text given the ID of either a device group or device.
		/// </summary>
		/// <param name="ID">ID of the device group or device being updated</param>
		public void UpdateNodes(Guid ID)
		{
			// The ID is first tried as a group key. Only if no group node has it is it looked up
			// as a device ID.
			UltraTreeNode nodeDeviceGroup = FindDeviceGroupNode(ID);
			if (nodeDeviceGroup != null)
			{
				// assume update concerns the name
				DeviceGroup dg = ((DeviceGroupInfoTree)nodeDeviceGroup.Tag).DeviceGroup;
				nodeDeviceGroup.Text = dg.Name;
				return;
			}
			// possibly a device id
			if (_deviceIDsToTreeNodes[ID] != null)
			{
				foreach (UltraTreeNode node in (ArrayList)_deviceIDsToTreeNodes[ID])
				{
					Device device = ((DeviceInfoTree)node.Tag).Device;
					node.Text = device.Name;
				}
			}
		}
		#endregion

		#region Event overrides

		/// <summary>
		/// OnBeforeExpand event that, if cancelled, will not expand the node.
		/// </summary>
		/// <param name="e">Cancellable event arguments</param>
		protected override void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			UltraTreeNode treeNode = e.TreeNode;
			DeviceGroupInfoTree dgit = treeNode.Tag as DeviceGroupInfoTree;
			try
			{
				// The node's tag may not be a group info. In that case dgit is null and the call
				// does nothing.
				EnsureDeviceGroupChildrenCreated(treeNode, dgit, Forms.TreeNodeExpanding);
			}
			catch (Exception exception)
			{
				// If the exception is not rethrown, the expansion is cancelled. Because
				// ChildrenLoaded stays false, the next expand tries the load again.
				if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
				{
					throw;
				}
				e.Cancel = true;
			}
		}

		private void EnsureDeviceGroupChildrenCreated(UltraTreeNode treeNode, DeviceGroupInfoTree dgit, string groupLoadDisplayFormatString)
		{
			if (dgit != null)
			{
				// A group loads at most once. Built-in groups never load.
				if (dgit.ChildrenLoaded || dgit.DeviceGroup.BuiltIn)
				{ // already loaded
					return;
				}

				string oldText = treeNode.Text;
				try
				{
					// Let the user know that children are loaded:
					treeNode.Text = string.Format(CultureInfo.CurrentCulture, groupLoadDisplayFormatString, treeNode.Text);
					Update();
					BeginUpdate();

					DeviceGroup dg = dgit.DeviceGroup;

					foreach (DeviceGroup subGroup in dg.DeviceGroups)
					{
						CreateDeviceGroupNode(treeNode, subGroup);
					}
					if (!_groupsOnly)
					{
						foreach (Device d in dg.Devices)
						{
							CreateDeviceNode(treeNode, d);
						}
					}

					// The flag is set only after every child was created. After an exception it
					// stays false.
					dgit.ChildrenLoaded = true;
				}
				finally
				{
					// The finally block restores the text and resumes painting even when loading
					// throws.
					treeNode.Text = oldText;
					EndUpdate();
					Update();
				}
			}
		}

		/// <summary>
		/// Load images in node.
		/// </summary>
		/// <param name="e">After expand event</param>
		protected override void OnAfterExpand(NodeEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			if (e.TreeNode.Tag is DeviceGroupInfoTree)
			{
				// Group nodes switch to their expanded icon here and back to the collapsed icon in
				// OnAfterCollapse. Other nodes keep their icons.
				e.TreeNode.LeftImages[0] = (e.TreeNode.Tag as DeviceGroupInfoTree).RenderIcon(true);
			}
			if (e.TreeNode.Tag is VirtualDeviceGroupInfoTree)
			{
				e.TreeNode.LeftImages[0] = (e.TreeNode.Tag as VirtualDeviceGroupInfoTree).RenderIcon(true);
			}

			base.OnAfterExpand(e);
		}

		/// <summary>
		/// Unload images in node.
		/// </summary>
		/// <param name="e">After collapse event</param>
		protected override void OnAfterCollapse(NodeEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			if (e.TreeNode.Tag is DeviceGroupInfoTree)
			{
				e.TreeNode.LeftImages[0] = (e.TreeNode.Tag as DeviceGroupInfoTree).RenderIcon(false);
			}
			if (e.TreeNode.Tag is VirtualDeviceGroupInfoTree)
			{
				e.TreeNode.LeftImages[0] = (e.TreeNode.Tag as VirtualDeviceGroupInfoTree).RenderIcon(false);
			}


			base.OnAfterCollapse(e);
		}

		/// <summary>
		/// Release resources.
		/// </summary>
		/// <param name="disposing">True if releasing managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			// 
			// DevicesTree
			// 
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
