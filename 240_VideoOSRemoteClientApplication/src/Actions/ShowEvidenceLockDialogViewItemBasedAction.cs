/*
 * Collects the cameras shown in the selected window's view and in every linked window's view, then
 * opens the evidence lock creation dialog with them preselected over the timeline's selected
 * interval. The action framework reaches the handler through MethodInfo, which looks it up by a
 * name string, so renaming ShowEvidenceLockDialogViewItem without changing that string makes the
 * lookup return null. The handler acts only while timeline selection mode is on. It turns that
 * mode off again when the dialog returns true.
 */
using System;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the evidence lock dialog
    /// </summary>
    public class ShowEvidenceLockDialogViewItemBasedAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("BA8CDA0A-D312-4D14-8BF9-79FB12858BAA"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                return GetType().GetMethod("ShowEvidenceLockDialogViewItem");
            }
        }

        /// <summary>
        /// Gets the associated ActionGroup for this Action.
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // Always true, so licensing never hides this action.
                return true;
            }
        }
        /// <summary>
        /// Check server version
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                // Always true, so the action is available whatever the server version.
                return true;
            }
        }

        /// <summary>
        /// Shows the evidence lock creation dialog for the cameras included in the selected view and the linked windows' views, using the selected timeline interval.
        /// </summary>

        public void ShowEvidenceLockDialogViewItem()
        {
            // Does nothing until the base class reports IsReady.
            if (!IsReady)
            {
                return;
            }

            IWorkroom workroom = SelectedWorkroom;
            if (workroom != null)
            {
                IApplicationController applicationController = workroom.WindowManager.ControllerManager.ApplicationController;
                IMultiWindowController multiWindowController =
                    workroom.WindowManager.ControllerManager.MultiWindowController;
                // Outside timeline selection mode the method does nothing at all.
                if (workroom.TimelineState.Mode ==
                    Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled)
                {
                    // Yields zero or one entry: Repeat with a count of 0 or 1 acts as a
                    // conditional, so the current window contributes its selected view only when
                    // one is selected. The first Select discards the multiWindowController element
                    // and keeps only this window's id.
                    var windowsViews0 = Enumerable.Repeat(multiWindowController, SelectedWorkroom.ViewSelector.SelectedView != null ? 1 : 0).Select(mwc => workroom.WindowManager.WindowId).Select(id => new {WindowId = id, View = SelectedWorkroom.ViewSelector.SelectedView});
                    // Linked windows are added too, but their selected view may be null, so such
                    // entries are skipped before their ViewItems are read.
                    var windowsViews2 = multiWindowController.GetAllWindowIds().Select(id => new {WindowId = id, Window = multiWindowController.GetWindow(id)}).Where(windowData => windowData.Window.WindowManager.IsLinkedWindow).Select(windowData =>
                        new
                        {
                            windowData.WindowId,
                            View = windowData.Window.WindowManager.WorkroomController.SelectedWorkroom?.ViewSelector.SelectedView
                        });

                    // This is a deferred LINQ query, so nothing below runs until the evidence lock
                    // manager enumerates it, and each enumeration repeats the device lookups.
                    // Index is the position among the ViewItemBase items of one view and restarts
                    // at 0 for each view; a view with two items followed by a linked view with one
                    // gives 0, 1, 0. The final OfType drops devices that are not cameras and null
                    // lookups, and the query does not remove duplicate cameras.
                    var dialogSelectedCamsResult = windowsViews0
                        .Concat(windowsViews2.Where(viewData => viewData.View != null))
                        .SelectMany(viewData => viewData.View.ViewItems.OfType<ViewItemBase>().Select((vi, idx) => new {ViewItem = vi, Index = idx}).Select(viewItemData => new { viewItemData.ViewItem, viewItemData.Index, viewData.WindowId }))
                        .Select(viewItemData => new {ContentHolder = viewItemData.ViewItem.GetContentHolder(workroom), viewItemData.ViewItem, viewItemData.Index})
                        .Where(viewItemData => viewItemData.ContentHolder is
                            {
                                // Items whose content holder is null fail this property pattern,
                                // as do holders not marked Included.
                                Included: true,
                            })
                        .Select(viewItemData => viewItemData.ViewItem.CreateExportSettings(true, viewItemData.Index))
                        .Where(exportSettings => exportSettings.ExportDeviceSetting != null)
                        .Select(exportSettings => exportSettings.ExportDeviceSetting.DeviceId)
                        .Select(deviceId => applicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId))
                        .OfType<VideoOS.Shared.ServerAPI.Camera>();

                    // These dependencies are resolved from the container on every invocation
                    // rather than held by the action.
                    var dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>();
                    var evidenceLockManager = NotRecommendedIoCUtils.ResolveDependency<IEvidenceLockManager>();
                    var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>();
                    var treeNodeFactory = new SearchTreeNodeFactory(workroom);
                    // The interval is read once here, and its BeginTime and EndTime are passed to
                    // ShowCreateDialog.
                    var selectedInterval = workroom.TimelineState.Interval;

                    // The lambda lets the dialog build a camera search view model when it needs
                    // one and forwards the cameras the user picks to the addItemAction the dialog
                    // supplies. Timeline selection mode is switched off only when this call
                    // returns true.
                    if (evidenceLockManager.ShowCreateDialog(
                            dialogController.GetWindowContextFromSelectedWindow(),
                            selectedInterval.BeginTime, selectedInterval.EndTime,
                            (addItemAction) => CameraSearchViewModel.Create<VideoOS.Shared.ServerAPI.Camera>(
                                searchManager,
                                treeNodeFactory,
                                false,
                                c => c,
                                cameras => addItemAction(cameras),
                                false),
                            dialogSelectedCamsResult))
                    {
                        workroom.TimelineState.Mode =
                            Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled;
                    }
                }

            }
        }

        /// <summary>
        /// Gets whether this instance is included in exports.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
