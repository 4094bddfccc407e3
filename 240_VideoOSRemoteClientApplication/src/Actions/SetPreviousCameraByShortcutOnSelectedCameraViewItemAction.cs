/*
 * Moves the selected camera view item to the camera before its current one in the list from
 * SetNextCameraByShortcutOnSelectedCameraViewItemAction.GetAllCamerasWithShortcutsSorted, wrapping
 * from the first entry to the last. A chain of guards runs first, then the current camera is
 * looked up by the item's CameraId, its neighbour is picked, and that device id is passed to the
 * containing grid for temporary display. Any failed precondition ends the call silently.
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
	public class SetPreviousCameraByShortcutOnSelectedCameraViewItemAction : ActionBase, IButtonAction
	{
		/// <inheritdoc />
		public override Guid Id
		{
			get { return new Guid("1B026A36-C714-4629-951C-FF2EE9CAF29A"); }
		}

		/// <inheritdoc />
		public override bool PluginLicenseOk
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override MethodInfo MethodInfo
		{
			get { return GetType().GetMethod("SetPreviousCameraByShortcutOnSelectedCameraViewItem"); }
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
		/// This action will change the camera on the selected CameraViewItem to the previous camera which had a shortcut.
		/// </summary>
		public void SetPreviousCameraByShortcutOnSelectedCameraViewItem()
		{
			VideoOS.Shared.ServerAPI.Camera oldCamera = null;
			CameraViewItem viewItem = null;

			// Every guard below returns without feedback, so a shortcut pressed outside a live
			// views tab with a selected camera item does nothing.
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
			// If the configuration has no camera for this id, oldCamera stays null and the choice
			// below falls back to the last entry.
			oldCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
			var cameraList = SetNextCameraByShortcutOnSelectedCameraViewItemAction.GetAllCamerasWithShortcutsSorted(ControllerManager);
			if (cameraList.Count == 0) return;

			// Switch to the Last camera:
			Camera nextCamera = cameraList.Last();
			// Example with list [A, B, C]: old B is at index 1 and picks A; old A is at index 0
			// and wraps to C; a one-entry list or an old camera missing from the list keeps C.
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
				// The grid call is skipped when the holder already shows the chosen camera; the
				// grid is told the item's position in the selected view, not the item itself.
				if (cameraContentHolder.CameraDevice == null || cameraContentHolder.CameraDevice.DeviceId != nextCamera.DeviceId)
				{
					var containingGrid = cameraContentHolder.ContainingGrid;
					containingGrid?.ShowCameraTemporarily(SelectedWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(viewItem), nextCamera.DeviceId);
				}
			}
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
