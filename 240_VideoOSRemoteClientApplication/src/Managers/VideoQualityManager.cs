using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.CommunicationObjects;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.RemoteClient.Application.Managers.VideoBufferStateManagement;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Common.Definition;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Helper class that controls the video buffering settings used for live video.
    /// </summary>
    public static class VideoQualityManager
    {
        /// <summary>
        /// This is the key used to lookup the live video buffer priority, when setting and reading live video buffer priority json for a camera
        /// </summary>
        private static readonly string LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY = "liveVideoBufferingPriority";

        /// <summary>
        /// This is the key used to lookup wether live video buffering is enabled (always on or off in live mode) for a camera
        /// </summary>
        private static readonly string LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY = "liveVideoBufferingEnabled";

        /// <summary>
        /// List of the number of decoded frames by bufering priority (0 means use default)
        /// </summary>
        private static readonly int[] _decodedFrames = { 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// List of the subsampling low percentages by buffering priority
        /// </summary>
        private static readonly int[] _subSamplingLow = { 10, 10, 10, 10, 10, 10, 10 };

        /// <summary>
        /// List of the subsampling high percentages by buffering priority
        /// </summary>
        private static readonly int[] _subSamplingHigh = { 35, 35, 35, 35, 35, 35, 35 };

        /// <summary>
        /// List of the skip-to-latest settings by buffering priority
        /// </summary>
        private static readonly bool[] _skipToLast = { false, false, false, false, false, false, false };

        /// <summary>
        /// List of the queue size in ms by buffering priority
        /// </summary>
        private static readonly int[] _paintMSqueue = { 0, 100, 200, 1000, 2000, 3000, 4000 };

        /// <summary>
        /// List of the toolkit buffer time in ms by buffering priority
        /// </summary>
        private static readonly int[] _toolkitBufferTimeMS = { 0, 50, 100, 500, 1000, 1500, 2000 };
      
        /// <summary>
        /// Frame rate. The priority settings determine a number of frames - and the FPS ensures that the queue size is in ms and not in frames
        /// </summary>
        private static readonly int Fps = 30;

        /// <summary>
        /// priority (default is medium)
        /// </summary>
        public static readonly int DefaultVideoQuality = 3;

        /// <summary>
        /// Minimum - lowest priority
        /// </summary>
        public static readonly int MinVideoQuality = 0;

        /// <summary>
        /// Maximum - highest priority
        /// </summary>
        public static readonly int MaxVideoQuality = _decodedFrames.Length - 1;

        #region Buffering Parameters
        class BufferingParameters
        {
            #region Thread Parameters
            /// <summary>
            /// Maximum number of decoding threads to use. -1 means automatic, 1 is the default.
            /// </summary>
            public int ThreadMaxThreads { get; set; }

            /// <summary>
            /// Timing resolution in milliseconds. Default is 0.
            /// </summary>
            public int ThreadTimingResolution { get; set; }
            #endregion

            #region Decode Queue Parameters
            /// <summary>
            /// Number of frames in the decode queue (the queue of raw frames). 0 means default is used.
            /// </summary>
            public int DecodeMaxFrames { get; set; }

            /// <summary>
            /// Low in Subsampling buffer percentages
            /// </summary>
            public int SubsampLow { get; set; }

            /// <summary>
            /// High in Subsampling buffer percentages
            /// </summary>
            public int SubsampHigh { get; set; }

            /// <summary>
            /// Catch up on the buffered stream
            /// </summary>
            public bool SkipToLatest { get; set; }
            #endregion

            #region Paint Queue Parameters
            /// <summary>
            /// Number of frames to grow live buffer
            /// </summary>
            public int PaintMaxFrames { get; set; }

            /// <summary>
            /// Max msg span of the painting queue
            /// </summary>
            public int PaintmaxSpanMs { get; set; }

            /// <summary>
            /// Adjustment factor for buffer size changes
            /// </summary>
            public string PaintAdjFactor { get; set; }
            #endregion

            #region Toolkit Parameters
            /// <summary>
            /// Toolkit buffer time in milliseconds
            /// </summary>
            public int ToolkitBufferTimeMs { get; set; }
            #endregion

            /// <summary>
            /// These defaults describe the default buffering case: one decoding thread, zero-sized
            /// queues meaning "use default", and a 200 ms toolkit buffer.
            /// BuildDefaultCameraBufferingParametersXml sends them unchanged apart from the thread
            /// count.
            /// </summary>
            public BufferingParameters()
            {
                ThreadMaxThreads = 1;
                ThreadTimingResolution = 0;
                DecodeMaxFrames = 0;
                SubsampLow = 0;
                SubsampHigh = 0;
                SkipToLatest = false;
                PaintMaxFrames = 0;
                PaintmaxSpanMs = 0;
                PaintAdjFactor = "0";
                ToolkitBufferTimeMs = 200;
            }

            #region Equality Implementations
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
                if (ReferenceEquals(this, obj))
                {
                    return true;
                }
                // An exact type match is required, so a subclass instance never compares equal to
                // a BufferingParameters.
                if (obj.GetType() != typeof(BufferingParameters))
                {
                    return false;
                }
                return Equals((BufferingParameters)obj);
            }

            public bool Equals(BufferingParameters other)
            {
                if (ReferenceEquals(null, other))
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                return other.ThreadMaxThreads == ThreadMaxThreads &&
                       other.ThreadTimingResolution == ThreadTimingResolution &&
                       other.DecodeMaxFrames == DecodeMaxFrames &&
                       other.SubsampLow == SubsampLow &&
                       other.SubsampHigh == SubsampHigh &&
                       other.SkipToLatest.Equals(SkipToLatest) &&
                       other.PaintMaxFrames == PaintMaxFrames &&
                       other.PaintmaxSpanMs == PaintmaxSpanMs &&
                       Equals(other.PaintAdjFactor, PaintAdjFactor) &&
                       Equals(other.ToolkitBufferTimeMs, ToolkitBufferTimeMs);
            }

            /// <summary>
            /// The hash combines the same fields Equals compares, which keeps equal objects hashing
            /// alike; any field added to Equals must be added here too. unchecked lets the multiply
            /// by 397 wrap on overflow instead of throwing.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var result = ThreadMaxThreads;
                    result = (result * 397) ^ ThreadTimingResolution;
                    result = (result * 397) ^ DecodeMaxFrames;
                    result = (result * 397) ^ SubsampLow;
                    result = (result * 397) ^ SubsampHigh;
                    result = (result * 397) ^ SkipToLatest.GetHashCode();
                    result = (result * 397) ^ PaintMaxFrames;
                    result = (result * 397) ^ PaintmaxSpanMs;
                    // PaintAdjFactor is the only reference-type field, so a null string hashes as
                    // 0 to match the null-tolerant Equals above.
                    result = (result * 397) ^ (PaintAdjFactor != null ? PaintAdjFactor.GetHashCode() : 0);
                    result = (result * 397) ^ ToolkitBufferTimeMs;
                    return result;
                }
            }
            #endregion
        }
        #endregion

        private static string _cachedDefaultCameraBufferingParametersXml = null;
        private static BufferingParameters _cachedDefaultBufferingParameters = null;
        /// <summary>
        /// Build the buffering parameters that force a client to use the given priority settings
        /// </summary>
        /// <param name="priority">0-6</param>
        /// <param name="useMultipleCpus"></param>
        /// <param name="ptzEnabled"></param>
        /// <returns></returns>
        public static string BuildCustomCameraBufferingParametersXml(int priority, bool useMultipleCpus, bool ptzEnabled)
        {
            BufferingParameters bufferingParameters = new BufferingParameters();

            // Add PaintAdjFactor to XML
            bufferingParameters.PaintAdjFactor = "0.005";

            // Add ThreadTimingResoulution to XMl
            bufferingParameters.ThreadTimingResolution = 16;


            // Add ThreadMaxThreads to XML
            bufferingParameters.ThreadMaxThreads = GetThreadMaxThreads();

            // Requesting multiple CPUs overrides the user's thread option with automatic (-1),
            // regardless of what GetThreadMaxThreads returned.
            if (useMultipleCpus)
                bufferingParameters.ThreadMaxThreads = -1;

            // PTZ cameras can be limited to one decoding thread by configuration. This check runs
            // after the useMultipleCpus override, so it also caps a -1 forced by that flag.
            if (bufferingParameters.ThreadMaxThreads == -1 &&
                ptzEnabled &&
                ClientApplicationConfiguration.Max1DecodingThreadForPtzCams)
            {
                bufferingParameters.ThreadMaxThreads = 1;
            }


            //If framerate is >15 (always true) then set the ThreadTimingResoulution to 10
            if (Fps > 15)
                bufferingParameters.ThreadTimingResolution = 10; // milliseconds

            // The priority indexes all per-priority tables directly with no range check, so it
            // must lie in MinVideoQuality..MaxVideoQuality (0-6); any other value throws
            // IndexOutOfRangeException. All the tables must keep the same length as
            // _decodedFrames, since MaxVideoQuality is derived from it.
            bufferingParameters.DecodeMaxFrames = _decodedFrames[priority];

            // A zero entry in _decodedFrames means "use default", which here is two seconds of
            // frames: 30 * 2 = 60. Every entry in the table is currently 0, so every priority ends
            // up with 60.
            if (bufferingParameters.DecodeMaxFrames == 0)
                bufferingParameters.DecodeMaxFrames = Fps * 2;

            bufferingParameters.SubsampLow = _subSamplingLow[priority];
            bufferingParameters.SubsampHigh = _subSamplingHigh[priority];
            bufferingParameters.SkipToLatest = _skipToLast[priority];


            // 0 frames is a special case to allow the buffer to grow as big as nessesary
            bufferingParameters.PaintmaxSpanMs = _paintMSqueue[priority]; // milliseconds

            // A zero span (priority 0) sends 0 paint frames as well, the special case that lets
            // the buffer grow as large as needed rather than being clamped to the 3-frame minimum
            // below.
            if (_paintMSqueue[priority] == 0)
            {
                bufferingParameters.PaintMaxFrames = 0;
            }
            else
            {
                // Paint queue frame count is derived from the time span at the fixed Fps so the
                // queue is sized in milliseconds, not frames. Example: priority 1 gives 30 * 100 /
                // 1000 = 3 frames; priority 3 gives 30 * 1000 / 1000 = 30; priority 6 gives 30 *
                // 4000 / 1000 = 120. Integer division truncates, and the result is never below 3
                // frames.
                bufferingParameters.PaintMaxFrames = Math.Max(Fps * bufferingParameters.PaintmaxSpanMs / 1000, 3);
            }
            bufferingParameters.ToolkitBufferTimeMs = _toolkitBufferTimeMS[priority];

            return BuildCameraBufferingParametersXml(bufferingParameters).OuterXml;
        }


        /// <summary>
        ///  Build the default buffer parameters, using the current user settings for the number of decoding threads.
        ///  The generated XML is cached and reused as long as the parameters do not change.
        /// </summary>
        /// <param name="ptzEnabled">if PTZ controls are enabled for this camera</param>
        /// <returns></returns>
        public static string BuildDefaultCameraBufferingParametersXml(bool ptzEnabled)
        {
            BufferingParameters bufferingParameters = new BufferingParameters();
            bufferingParameters.ThreadMaxThreads = GetThreadMaxThreads();

            if (bufferingParameters.ThreadMaxThreads == -1 &&
                ptzEnabled &&
                ClientApplicationConfiguration.Max1DecodingThreadForPtzCams)
            {
                bufferingParameters.ThreadMaxThreads = 1;
            }

            // The cache is keyed on the full parameter set via Equals, so a change in the thread
            // option or the PTZ cap rebuilds the XML. Only ThreadMaxThreads can differ between
            // calls here; every other field is the constructor default. The two static fields are
            // read and written without locking.
            if (_cachedDefaultBufferingParameters != null && _cachedDefaultCameraBufferingParametersXml != null)
            {
                //If the buffering parameters are the same as the cached ones
                //we return the _cachedDefaultCameraBufferingParametersXml 
                if (bufferingParameters.Equals(_cachedDefaultBufferingParameters))
                {
                    return _cachedDefaultCameraBufferingParametersXml;
                }
            }

            // If here, the cache is stale, needs to be updated taking into account new default buffering parameters
            _cachedDefaultBufferingParameters = bufferingParameters;
            // Both cache fields are assigned before returning, so a following call with equal
            // parameters returns the same string instance.
            _cachedDefaultCameraBufferingParametersXml = BuildCameraBufferingParametersXml(bufferingParameters).OuterXml;

            return _cachedDefaultCameraBufferingParametersXml;
        }

        internal static int GetThreadMaxThreads()
        {
            var result = 1;
            // Without an option manager, for example before options are loaded, a single decoding
            // thread is used.
            if (Application.ControllerManager.ApplicationController.OptionManager == null)
            {
                return 1;
            }
            // Get the number of max decoding threads from settings
            if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.MaxDecodingThreads) is EnumOption opt)
            {
                // Option values outside the listed cases keep the initial result of 1.
                switch ((OptionMaxDecodingThreads)opt.Value)
                {
                    case OptionMaxDecodingThreads.Auto:
                        // -1 is the automatic value written into MaxDecodingThreads.
                        result = -1;
                        break;
                    case OptionMaxDecodingThreads.SINGLE:
                        result = 1;
                        break;
                    case OptionMaxDecodingThreads.TWO:
                        result = 2;
                        break;
                    case OptionMaxDecodingThreads.THREE:
                        result = 3;
                        break;
                    case OptionMaxDecodingThreads.FOUR:
                        result = 4;
                        break;
                    case OptionMaxDecodingThreads.FIVE:
                        result = 5;
                        break;
                    case OptionMaxDecodingThreads.SIX:
                        result = 6;
                        break;
                    case OptionMaxDecodingThreads.SEVEN:
                        result = 7;
                        break;
                    case OptionMaxDecodingThreads.EIGHT:
                        result = 8;
                        break;
                }
            }

            return result;
        }

        private static XmlDocument BuildCameraBufferingParametersXml(BufferingParameters parameters)
        {
            using (MemoryStream stringWriter = new MemoryStream())
            {
                // The writer targets UTF-8 bytes in memory, and the stream is then parsed back
                // into an XmlDocument, so callers get a parsed document and OuterXml re-serializes
                // it.
                XmlTextWriter w = new XmlTextWriter(stringWriter, Encoding.UTF8);
                w.WriteStartDocument(true);

                w.WriteStartElement("Buffering");

                w.WriteStartElement("Threads");

                w.WriteStartElement("MaxDecodingThreads");
                // Every number is written with the invariant culture so the server sees the same
                // digits regardless of the client's locale.
                w.WriteString(parameters.ThreadMaxThreads.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("TimingResolutionMilliseconds");
                w.WriteString(parameters.ThreadTimingResolution.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteEndElement();

                w.WriteStartElement("DecodeQueue");

                w.WriteStartElement("MaxFrames");
                w.WriteString(parameters.DecodeMaxFrames.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("SubsamplingLowPercentage");
                w.WriteString(parameters.SubsampLow.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("SubsamplingHighPercentage");
                w.WriteString(parameters.SubsampHigh.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("SkipToLatest");
                // bool.ToString gives "True"/"False"; lowercasing yields the "true"/"false" form
                // that XML booleans use.
                w.WriteString(parameters.SkipToLatest.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteEndElement();

                w.WriteStartElement("PaintQueue");

                w.WriteStartElement("MaxFrames");
                w.WriteString(parameters.PaintMaxFrames.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("MaxSpanMilliseconds");
                w.WriteString(parameters.PaintmaxSpanMs.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("AdjustmentFactor");
                w.WriteString(parameters.PaintAdjFactor.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteEndElement();

                w.WriteStartElement("Toolkit");
                w.WriteStartElement("BufferMilliseconds");
                w.WriteString(parameters.ToolkitBufferTimeMs.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteEndElement();
                w.WriteEndElement();


                w.WriteEndElement();

                w.Flush();
                // The writer must be flushed and the stream rewound before Load, or the document
                // would be read from the end of the stream or be incomplete.
                stringWriter.Position = 0;

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(stringWriter);

                // The writer is closed only after the document is loaded, because closing it also
                // closes the underlying memory stream.
                w.Close();

                return xmlDoc;
            }
        }

        /// <summary>
        /// Is it desirable to show visual elements to user configure/activate live video buffering,
        /// not just doesn't make sense to set it up if there is no way to use it, but also for older clients during a migration - they will just write a default setting - which sill cause confustion
        /// </summary>
        public static bool LiveVideoBufferingSetupEnabled
        {
            get
            {
                bool result = false;
                // Buffering setup is offered only when the hardware accelerated decoding option is
                // ENABLED. A missing option or any other value gives false. OptionManager is not
                // null-checked here, unlike in GetThreadMaxThreads.
                if (Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.HardwareAccelleratedDecodingOption) is EnumOption opt)
                {
                    switch ((OptionAvailable)opt.Value)
                    {
                        case OptionAvailable.Available:
                            result = true;
                            break;
                        case OptionAvailable.Unavailable:
                        default:
                            result = false;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Creates a strongly tagged list of the available options for use in the user interface
        /// </summary>
        public static TaggedItem[] LiveVideoBufferingOptions { get; private set; } = new TaggedItem[]
        {
            new TaggedItem(Strings.LiveVideoBufferingOption1, (int)0),
            new TaggedItem(Strings.LiveVideoBufferingOption2, (int)1),
            new TaggedItem(Strings.LiveVideoBufferingOption3, (int)2),
            new TaggedItem(Strings.LiveVideoBufferingOption4, (int)3),
            new TaggedItem(Strings.LiveVideoBufferingOption5, (int)4),
            new TaggedItem(Strings.LiveVideoBufferingOption6, (int)5),
            new TaggedItem(Strings.LiveVideoBufferingOption7, (int)6),
        };

        /// <summary>
        /// Get if live video buffering is enabled for a given CameraViewItem. It may also be controlled by the global settings.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <returns></returns>
        public static bool GetLiveVideoBufferingEnabled(CameraViewItem viewItem)
        {
            bool isEnabled = false;
            string liveVideoBufferingEnabled = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY);
            // A stored per-item property takes precedence. An unparsable value leaves TryParse
            // setting false, and it does not fall back to VideoQualitySettings.
            if (!string.IsNullOrEmpty(liveVideoBufferingEnabled))
            {
                bool.TryParse(liveVideoBufferingEnabled, out isEnabled);
            }
            else if (viewItem.VideoQualitySettings != null)
            {
                // Only when no property is stored does the older VideoQualitySettings decide.
                isEnabled = viewItem.VideoQualitySettings.Enabled;
            }
            return isEnabled;
        }

        /// <summary>
        /// Sets the desration state of live video buffering
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="enabled"></param>
        public static bool SetLiveVideoBufferingEnabled(CameraViewItem viewItem, bool enabled)
        {
            bool wasChanged = false;
            bool isEnabled = GetLiveVideoBufferingEnabled(viewItem);
            string liveVideoBufferingEnabled = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY);
            // The current value is what the getter reports, including its fallback on the older
            // VideoQualitySettings when nothing is stored.
            if (!string.IsNullOrEmpty(liveVideoBufferingEnabled))
            {
                bool.TryParse(liveVideoBufferingEnabled, out isEnabled);
            }
            if (enabled != isEnabled)
            {
                // Stored as "True"/"False"; bool.TryParse in the getter accepts these
                // case-insensitively.
                viewItem.SetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY, enabled.ToString());
                wasChanged = true;
            }
            return wasChanged;
        }

        /// <summary>
        /// Get the selected priority/quality level for live video buffering. This falls back on the video quality settings for the case where this property is empty
        /// </summary>
        /// <param name="viewItem"></param>
        /// <returns></returns>
        public static int GetLiveVideoBufferingPriority(CameraViewItem viewItem)
        {
            int priority = 0;
            string liveVideoBufferingPriority = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY);
            // A stored value is clamped to 0..6, so an out-of-range value such as 9 reads as 6 and
            // -2 as 0. An unparsable value gives 0 with no fallback.
            if (!string.IsNullOrEmpty(liveVideoBufferingPriority))
            {
                int result = 0;
                if (int.TryParse(liveVideoBufferingPriority, out result))
                {
                    result = Math.Max(result, VideoQualityManager.MinVideoQuality);
                    result = Math.Min(result, VideoQualityManager.MaxVideoQuality);
                    priority = result;
                }
            }
            else if (viewItem.VideoQualitySettings != null)
            {
                // Maps the older 0-10 priority scale onto the seven buffering levels: 0-1 to 0, 2
                // to 1, 3-4 to 2, 5 to 3, 6-7 to 4, 8 to 5, 9-10 to 6. Values outside 0-10 leave
                // priority 0.
                switch (viewItem.VideoQualitySettings.Priority)
                {
                    case 0: //fallthrough
                    case 1: // highest priority - maps to No buffer
                        priority = 0;
                        break;
                    case 2: // high priority - maps to small buffer
                        priority = 1;
                        break;
                    case 3: //fallthrough
                    case 4:  // medium priority  - maps to medium buffer
                        priority = 2;
                        break;
                    case 5: // low priority - maps to large buffer
                        priority = 3;
                        break;
                    case 6: //fallthrough
                    case 7:// very low priority - maps to very large buffer
                        priority = 4;
                        break;
                    case 8:
                        priority = 5;
                        break;
                    case 9: //fallthrough
                    case 10:
                        priority = 6;
                        break;
                }
            }
            return priority;
        }

        /// <summary>
        /// Get the selected priority/quality level option for live video buffering. 
        /// This falls back on the first option when no matching option is found
        /// </summary>
        /// <param name="viewItem"></param>
        /// <returns></returns>
        public static TaggedItem GetLiveVideoBufferingPriorityOption(CameraViewItem viewItem)
        {
            // If nothing is found - the default is the first option
            var selected = LiveVideoBufferingOptions[0];

            var liveBuffTagValue = VideoQualityManager.GetLiveVideoBufferingPriority(viewItem);

            // Try to select an option based on the existing settings value
            int index = 0;
            // The lookup builds a TaggedItem with an empty label, so finding a match relies on
            // TaggedItem equality comparing the tag rather than the label.
            if ((index = Array.IndexOf(LiveVideoBufferingOptions, new TaggedItem(string.Empty, liveBuffTagValue))) != -1)
            {
                selected = LiveVideoBufferingOptions[index];
            }

            return selected;
        }

        /// <summary>
        /// Sets the level/priority of buffering for live video
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="priority"></param>
        public static bool SetLiveVideoBufferingPriority(CameraViewItem viewItem, int priority)
        {
            bool wasChanged = false;
            int currentPriority = GetLiveVideoBufferingPriority(viewItem);
            string liveVideoBufferingPriority = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY);
            // The current value is parsed and clamped the same way the getter does, so the
            // comparison matches what the getter would return. A missing value uses the getter's
            // fallback level.
            if (!string.IsNullOrEmpty(liveVideoBufferingPriority))
            {
                int result = 0;
                if (int.TryParse(liveVideoBufferingPriority, out result))
                {
                    result = Math.Max(result, VideoQualityManager.MinVideoQuality);
                    result = Math.Min(result, VideoQualityManager.MaxVideoQuality);
                    currentPriority = result;
                }
            }
            if (priority != currentPriority)
            {
                // The incoming priority is written as given, without clamping; out-of-range values
                // are clamped only when read back.
                viewItem.SetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY, priority.ToString(System.Globalization.CultureInfo.InvariantCulture));
                wasChanged = true;
            }
            return wasChanged;
        }

        /// <summary>
        /// Display a warning message
        /// </summary>
        public static void ShowEnableLiveVideoBufferingWarningDialog()
        {
            // The dialog is owned by the application's main window, so it needs a running WPF
            // application and should be called on the UI thread.
            WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.LiveVideoBufferingEnableingWarningMessage,
                Strings.LiveVideoBufferingEnableingWarningTitle, WpfMessageBoxButton.OK,
                WpfMessageBoxImage.Warning);

        }

    }
}
