/*
 * Camera content holder control built on the base control contract. It reports single, double,
 * right and middle clicks as separate events, takes the overlay image viewer to display, and shows
 * or hides a camera-not-available message.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
internal interface ICameraContentHolderControl : IContentHolderControlBase
{
    event EventHandler ClickEvent;
    event EventHandler DoubleClickEvent;
    event EventHandler RightClickEvent;
    event EventHandler MiddleClickEvent;
    void SetImageViewerControl(IImageViewerControlWithOverlay imageViewer);
    void ShowCameraNotAvailable(string message);
    void HideCameraNotAvailable();
}
