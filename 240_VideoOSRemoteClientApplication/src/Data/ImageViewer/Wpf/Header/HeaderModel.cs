using System;
using System.Windows;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.VideoPlayer;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// Header model.
    /// </summary>
    public class HeaderModel : ViewModelBase
    {
        /// <summary>
        /// State shown by the camera view header. Image arrival is buffered and only pushed to the
        /// bindings on the shared 500 ms timer tick.
        /// </summary>
        private Mode __videoPlayerMode;
        private HeaderOptions __headerOptions;
        private TimeZoneInfo __timeZone = TimeZoneInfo.Local;
        private Color __backgroundColor = Colors.White;
        private Color __foregroundColor = Colors.Black;
        private string __cameraName = string.Empty;
        private bool __liveStateRecording = false;
        private bool __liveStateStoppedByConnectionLost = false;
        private DateTime __imageTimestamp = DateTime.MinValue;

        // Internal states that can be cleared/reset
        private bool __motionOccurredSignal = false;
        private bool __receivingImagesSignal = false;

        /// <summary>
        /// The latest timestamp from ImageUpdated, waiting for the next tick. DateTime.MinValue
        /// means nothing is pending.
        /// </summary>
        private DateTime _pendingImageTimestamp = DateTime.MinValue;
        private DateTime _lastImageTimestampUpdateTime = DateTime.MinValue;
        private bool _headerHeightSlim = false;

        /// <summary>
        /// Occurs when [header clicked].
        /// </summary>
        public event EventHandler HeaderClicked = delegate { };

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderModel"/> class.
        /// </summary>
        public HeaderModel()
        {
            // The handler is registered on a static event, which keeps this model alive until
            // Close removes it.
            HeaderUpdateTimer.Update += HeaderUpdateTimer_Update;
            HeaderClickedCommand = new DelegateCommand(_ =>
            {
                HeaderClicked(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Call when the view is discarded, so the shared timer stops holding and updating this
        /// instance.
        /// </summary>
        public void Close()
        {
            HeaderUpdateTimer.Update -= HeaderUpdateTimer_Update;
        }

        /// <summary>
        /// Gets or sets the header clicked command.
        /// </summary>
        /// <value>
        /// The header clicked command.
        /// </value>
        public System.Windows.Input.ICommand HeaderClickedCommand { get; private set; }

        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>
        /// The time zone.
        /// </value>
        public TimeZoneInfo TimeZone
        {
            get => __timeZone;
            set => SetProperty(ref __timeZone, value);
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public Color BackgroundColor
        {
            get => __backgroundColor;
            set => SetProperty(ref __backgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the color of the foreground.
        /// </summary>
        /// <value>
        /// The color of the foreground.
        /// </value>
        public Color ForegroundColor
        {
            get => __foregroundColor;
            set => SetProperty(ref __foregroundColor, value);
        }

        /// <summary>
        /// Gets or sets the name of the camera.
        /// </summary>
        /// <value>
        /// The name of the camera.
        /// </value>
        public string CameraName
        {
            get => __cameraName;
            set => SetProperty(ref __cameraName, value);
        }

        /// <summary>
        /// Gets or sets the video player mode.
        /// </summary>
        /// <value>
        /// The video player mode.
        /// </value>
        public Mode VideoPlayerMode
        {
            get => __videoPlayerMode;
            set
            {
                // The recording and motion states belong to the previous mode, so a mode change
                // clears them.
                if (SetProperty(ref __videoPlayerMode, value))
                {
                    LiveStateRecording = false;
                    MotionOccurredSignal = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the header options.
        /// </summary>
        /// <value>
        /// The header options.
        /// </value>
        public HeaderOptions HeaderOptions
        {
            get => __headerOptions;
            set => SetProperty(ref __headerOptions, value);
        }

        /// <summary>
        /// Gets a value indicating whether [live state recording].
        /// </summary>
        /// <value>
        /// <c>true</c> if [live state recording]; otherwise, <c>false</c>.
        /// </value>
        public bool LiveStateRecording
        {
            get => __liveStateRecording;
            private set => SetProperty(ref __liveStateRecording, value);
        }

        /// <summary>
        /// Gets a value indicating whether [live state by connection lost].
        /// </summary>
        /// <value>
        /// <c>true</c> if [live state by connection lost]; otherwise, <c>false</c>.
        /// </value>
        public bool LiveStateStoppedByConnectionLost
        {
            get => __liveStateStoppedByConnectionLost;
            private set => SetProperty(ref __liveStateStoppedByConnectionLost, value);
        }

        /// <summary>
        /// Gets the image timestamp.
        /// </summary>
        /// <value>
        /// The image timestamp.
        /// </value>
        public DateTime ImageTimestamp
        {
            get => __imageTimestamp;
            private set => SetProperty(ref __imageTimestamp, value);
        }

        /// <summary>
        /// Gets a value indicating whether [motion occurred signal].
        /// </summary>
        /// <value>
        /// <c>true</c> if [motion occurred signal]; otherwise, <c>false</c>.
        /// </value>
        public bool MotionOccurredSignal
        {
            get => __motionOccurredSignal;
            set => SetProperty(ref __motionOccurredSignal, value);
        }

        /// <summary>
        /// Gets a value indicating whether [receiving images signal].
        /// </summary>
        /// <value>
        /// <c>true</c> if [receiving images signal]; otherwise, <c>false</c>.
        /// </value>
        public bool ReceivingImagesSignal
        {
            get => __receivingImagesSignal;
            private set => SetProperty(ref __receivingImagesSignal, value);
        }

        public bool HeaderHeightSlim
        {
            get => _headerHeightSlim;
            set => SetProperty(ref _headerHeightSlim, value);
        }

        /// <summary>
        /// Sets the live status data.
        /// </summary>
        /// <param name="liveStatusData">The live status data.</param>
        public void SetLiveStatusData(LiveStatusData liveStatusData)
        {
            // A null status clears the connection-lost and recording states but leaves motion as
            // it is.
            if (liveStatusData != null)
            {
                // A null field keeps the previous value instead of clearing it.
                LiveStateStoppedByConnectionLost = liveStatusData.CameraConnectionLost ?? LiveStateStoppedByConnectionLost;
                LiveStateRecording = liveStatusData.CameraRecording ?? LiveStateRecording;
                // Motion is latched: a report only sets it, and it is cleared only by a mode
                // change or the public setter.
                MotionOccurredSignal = (liveStatusData.CameraLiveMotion ?? false) || MotionOccurredSignal;
            }
            else
            {
                LiveStateStoppedByConnectionLost = false;
                LiveStateRecording = false;
            }
        }

        /// <summary>
        /// Image is received.
        /// </summary>
        public void ImageUpdated(DateTime imageTimestamp)
        {
            // Only the last timestamp before a tick is shown; earlier ones in the same 500 ms are
            // dropped.
            _pendingImageTimestamp = imageTimestamp;
            _lastImageTimestampUpdateTime = DateTime.Now;
            ReceivingImagesSignal = true;
        }

        private void HeaderUpdateTimer_Update(object sender, EventArgs e)
        {
            ProcessImageInfo();
        }

        /// <summary>
        /// Manipulate the received values to only apply the Header an update every 500ms.
        /// </summary>
        private void ProcessImageInfo()
        {
            // Images are treated as stopped once none has arrived for over 2 seconds. With 500 ms
            // ticks, the dot turns gray about 2 to 2.5 s after the last image.
            if (ReceivingImagesSignal && DateTime.Now - _lastImageTimestampUpdateTime > TimeSpan.FromSeconds(2))
            {
                ReceivingImagesSignal = false;
            }

            // Update PendingImageTimestamp
            if (_pendingImageTimestamp != DateTime.MinValue)
            {
                ImageTimestamp = _pendingImageTimestamp;
                _pendingImageTimestamp = DateTime.MinValue;
            }
        }
    }
}
