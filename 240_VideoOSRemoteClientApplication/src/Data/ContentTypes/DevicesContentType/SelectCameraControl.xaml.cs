/*
 * Shows the server's camera groups as a lazily grown tree for picking and dragging cameras, with
 * the shared tree logic in the base class. This class supplies the camera tree view, the camera
 * group collections, and a separate icon for cameras that have PTZ enabled.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType
{
	using Application = VideoOS.RemoteClient.Application.Application;

	/// <summary>
	/// Interaction logic for SelectCameraControl.xaml
	/// </summary>
	public sealed partial class SelectCameraControl : SelectDeviceControlBase<Camera, CameraGroup>
	{
		private const string ScTreeCameraImage = "ScTreeCameraImage";
		private const string ScTreePtzCameraImage = "ScTreePTZCameraImage";
		/// <exception cref="ArgumentNullException"><paramref name="cursor"/> is <see langword="null"/>.</exception>
		public SelectCameraControl([NotNull] System.Windows.Input.Cursor cursor)
			: base(ScTreeCameraImage, cursor)
		{
			// Attach subscribes through DeviceTreeView, which returns _cameraTreeView, so it has
			// to run after InitializeComponent.
			InitializeComponent();
			Attach();
		}

		private void _cameraTreeView_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
		{
			ItemHasBeenExpandedAddDeviceGroupTreeNodes(args);
		}

		private void _selectDeviceControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The base builds the root nodes only on the first call, so a later Loaded event
			// leaves the tree as it is.
			InitializeDeviceTreeView(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups);
		}

		private Lazy<BitmapSource> TreeViewPtzCameraIcon
		{
			get
			{
				// Each read creates a new Lazy, so the resource is looked up on every call. A
				// missing resource, or one that is not a BitmapImage, gives null.
				return new Lazy<BitmapSource>(() => DeviceTreeView.TryFindResource(ScTreePtzCameraImage) as BitmapImage);
			}
		}

		#region Overrides of SelectDeviceControlBase<Camera,CameraGroup>
		[NotNull]
		protected override LoadAndGrowTreeView DeviceTreeView
		{
			get
			{
				return _cameraTreeView;
			}
		}

		protected override void AddDeviceGroupTreeNodes(CameraGroup cameraGroup, TreeViewItemData data, System.Collections.Generic.List<TreeViewItemData> treeViewItemsData)
		{
			// Subgroups and cameras are added and then sorted together by the base helper.
			AddDeviceGroupTreeNodes(cameraGroup.CameraGroups, cameraGroup.Cameras, data, treeViewItemsData);
		}

		protected override BitmapSource GetIconForDevice(Camera camera)
		{
			// Cameras without PTZ get the "ScTreeCameraImage" icon that was passed to the base
			// constructor.
			if (!camera.PtzSettings.PtzEnabled)
			{
				return base.GetIconForDevice(camera);
			}

			return TreeViewPtzCameraIcon.Value;
		}
		#endregion
	}
}
