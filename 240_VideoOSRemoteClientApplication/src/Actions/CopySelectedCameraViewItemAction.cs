/*
 * Shows the camera of the currently selected view item temporarily in one view slot of a detached
 * window, chosen by window number and one-based view number. Types tells callers the two integer
 * parameters it expects. It returns quietly whenever anything is missing: actions not ready, the
 * selected workroom in setup mode, an unknown window, no displayed view, or an out-of-range slot.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Internal;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class CopySelectedCameraViewItemAction : ActionBase, IButtonAction, IPluginExporter, IParameterAction
    {
        public CopySelectedCameraViewItemAction()
        {
        }

        #region ActionBase Members 
        public override Guid Id
        {
            get { return new Guid("BB955C27-FCBD-4815-B4AC-582140AA8C97"); }
        }
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("CopySelectedCameraViewItem"); }
        }
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        #endregion
        public void CopySelectedCameraViewItem(int windowNumber, int viewNumber)
        {
            // Does nothing until IsReady reports the actions can run.
            if (!IsReady)
                return;

            // The caller's view number is one-based; for example view 1 becomes index 0 for
            // ShowCameraTemporarily.
            viewNumber = viewNumber - 1;

            // With no selected workroom the comparison is false and the copy goes ahead.
            if (SelectedWorkroom?.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                return;

            // Stays Guid.Empty when the selection is not a camera view item, and that value is
            // still passed on to the window.
            Guid SelectedCameraId = Guid.Empty;
            ViewItemBase viewItem = GetGlobalViewSelection.SelectedViewItem;

            CameraViewItem cameraViewItem = viewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                SelectedCameraId = cameraViewItem.CameraId;
            }
            // Guid.Empty is the sign that no window has that number.
            Guid id = ControllerManager.MultiWindowController.GetWindowId(windowNumber);
            if (id == Guid.Empty)
                return;

            DetachedViewWindow window = ControllerManager.MultiWindowController.GetWindow(id);
            if (window == null)
                return;

            // With 4 view items, indexes 0 to 3 pass, so a caller's view 5 (index 4) or view 0
            // (index -1) is skipped.
            if ((window.DisplayedView != null) && (viewNumber >= 0) && (viewNumber <= window.DisplayedView.ViewItems.Count - 1))
            {
                window.ShowCameraTemporarily(viewNumber, SelectedCameraId);
            }
            return;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }


        /// <summary>
        /// Two int entries, in the order windowNumber then viewNumber; a new collection is built on
        /// every read.
        /// </summary>
        public Collection<Type> Types
        {
            get
            {
                Collection<Type> retVal = new Collection<Type>();
                retVal.Add(typeof(int));
                retVal.Add(typeof(int));
                return retVal;
            }
        }
    }
}
