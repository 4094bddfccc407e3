using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// Tree of recording servers whose hardware and device levels are built lazily on first select
	/// or expand. Visibility combines the node filter with the disabled-device rule.
	/// </summary>
	public class RecorderTree : TreeBase
	{
		public RecorderTree()
		{
			ShowOverlayIcons = true;
			ShowDisabledDevices = false;
		}

		#region Load, initialize methods

		private ConfigurationManager _configurationManager;
		private LoadHierarchy _loadHierarchy;
		private DeviceFilters _deviceFilter;
		private HardwareFilters _hardwareFilter;
		private CheckedNodeBehavior _checkedNodeBehavior;

		/// <summary>
		/// Updates icons on the specified node and, recursively, on all its descendants.  Useful
		/// if cached image changed.
		/// </summary>
		/// <param name="node"> The node at the start of the hierarchy. </param>
		public void UpdateIconsOnNodeAndBelow(UltraTreeNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException(nameof(node));
			}
			if (node.Tag != null)
			{
				node.LeftImages[0] = (node.Tag as IconInfo).RenderIcon(null);
			}
			foreach (UltraTreeNode childNode in node.Nodes)
			{
				UpdateIconsOnNodeAndBelow(childNode);
			}
		}

		/// <summary>
		/// Load will create a recorders tree 
		/// </summary>
		/// <param name="configurationManager"> </param>
		/// <param name="loadHierarchy"> What should be included in the hierarchy below recorders </param>
		/// <param name="deviceType"> A single device type to show at device level, recorders with no devices of this type is not shown
		/// </param>
		/// <param name="deviceFilter"> </param>
		/// <param name="hardwareFilter"> </param>
		/// <param name="allowLabelEdit"> Allow label edit on recorders, hardware and devices </param>
		/// <param name="doubleClickExpands"> Allow double click to expand recorders, hardware and devices </param>
		/// <param name="checkedNodeBehavior"> </param>
		public void Load(ConfigurationManager configurationManager, LoadHierarchy loadHierarchy, string deviceType,
			DeviceFilters deviceFilter, HardwareFilters hardwareFilter, bool allowLabelEdit, bool doubleClickExpands, CheckedNodeBehavior checkedNodeBehavior)
		{
			Load(configurationManager, loadHierarchy, new[] { deviceType }, deviceFilter, hardwareFilter, allowLabelEdit, doubleClickExpands, checkedNodeBehavior);
		}

		/// <summary>
		/// Load will create a recorders tree 
		/// </summary>
		/// <param name="configurationManager"> </param>
		/// <param name="loadHierarchy"> What should be included in the hierarchy below recorders </param>
		/// <param name="deviceTypes"> Device types to show at device level, recorders with no devices of those that match is not shown </param>
		/// <param name="deviceFilter"> </param>
		/// <param name="hardwareFilter"> </param>
		/// <param name="allowLabelEdit"> Allow label edit on recorders, hardware and devices </param>
		/// <param name="doubleClickExpands"> Allow double click to expand recorders, hardware and devices </param>
		/// <param name="checkedNodeBehavior"> </param>
		public void Load(ConfigurationManager configurationManager, LoadHierarchy loadHierarchy, string[] deviceTypes,
			DeviceFilters deviceFilter, HardwareFilters hardwareFilter, bool allowLabelEdit, bool doubleClickExpands, CheckedNodeBehavior checkedNodeBehavior)
		{
			_configurationManager = configurationManager;
			_loadHierarchy = loadHierarchy;
			// Types from an earlier Load are replaced by the ones given here.
			_deviceTypes.Clear();
			_deviceTypes.AddRange(deviceTypes);
			_deviceFilter = deviceFilter;
			_hardwareFilter = hardwareFilter;
			_checkedNodeBehavior = checkedNodeBehavior;

			// BeginUpdate is paired with the EndUpdate at the end. An exception from a recorder in
			// between leaves the tree in update mode.
			BeginUpdate();
			Nodes.Clear();

			Override.LabelEdit = allowLabelEdit ? DefaultableBoolean.True : DefaultableBoolean.False;
			Override.NodeDoubleClickAction = doubleClickExpands ? NodeDoubleClickAction.Default : NodeDoubleClickAction.None;

			// Create the root node of the tree
			UltraTreeNode pt = new UltraTreeNode(Guid.NewGuid().ToString(), Properties.Forms.TopNodeInTreeRecorders);
			pt.Override.NodeAppearance.Image = ImageList.Images[4];
			pt.Override.LabelEdit = DefaultableBoolean.False; // The root node label will never change. Top node label is not editable on any tree
			pt.Expanded = true;
			Nodes.Add(pt);

			// Recorders level
			foreach (Recorder recorder in _configurationManager.Recorders.Values)
			{
				UltraTreeNode childNode = new UltraTreeNode(recorder.ID.ToString(), recorder.Name);
				RecorderInfoTree info = new RecorderInfoTree(recorder);
				childNode.LeftImages.Add(info.RenderIcon(null, ShowOverlayIcons));
				childNode.Tag = info;

				// CheckOnExpand shows the expander before any children exist, so the user can
				// trigger the lazy load.
				childNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;

				pt.Nodes.Add(childNode);
			}

			SelectRootNode();
			EndUpdate();
		}

		#endregion

		#region Filter methods

		private List<string> _deviceTypes = new List<string>();
		private IRecorderTreeNodeFilter _nodeFilter = new RecorderTreeNodeFilterShowAll();

		/// <summary>
		/// Exposes the filter to get some state
		/// </summary>
		/// <value> Provide the filter state information required for the tree. </value>
		public IRecorderTreeNodeFilter NodeFilter => _nodeFilter;

		public bool ShowOverlayIcons { get; set; }

		public bool ShowDisabledDevices { get; set; }

		public IEnumerable<string> DeviceTypes => _deviceTypes.AsEnumerable();

		/// <summary>
		/// Changes the filter on the tree and updates visible state of the tree.
		/// </summary>
		/// <param name="filter"> Filter to use. Passing null clears the filter. </param>
		public void SetFilter(IRecorderTreeNodeFilter filter)
		{
			// A null filter is replaced by the show-all filter, so _nodeFilter is never null.
			_nodeFilter = filter ?? new RecorderTreeNodeFilterShowAll();

			// Before the first Load there are no nodes to refresh, but listeners are still told
			// that the filter changed.
			if (Nodes.Count > 0)
			{
				RefreshShowHideFilteredDevices();
				ReselectCurrentSelection();
			}

			FilterUpdated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the filter is changed and changes need to be reflected from the nodes. 
		/// </summary>
		public event EventHandler<EventArgs> FilterUpdated;

		/// <summary>
		/// Applies the filter to the current tree
		/// </summary>
		private void RefreshShowHideFilteredDevices()
		{
			foreach (UltraTreeNode rootNode in Nodes)
			{
				foreach (UltraTreeNode recorderNode in rootNode.Nodes)
				{
					ShowHideRecorderNodeAndBelow(recorderNode);
				}
			}

			// The sort is refreshed before the selection check, so the previous sibling chosen
			// reflects the new order.
			RefreshSort();
			// If the currently selected node was just hidden, then re-select a nearby node
			EnsureSelectedNodeIsVisible();
		}

		/// <summary>
		/// Showing and hiding both recorder level nodes and the nodes below recursively
		/// </summary>
		/// <param name="node"> The node to start showing and hiding at. This node is a recorder node. </param>
		private void ShowHideRecorderNodeAndBelow(UltraTreeNode node)
		{
			RecorderInfoTree info = (RecorderInfoTree)node.Tag;

			// Children are visited only if they were loaded. Nodes created later take their
			// visibility from the filter when they are created.
			if (node.HasNodes)
			{
				switch (_loadHierarchy)
				{
					case LoadHierarchy.RecordersHardwareDevices:
						foreach (UltraTreeNode oldNode in node.Nodes)
						{
							ShowHideHardwareNodeAndBelow(oldNode);
						}
						break;

					case LoadHierarchy.RecordersDevices:
						foreach (UltraTreeNode oldNode in node.Nodes)
						{
							ShowHideDeviceNode(oldNode);
						}
						break;
				}
			}
			// A recorder's own visibility is decided by the filter alone. It stays visible even if
			// every child under it is hidden.
			node.Visible = _nodeFilter.ShowRecordingServer(info.Recorder.ID);
		}

		/// <summary>
		/// Showing and hiding both hardware level nodes and the nodes below recursively
		/// </summary>
		private void ShowHideHardwareNodeAndBelow(UltraTreeNode node)
		{
			HardwareInfoTree info = (HardwareInfoTree)node.Tag;

			if (node.HasNodes)
			{
				foreach (UltraTreeNode oldNode in node.Nodes)
				{
					ShowHideDeviceNode(oldNode);
				}
			}
			// Hardware is hidden when the filter rejects it, or when it is disabled and
			// ShowDisabledDevices is false.
			node.Visible = _nodeFilter.ShowHardware(info.Hardware.ID) && (ShowDisabledDevices || info.Hardware.Enabled);
		}

		/// <summary>
		/// Showing and hiding a device node.
		/// This node does not have any children.
		/// </summary>
		private void ShowHideDeviceNode(UltraTreeNode node)
		{
			DeviceInfoTree info = (DeviceInfoTree)node.Tag;
			// A device counts as enabled only if both the device and its hardware are enabled.
			node.Visible = _nodeFilter.ShowDevice(info.Device.ID) && (ShowDisabledDevices || (info.Device.Enabled && info.Device.IPHardware.Enabled));
		}

		private void EnsureSelectedNodeIsVisible()
		{
			if (SelectedNodes.Count == 0)
			{
				SelectRootNode();
			}
			else
			{
				if (SelectedNodes[0].Visible)
				{
					SelectedNodes[0].BringIntoView();
				}
				else
				{
					SelectPreviousSiblingOrParent(SelectedNodes[0]);
				}
			}
		}

		#endregion

		#region Child methods for recorders, hardware and devices

		/// <summary>
		/// Add new nodes below a node,
		/// It can be hardware and devices depending on how parameter loadRecorderHierarchy is being set
        /// or just devices if that is what is wanted
		/// </summary>
		/// <param name="recorder"> </param>
		/// <param name="recorderNode"> </param>
		private void CreateRecorderChildNodes(Recorder recorder, UltraTreeNode recorderNode)
		{
			// Whether this is *actually* the "Enabled" setting for the device is determined below and looks at the hardware
			// state as well, both sides needs to be enabled

			switch (_loadHierarchy)
			{
				case LoadHierarchy.RecordersHardwareDevices:
					foreach (IPHardware hardware in recorder.Hardware)
					{
						// With PasswordChange set, only hardware that supports password change
						// gets a node.
						if (_loadHierarchy == LoadHierarchy.RecordersHardwareDevices &&
							(!_hardwareFilter.HasFlag(HardwareFilters.PasswordChange) || hardware.SettingUtilities.HardwarePasswordChangeSupported))
						{
							HardwareInfoTree info = new HardwareInfoTree(hardware);
							UltraTreeNode childNode = new UltraTreeNode(hardware.ID.ToString(), hardware.Name);
							childNode.LeftImages.Add(info.RenderIcon(null));
							childNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
							childNode.Tag = info;

							childNode.Visible = _nodeFilter.ShowHardware(hardware.ID) && (ShowDisabledDevices || hardware.Enabled);
							recorderNode.Nodes.Add(childNode);
						}
					}
					break;
				case LoadHierarchy.RecordersDevices:
					// Device data must be loaded before walking the hardware's devices, because
					// this mode skips the hardware level.
					if (!recorder.DevicesLoaded)
					{
						recorder.EnsureDevicesLoaded();
					}

					foreach (IPHardware hardware in recorder.Hardware)
					{
						CreateDeviceNodes(hardware, recorderNode);
					}
					break;
			}
		}

		/// <summary>
		/// Add new nodes below a node, adding devices under a node 
		/// </summary>
		/// <param name="hardware"> </param>
		/// <param name="nodeToAddDeviceOn"> </param>
		private void CreateDeviceNodes(IPHardware hardware, UltraTreeNode nodeToAddDeviceOn)
		{
			// Whether this is *actually* the "Enabled" setting for the device is determined below and looks at the hardware
			// state as well, both sides needs to be enabled

			foreach (Device device in hardware.Devices)
			{
				// Types are matched exactly against the list given to Load. An empty list yields
				// no device nodes.
				if (_deviceTypes.Contains(device.DeviceType))
				{
					if (!_deviceFilter.HasFlag(DeviceFilters.Ptz) || device.SettingUtilities.IsPtzEnabled)
					{
						if (!_deviceFilter.HasFlag(DeviceFilters.EdgeStorage) || device.SettingUtilities.IsEdgeStorageSupported)
						{
							// The indexer is given the device type with no guard. The type is
							// expected to be registered in RegisteredDeviceTypes.
							RegisteredDeviceType registeredDeviceType = _configurationManager.RegisteredDeviceTypes[device.DeviceType];
							UltraTreeNode childNode = new UltraTreeNode(device.ID.ToString(), device.Name);

							DeviceInfoTree info = new DeviceInfoTree(device, GetImageListBitmap(registeredDeviceType.PrimaryIconNumber), registeredDeviceType.SortOrder);
							childNode.LeftImages.Add(info.RenderIcon(null));
							childNode.Tag = info;

							childNode.Visible = _nodeFilter.ShowDevice(device.ID) && (ShowDisabledDevices || (device.Enabled && device.IPHardware.Enabled));

							nodeToAddDeviceOn.Nodes.Add(childNode);
						}
					}
				}
			}
		}

		#endregion

		#region Expand and load on demand methods

		/// <summary>
		/// Children are loaded before the selection is applied, so the selected node already has
		/// its subtree.
		/// </summary>
		protected override void OnBeforeSelect(BeforeSelectEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			try
			{
				// The base handler runs only when something is being selected. An empty selection
				// never reaches it.
				if (e.NewSelections.Count > 0)
				{
					CheckForLoadOfChildNodes(e.NewSelections[0], true);
					base.OnBeforeSelect(e);
				}
			}
			catch (Exception exception)
			{
				// An exception that is not rethrown cancels the select or expand, leaving the node
				// in its previous state.
				if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
				{
					throw;
				}
				if (e != null)
				{
					e.Cancel = true;
				}
			}
		}

		protected override void OnBeforeExpand(CancelableNodeEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			try
			{
				CheckForLoadOfChildNodes(e.TreeNode, false);
				base.OnBeforeExpand(e);
			}
			catch (Exception exception)
			{
				if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
				{
					throw;
				}
				if (e != null)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Loads each node's childnodes if it further down has childes if not already loaded. 
		/// </summary>
		/// <param name="node"> The node to load childnodes for. </param>
		/// <param name="ensureLoadDevices"> Also ensure that the devices of a recorder node are loaded </param>
		private void CheckForLoadOfChildNodes(UltraTreeNode node, bool ensureLoadDevices)
		{
			string text;
			Recorder recorder;

			// While loading, the node label is temporarily formatted with this resource. The
			// resource's format argument receives the current label.
			text = ensureLoadDevices ? Properties.Forms.TreeNodeLoading : Properties.Forms.TreeNodeExpanding;

			RecorderInfoTree recorderInfoTree = node.Tag as RecorderInfoTree;
			if (recorderInfoTree != null)
			{
				// Select a Recording Server

				recorder = recorderInfoTree.Recorder;
				string textBefore = node.Text;

				// Load childnodes if not already loaded
				if (!recorderInfoTree.ChildrenLoaded)
				{
					try
					{
						// The label is restored in finally even if loading throws. ChildrenLoaded
						// is set only on success, so a failed load is retried next time.
						UpdateNodeText(node, text);
						CreateRecorderChildNodes(recorder, node);
						DisableUnavailableNodesUnder(node);
						recorderInfoTree.ChildrenLoaded = true;
					}
					finally
					{
						ResetNodeText(node, textBefore);
					}
				}

				// Load devices if not already loaded
				if (ensureLoadDevices)
				{
					if (!recorder.DevicesLoaded)
					{
						try
						{
							UpdateNodeText(node, Properties.Forms.TreeNodeLoading);
							recorder.EnsureDevicesLoaded();
						}
						finally
						{
							ResetNodeText(node, textBefore);
						}
					}
				}

				return;
			}

			HardwareInfoTree hardwareInfoTree = node.Tag as HardwareInfoTree;
			if (hardwareInfoTree != null)
			{
				// Select a hardware

				if (!hardwareInfoTree.ChildrenLoaded)
				{
					// Load device (camera) childnodes if not already loaded
					string textBefore = node.Text;
					try
					{
						UpdateNodeText(node, text);
						IPHardware hardware = hardwareInfoTree.Hardware;
						CreateDeviceNodes(hardware, node);
						DisableUnavailableNodesUnder(node);
						hardwareInfoTree.ChildrenLoaded = true;
					}
					finally
					{
						ResetNodeText(node, textBefore);
					}
				}

				return;
			}
		}

		/// <summary>
		/// Update repaints the temporary label while updates are still enabled, then BeginUpdate
		/// suspends painting during the load. ResetNodeText reverses both steps in the opposite
		/// order.
		/// </summary>
		private void UpdateNodeText(UltraTreeNode node, string tempStr)
		{
			node.Text = string.Format(CultureInfo.InvariantCulture, tempStr, node.Text);
			Update();
			BeginUpdate();
		}

		private void ResetNodeText(UltraTreeNode node, string textBefore)
		{
			node.Text = textBefore;
			EndUpdate();
			Update();
		}

		#endregion

		#region Check state synchronization methods

		/// <summary>
		/// Called on every node that is Checked.  Depending on the mode, will propogate
		/// the check or uncheck operation to subnodes.
		/// </summary>
		/// <param name="e"> </param>
		protected override void OnAfterCheck(NodeEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			try
			{
				DisableUnavailableNodesUnder(e.TreeNode);
				base.OnAfterCheck(e);
			}
			catch (Exception exception)
			{
				if (StaticApp.App.ShowExceptionCheck4Rethrow(exception))
				{
					throw;
				}
			}
		}

		private void DisableUnavailableNodesUnder(UltraTreeNode parentNode)
		{
			if (_checkedNodeBehavior != CheckedNodeBehavior.ParentsOverrideChildren)
			{
				return;
			}
			// Propagation starts only from checkbox nodes at level 0 or 1, meaning the root or a
			// recorder.
			if (parentNode.NodeStyleResolved != NodeStyle.CheckBox || parentNode.Level > 1)
			{
				return;
			}

			bool isChecked = parentNode.CheckedState == CheckState.Checked;
			// The node that was clicked keeps its own enabled state. Only its descendants change.
			DisableUnavailableNodesUnderRecursive(parentNode, isChecked, true);
		}

		private void DisableUnavailableNodesUnderRecursive(UltraTreeNode node, bool shouldDisable, bool isActionNode)
		{
			if (!isActionNode)
			{
				if (shouldDisable)
				{
					// A disabled descendant is also unchecked, so a checked parent never sits
					// above checked children.
					node.CheckedState = CheckState.Unchecked;
					node.Enabled = false;
				}
				else
				{
					node.Enabled = true;
				}
			}

			foreach (UltraTreeNode childNode in node.Nodes)
			{
				DisableUnavailableNodesUnderRecursive(childNode, shouldDisable, false);
			}
		}

		/// <summary>
		/// Different modes for how checking a node occurs for synchronization through the device tree.
		/// </summary>
		public enum CheckedNodeBehavior
		{
			/// <summary>
			/// Simple check checkstate, no disable, no other handling
			/// </summary>
			Default = 0,

			/// <summary>
			/// Parent nodes override children, sets the checkbox enabled state false on nodes from hardware level that's not checked 
			/// </summary>
			// checking the parent will:
			// a) disable unavailable nodes below
			// b) clear non-enabled child nodes
			ParentsOverrideChildren = 1,
		}

		#endregion

		#region Hierarchy load options

		/// <summary>
		/// The different options for how to load the tree show in the recorders plugin.
		/// </summary>
		public enum LoadHierarchy
		{
			/// <summary>
			/// Recording server / Hardware / Devices
			/// </summary>
			RecordersHardwareDevices = 0,

			/// <summary>
			/// Recording server / Devices
			/// </summary>
			RecordersDevices = 1,
		}

		#endregion

		#region Dispose and initialization/generated code methods

		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///     Required method for Designer support - do not modify
		///     the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			UltraTreeColumnSet columnSet = new UltraTreeColumnSet();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// _ColumnSettings
			// 
			ColumnSettings.RootColumnSet = columnSet;
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
