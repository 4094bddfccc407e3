/*
 * Shows the server's output groups as a tree for picking and dragging outputs, while the base
 * class does the tree building, sorting and drag handling. This class gives the output tree view,
 * the root output groups, and each group's subgroups and outputs, and keeps the default device
 * icon.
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
	/// Interaction logic for SelectOutputControl.xaml
	/// </summary>
	public sealed partial class SelectOutputControl : SelectDeviceControlBase<Output, OutputGroup>
	{
		private const string ScTreeOutputImage = "ScTreeOutputImage";
		/// <exception cref="ArgumentNullException"><paramref name="cursor"/> is <see langword="null"/>.</exception>
		public SelectOutputControl([NotNull] System.Windows.Input.Cursor cursor)
			: base(ScTreeOutputImage, cursor)
		{
			// Attach reaches _outputTreeView through DeviceTreeView, so it runs after
			// InitializeComponent.
			InitializeComponent();
			Attach();
		}

		private void _outputTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
		{
			// The base fills children only for group nodes, not for output nodes.
			ItemHasBeenExpandedAddDeviceGroupTreeNodes(args);
		}

		private void _selectDeviceControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The tree is built only on the first Loaded event, and later calls return at once.
			InitializeDeviceTreeView(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.OutputGroups);
		}

		#region Overrides of SelectDeviceControlBase<Output,OutputGroup>
		[NotNull]
		protected override LoadAndGrowTreeView DeviceTreeView
		{
			get
			{
				return _outputTreeView;
			}
		}

		protected override void AddDeviceGroupTreeNodes(OutputGroup outputGroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			// OutputGroups and Outputs are merged into one list and then sorted together.
			AddDeviceGroupTreeNodes(outputGroup.OutputGroups, outputGroup.Outputs, data, treeViewItemsData);
		}
		#endregion
	}
}
