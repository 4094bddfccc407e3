using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Clear all signals on selected camera action
    /// </summary>
    public class ClearAllSignalsOnSelectedCameraAction : ActionBase, IOverlayButtonCapability, IViewItemButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("E189A39D-B3BE-4411-A73E-30381B8B93DF"); }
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
            get { return GetType().GetMethod("ClearAllSignalsOnSelectedCamera"); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Clear all camera signals (such as MotionOccurrence) on the selected camera
        /// </summary>
        public void ClearAllSignalsOnSelectedCamera(ViewItemBase viewItem = null)
        {
            // There is no IsReady or workroom check here; a null argument falls back to the global
            // selection.
            if (viewItem == null)
                viewItem = GetGlobalViewSelection.SelectedViewItem;

            // A non-camera or null item is ignored without error.
            var cameraViewItem = viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.ClearViewerSignals(CameraViewItem.ViewerSignalType.All);
            }
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
