using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// Whether the renderer had an image at the requested time, and why not.
    /// </summary>
    public enum ImageAvailabilityStatus
    {
        Available,
        NoData,
        BlankFiller,
        BeforeDatabaseStart,
        AfterDatabaseEnd,
        InGap,
        DecodingFailed,
        // Values the client (240) uses: a frozen image and a cleared one; no image for a server or a connection problem.
        Freeze,
        Clear,
        NotAvailableServerIssue,
        NotAvailableConnectionIssue
    }

    /// <summary>
    /// The hardware that decoded the image.
    /// </summary>
    public enum HardwareAcceleration
    {
        None,
        Intel,
        NVIDIA
    }

    /// <summary>
    /// What is known of the image shown: its times, sizes and where it lies in the window. Empty
    /// while no image is shown.
    /// </summary>
    public sealed class ImageInfo
    {
        public static readonly ImageInfo Empty = new ImageInfo(0, false, false, false, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue,
            System.Drawing.Size.Empty, System.Drawing.Size.Empty, Int32Rect.Empty, ImageAvailabilityStatus.NoData, HardwareAcceleration.None, string.Empty, Rect.Empty);

        public ImageInfo(int imageSynchronizationTag, bool isLive, bool isFlippedHorizontally, bool isFlippedVertically, DateTime imageTime, DateTime nextImageTime,
            DateTime previousImageTime, System.Drawing.Size originalImageSize, System.Drawing.Size windowSize, Int32Rect imageViewport,
            ImageAvailabilityStatus imageAvailabilityStatus, HardwareAcceleration hardwareAccelerationType, string codec, Rect videoEffectArea)
        {
            ImageSynchronizationTag = imageSynchronizationTag;
            IsLive = isLive;
            IsFlippedHorizontally = isFlippedHorizontally;
            IsFlippedVertically = isFlippedVertically;
            ImageTime = imageTime;
            NextImageTime = nextImageTime;
            PreviousImageTime = previousImageTime;
            OriginalImageSize = originalImageSize;
            WindowSize = windowSize;
            ImageViewport = imageViewport;
            ImageAvailabilityStatus = imageAvailabilityStatus;
            HardwareAccelerationType = hardwareAccelerationType;
            Codec = codec ?? string.Empty;
            VideoEffectArea = videoEffectArea;
        }

        public int ImageSynchronizationTag { get; }

        public bool IsLive { get; }

        public bool IsFlippedHorizontally { get; }

        public bool IsFlippedVertically { get; }

        public DateTime ImageTime { get; }

        public DateTime NextImageTime { get; }

        public DateTime PreviousImageTime { get; }

        public System.Drawing.Size OriginalImageSize { get; }

        public System.Drawing.Size WindowSize { get; }

        /// <summary>
        /// The part of the window, in pixels, that the image fills.
        /// </summary>
        public Int32Rect ImageViewport { get; }

        public ImageAvailabilityStatus ImageAvailabilityStatus { get; }

        public HardwareAcceleration HardwareAccelerationType { get; }

        public string Codec { get; }

        public Rect VideoEffectArea { get; }
    }

    public class VideoImageEventArgs : EventArgs
    {
        public ImageInfo ImageInfo { get; set; }
    }

    /// <summary>
    /// The camera's state as the live stream reports it; a null value was not reported.
    /// </summary>
    public class LiveStatusData
    {
        public DateTime StatusTime { get; set; }

        public bool? CameraConnectionLost { get; set; }

        public bool? CameraDatabaseFail { get; set; }

        public bool? CameraEventNotification { get; set; }

        public bool? CameraLiveFeedStarted { get; set; }

        public bool? CameraLiveMotion { get; set; }

        public bool? CameraRecording { get; set; }

        public bool? ClientLiveFeedStopped { get; set; }

        public bool? ServerRunningOutOfDiskSpace { get; set; }

        public string RawData { get; set; }
    }

    public class VideoLiveStatusDataEventArgs : EventArgs
    {
        public LiveStatusData LiveStatusData { get; set; }
    }

    /// <summary>
    /// How much diagnostics information the player shows over the video; None shows none.
    /// </summary>
    public enum VideoDiagnosticInfoLevel
    {
        None,
        Level1,
        Level2,
        Level3
    }
}
