/*
 * Clears the motion-occurred signal on a camera view item, either one passed in or the globally
 * selected one. It registers as an action in the camera group, can be placed on overlay and
 * view-item buttons, and is included in plugin export. Its public method is found by reflection
 * through MethodInfo.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class ClearMotionOccurredSignalOnSelectedCameraAction : ActionBase, IOverlayButtonCapability, IViewItemButtonAction, IPluginExporter
    {
        /// <summary>
        /// Shared by every instance of this action, created on the first IconSource read and then
        /// reused.
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        public ClearMotionOccurredSignalOnSelectedCameraAction()
        {
        }

        #region ActionBase Members
        public override Guid Id
        {
            get { return new Guid("E37BB9D0-A515-42f0-BC0E-590316CE9A5F"); }
        }


        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.CameraGroup; }
        }

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                // The icon is built lazily, so no resource URI is resolved until something asks
                // for the icon.
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_delete.png")
                    };
                }

                return _actionIcon;
            }
        }

        public override MethodInfo MethodInfo
        {
            // Reflection looks the method up by name, so renaming
            // ClearMotionOccurredSignalOnSelectedCamera without changing this string makes this
            // property return null.
            get { return GetType().GetMethod("ClearMotionOccurredSignalOnSelectedCamera"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        #endregion
        public void ClearMotionOccurredSignalOnSelectedCamera(ViewItemBase viewItem = null)
        {
            if (viewItem == null)
            {
                // With no argument, for example when triggered from a plain button, the currently
                // selected view item is used instead.
                viewItem = GetGlobalViewSelection.SelectedViewItem;
            }
            // Items that are not camera view items, and a null selection, are ignored without
            // error.
            CameraViewItem cameraViewItem = viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.ClearViewerSignals(CameraViewItem.ViewerSignalType.MotionOccurred);
            }
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
