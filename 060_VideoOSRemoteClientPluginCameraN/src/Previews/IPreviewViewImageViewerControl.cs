/*
 * Extends the image viewer control with mouse hover and leave events, plus explicit methods to
 * register and unregister its event handling.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    internal interface IPreviewViewImageViewerControl : IImageViewerControl
    {
        event EventHandler MouseHoverEvent;

        event EventHandler MouseLeaveEvent;

        void RegisterEvents();

        void UnregisterEvents();
    }
}
