/*
 * Carries the camera view item whose digital zoom rectangle changed and the new rectangle, raised
 * after DigitalZoomController stores a rectangle that differs from the previous one.
 */
using System;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public class CurrentDigitalZoomRectangleChangedEventArgs : EventArgs
    {
        public CurrentDigitalZoomRectangleChangedEventArgs(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle)
        {
            CameraViewItem = cameraViewItem;
            DigitalZoomRectangle = digitalZoomRectangle;
        }

        public CameraViewItem CameraViewItem { get; }
        public DigitalZoomRectangle DigitalZoomRectangle { get; }
    }
}
