/*
 * Declares the delegate types for image viewer events, nested in one class. Each takes a sender
 * and one of the event argument classes from the same namespace, so a handler gets its data as
 * typed properties and not as raw parameters.
 */
namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class ImageViewerDelegates
    {
        /// <summary>
        /// Its arguments carry the X and Y coordinates as doubles, with a short running flag.
        /// </summary>
        public delegate void OnVirtualJoystickMoveEventHandler(object sender, VirtualJoystickMoveEventArgs e);

        /// <summary>
        /// Its arguments give left, top, right and bottom as shorts, together with a reference
        /// width and height.
        /// </summary>
        public delegate void MouseRectangleDelegate(object sender, MouseControlledPtzRectangleEventArgs e);

        /// <summary>
        /// Its arguments give a center point and a zoom as shorts, together with a reference width
        /// and height.
        /// </summary>
        public delegate void MouseCenterDelegate(object sender, MouseControlledPtzCenterEventArgs e);

        /// <summary>
        /// Its arguments carry the paint size, the image size, and separate scaling values for x
        /// and y.
        /// </summary>
        public delegate void OnImageOrPaintSizeChangedEventHandler(object sender, ImageOrPaintSizeChangedEventArgs e);

        /// <summary>
        /// ImageReceived event handler
        /// </summary>
        public delegate void OnImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);
        
        /// <summary>
        /// ConnectResponseReceived event handler
        /// </summary>
        public delegate void OnConnectResponseReceivedEventHandler(object sender, ConnectResponseReceivedEventArgs e);

        /// <summary>
        /// LiveInformationStateReceived event handler
        /// </summary>
        public delegate void OnLiveInformationStatePackageChangedEventHandler(object sender, LiveInformationStatePackageChangedEventArgs e);

        /// <summary>
        /// RecordedImageDisplayed event handler
        /// </summary>
        public delegate void OnRecordedImageDisplayedDelegate(object sender, RecordedImageDisplayedEventArgs e);

        /// <summary>
        /// ScrollWheel event handler
        /// </summary>
        public delegate void OnScrollWheelEventHandler(object sender, ScrollWheelEventArgs e);

        /// <summary>
        /// MiddleButtonClick event handler
        /// </summary>
        public delegate void OnMiddleButtonClickEventHandler(object sender, MiddleButtonClickEventArgs e);
    }
}
