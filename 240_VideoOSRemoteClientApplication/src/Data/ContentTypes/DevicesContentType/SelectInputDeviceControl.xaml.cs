/*
 * A WPF control that shows input devices as a tree. When the control loads, the tree is filled
 * from the input groups in the server configuration. Expanding a node hands the work back to the
 * base class, which adds that group's child groups and inputs.
 */
#pragma warning disable 618
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Util;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType
{
	/// <summary>
	/// Interaction logic for SelectInputDeviceControl.xaml
	/// </summary>
	public sealed partial class SelectInputDeviceControl : SelectDeviceControlBase<Input, InputGroup>
	{
		#region Statics

		/// <summary>
		/// Passed to the base constructor together with the cursor.
		/// </summary>
		private const string ScTreeInputDeviceImage = "ScTreeInputDeviceImage";

		#endregion

		#region Construction

		public SelectInputDeviceControl([NotNull] Cursor cursor) : base(ScTreeInputDeviceImage, cursor)
		{
			InitializeComponent();

			// Runs after InitializeComponent, which creates _inputDeviceTreeView, the tree view
			// that DeviceTreeView hands to the base class.
			Attach();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Synchronous expansion handler that passes the expanded node's arguments to the base
		/// class so it can add child nodes.
		/// </summary>
		private void _inputDeviceTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
		{
			ItemHasBeenExpandedAddDeviceGroupTreeNodes(args);
		}

		#endregion

		#region Abstract base implementations

		[NotNull]
		protected override LoadAndGrowTreeView DeviceTreeView => _inputDeviceTreeView;

		protected override void AddDeviceGroupTreeNodes(InputGroup inputGroup, TreeViewItemData data, List<TreeViewItemData> treeViewItemsData)
		{
			// Splits the group into its nested groups and its inputs for the shared base routine.
			AddDeviceGroupTreeNodes(inputGroup.InputGroups, inputGroup.Inputs, data, treeViewItemsData);
		}

		#endregion

		#region Event handlers

		private void _selectDeviceControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Builds the tree only once the control has loaded, starting from the top-level input
			// groups.
			InitializeDeviceTreeView(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.InputGroups);
		}

		#endregion
	}
}
