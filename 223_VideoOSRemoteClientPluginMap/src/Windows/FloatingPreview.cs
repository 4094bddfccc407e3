/*
 * Links one detached camera view window to the map control that registered it and to its preview
 * controller. The map control can close the window through the IClosingCameraPreviewWindow
 * interface, and CameraID and PreviewController let callers match the entry to a camera or
 * controller.
 */
using System;
using System.Linq;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Messaging;
using VideoOS.RemoteClient.Application.Services.ServerModel;
using VideoOS.RemoteClient.Application.Services.ViewsModel;
using VideoOS.RemoteClient.Application.UI.MultiWindow;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    class FloatingPreview : IClosingCameraPreviewWindow
    {
        private PreviewFloatingWindowController _previewFloatingWindowController;
        private MapUserControl _mapUserControl;
        private DetachedViewWindow _detachedViewWindow;
        private Guid _cameraID;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="previewFloatingWindowController">The controller to inform if this is closed</param>
        /// <param name="detachedViewWindow">The window to close from here</param>
        /// <param name="cameraID">The cameraId this detached window is looking at</param>
        internal FloatingPreview(PreviewFloatingWindowController previewFloatingWindowController, MapUserControl mapUserControl, DetachedViewWindow detachedViewWindow, Guid cameraID)
        {
            _previewFloatingWindowController = previewFloatingWindowController;
            _mapUserControl = mapUserControl;
            _detachedViewWindow = detachedViewWindow;
            _cameraID = cameraID;
        }

        /// <summary>
        /// Closes the window first and then removes this entry from the map control's registration
        /// list.
        /// </summary>
        public void CloseWindow()
        {
            if (_detachedViewWindow != null)
            {
                _detachedViewWindow.Close();
                // Clearing each field after use turns a second CloseWindow call into a no-op.
                _detachedViewWindow = null;
            }
            if(_mapUserControl != null)
            {
                _mapUserControl.UnregisterWindowToClose(this);
                _mapUserControl = null;
            }
        }

        public Guid CameraID()
        {
            return _cameraID;
        }

        /// <summary>
        /// Returns the controller given to the constructor, which nothing here replaces.
        /// </summary>
        public PreviewFloatingWindowController PreviewController()
        {
            return _previewFloatingWindowController;
        }
    }
}
