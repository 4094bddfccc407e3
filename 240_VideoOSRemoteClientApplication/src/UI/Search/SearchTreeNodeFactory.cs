/*
 * Adjusts the nodes that the shared tree node factory creates, for use in the search tree. It sets
 * which nodes are selectable, picks camera icons, expands the current view and leaves out some
 * node kinds. Views are selectable only when they contain a camera item, and camera groups only
 * when they hold cameras. View item nodes are built only for camera and platform items. The PTZ
 * and plain camera icons are loaded once from application resources in the constructor.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.UI.Common.WPF.Host;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	public class SearchTreeNodeFactory : TreeNodeFactory
	{
		#region Constructor

		/// <summary>
		/// TryFindResource with an as-cast leaves BitmapSource null when the key is missing or the
		/// resource is not a BitmapImage.
		/// </summary>
		public SearchTreeNodeFactory(IWorkroom workroom) : base(workroom)
		{
			TreeImageCamera =
				new VideoOSIconBitmapSource
				{
					BitmapSource = System.Windows.Application.Current.TryFindResource("ScTreeCameraImage") as BitmapImage
				};

			TreeImagePtzCamera =
				new VideoOSIconBitmapSource
				{
					BitmapSource = System.Windows.Application.Current.TryFindResource("ScTreePTZCameraImage") as BitmapImage
				};
		}

		#endregion

		internal VideoOSIconSourceBase TreeImageCamera { get; }

		internal VideoOSIconSourceBase TreeImagePtzCamera { get; }

		internal void SetCameraNodeIcon([NotNull]TreeNodeBase node, Camera camera)
		{
			if (camera != null)
			{
				// PTZ-enabled cameras get the PTZ icon; a null camera leaves the icon the base
				// assigned.
				node.IconSource = camera.PtzSettings.PtzEnabled ? TreeImagePtzCamera : TreeImageCamera;
			}
		}

		protected override TreeNodeBase CreateCurrentViewNode(TreeViewModel parentTree)
		{
			var currentViewNode = base.CreateCurrentViewNode(parentTree);
			if (currentViewNode != null)
			{
				currentViewNode.IsExpanded = true;
				if (currentViewNode is ViewNode viewNode)
				{
					viewNode.IsSelectable = viewNode.View.ViewItems.OfType<CameraViewItem>().Any();
				}
			}
			return currentViewNode;
		}

		protected override TreeNodeBase CreateCameraNode(TreeViewModel parentTree, Camera camera, string name)
		{
			var node = base.CreateCameraNode(parentTree, camera, name);
			if (node != null)
			{
				node.IsSelectable = true;
			}
			return node;
		}

		protected override TreeNodeBase CreateViewNode(TreeViewModel parentTree, object header, View view)
		{
			var viewNode = base.CreateViewNode(parentTree, header, view);
			if (viewNode is ViewNode node)
			{
				node.IsSelectable = node.View.ViewItems.OfType<CameraViewItem>().Any();
				// View nodes show no icon in this tree.
				node.IconSource = null;
			}

			return viewNode;
		}

		protected override TreeNodeBase CreateViewItemNode(TreeViewModel parentTree, ViewItemBase viewItem, object header, bool isOnCurrentView, int viewItemIndex)
		{
			// Any other kind of view item gets no node, since treeNode stays null.
			TreeNodeBase treeNode = null;
			if (viewItem is CameraViewItem cameraViewItem)
			{
				treeNode = base.CreateViewItemNode(parentTree, viewItem, header, isOnCurrentView, viewItemIndex);
				if (treeNode != null)
				{
					treeNode.IsSelectable = true;
					// The as-cast gives null when the device is not a Camera, and
					// SetCameraNodeIcon then keeps the existing icon.
					var camera = ServerConfiguration.GetDevice(cameraViewItem.CameraId) as Camera;
					SetCameraNodeIcon(treeNode, camera as Camera);
				}
			}
			else if (viewItem is PlatformViewItem platformViewItem)
			{
				treeNode = base.CreateViewItemNode(parentTree, viewItem, header, isOnCurrentView, viewItemIndex);
				if (treeNode != null)
				{
					treeNode.IsSelectable = true;
					// Platform items take their icon from the embedded camera they reference.
					var camera = ServerConfiguration.GetDevice(platformViewItem.EmbeddedCameraId) as Camera;
					SetCameraNodeIcon(treeNode, camera as Camera);
				}
			}

			return treeNode;
		}

		protected override TreeNodeBase CreateCameraGroupNode(TreeViewModel parentTree, CameraGroup cameraGroup)
		{
			var cameraGroupNode = base.CreateCameraGroupNode(parentTree, cameraGroup);
			if (cameraGroupNode != null && cameraGroup.Cameras != null && cameraGroup.Cameras.Count > 0)
			{
				cameraGroupNode.IsSelectable = true;
			}
			return cameraGroupNode;
		}

		protected override TreeNodeBase CreateSmartWallGroupNode(TreeViewModel parentTree)
		{
			// No smart wall group node is created for the search tree.
			return null;
		}
	}
}
