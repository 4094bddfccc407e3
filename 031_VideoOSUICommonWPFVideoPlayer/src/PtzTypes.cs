using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// What the mouse does over the video: Manual modes ask the camera to move (through the PTZ
    /// events), DigitalZoom zooms into the image, Panoramic moves the panoramic lens view.
    /// </summary>
    public enum PtzMode
    {
        Off,
        ManualRectangle,
        ManualVirtualJoystick,
        ManualCenter,
        ManualScaleZoom,
        DigitalZoomRectangle,
        PanoramicRectangle,
        PanoramicVirtualJoystick,
        PanoramicCenter
    }

    public enum PtzButtonsMode
    {
        Enabled,
        Disabled
    }

    public enum PtzMoveAction
    {
        UpLeft,
        Up,
        UpRight,
        Left,
        Right,
        DownLeft,
        Down,
        DownRight,
        In,
        Out,
        Home
    }

    public class PtzMoveEventArgs : EventArgs
    {
        public PtzMoveEventArgs(PtzMoveAction action)
        {
            Action = action;
        }

        public PtzMoveAction Action { get; }
    }

    /// <summary>
    /// The rectangle to zoom to, relative to the image (0..1).
    /// </summary>
    public class PtzRectangleEventArgs : EventArgs
    {
        public PtzRectangleEventArgs(Rect rectangle)
        {
            Rectangle = rectangle;
        }

        public Rect Rectangle { get; }
    }

    /// <summary>
    /// The point to center on, relative to the image (0..1).
    /// </summary>
    public class PtzCenterEventArgs : EventArgs
    {
        public PtzCenterEventArgs(Point point)
        {
            Point = point;
        }

        public Point Point { get; }
    }

    /// <summary>
    /// The point to center on, relative to the image, and the zoom from 0 (out) to 1 (in).
    /// </summary>
    public class PtzScaleZoomEventArgs : EventArgs
    {
        public PtzScaleZoomEventArgs(Point point, double zoom)
        {
            Point = point;
            Zoom = zoom;
        }

        public Point Point { get; }

        public double Zoom { get; }
    }

    /// <summary>
    /// The mouse position relative to the image and the wheel's delta (positive zooms in).
    /// </summary>
    public class PtzScrollWheelEventArgs : EventArgs
    {
        public PtzScrollWheelEventArgs(Point point, int delta)
        {
            Point = point;
            Delta = delta;
        }

        public Point Point { get; }

        public int Delta { get; }
    }

    /// <summary>
    /// The pan and tilt speeds from -1 to 1; both 0 stops the camera.
    /// </summary>
    public class PtzVirtualJoystickEventArgs : EventArgs
    {
        public PtzVirtualJoystickEventArgs(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public class PanoramicLensMoveRelativeActionEventArgs : EventArgs
    {
        public PanoramicLensMoveRelativeActionEventArgs(PtzMoveAction action)
        {
            Action = action;
        }

        public PtzMoveAction Action { get; }
    }

    public class PanoramicLensMoveRelativePointEventArgs : EventArgs
    {
        public PanoramicLensMoveRelativePointEventArgs(Point point)
        {
            Point = point;
        }

        public Point Point { get; }
    }

    public class PanoramicLensMoveRelativeRectangleEventArgs : EventArgs
    {
        public PanoramicLensMoveRelativeRectangleEventArgs(Rect rectangle)
        {
            Rectangle = rectangle;
        }

        public Rect Rectangle { get; }
    }

    /// <summary>
    /// The texts the state overlay can show over the video.
    /// </summary>
    public enum StateTextId
    {
        Disconnected,
        Connecting,
        Connected,
        ConnectionFailed,
        ConnectionLost,
        Reconnecting,
        DatabaseEmpty,
        BeforeDatabaseStart,
        AfterDatabaseEnd,
        InGap,
        H265NotSupported,
        CameraConnectionLost,
        CameraDatabaseFail,
        ServerRunningOutOfDiskSpace,
        ClientLiveFeedStopped,
        CameraLiveFeedStopped,
        NotAuthorized,
        LicenseInvalid,
        MaxNumberOfConnectionsReached,
        PanoramicDewarpFailed,

        // The header, signal and message texts that the SDK's image viewers set an appearance for
        // (the state overlay shows none of them itself).
        CameraName,
        Timestamp,
        LiveIndicator,
        PlaybackIndicator,
        Motion,
        EventOccured,
        NewImage,
        Synchronization,
        Header,
        ConnectionState,
        PerspectiveIndicator,
        ExclusiveWarning,
        ExclusiveWarning1,
        ExclusiveWarning2,
        EditingNotAllowed,
        Popup,
        PopupTitle,
        EventNotReceived,
        FetchingVideo,
        VideoTemporarilyUnavailable
    }

    /// <summary>
    /// How a state text is shown; where several texts show, the strongest (the later value) wins.
    /// </summary>
    public enum StateTextAppearance
    {
        Hidden,
        ShowOnFadedImage,
        ShowOnBlank
    }
}
