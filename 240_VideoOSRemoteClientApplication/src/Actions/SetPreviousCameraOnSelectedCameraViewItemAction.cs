/*
 * Moves the selected camera view item to the camera before its current one among all configured
 * cameras, wrapping from the first to the last. The camera list comes from
 * SetNextCameraOnSelectedCameraViewItemAction.GetAllCamerasSorted, which copies AllCameras and
 * sorts them by name with StringLogicalComparer, so both directions walk the same order. After the
 * guards, the current camera is looked up by the item's CameraId and the chosen neighbour's device
 * id is sent to the containing grid for temporary display.
 */
using System;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// This action is needed for action buttons! Do not delete or modify!!!
	/// </summary>
	public class SetPreviousCameraOnSelectedCameraViewItemAction : ActionBase, IButtonAction
	{
		/// <inheritdoc />
		public override Guid Id
		{
			get { return new Guid("5A9A0527-E4FD-49EE-890A-684005BD11E2"); }
		}

		/// <inheritdoc />
		public override bool PluginLicenseOk
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override MethodInfo MethodInfo
		{
			get { return GetType().GetMethod("SetPreviousCameraOnSelectedCameraViewItem"); }
		}

		/// <inheritdoc />
		public override IActionGroup Group
		{
			get { return ActionGroupManager.AddGroup("Views"); }
		}

		/// <inheritdoc />
		public override bool ApiVisible
		{
			get { return true; }
		}

		/// <summary>
		/// This action will change the camera on the selected CameraViewItem to the previous one camera in the list.
		/// </summary>
		public void SetPreviousCameraOnSelectedCameraViewItem()
		{
			VideoOS.Shared.ServerAPI.Camera oldCamera = null;
			CameraViewItem viewItem = null;

			// Each guard below returns silently; later checks read SelectedWorkroom.ViewSelector
			// only after the workroom is known to be a views tab.
			if (!IsReady)
			{
				return;
			}

			// This action only supported for view tabs
			if (!(SelectedWorkroom is ViewsTabWorkroom))
			{
				return;
			}

			if (SelectedWorkroom?.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
			{
				return;
			}

			if (SelectedWorkroom.ViewSelector.SelectedView == null)
			{
				return;
			}

			if (!(SelectedWorkroom.ViewSelector.SelectedViewItem is CameraViewItem))
			{
				return;
			}

			viewItem = (CameraViewItem)SelectedWorkroom.ViewSelector.SelectedViewItem;
			// A null result here, from an id the configuration does not know, makes the selection
			// fall back to the last camera in the sorted list.
			oldCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
			var cameraList = SetNextCameraOnSelectedCameraViewItemAction.GetAllCamerasSorted(ControllerManager);
			// With no cameras configured there is nothing to pick, so the action stops before
			// First or Last could be called on an empty list.
			if (cameraList.Count == 0) return;

			// Switch to the Last camera:
			Camera nextCamera = cameraList.Last();
			// Example with sorted names [Cam1, Cam2, Cam3]: current Cam3 gives index 2 and picks
			// Cam2; current Cam1 gives index 0 and wraps to Cam3.
			if (cameraList.Count > 1 && oldCamera != null && cameraList.Contains(oldCamera))
			{
				int index = cameraList.IndexOf(oldCamera);
				if (index > 0)
					nextCamera = cameraList[index - 1];
				else
					nextCamera = cameraList.Last();
			}

			var cameraContentHolder = viewItem.GetContentHolder(SelectedWorkroom) as CameraContentHolder;
			if (cameraContentHolder != null)
			{
				// No grid call is made when the holder already shows the target device, which
				// happens for a single-camera list showing that camera.
				if (cameraContentHolder.CameraDevice == null || cameraContentHolder.CameraDevice.DeviceId != nextCamera.DeviceId)
				{
					ContentGrid containingGrid = cameraContentHolder.ContainingGrid;
					// The grid receives the item's index in the selected view's ViewItems together
					// with the target device id.
					containingGrid?.ShowCameraTemporarily(SelectedWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(viewItem), nextCamera.DeviceId);
				}
			}
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
