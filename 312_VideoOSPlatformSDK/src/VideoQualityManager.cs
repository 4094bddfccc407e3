/*
 * Turns a live video quality level into camera buffering settings written as an XML snippet. It
 * also reads and writes the buffering priority and the enabled flag stored as string properties on
 * a viewer parameters object. A priority from 0 to MaxVideoQuality selects one entry from each of
 * the parallel mapping arrays. Those entries fill a BufferingParameters object, which
 * BuildCameraBufferingParametersXml writes out as a Buffering element. The default XML is cached
 * in static fields and reused while the computed default parameters are equal to the cached ones.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK
{
    internal static class VideoQualityManager
    {
        /// <summary>
        /// Property keys read and written through the viewer parameters' GetProperty and
        /// SetProperty.
        /// </summary>
        private static readonly string LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY;
        private static readonly string LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY;
        private const string MAX_1_DECODING_THREAD_FOR_PTZ_CAMS_PROPERTY_KEY = "Max1DecodingThreadForPtzCams";

        /// <summary>
        /// Holds one full set of buffering values. It has field-by-field equality so that the
        /// default XML cache can tell whether anything changed.
        /// </summary>
        private class BufferingParameters
        {
            public int ThreadMaxThreads { get; set; }

            public int ThreadTimingResolution { get; set; }

            public int DecodeMaxFrames { get; set; }

            public int SubsampLow { get; set; }

            public int SubsampHigh { get; set; }

            public bool SkipToLatest { get; set; }

            public int PaintMaxFrames { get; set; }

            public int PaintmaxSpanMs { get; set; }

            public string PaintAdjFactor { get; set; }

            public int ToolkitBufferTimeMs { get; set; }

            /// <summary>
            /// The defaults are used as they stand by BuildDefaultCameraBufferingParametersXml,
            /// apart from the thread count. The result is one thread, a 200 ms toolkit buffer, and
            /// zero for the queue and timing values.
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

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                // The exact type is required, so an instance of any derived type never compares
                // equal.
                if (obj.GetType() != typeof(BufferingParameters))
                    return false;
                return Equals((BufferingParameters)obj);
            }

            public bool Equals(BufferingParameters other)
            {
                if (other == null)
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                // Compares all ten fields. The strings and the boxed int use object.Equals, so two
                // equal PaintAdjFactor strings match even if they are different instances.
                return other.ThreadMaxThreads == ThreadMaxThreads && other.ThreadTimingResolution == ThreadTimingResolution && other.DecodeMaxFrames == DecodeMaxFrames && other.SubsampLow == SubsampLow && other.SubsampHigh == SubsampHigh && other.SkipToLatest.Equals(SkipToLatest) && other.PaintMaxFrames == PaintMaxFrames && other.PaintmaxSpanMs == PaintmaxSpanMs && Equals(other.PaintAdjFactor, PaintAdjFactor) && Equals(other.ToolkitBufferTimeMs, ToolkitBufferTimeMs);
            }

            public override int GetHashCode()
            {
                // Mixes the same ten fields with multiply-and-xor, in unchecked int arithmetic, so
                // objects that are equal by Equals get equal hashes.
                var result = ThreadMaxThreads;
                result = (result * 397) ^ ThreadTimingResolution;
                result = (result * 397) ^ DecodeMaxFrames;
                result = (result * 397) ^ SubsampLow;
                result = (result * 397) ^ SubsampHigh;
                result = (result * 397) ^ SkipToLatest.GetHashCode();
                result = (result * 397) ^ PaintMaxFrames;
                result = (result * 397) ^ PaintmaxSpanMs;
                result = (result * 397) ^ (PaintAdjFactor != null ? PaintAdjFactor.GetHashCode() : 0);
                result = (result * 397) ^ ToolkitBufferTimeMs;
                return result;
            }
        }

        #region Mappings from the videoquality slider to buffering parameters

        /// <summary>
        /// Parallel arrays indexed by priority. Each must have as many entries as _decodedFrames,
        /// because MaxVideoQuality is derived from that array's length and every index up to it is
        /// read.
        /// </summary>
        private static readonly int[] _decodedFrames = new int[] { 0, 0, 0, 0, 0, 0, 0 };
        private static readonly int[] _subSamplingLow = new int[] { 10, 10, 10, 10, 10, 10, 10 };
        private static readonly int[] _subSamplingHigh = new int[] { 35, 35, 35, 35, 35, 35, 35 };
        private static readonly bool[] _skipToLast = new bool[] { false, false, false, false, false, false, false };
        /// <summary>
        /// The maximum span of the paint queue in milliseconds for each priority. Zero turns the
        /// paint queue off.
        /// </summary>
        private static readonly int[] _paintMSqueue = new int[] { 0, 100, 200, 1000, 2000, 3000, 4000 };
        /// <summary>
        /// The toolkit buffer in milliseconds for each priority, stored as BufferMilliseconds.
        /// </summary>
        private static readonly int[] _toolkitBufferTimeMS = new int[] { 0, 50, 100, 500, 1000, 1500, 2000 };
        /// <summary>
        /// The frame rate assumed when converting time spans into frame counts.
        /// </summary>
        private static readonly int Fps = 30;

        #endregion

        public static readonly int DefaultVideoQuality = 3;
        public static readonly int MinVideoQuality = 0;
        /// <summary>
        /// Set in the static constructor to the last valid index of the mapping arrays, which is 6
        /// for seven entries.
        /// </summary>
        public static readonly int MaxVideoQuality;

        /// <summary>
        /// Static field initializers run before this body, so the two cache assignments repeat
        /// their null initial values. _max1DecodingThreadForPtz gets its value only here.
        /// </summary>
        static VideoQualityManager()
        {
            LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY = "liveVideoBufferingPriority";
            LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY = "liveVideoBufferingEnabled";
            MaxVideoQuality = _decodedFrames.Length - 1;
            _cachedDefaultCameraBufferingParametersXml = null;
            _cachedDefaultBufferingParameters = null;
            _max1DecodingThreadForPtz = true;
        }

        /// <summary>
        /// priority must be between MinVideoQuality and MaxVideoQuality, or the array lookups throw
        /// IndexOutOfRangeException. The result is not cached, unlike the default XML.
        /// </summary>
        public static string BuildCustomCameraBufferingParametersXml(int priority, bool useMultipleCpus, bool ptzEnabled)
        {
            var parameters = new BufferingParameters();

            // Use reasonable fixed values for some buffering parameters.
            parameters.PaintAdjFactor = "0.005";
            parameters.ThreadTimingResolution = 16;
            parameters.ThreadMaxThreads = GetThreadMaxThreads();
            if (useMultipleCpus)
            {
                // -1 is written as MaxDecodingThreads when multiple CPUs are requested.
                parameters.ThreadMaxThreads = -1;
            }

            // PTZ cameras are held to one decoding thread while _max1DecodingThreadForPtz is true,
            // even if multiple CPUs were requested.
            if (parameters.ThreadMaxThreads == -1 && ptzEnabled
                                                  && _max1DecodingThreadForPtz)
                parameters.ThreadMaxThreads = 1;

            // With Fps at 30 this condition holds, so the resolution of 16 set above is replaced
            // by 10.
            if (Fps > 15)
                parameters.ThreadTimingResolution = 10;

            parameters.DecodeMaxFrames = _decodedFrames[priority];
            // A table value of 0 means two seconds of frames, so 30 × 2 = 60.
            if (parameters.DecodeMaxFrames == 0)
                parameters.DecodeMaxFrames = Fps * 2;
            parameters.SubsampLow = _subSamplingLow[priority];
            parameters.SubsampHigh = _subSamplingHigh[priority];
            parameters.SkipToLatest = _skipToLast[priority];
            parameters.PaintmaxSpanMs = _paintMSqueue[priority];
            if (_paintMSqueue[priority] == 0)
            {
                parameters.PaintMaxFrames = 0;
                // Disable Paint queue (note that this setting works for
                // backwards compatibility reasons only - for a pre VS2014
                // R1 setup using this SDK version).
            }
            else
            {
                // Converts the span into frames, with at least 3. Priority 1: 30 × 100 / 1000 = 3.
                // Priority 3: 30 × 1000 / 1000 = 30. Priority 6: 30 × 4000 / 1000 = 120.
                parameters.PaintMaxFrames = Math.Max((Fps * parameters.PaintmaxSpanMs) / 1000, 3);
            }
            parameters.ToolkitBufferTimeMs = _toolkitBufferTimeMS[priority];

            // Only the XML string is returned, not the document.
            return BuildCameraBufferingParametersXml(parameters).OuterXml;
        }

        private static string _cachedDefaultCameraBufferingParametersXml = null;
        private static BufferingParameters _cachedDefaultBufferingParameters = null;
        private static bool _max1DecodingThreadForPtz;

        public static string BuildDefaultCameraBufferingParametersXml(bool ptzEnabled)
        {
            var parameters = new BufferingParameters();

            // The default path never requests multiple CPUs. The -1 check below is met only when
            // GetThreadMaxThreads yields -1, and it yields 1 here.
            parameters.ThreadMaxThreads = GetThreadMaxThreads();

            if (parameters.ThreadMaxThreads == -1 && ptzEnabled
                                                  && _max1DecodingThreadForPtz)
                parameters.ThreadMaxThreads = 1;

            // The XML is rebuilt only when the computed parameters differ from the last ones. The
            // cached string is returned otherwise, so repeated calls with the same PTZ outcome
            // reuse the same string.
            if (_cachedDefaultBufferingParameters != null &&
                _cachedDefaultCameraBufferingParametersXml != null &&
                parameters.Equals(_cachedDefaultBufferingParameters))
                return _cachedDefaultCameraBufferingParametersXml;

            // The parameters and the XML are stored together so that they always describe the same
            // settings.
            _cachedDefaultBufferingParameters = parameters;
            _cachedDefaultCameraBufferingParametersXml =
                BuildCameraBufferingParametersXml(parameters).OuterXml;
            return _cachedDefaultCameraBufferingParametersXml;
        }

        /// <summary>
        /// Specifies the number of decoding threads to use.
        /// </summary>
        /// <returns>The number of threads to use.</returns>
        internal static int GetThreadMaxThreads()
        {
            return 1;
        }

        /// <summary>
        /// Builder method for the buffering parameters for cameras:
        ///  creates an Xml snippet with all the camera buffering parameters.
        /// </summary>
        private static XmlDocument BuildCameraBufferingParametersXml(BufferingParameters parameters)
        {
            using (var ms = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);

                // The true argument writes standalone="yes" in the XML declaration.
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("Buffering");

                // Threads

                xmlTextWriter.WriteStartElement("Threads");

                xmlTextWriter.WriteStartElement("MaxDecodingThreads");
                xmlTextWriter.WriteString(parameters.ThreadMaxThreads.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("TimingResolutionMilliseconds");
                xmlTextWriter.WriteString(parameters.ThreadTimingResolution.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // decode queue

                xmlTextWriter.WriteStartElement("DecodeQueue");

                xmlTextWriter.WriteStartElement("MaxFrames");
                xmlTextWriter.WriteString(parameters.DecodeMaxFrames.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("SubsamplingLowPercentage");
                xmlTextWriter.WriteString(parameters.SubsampLow.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("SubsamplingHighPercentage");
                xmlTextWriter.WriteString(parameters.SubsampHigh.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("SkipToLatest");
                // bool.ToString gives "True" or "False", and lowercasing turns these into the XML
                // boolean forms "true" and "false".
                xmlTextWriter.WriteString(parameters.SkipToLatest.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // paint

                xmlTextWriter.WriteStartElement("PaintQueue");

                xmlTextWriter.WriteStartElement("MaxFrames");
                xmlTextWriter.WriteString(parameters.PaintMaxFrames.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("MaxSpanMilliseconds");
                xmlTextWriter.WriteString(parameters.PaintmaxSpanMs.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("AdjustmentFactor");
                xmlTextWriter.WriteString(parameters.PaintAdjFactor.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // toolkit

                xmlTextWriter.WriteStartElement("Toolkit");

                xmlTextWriter.WriteStartElement("BufferMilliseconds");
                xmlTextWriter.WriteString(parameters.ToolkitBufferTimeMs.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                // end Buffering

                xmlTextWriter.WriteEndElement();

                // The writer must be flushed so that its buffered output reaches the stream. The
                // stream is then rewound so that loading starts at the first byte.
                xmlTextWriter.Flush();
                ms.Position = 0;
                var doc = SafeXmlDocument.LoadMemoryStream(ms);
                // The writer is closed only after the document has been loaded. Closing the writer
                // also closes the underlying MemoryStream.
                xmlTextWriter.Close();
                return doc;
            }
        }

        internal static bool GetLiveVideoBufferingEnabled(SDKImageViewerParameters viewItem)
        {
            bool enabled = false;

            // A missing or empty property, or text that bool.TryParse rejects, leaves the result
            // false.
            var enabledString = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY);
            if (!string.IsNullOrEmpty(enabledString))
                bool.TryParse(enabledString, out enabled);

            return enabled;
        }

        /// <summary>
        /// Returns true only when a value was written. A missing property counts as false, so
        /// setting false on a viewer without the property writes nothing.
        /// </summary>
        internal static bool SetLiveVideoBufferingEnabled(SDKImageViewerParameters viewItem, bool enabled)
        {
            bool result = false;

            bool oldEnabled = false;
            string priorityString = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY);
            if (!string.IsNullOrEmpty(priorityString))
                bool.TryParse(priorityString, out oldEnabled);

            if (enabled != oldEnabled)
            {
                // bool.ToString writes "True" or "False", which bool.TryParse reads back without
                // regard to case.
                viewItem.SetProperty(LIVE_VIDEO_BUFFERING_ENABLED_PROPERTY_KEY, enabled.ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// A stored value is clamped into 0 to MaxVideoQuality, so "9" gives 6 and "-2" gives 0. A
        /// stored value that cannot be parsed gives 0. With no stored value, the priority is
        /// derived from the viewer's VideoQuality.
        /// </summary>
        internal static int GetLiveVideoBufferingPriority(SDKImageViewerParameters viewItem)
        {
            int videoBufferingPriority = 0;

            var priorityString = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY);
            if (!string.IsNullOrEmpty(priorityString))
            {
                int priority = 0;
                if (int.TryParse(priorityString, out priority))
                {
                    priority = Math.Max(priority, MinVideoQuality);
                    priority = Math.Min(priority, MaxVideoQuality);
                    videoBufferingPriority = priority;
                }
            }
            else
            {
                // This section is only valid if MaxVideoQuality is smaller than 100.
                // This section sets the Live video buffering to a logical value, corresponding
                // to the added Decoded Video Bitrate setting, even if the specific Video buffering
                // isn't set explicitly. This way older versions of the Smart Client, that doesn't
                // use the new CameraBufferingParametersVersion2 parameter section will still
                // get a somewhat rational set Decoded Video Bitrate client setting, instead of
                // the default value of Off, that was normally the default behavior.
                // The strange part of this section is that it's likely better to set the
                // Active skipping to Off as default if the specific properties isn't set,
                // but the general behavior in the product today is, that we have to set some
                // vlaues to prevent new install customers to get a default bad behavior.
                if (viewItem.VideoQuality > MaxVideoQuality)
                {
                    // test if the advanced buffering option is set, and then calculate a setting that
                    // approximates this setting.
                    videoBufferingPriority = (MaxVideoQuality * 100) / viewItem.VideoQuality;
                }
                // Example with MaxVideoQuality 6: VideoQuality 100 gives 600 / 100 = 6, and 200
                // gives 3. A VideoQuality of 6 or less keeps the priority at 0, and the cap here
                // keeps the result within range.
                if (videoBufferingPriority > MaxVideoQuality)
                    videoBufferingPriority = MaxVideoQuality;
            }

            return videoBufferingPriority;
        }

        /// <summary>
        /// Returns true only when a value was written. The existing value is clamped before the
        /// comparison, but the new priority is stored exactly as passed, without range checks.
        /// </summary>
        internal static bool SetLiveVideoBufferingPriority(SDKImageViewerParameters viewItem, int priority)
        {
            bool setPriorityValue = false;
            int oldPriority = 0;

            // Current sttus for VideoBufferingPriority
            string priorityString = viewItem.GetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY);
            if (!string.IsNullOrEmpty(priorityString))
            {
                int existingPriority = 0;
                if (int.TryParse(priorityString, out existingPriority))
                {
                    existingPriority = Math.Max(existingPriority, MinVideoQuality);
                    existingPriority = Math.Min(existingPriority, MaxVideoQuality);
                    oldPriority = existingPriority;
                }
            }

            // A missing property counts as 0, so setting priority 0 on a viewer without the
            // property writes nothing.
            if (priority != oldPriority)
            {
                viewItem.SetProperty(LIVE_VIDEO_BUFFERING_PRIORITY_PROPERTY_KEY, priority.ToString(CultureInfo.InvariantCulture));
                setPriorityValue = true;
            }

            return setPriorityValue;
        }
    }
}
