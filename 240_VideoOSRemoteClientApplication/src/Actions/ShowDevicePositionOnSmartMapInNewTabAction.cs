/*
 * Opens a new tab that shows a map centred on a device's position. A one-item view is built in
 * memory holding a map view item whose StartupPosition property is the device's GisPoint text, a
 * new workroom is created on the globally selected window, switched to, and given that view. A
 * telemetry event naming the caller is recorded afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using SmartClientId = VideoOS.RemoteClient.Common.SmartClientId;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary> The Open device position on Smart Map in new tab action. </summary>
	public class ShowDevicePositionOnSmartMapInNewTabAction : TabActionBase
	{
		/// <inheritdoc />
		public override Guid Id => new Guid("9A825570-CB0C-469E-B152-94206EAB35FC");

		/// <inheritdoc />
		public override MethodInfo MethodInfo => GetType().GetMethod("OpenDevicePositionOnSmartMapInNewTab");

		/// <inheritdoc />
		public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

		/// <inheritdoc />
		public override bool PluginLicenseOk => true;

		/// <inheritdoc />
		public override bool ApiVisible => true;

		/// <summary>
		/// Opens the device position on Smart Map in new tab
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="calledBySource">The source which is using this action</param>
		public void OpenDevicePositionOnSmartMapInNewTab(Device device, [CanBeNull]string calledBySource)
		{
			// Stops before any view or workroom is created when the action is not ready; no
			// telemetry is sent in that case.
			if (!IsReady)
			{
				return;
			}

			// The view is named after the layout's display name and has exactly one slot, filled
			// at index 0 below.
			ViewLayoutBase viewLayout = new DynamicViewLayout(1);
			var view = new View(viewLayout.DisplayName, viewLayout);

			// device must be non-null here, since its GisPoint is read directly.
			Dictionary<string, string> properties = new Dictionary<string, string>{ { "StartupPosition", device.GisPoint.ToString() } };
			var mapViewItem = ViewItemBase.GenerateViewItem(MultiWindowController.BuildGisMapViewItem(Guid.Empty, SmartClientId.SmartClientApplicationId, device.DeviceId, properties));
			view.ViewItems.ReplaceAt(0, mapViewItem);

			// Find a target window to show the map in.
			var windowManager = GetGlobalSelectedWindowManager;

			var workroomController = windowManager.WorkroomController;
			// If CreateWorkroom returns null, no tab is switched or shown, yet the telemetry event
			// below is still tracked.
			var workRoom = CreateWorkroom(workroomController, WorkSpaceController.WsViewId);
			if (workRoom != null)
			{
				// The new workroom is made current first, and only then is the map view selected
				// on it.
				workroomController.SwitchWorkroom(workRoom);
				workRoom.ViewSelector.SetSelectedView(view, true, SelectionSetterLevel.Window);
			}

			// calledBySource may be null and is passed on unchanged as the Source value.
			ClientControl.Instance.TelemetryClient.TrackEvent("Open Device Position On SmartMap In New Tab", new Dictionary<string, string> { { "Source", calledBySource } }, null);
		}
	}
}
