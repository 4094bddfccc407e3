using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Show cameras in the special view
	/// </summary>
	public class ShowCamerasAction : ActionBase, ICustomAction
	{
		/// <summary>
		/// Holds at most one temporary view group; a new call replaces it, and selecting another
		/// view removes it.
		/// </summary>
		private ViewGroup _tempViewGroup;

		/// <inheritdoc />
		public override Guid Id => new Guid("B3B4DDAA-D7C3-416A-AB3E-47644290D951");

		/// <inheritdoc />
		public override bool PluginLicenseOk => true;

		/// <inheritdoc />
		public override IActionGroup Group => ActionGroupManager.ViewsGroup;

		/// <inheritdoc />
		public override MethodInfo MethodInfo => GetType().GetMethod("ShowCameras");

		/// <inheritdoc />
		public override bool ApiVisible => true;


		/// <inheritdoc />
		public override void AttachTo([NotNull] IMainWindowManager windowManager)
		{
			windowManager.NullCheck();
			base.AttachTo(windowManager);
			// Subscribing here, and unsubscribing in Detach, lets the temporary group be dropped
			// when the user leaves it.
			windowManager.WindowViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChangedEvent;
		}

		/// <inheritdoc />
		public override void Detach([NotNull] IMainWindowManager windowManager)
		{
			windowManager.NullCheck();
			base.Detach(windowManager);
			windowManager.WindowViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChangedEvent;
		}

		/// <summary>
		/// Show cameras defined in the 'cameras' parameter in the special view named 'viewGroupName', 'groupName' and 'viewName'.
		/// </summary>
		/// <param name="cameras">List of cameras ID (string format e.g. "49d96049-5204-4782-afbb-368fa6e85e0c") that should be attached to the given view.</param>
		/// <param name="viewGroupName">ViewGroup name that should be used to hold the temporary view created based on the given cameras list.</param>
		/// <param name="groupName">Group name that should be used to hold the temporary view created based on the given cameras list.</param>
		/// <param name="viewName">View name that should be used for the temporary view created based on the given cameras list.</param>
		public void ShowCameras(string[] cameras, string viewGroupName, string groupName, string viewName)
		{
			if (!IsReady)
			{
				return;
			}

			// ShowCamerasOnSmartWall is not supported from within 'View Layout Editing' mode.
			if (!(SelectedWorkroom is ViewsTabWorkroom))
			{
				return;
			}

			// In case there is already existing tempView, unselect it before the new one is created.
			if (_tempViewGroup != null)
			{
				// Deselecting first raises the selection change, and the handler removes the old
				// temporary group before the field is overwritten.
				SelectedWorkroom.ViewSelector.SetSelectedView((View)null, false, SelectionSetterLevel.Window);
			}

			// Create and fill out a special view based on the 'cameras' list
			ViewLayoutBase viewLayout = new DynamicViewLayout(cameras.Length);
			// A fresh Guid keeps each temporary group distinct from any saved group with the same
			// name.
			_tempViewGroup = new ViewGroup(Guid.NewGuid(), viewGroupName, ViewGroup.ViewGroupTypes.Normal, true, 0);
			var viewGroup = new Group(groupName);
			var view = new View(viewName, viewLayout);
			viewGroup.Views.Add(view);
			_tempViewGroup.Groups.Add(viewGroup);
			int position = 0;
			foreach (var camera in cameras)
			{
				var cameraDevice = GetCameraDevice(camera);
				if (cameraDevice != null)
				{
					CameraViewItem cvi = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
					cvi.DefaultCameraId = cameraDevice.DeviceId;
					cvi.CameraId = cameraDevice.DeviceId;
					// The position only advances for resolved cameras, so the found ones fill the
					// leading tiles in order.
					view.ViewItems.ReplaceAt(position, cvi);
					position++;
				}
			}

			// Add view to the current user configuration and select it
			ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(_tempViewGroup);
			// The group is added to the configuration before selection so that the change handler
			// finds the view inside it and keeps it.
			SelectedWorkroom.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
		}

		/// <summary>
		/// Accepts either a camera Guid or a camera name; the name lookup runs when the text is no
		/// Guid or the Guid matches no camera.
		/// </summary>
		private Camera GetCameraDevice(string camera)
		{
			Camera cameraDevice = null;

			Guid guid = Guid.Empty;

			try
			{
				// Text that is not a Guid makes the constructor throw; the empty Guid left behind
				// routes the lookup to the name.
				guid = new Guid(camera);
			}
			catch (Exception)
			{
			}

			if (guid != Guid.Empty)
			{
				cameraDevice = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(guid);
			}

			if (cameraDevice == null)
			{
				cameraDevice = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camera);
			}

			return cameraDevice;
		}

		private void ViewSelector_SelectedViewChangedEvent(
			object sender,
			SelectedViewChangedEventArgs e)
		{
			if (_tempViewGroup != null)
			{
				// if the view is not ours, remove temporary system

				if (e.View == null ||
				    ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(e.View) != _tempViewGroup)
				{
					// remove viewGroup
					ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_tempViewGroup);
					_tempViewGroup = null;
				}
			}
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
