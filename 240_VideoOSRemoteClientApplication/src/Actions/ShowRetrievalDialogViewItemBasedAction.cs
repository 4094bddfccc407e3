/*
 * Opens the retrieval dialog for the included cameras of the views that
 * MultiWindowController.GetWorkroomsAndViews reports for the selected workroom's window, over the
 * timeline's selected interval, and starts a retrieval job when the dialog returns true.
 * ShowRetrievalDialogViewItem builds the view model from the lazily evaluated sequence
 * EnumerateSelectedCameras produces and shows it through the dialog controller. It creates a
 * RetrievalJob from the view model's RetrievalData. Timeline selection mode is switched off only
 * after the job's start has been awaited.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.Retrievals;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the retrieval dialog for a view item.
    /// </summary>
    public class ShowRetrievalDialogViewItemBasedAction : ActionBase
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("136ABCAD-A1C7-4F08-8792-4AD7C6F4BF11"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // The method is looked up by a name string, so renaming the handler without
                // changing this string makes GetMethod return null.
                return GetType().GetMethod("ShowRetrievalDialogViewItem");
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
                return true;
            }
        }

        /// <summary>
        /// Shows the retrieval dialog for a view item.
        /// </summary>
        public async void ShowRetrievalDialogViewItem()
        {
            // Does nothing until the base class reports IsReady.
            if (!IsReady)
                return;

            var workroom = SelectedWorkroom;
            if (workroom != null)
            {
                // Guards the ToTimeInterval call below, which would otherwise be made on a null
                // interval.
                if (workroom.TimelineState.Interval == null)
                    return;

                var applicationController = workroom.WindowManager.ControllerManager.ApplicationController;
                IDialogController dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>();
                IServerConfiguration serverConfiguration = applicationController.SystemInformation.ServerConfiguration;
                ISearchManager searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>();
                // EnumerateSelectedCameras is an iterator, so the cameras are computed when the
                // view model enumerates them, not here, and the selection-mode check inside it is
                // made at that time too.
                var retrievalDialogViewModel = new RetrievalViewModel(
                    searchManager,
                    dialogController,
                    workroom,
                    EnumerateSelectedCameras(workroom, serverConfiguration),
                    workroom.TimelineState.Interval.ToTimeInterval()
                );

                // ShowDialog returns a nullable bool, and only true starts a retrieval; false and
                // null both leave everything unchanged.
                bool? wasDataBeingSaved = dialogController.ShowDialog(retrievalDialogViewModel,
                    nameof(ShowRetrievalDialogViewItemBasedAction),
                    windowContext: dialogController.GetWindowContextFromMainWindow());

                if (wasDataBeingSaved == true)
                {
                    var job = new RetrievalJob(retrievalDialogViewModel.RetrievalData,
                        workroom.WindowManager.ControllerManager);
                    // Because the method is async void, the caller regains control at this await
                    // and cannot observe its completion or exceptions. The selection mode is reset
                    // only after StartAsync finishes.
                    await job.StartAsync();

                    workroom.TimelineState.Mode =
                        Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled;
                }
            }
        }

        /// <summary>
        /// Yields the camera of each included camera view item, in dictionary and then view order.
        /// It yields nothing for a null workroom or outside timeline selection mode. The same
        /// camera placed in two view items is yielded twice.
        /// </summary>
        private IEnumerable<Camera> EnumerateSelectedCameras(Controllers.Workroom.IWorkroom workroom, IServerConfiguration serverConfiguration)
        {
            if (workroom != null && workroom.TimelineState.Mode == Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                var dictionary = MultiWindowController.GetWorkroomsAndViews(workroom.WindowManager);
                foreach (var kvp in dictionary)
                {
                    var viewItems = kvp.Value.ViewItems;
                    if (viewItems != null)
                    {
                        foreach (Data.Configuration.ViewItemBase viewItem in viewItems)
                        {
                            if (viewItem != null)
                            {
                                // The content holder is resolved against the workroom that owns
                                // this view, which is the dictionary key.
                                var holder = viewItem.GetContentHolder(kvp.Key);
                                if (holder is { Included: true })
                                {
                                    if (viewItem is CameraViewItem cameraViewItem)
                                    {
                                        var deviceId = cameraViewItem.CameraId;
                                        // The as cast turns a missing device or a device that is
                                        // not a camera into null, and the check below then skips
                                        // it.
                                        var camera = serverConfiguration.GetDevice(deviceId) as Camera;

                                        if (camera != null)
                                            yield return camera;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Ends the sequence. When the mode check fails, this is the only statement reached, so
            // the sequence is empty.
            yield break;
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
