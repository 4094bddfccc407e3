/*
 * Shows the server's input groups as a tree for picking and dragging inputs, with all tree
 * building, sorting and dragging done by the base class. It supplies only the input tree view, the
 * root input groups, and each group's subgroups and inputs, and it keeps the default device icon.
 */
using System;
using System.Windows;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType
{
	using Application = VideoOS.RemoteClient.Application.Application;

	/// <summary>
	/// Interaction logic for SelectInputControl.xaml
	/// </summary>
	public sealed partial class SelectInputControl : SelectDeviceControlBase<Input, InputGroup>
	{
		private const string ScTreeInputImage = "ScTreeInputImage";
		/// <exception cref="ArgumentNullException"><paramref name="cursor"/> is <see langword="null"/>.</exception>
		public SelectInputControl([NotNull] System.Windows.Input.Cursor cursor)
			: base(ScTreeInputImage, cursor)
		{
			// Attach goes through DeviceTreeView, which is _inputTreeView, so it must follow
			// InitializeComponent.
			InitializeComponent();
			Attach();
		}

		private void _inputTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
		{
			// For group nodes, the base fills the children from AddDeviceGroupTreeNodes below.
			// Input nodes get nothing.
			ItemHasBeenExpandedAddDeviceGroupTreeNodes(args);
		}

		private void _selectDeviceControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Repeated Loaded events do not rebuild the tree, because the base builds it once.
			InitializeDeviceTreeView(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.InputGroups);
		}

		#region Overrides of SelectDeviceControlBase<Input,InputGroup>
		[NotNull]
		protected override LoadAndGrowTreeView DeviceTreeView
		{
			get
			{
				return _inputTreeView;
			}
		}

		protected override void AddDeviceGroupTreeNodes(InputGroup inputGroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			// InputGroups and Inputs are added to the same list and then sorted together.
			AddDeviceGroupTreeNodes(inputGroup.InputGroups, inputGroup.Inputs, data, treeViewItemsData);
		}
		#endregion
	}
}
