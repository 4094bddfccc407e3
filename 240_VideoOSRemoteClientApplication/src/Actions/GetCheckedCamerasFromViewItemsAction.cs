using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action that returns a list of camera GUIDs for all checked cameras present in all view items in all windows (main window workroom + detached view windows), including linked windows
    /// </summary>
    public class GetCheckedCamerasFromViewItemsAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("CA3EADAC-9F92-47DD-BCAC-F0D4C2B36C81");

        /// <summary>
        /// Gets the method information for this action.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetCheckedCamerasFromViewItems");

        /// <summary>
        /// Gets the action group for this action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets a value indicating whether the action is visible in the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns a list of all checked cameras across all view items in all windows (main window workroom + detached view windows), including linked windows
        /// </summary>
        /// <returns>IEnumerable of Device GUIDs for the checked cameras</returns>
        public IEnumerable<Guid> GetCheckedCamerasFromViewItems()
        {
            // Before the client is ready there is nothing to query, so null is returned rather
            // than an empty sequence; callers must handle both.
            if (!IsReady)
            {
                return null;
            }

            IWorkroom workroom = SelectedWorkroom;
            // Only the views tab workroom has a view selector whose items can hold checked
            // cameras; any other workroom type also yields null.
            if (!(workroom is ViewsTabWorkroom))
            {
                return null;
            }

            // get all relevant controllers
            if (workroom is not null)
            {
                // Both controllers come from the selected workroom's window manager, so device
                // lookups use that window's system information.
                IApplicationController applicationController = workroom.WindowManager.ControllerManager.ApplicationController;
                IMultiWindowController multiWindowController = workroom.WindowManager.ControllerManager.MultiWindowController;

                // if in live mode (as opposed to playback mode), return all checked cameras from view items in all windows
                if (workroom.TimelineState.Mode is 0)
                {
                    // This yields one entry when the main window has a selected view and none
                    // otherwise, so a missing view drops the main window instead of adding a null.
                    IEnumerable<(Guid WindowId, View SelectedView)> mainWindowData = Enumerable.Repeat(multiWindowController, SelectedWorkroom.ViewSelector.SelectedView != null ? 1 : 0)
                        .Select(mwc => workroom.WindowManager.WindowId)
                        .Select(id => (WindowId: id, SelectedView: SelectedWorkroom.ViewSelector.SelectedView));
                    // Only windows flagged as linked are included; detached windows that are not
                    // linked are skipped, as are windows whose workroom or selected view is null.
                    IEnumerable<(Guid WindowId, View SelectedView)> detachedWindowsData = multiWindowController.GetAllWindowIds()
                        .Select(id => (WindowId: id, Window: multiWindowController.GetWindow(id)))
                        .Where(windowData => windowData.Window.WindowManager.IsLinkedWindow)
                        .Select(windowData => (WindowId: windowData.WindowId, SelectedView: windowData.Window.WindowManager.WorkroomController.SelectedWorkroom?.ViewSelector.SelectedView))
                        .Where(windowData => windowData.SelectedView is not null);

                    // The index is the item's position within its own view, counted only over
                    // items that are ViewItemBase, and is passed to CreateExportSettings. Items
                    // without a content holder, or whose holder is not included (not checked), are
                    // dropped, as are settings without a device.
                    IEnumerable<ExportSettings> exportSettingsList = mainWindowData.Concat(detachedWindowsData)
                        .SelectMany(viewData => viewData.SelectedView.ViewItems.OfType<ViewItemBase>()
                        .Select((vi, idx) => (Index: idx, ViewItem: vi)),
                        (viewData, viewItemData) => (viewItemData.ViewItem, viewItemData.Index, viewData.WindowId))
                        .Select(viewItemData => (ContentHolder: viewItemData.ViewItem.GetContentHolder(workroom), viewItemData.ViewItem, viewItemData.Index))
                        .Where(viewItemData => viewItemData.ContentHolder is not null && viewItemData.ContentHolder.Included)
                        .Select(viewItemData => viewItemData.ViewItem.CreateExportSettings(true, viewItemData.Index))
                        .Where(exportSettings => exportSettings.ExportDeviceSetting is not null);

                    // get deviceIds from exportSettings
                    IEnumerable<Guid> deviceIds = exportSettingsList.Select(exportSettings => exportSettings.ExportDeviceSetting.DeviceId);

                    // get deviceInfo from deviceIds
                    var devices = deviceIds.Select(deviceId => applicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId));
                    // filter out the cameras
                    IEnumerable<Camera> cameras = devices.OfType<Camera>();
                    // get the deviceIds for the cameras
                    IEnumerable<Guid> cameraDeviceIds = cameras.Select(c => c.DeviceId);

                    // The result is lazy: the windows, views and devices are read only when the
                    // caller enumerates it, so the state seen is the state at that time, not at
                    // the call. A camera checked in two windows appears twice.
                    return cameraDeviceIds;
                }
            }

            // return empty when in playback mode or no workroom/window manager
            return Array.Empty<Guid>();
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
