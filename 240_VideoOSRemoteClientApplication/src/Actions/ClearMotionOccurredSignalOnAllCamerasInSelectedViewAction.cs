using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Clear motion occurred signal on all cameras in the selected view action
    /// </summary>
    public class ClearMotionOccurredSignalOnAllCamerasInSelectedViewAction : ActionBase, IOverlayButtonCapability, IViewButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("4CF31A8C-5911-42d4-9E00-C28F5399717A"); }
        }

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.CameraGroup; }
        }

        /// <summary>
        /// The static field is shared by every instance and is filled lazily on first use.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        /// Icon for the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_delete.png") };

                return _actionIcon;
            }
        }

        /// <summary>
        /// The workspace method info of this action.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The string must match the public method name, or the action cannot be invoked.
            get { return GetType().GetMethod("ClearMotionOccurredSignalOnAllCamerasInSelectedView"); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Clear motion occurred signal on all cameras in the selected view
        /// </summary>
        public void ClearMotionOccurredSignalOnAllCamerasInSelectedView(View view = null)
        {
            if (!IsReady)
                return;

            // This only applies in a views workroom; in any other workroom the call does nothing.
            if (!(SelectedWorkroom is ViewsTabWorkroom))
                return;

            // Without an explicit view, the selected view is used; if none is selected, nothing is
            // cleared.
            if (view == null)
                view = SelectedWorkroom.ViewSelector.SelectedView;

            if (view != null)
            {
                foreach (var viewItem in view.ViewItems)
                {
                    var cameraViewItem = viewItem as CameraViewItem;
                    // Only the motion signal is cleared; the other signals on each camera are
                    // kept.
                    cameraViewItem?.ClearViewerSignals(CameraViewItem.ViewerSignalType.MotionOccurred);
                }
            }
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
