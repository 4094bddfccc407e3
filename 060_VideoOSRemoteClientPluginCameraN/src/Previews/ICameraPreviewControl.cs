/*
 * Declares a control that shows camera previews. Init supplies the controller manager together
 * with frame rate, image quality and aspect-ratio settings. SetCameras and SetHighlightedCameras
 * supply the cameras, and events report clicks, hover changes and view item selection.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    internal interface ICameraPreviewControl
    {
        event EventHandler<CameraClickedEventArgs> CameraClickedEvent;

        event EventHandler MouseOverCameraChangedEvent;

        event EventHandler PreviewControlViewItemSelectionEvent;

        bool Hidden { get; set; }

        int CameraCount { get; }

        Camera MouseOverCamera { get; set; }

        void Init(IControllerManager controllerManager, int previewFrameRate, int previewImageQuality,
            bool previewMaintainAspectRatio);

        void SetCameras(List<Camera> cameras);

        void SetHighlightedCameras(List<Camera> highlightedCameras);

        /// <summary>
        /// Takes the same three preview settings as Init, without the controller manager.
        /// </summary>
        void SetPreviewParameters(int previewFrameRate, int previewImageQuality, bool previewMaintainAspectRatio);
    }
}
