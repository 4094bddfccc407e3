using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// This action is needed for action buttons! Do not delete or modify!!!
	/// </summary>
	public class SetNextCameraOnSelectedCameraViewItemAction : ActionBase, IButtonAction
	{
		/// <inheritdoc />
		public override Guid Id
		{
			// The Id identifies this action to callers, so changing it detaches existing buttons
			// and scripts bound to it.
			get { return new Guid("2115B0B3-2A85-461D-AF64-44568AFC4B53"); }
		}

		/// <inheritdoc />
		public override bool PluginLicenseOk
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override MethodInfo MethodInfo
		{
			// Looked up by name, so renaming the method below returns null here unless this string
			// changes too.
			get { return GetType().GetMethod("SetNextCameraOnSelectedCameraViewItem"); }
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
		/// This action will change the camera on the selected CameraViewItem to the next one camera in the list.
		/// </summary>
		public void SetNextCameraOnSelectedCameraViewItem()
		{
			VideoOS.Shared.ServerAPI.Camera oldCamera = null;
			CameraViewItem viewItem = null;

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
			oldCamera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
			// The list is sorted by display name on every call, so the order follows renames made
			// on the server.
			var cameraList = GetAllCamerasSorted(ControllerManager);
			// With no cameras there is nothing to step to, and First() below would throw.
			if (cameraList.Count == 0) return;

			// Switch to the First camera:
			Camera nextCamera = cameraList.First();
			// An unknown current camera, or one outside the list, falls back to the first camera.
			if (cameraList.Count > 1 && oldCamera != null && cameraList.Contains(oldCamera))
			{
				int ix = cameraList.IndexOf(oldCamera);
				// Past the end it wraps to the start; with cameras A, B, C and C shown, the next
				// is A.
				if (ix + 1 < cameraList.Count)
					nextCamera = cameraList[ix + 1];
				else
					nextCamera = cameraList.First();
			}

			var cameraContentHolder = viewItem.GetContentHolder(SelectedWorkroom) as CameraContentHolder;
			if (cameraContentHolder != null)
			{
				// Only switches when the tile shows a different device, so stepping onto the
				// camera already shown does nothing.
				if (cameraContentHolder.CameraDevice == null || cameraContentHolder.CameraDevice.DeviceId != nextCamera.DeviceId)
				{
					var containingGrid = cameraContentHolder.ContainingGrid;
					// The grid is addressed by the tile's index in the selected view, which is why
					// the item must belong to that view.
					containingGrid?.ShowCameraTemporarily(SelectedWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(viewItem), nextCamera.DeviceId);
				}
			}
		}
		/// <summary>
		/// Returns all cameras sorted by logical name ascending.
		/// </summary>
		/// <param name="controllerManager"></param>
		/// <returns>List of all cameras sorted by logical name ascending.</returns>
		public static List<Camera> GetAllCamerasSorted(Controllers.ControllerManager.IControllerManager controllerManager)
		{
			var cameras = new List<Camera>(controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras);
			cameras.Sort(delegate (Camera x, Camera y)
			{
				// A logical comparison orders embedded numbers by value, so "Cam 2" sorts before
				// "Cam 10".
				return StringLogicalComparer.Compare(x.Name.ToString(), y.Name.ToString());
			});
			return cameras;
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
