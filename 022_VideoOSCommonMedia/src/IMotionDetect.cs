namespace VideoOS.Common.Media
{
    /// <summary>
    /// A motion detecter does not handle video streams explicitly as the ILiveTranscoder and IBrowsingTranscoder do, but expects
    /// frames to be sent in for analysis. For detecting motion in a video stream this interface can take a FrameCollector as input.
    /// The motion detector is stateful across frames and a Reset() is needed when repositioning the video stream
    /// to a different part of the stream and before processing a new stream.
    /// When all frames are sent a call to EndStream() will make sure motion events that are outstanding when all frames have
    /// been consumed are completed.
    /// </summary>
    public interface IMotionDetect
    {
        /// <summary>
        /// This is true until a pending settings change has been applied by building a new stream
        /// detector on the next frame.
        /// </summary>
        bool ConfigChanged { get; }
        bool Enabled { get; set; }
        bool GenerateSearchData { get; set; }
        Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType HardwareAcceleration { get; set; }
        bool KeyframesOnly { get; set; }
        MotionEventArgs LastResult { get; }
        bool ManualSensitivity { get; set; }
        Integration.Configuration.FillableGridArea MotionExcludeRegions { get; }
        int MotionPixCountThreshold { get; set; }
        int MotionPixThreshold { get; set; }
        int PixelStep { get; set; }
        /// <summary>
        /// The overlay is drawn only when the detector was created with showMotion. Otherwise no
        /// images are produced at all.
        /// </summary>
        bool ProduceOverlay { get; set; }
        int TimeThresholdMs { get; set; }
        bool UseRegions { get; }

        bool AllowNvidiaDecoding { get; set; }

        string Config2Xml();
        void EndStream();

        /// <summary>
        /// Last motion result. Guarantees that all frames are processed.
        /// </summary>
        /// <returns>Not null if motion result is present.</returns>
        MotionEventArgs FindLastResultAndClear();

        MotionTransition[] GetMotionEventsAndClearList();
        IMotionLevelGrid[] GetMotionLevelDataAndClearList();
        void Initialize();
        /// <summary>
        /// This throws on a null frame and returns without processing while Enabled is false.
        /// </summary>
        void ProcessFrame(global::VideoOS.Common.Integration.Media.IFrame frame);
        void Reset();
        void UpdateExcludeRegions(bool useRegions, global::VideoOS.Common.Integration.Configuration.FillableGridArea motionExcludeRegions);
        bool Xml2Config(string xmlConfig);
    }
}
