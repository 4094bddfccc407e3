/*
 * Shows the server's microphone groups as a tree for picking and dragging microphones, with the
 * building, sorting and drag logic left to the base class. This class gives only the microphone
 * tree view, the root microphone groups, and each group's subgroups and microphones, and every
 * microphone uses the single "ScTreeMicrophoneImage" icon.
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
	/// Interaction logic for SelectMicrophoneControl.xaml
	/// </summary>
	public sealed partial class SelectMicrophoneControl : SelectDeviceControlBase<Microphone, MicrophoneGroup>
	{
		private const string ScTreeMicrophoneImage = "ScTreeMicrophoneImage";
		/// <exception cref="ArgumentNullException"><paramref name="cursor"/> is <see langword="null"/>.</exception>
		public SelectMicrophoneControl([NotNull] System.Windows.Input.Cursor cursor)
			: base(ScTreeMicrophoneImage, cursor)
		{
			// Attach subscribes through DeviceTreeView, which is _microphoneTreeView, so it must
			// come after InitializeComponent.
			InitializeComponent();
			Attach();
		}

		private void _microphoneTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
		{
			// Only an expanded group node gets children. Microphone nodes are ignored by the base.
			ItemHasBeenExpandedAddDeviceGroupTreeNodes(args);
		}

		private void _selectDeviceControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Only the first call builds the root nodes, so reloading the control keeps the
			// existing tree.
			InitializeDeviceTreeView(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups);
		}

		#region Overrides of SelectDeviceControlBase<Microphone,MicrophoneGroup>
		[NotNull]
		protected override LoadAndGrowTreeView DeviceTreeView
		{
			get
			{
				return _microphoneTreeView;
			}
		}

		protected override void AddDeviceGroupTreeNodes(MicrophoneGroup microphoneGroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			// Subgroups and microphones go into one list, which is then sorted as a whole.
			AddDeviceGroupTreeNodes(microphoneGroup.MicrophoneGroups, microphoneGroup.Microphones, data, treeViewItemsData);
		}
		#endregion
	}
}
