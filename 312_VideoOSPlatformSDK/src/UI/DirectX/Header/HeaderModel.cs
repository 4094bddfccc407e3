/*
 * Holds what a video header shows (camera name, colours, options, live recording and connection
 * indicators, event and motion signals and the latest image timestamp) and raises change
 * notifications through ViewModelBase for binding. Live status arrives through SetLiveStatusData
 * and images through ImageUpdated. ImageUpdated only records a pending timestamp, and
 * ProcessImageInfo publishes it on each 500 ms tick of the shared HeaderUpdateTimer, which also
 * drops ReceivingImagesSignal after two seconds without images. Initialize subscribes to that
 * static timer and Close unsubscribes, and they must be paired because the static event keeps the
 * model referenced while subscribed.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    internal class HeaderModel : ViewModelBase
    {
        /// <summary>
        /// Starts with an empty handler so the command can raise it without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler HeaderClicked = delegate { };

        /// <summary>
        /// Prevents a second timer subscription, which would run ProcessImageInfo twice per tick.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// DateTime.MinValue means no timestamp is waiting for the next tick.
        /// </summary>
        private DateTime _pendingImageTimestamp = DateTime.MinValue;
        private DateTime _lastImageTimestampUpdateTime = DateTime.MinValue;

        #region private members

        private VideoOS.UI.Common.WPF.VideoPlayer.Mode __videoPlayerMode;
        private TimeZoneInfo __timeZone = TimeZoneInfo.Local;
        private Color __backgroundColor = Colors.White;
        private Color __foregroundColor = Colors.Black;
        private HeaderOptions __headerOptions;
        private string __cameraName = string.Empty;

        private bool __liveStateRecording;
        private bool __liveStateStoppedByConnectionLost;     // if true, we are not getting live images

        private DateTime __imageTimestamp;
        private bool __eventOccurredSignal;
        private bool __motionOccurredSignal;
        private bool __receivingImagesSignal;

        private bool _headerHeightSlim;

        #endregion

        public HeaderModel()
        {
            Initialize();

            // The command only re-raises HeaderClicked. With no CanExecute delegate it can execute
            // while its Enabled stays true.
            HeaderClickedCommand = new DelegateCommand(o =>
            {
                HeaderClicked(this, EventArgs.Empty);
            });
        }

        public void Initialize()
        {
            // Repeated calls do nothing until Close clears the flag, so Initialize and Close can
            // alternate.
            if (_initialized)
                return;

            HeaderUpdateTimer.Update += HeaderUpdateTimer_Update;
            _initialized = true;
        }

        public void Close()
        {
            // Without this the static timer keeps a reference to the model, which stays reachable
            // and keeps being updated.
            HeaderUpdateTimer.Update -= HeaderUpdateTimer_Update;
            _initialized = false;
        }
        #region Commands

        public ICommand HeaderClickedCommand { get; private set; }

        #endregion


        #region public properties

        public TimeZoneInfo TimeZone
        {
            get { return __timeZone; }
            set { SetProperty(ref __timeZone, value, "TimeZone"); }
        }

        public Color BackgroundColor
        {
            get { return __backgroundColor; }
            set { SetProperty(ref __backgroundColor, value, "BackgroundColor"); }
        }

        public Color ForegroundColor
        {
            get { return __foregroundColor; }
            set { SetProperty(ref __foregroundColor, value, "ForegroundColor"); }
        }

        public string CameraName
        {
            get { return __cameraName; }
            set { SetProperty(ref __cameraName, value, "CameraName"); }
        }

        public VideoOS.UI.Common.WPF.VideoPlayer.Mode VideoPlayerMode
        {
            get { return __videoPlayerMode; }
            set
            {
                // SetProperty returns true only on a real change, so the latched event and motion
                // signals are cleared whenever the player switches mode.
                if (SetProperty(ref __videoPlayerMode, value, "VideoPlayerMode"))
                {
                    EventOccurredSignal = false;
                    MotionOccurredSignal = false;
                }
            }
        }

        public HeaderOptions HeaderOptions
        {
            get { return __headerOptions; }
            set { SetProperty(ref __headerOptions, value, "HeaderOptions"); }
        }

        public bool LiveStateRecording
        {
            get { return __liveStateRecording; }
            set { SetProperty(ref __liveStateRecording, value, "LiveStateRecording"); }
        }

        public bool LiveStateStoppedByConnectionLost
        {
            get { return __liveStateStoppedByConnectionLost; }
            set { SetProperty(ref __liveStateStoppedByConnectionLost, value, "LiveStateStoppedByConnectionLost"); }
        }

        public DateTime ImageTimestamp
        {
            get { return __imageTimestamp; }
            set { SetProperty(ref __imageTimestamp, value, "ImageTimestamp"); }
        }

        public bool EventOccurredSignal
        {
            get { return __eventOccurredSignal; }
            set { SetProperty(ref __eventOccurredSignal, value, "EventOccurredSignal"); }
        }

        public bool MotionOccurredSignal
        {
            get { return __motionOccurredSignal; }
            set { SetProperty(ref __motionOccurredSignal, value, "MotionOccurredSignal"); }
        }

        public bool ReceivingImagesSignal
        {
            get { return __receivingImagesSignal; }
            set { SetProperty(ref __receivingImagesSignal, value, "ReceivingImagesSignal"); }
        }

        public bool HeaderHeightSlim
        {
            get => _headerHeightSlim;
            set => SetProperty(ref _headerHeightSlim, value, "HeaderHeightSlim");
        }

        #endregion

        public void SetLiveStatusData(VideoOS.UI.Common.WPF.VideoPlayer.LiveStatusData liveStatusData)
        {
            // live indicators
            if (liveStatusData != null)
            {
                // A null field means unknown, so the previous value is kept. For example, a null
                // CameraRecording leaves LiveStateRecording unchanged.
                LiveStateStoppedByConnectionLost = liveStatusData.CameraConnectionLost ?? LiveStateStoppedByConnectionLost;
                LiveStateRecording = liveStatusData.CameraRecording ?? LiveStateRecording;
                // Event and motion are latched: true sets them, but false or null never clears
                // them. Within this class only a VideoPlayerMode change resets them.
                EventOccurredSignal = (liveStatusData.CameraEventNotification ?? false) || EventOccurredSignal;
                MotionOccurredSignal = (liveStatusData.CameraLiveMotion ?? false) || MotionOccurredSignal;
            }
            else
            {
                // Without status data both live indicators turn off, while the event and motion
                // signals are left as they were.
                LiveStateStoppedByConnectionLost = false;
                LiveStateRecording = false;
            }
        }

        public void ImageUpdated(DateTime imageTimestamp)
        {
            // Only the newest timestamp is kept. If three images arrive within one tick,
            // ImageTimestamp is set once, to the third.
            _pendingImageTimestamp = imageTimestamp;
            _lastImageTimestampUpdateTime = DateTime.Now;
            ReceivingImagesSignal = true;
        }

        #region private methods

        private void HeaderUpdateTimer_Update(object sender, EventArgs e)
        {
            ProcessImageInfo();
        }

        private void ProcessImageInfo()
        {
            if (ReceivingImagesSignal)
            {
                // This is checked once per tick, so the signal drops between two and about two and
                // a half seconds after the last image.
                if (DateTime.Now - _lastImageTimestampUpdateTime > TimeSpan.FromSeconds(2.0))
                {
                    ReceivingImagesSignal = false;
                }
            }

            // A timestamp equal to DateTime.MinValue cannot be told apart from no pending image,
            // so it is not published.
            if (_pendingImageTimestamp != DateTime.MinValue)
            {
                ImageTimestamp = _pendingImageTimestamp;
                _pendingImageTimestamp = DateTime.MinValue;
            }
        }

        #endregion
    }
}
