/*
 * Generic WPF control that shows device groups and devices as a tree that grows on demand. It also
 * lets the user drag the selected devices out as a list of their ids. InitializeDeviceTreeView
 * builds the root nodes once, sorts them and expands a chain of first children. Each later expand
 * event calls ItemHasBeenExpandedAddDeviceGroupTreeNodes, which has the derived class list a
 * group's subgroups and devices through the protected helper. A derived constructor must call
 * Attach once its tree view exists, and Dispose calls Detach only once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using UserControl = System.Windows.Controls.UserControl;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType
{
	using Application = VideoOS.RemoteClient.Application.Application;

	public abstract partial class SelectDeviceControlBase<TDevice, TDeviceGroup> : UserControl, IDisposable
		where TDevice : Device
		where TDeviceGroup : Group
	{
		private const string ScTreeServerSiteImage = "ScTreeServerSiteImage";
		private const string ScTreeGroupImage = "ScTreeGroupImage";
		private const string ScTreeServerSiteErrorImage = "ScTreeServerSiteErrorImage";
		/// <summary>
		/// The field is static in a generic class, so each closed TDevice/TDeviceGroup combination
		/// holds one comparer and shares it across instances.
		/// </summary>
		private static TreeNodeSortComparer _nodeComparer;

		/// <summary>
		/// This is how many levels ExpandRootNodes opens along the first-child chain. With the
		/// default of 2, the first root and its first child are expanded.
		/// </summary>
		protected virtual ushort ExpandedRootNodesDepthInit { get; } = 2;

		/// <summary>
		/// When this is false, only the management server whose ServerId equals MasterServerId gets
		/// a node.
		/// </summary>
		protected virtual bool ShowMfaChildServers { get; } = true;

		/// <summary>
		/// Set by the first disposing call, so later calls to Dispose skip Detach.
		/// </summary>
		protected bool _disposed = false;

		/// <exception cref="ArgumentNullException"><paramref name="treeViewDeviceIconResourceId"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="deviceCursor"/> is <see langword="null"/>.</exception>
		protected SelectDeviceControlBase([NotNull] string treeViewDeviceIconResourceId, [NotNull] System.Windows.Input.Cursor deviceCursor)
		{
			treeViewDeviceIconResourceId.NullCheck();
			deviceCursor.NullCheck();
			TreeViewDeviceIconResourceId = treeViewDeviceIconResourceId;
			DeviceCursor = deviceCursor;
		}

		/// <summary>
		/// This reads DeviceTreeView, so it cannot run before the derived control has built its
		/// tree view.
		/// </summary>
		protected void Attach()
		{
			DeviceTreeView.SelectedItemsDraggedEvent += DeviceTreeViewOnSelectedItemsDraggedEvent;
			GiveFeedback += OnGiveFeedback;
		}

		/// <summary>
		/// This must mirror Attach exactly, so that both handlers are removed.
		/// </summary>
		protected void Detach()
		{
			DeviceTreeView.SelectedItemsDraggedEvent -= DeviceTreeViewOnSelectedItemsDraggedEvent;
			GiveFeedback -= OnGiveFeedback;
		}

		[NotNull]
		protected abstract LoadAndGrowTreeView DeviceTreeView { get; }

		/// <summary>
		/// Fills an expanded group node with its subgroups and devices, as the derived control adds them.
		/// </summary>
		protected void ItemHasBeenExpandedAddDeviceGroupTreeNodes(ItemHasBeenExpandedSynchronousArgs args)
		{
			// Device nodes fall through here, and their ChildItemDatas is left unset.
			if (args.Data.Identifier is TDeviceGroup deviceGroup)
			{
				var treeViewItemsData = new System.Collections.Generic.List<TreeViewItemData>();
				AddDeviceGroupTreeNodes(deviceGroup, args.Data, treeViewItemsData);
				args.ChildItemDatas = treeViewItemsData;
			}
		}

		/// <summary>
		/// Drags the selected devices by their ids, as the system pane does; group nodes are not dragged.
		/// </summary>
		private void DeviceTreeViewOnSelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
		{
			var draggedDeviceIdList = new VideoOS.RemoteClient.Application.DragDrop.DraggedDeviceIdList();
			// Identifiers are the group or device objects that AddTreeNode stored. OfType keeps
			// only TDevice and maps each one to its DeviceId.
			draggedDeviceIdList.AddRange(args.DraggedData.Select(data => data.Identifier).OfType<TDevice>().Select(device => device.DeviceId));
			// A selection that holds only groups starts no drag at all.
			if (draggedDeviceIdList.Count == 0)
				return;

			var dataObject = new System.Windows.Forms.DataObject();
			// The list is stored under its own type, so a drop target reads it back with that type
			// as the key.
			dataObject.SetData(typeof(VideoOS.RemoteClient.Application.DragDrop.DraggedDeviceIdList), draggedDeviceIdList);
			VideoOS.RemoteClient.Application.Common.Utils.DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.Copy);
		}

		/// <summary>
		/// Handles Give Feeback.
		/// </summary>
		private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if ((e.Effects == DragDropEffects.Move) || (e.Effects == DragDropEffects.Copy))
			{
				// If our preferred effect is applied display the preferred cursor and prevent default cursor.
				e.UseDefaultCursors = false;
				Mouse.SetCursor(DeviceCursor);
			}
			else
			{
				// Otherwise allow default cursor.
				e.UseDefaultCursors = true;
			}

			// Marking the event handled stops it from routing further, whichever cursor branch was
			// taken.
			e.Handled = true;
		}

		private static TreeNodeSortComparer NodeComparer
		{
			get
			{
				// The comparer is created at the first sort and then reused.
				_nodeComparer = _nodeComparer ?? new TreeNodeSortComparer(true, true, true);
				return _nodeComparer;
			}
		}

		[NotNull]
		private System.Windows.Input.Cursor DeviceCursor { get; }

		/// <summary>
		/// These image properties, like TreeGroupImage and TreeImageServerDisconnected, create a
		/// new Lazy on each read, so the resource is looked up on the tree view every time. A
		/// missing resource, or one that is not a BitmapImage, yields null.
		/// </summary>
		[NotNull]
		private Lazy<BitmapSource> TreeImageServer
		{
			get
			{
				return new Lazy<BitmapSource>(() => DeviceTreeView.TryFindResource(ScTreeServerSiteImage) as BitmapImage);
			}
		}

		[NotNull]
		private Lazy<BitmapSource> TreeGroupImage
		{
			get
			{
				return new Lazy<BitmapSource>(() => DeviceTreeView.TryFindResource(ScTreeGroupImage) as BitmapImage);
			}
		}

		[NotNull]
		private Lazy<BitmapSource> TreeImageServerDisconnected
		{
			get
			{
				return new Lazy<BitmapSource>(() => DeviceTreeView.TryFindResource(ScTreeServerSiteErrorImage) as BitmapImage);
			}
		}

		/// <summary>
		/// Set at the end of InitializeDeviceTreeView, which makes that method run only once.
		/// </summary>
		private bool IsTreeViewLoaded { get; set; }

		/// <summary>
		/// The identifier is the model object itself, which the expand and drag handlers read back.
		/// Groups pass true for hasPossibleSubItems and devices pass false.
		/// </summary>
		private void AddTreeNode(object identifier, string nodeText,
			bool hasPossibleSubItems, BitmapSource nodeImage, TreeViewItemData parent, System.Collections.Generic.List<TreeViewItemData> addNodeToThisCollection)
		{
			var treeViewItemData = new TreeViewItemData(identifier, nodeText, hasPossibleSubItems, parent, null);
			TreeViewProperties.SetNodeImage(treeViewItemData, new VideoOSIconBitmapSource { BitmapSource = nodeImage });
			addNodeToThisCollection.Add(treeViewItemData);
		}

		private void AddGroupSubgroupTreeNodes(TDeviceGroup subgroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			// A management server group that is not allowed gets no node, so its whole subtree
			// stays hidden.
			if (subgroup.IsManagementServer)
			{
				if (IsManagementServerAllowed(subgroup))
					AddTreeNode(subgroup, subgroup.Name, true, GetServerNodeImage(subgroup), data, treeViewItemsData);
			}
			else
				AddTreeNode(subgroup, subgroup.Name, true, TreeGroupImage.Value, data, treeViewItemsData);
		}

		private BitmapSource GetServerNodeImage(TDeviceGroup group)
		{
			// A null ServerInfo counts as connected. Only a non-zero Error selects the
			// disconnected image.
			if (group.ServerInfo != null && group.ServerInfo.Error != 0)
			{
				return TreeImageServerDisconnected.Value;
			}

			return TreeImageServer.Value;
		}

		/// <summary>
		/// Expands only the first item at each level, going down its SubItems until depthLevel
		/// reaches zero. Example with depthLevel 2: the first root is expanded, the call recurses
		/// with 1 and expands that root's first subitem, then recurses with 0 and stops. The loop
		/// body always returns, so it acts as an if. An empty list ends the walk early, and the
		/// &gt;= 1 test keeps the ushort from wrapping below zero.
		/// </summary>
		private void ExpandRootNodes(System.Collections.Generic.List<TreeViewItemData> treeViewItemsData, ushort depthLevel)
		{
			while (depthLevel >= 1)
			{
				var itemToExpand = treeViewItemsData.FirstOrDefault();

				if (itemToExpand != null)
				{
					itemToExpand.IsExpanded = true;
					depthLevel--;
					ExpandRootNodes(itemToExpand.SubItems, depthLevel);
				}

				return;
			}
		}

		private void AddDevicesSubGroupTreeNodes(System.Collections.ObjectModel.ReadOnlyCollection<TDeviceGroup> groups, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			foreach (var group in groups)
			{
				AddGroupSubgroupTreeNodes(group, data, treeViewItemsData);
			}
		}

		private void AddDevicesTreeNodes(System.Collections.ObjectModel.ReadOnlyCollection<TDevice> devices, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			foreach (var device in devices)
			{
				AddTreeNode(device, device.Name, false, GetIconForDevice(device), data, treeViewItemsData);
			}
		}

		[NotNull]
		private Lazy<BitmapSource> TreeViewDeviceIcon
		{
			get
			{
				return new Lazy<BitmapSource>(() => DeviceTreeView.TryFindResource(TreeViewDeviceIconResourceId) as BitmapImage);
			}
		}

		/// <summary>
		/// The default returns the icon named by the resource id given to the constructor.
		/// Subclasses may choose an icon per device.
		/// </summary>
		protected virtual BitmapSource GetIconForDevice(TDevice device)
		{
			return TreeViewDeviceIcon.Value;
		}

		[NotNull]
		private string TreeViewDeviceIconResourceId { get; }

		/// <summary>
		/// Subgroups are added before devices, but the final sort over the whole list decides the
		/// order shown, not the order of insertion.
		/// </summary>
		protected void AddDeviceGroupTreeNodes(System.Collections.ObjectModel.ReadOnlyCollection<TDeviceGroup> deviceGroups, System.Collections.ObjectModel.ReadOnlyCollection<TDevice> devices, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			AddDevicesSubGroupTreeNodes(deviceGroups, data, treeViewItemsData);
			AddDevicesTreeNodes(devices, data, treeViewItemsData);

			treeViewItemsData.Sort(NodeComparer);
		}

		/// <summary>
		/// The derived class picks which subgroup and device collections of the group are passed to
		/// the helper above.
		/// </summary>
		protected abstract void AddDeviceGroupTreeNodes(TDeviceGroup deviceGroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData);

		protected void InitializeDeviceTreeView(System.Collections.ObjectModel.ReadOnlyCollection<TDeviceGroup> deviceGroups)
		{
			if (IsTreeViewLoaded)
			{
				return;
			}

			var treeViewItemsData = new System.Collections.Generic.List<TreeViewItemData>();

			// The groups are copied into a new list before the loop, and each root node is added
			// with a null parent.
			var groups = new System.Collections.Generic.List<TDeviceGroup>(deviceGroups);
			foreach (var group in groups)
			{
				AddGroupSubgroupTreeNodes(group, null, treeViewItemsData);
			}

			treeViewItemsData.Sort(NodeComparer);

			// The items source is set before ExpandRootNodes sets IsExpanded on the root data.
			DeviceTreeView.ItemsSource = treeViewItemsData;

			ExpandRootNodes(treeViewItemsData, ExpandedRootNodesDepthInit);

			IsTreeViewLoaded = true;
		}

		private bool IsManagementServerAllowed(TDeviceGroup group)
		{
			// The master management server is always allowed, whatever the value of
			// ShowMfaChildServers.
			return ShowMfaChildServers || group.ServerId == Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path does work, and it does it once.
			if (!disposing || _disposed)
			{
				return;
			}

			_disposed = true;

			Detach();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
