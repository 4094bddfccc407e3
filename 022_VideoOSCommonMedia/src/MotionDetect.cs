/*
 * Wraps a platform stream motion detector behind IMotionDetect. Settings live in a
 * MotionDetectionSettings object, and most setters only flag _configChanged, so the detector is
 * rebuilt lazily on the next ProcessFrame. ProcessFrame passes each frame's buffer to the detector
 * under the instance lock. In show-motion mode it can also build a full-colour image, optionally
 * with a motion overlay, which becomes the last result. On/off transitions and valid motion level
 * grids are appended to lists that callers drain with the Get...AndClearList methods. EndStream
 * flushes outstanding events into those lists, and Reset drops the detector and the pending data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Common.Media
{
    class MotionDetect : IMotionDetect
    {
        /// <summary>
        /// When true, the detector is asked for full-colour images and ProcessFrame produces image
        /// results. It also stops ordinary config changes from forcing a rebuild, as the condition
        /// in UpdateStreamMotionDetection shows.
        /// </summary>
        bool _showMotion;
        /// <summary>
        /// Combined with GenerateSearchData; motion level grids are requested only when both are
        /// true.
        /// </summary>
        bool _allowSearchDataGeneration;

        /// <summary>
        /// Latest image result. OnImageProcessed replaces it and FindLastResultAndClear takes it;
        /// Reset leaves it untouched.
        /// </summary>
        MotionEventArgs _lastResult = null;

        Integration.Configuration.MotionDetectionSettings _motionDetectionSettings;
        /// <summary>
        /// Volatile so ConfigChanged can read it without taking the lock. Setters raise it, and
        /// only a rebuild in UpdateStreamMotionDetection clears it.
        /// </summary>
        volatile bool _configChanged = false;

        /// <summary>
        /// Null until the first enabled frame arrives, and null again after Reset; a null value
        /// forces a rebuild on the next frame.
        /// </summary>
        VideoOS.Platform.MediaProcessing.StreamMotionDetection _streamMotionDetection = null;

        /// <summary>
        /// Accumulated between drains by AddMotionTransisions; only GetMotionEventsAndClearList and
        /// Reset empty it.
        /// </summary>
        List<MotionTransition> _motionEvents;
        /// <summary>
        /// The grids hold disposable data. Once drained, they belong to the caller; while still
        /// listed, Reset disposes them.
        /// </summary>
        List<IMotionLevelGrid> _motionLevelGrids;
        Integration.Drivers.IDeviceLog _logger = null;
        /// <summary>
        /// Decoder reported for the previous frame, so ProcessFrame logs only when it changes.
        /// Setting it to NotKnown makes the next frame log again.
        /// </summary>
        VideoOS.Platform.MediaProcessing.MotionDetectionResult.decoderImplementation_t _previousDecoderImplementation;
        /// <summary>
        /// Raised on every rebuild and kept until show-motion mode has obtained its first
        /// full-colour image.
        /// </summary>
        bool sendFirstImage = false;

        /// <summary>
        /// Only read in show-motion mode; false yields the plain normalised image with no overlay
        /// drawn on it.
        /// </summary>
        public bool ProduceOverlay { get; set; } = true;

        /// <summary>
        /// Initialize raises _configChanged, and _streamMotionDetection starts null, so the first
        /// enabled frame builds the detector.
        /// </summary>
        public MotionDetect(bool showMotion, bool allowSearchDataGeneration, Integration.Drivers.IDeviceLog logger)
        {
            _showMotion = showMotion;
            _allowSearchDataGeneration = allowSearchDataGeneration;

            _motionDetectionSettings = new Integration.Configuration.MotionDetectionSettings();

            _streamMotionDetection = null;

            _motionEvents = new List<MotionTransition>();
            _motionLevelGrids = new List<IMotionLevelGrid>();

            _logger = logger;
            Initialize();
        }

        /// <summary>
        /// Returns a snapshot and empties the list, so a second call with no frames in between
        /// returns an empty array.
        /// </summary>
        public MotionTransition[] GetMotionEventsAndClearList()
        {
            lock (this)
            {
                var events = _motionEvents.ToArray();
                _motionEvents.Clear();
                return events;
            }
        }

        /// <summary>
        /// After this call the caller owns the returned grids and must dispose them, because Reset
        /// only disposes grids still in the list.
        /// </summary>
        public IMotionLevelGrid[] GetMotionLevelDataAndClearList()
        {
            lock (this)
            {
                var data = _motionLevelGrids.ToArray();
                _motionLevelGrids.Clear();
                return data;
            }
        }

        public Integration.Configuration.FillableGridArea MotionExcludeRegions
        {
            get
            {
                return _motionDetectionSettings.MotionExcludedRegions;
            }
        }

        /// <summary>
        /// Not locked. Setting false calls Reset, which discards the detector and pending events
        /// and grids. Re-enabling then builds a fresh detector on the next frame.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _motionDetectionSettings.Enabled;
            }
            set
            {
                _motionDetectionSettings.Enabled = value;
                // The stored value is re-read, so only a disable triggers Reset; enabling needs no
                // extra work.
                if (!_motionDetectionSettings.Enabled)
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Applied only when the detector is rebuilt, where it becomes the minimum interval between
        /// detections.
        /// </summary>
        public int TimeThresholdMs
        {
            get
            {
                return _motionDetectionSettings.TimeThresholdMs;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.TimeThresholdMs = value;
                    _configChanged = true;
                }
            }
        }

        /// <summary>
        /// With a live detector, only its noise sensitivity is pushed and no rebuild is flagged.
        /// Grid sensitivity and the per-region detectors keep the level computed at build time
        /// until something else forces a rebuild.
        /// </summary>
        public int MotionPixThreshold
        {
            get
            {
                return _motionDetectionSettings.MotionPixThreshold;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.MotionPixThreshold = value;
                    if (_streamMotionDetection != null)
                    {
                        _streamMotionDetection.SetNoiseSensitivity(VideoOS.Platform.MediaProcessing.MotionLegacy.ConvertCorporateNoiseSensitivity(_motionDetectionSettings.MotionPixThreshold));
                    }
                    else
                    {
                        _configChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// With a live detector, the converted motion level is pushed to it directly. Without one,
        /// the change is flagged and applied at the next build through motionDetector.onLevel.
        /// </summary>
        public int MotionPixCountThreshold
        {
            get
            {
                return _motionDetectionSettings.MotionPixCountThreshold;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.MotionPixCountThreshold = value;
                    if (_streamMotionDetection != null)
                    {
                        _streamMotionDetection.SetMotionOnLevel(VideoOS.Platform.MediaProcessing.MotionLegacy.ConvertCorporateMotionLevel(_motionDetectionSettings.MotionPixCountThreshold));
                    }
                    else
                    {
                        _configChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only the values 1, 2 and 3 map to a detection resolution during a rebuild. Any other
        /// value leaves the parameter untouched.
        /// </summary>
        public int PixelStep
        {
            get
            {
                return _motionDetectionSettings.PixelStep;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.PixelStep = value;
                    _configChanged = true;
                }
            }
        }

        public bool KeyframesOnly
        {
            get
            {
                return _motionDetectionSettings.KeyframesOnly;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.KeyframesOnly = value;
                    _configChanged = true;
                }
            }
        }

        public bool ManualSensitivity
        {
            get
            {
                return _motionDetectionSettings.ManualSensitivity;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.ManualSensitivity = value;
                    _configChanged = true;
                }
            }
        }

        public bool GenerateSearchData
        {
            get
            {
                return _motionDetectionSettings.GenerateSearchData;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.GenerateSearchData = value;
                    _configChanged = true;
                }
            }
        }

        /// <summary>
        /// Also resets the remembered decoder, so the first frame after the change logs which
        /// decoder is really in use.
        /// </summary>
        public Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType HardwareAcceleration
        {
            get
            {
                return _motionDetectionSettings.HardwareAcceleration;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.HardwareAcceleration = value;
                    _previousDecoderImplementation = VideoOS.Platform.MediaProcessing.MotionDetectionResult.decoderImplementation_t.NotKnown;
                    _configChanged = true;
                }
            }
        }

        /// <summary>
        /// Only consulted when HardwareAcceleration is Automatic. It chooses between the configured
        /// priority and the Intel-only decoder mode.
        /// </summary>
        public bool AllowNvidiaDecoding
        {
            get
            {
                return _motionDetectionSettings.AllowNvidiaDecoding;
            }
            set
            {
                lock (this)
                {
                    _motionDetectionSettings.AllowNvidiaDecoding = value;
                    _configChanged = true;
                }
            }
        }

        /// <summary>
        /// Read-only here; it changes through UpdateExcludeRegions together with the region grid.
        /// </summary>
        public bool UseRegions
        {
            get
            {
                return _motionDetectionSettings.UseRegions;
            }
        }

        public MotionEventArgs LastResult
        {
            get
            {
                return _lastResult;
            }
        }
        /// <summary>
        /// Read without the lock through the volatile field; true means settings have changed since
        /// the last build.
        /// </summary>
        public bool ConfigChanged
        {
            get
            {
                return _configChanged;
            }
        }

        /// <summary>
        /// Resets the settings and flags a rebuild without taking the lock. The live detector stays
        /// as it is until the next frame rebuilds it.
        /// </summary>
        public void Initialize()
        {
            _motionDetectionSettings.Initialize();
            _configChanged = true;
        }

        /// <summary>
        /// Both values are read only during a rebuild, so they take effect on the next frame.
        /// </summary>
        public void UpdateExcludeRegions(bool useRegions, Integration.Configuration.FillableGridArea motionExcludeRegions)
        {
            lock (this)
            {
                _motionDetectionSettings.UseRegions = useRegions;
                _motionDetectionSettings.MotionExcludedRegions = motionExcludeRegions;

                _configChanged = true;
            }
        }

        /// <summary>
        /// Returns _configChanged rather than the parse result. It may therefore be true because of
        /// earlier unapplied changes even when this XML changed nothing.
        /// </summary>
        public bool Xml2Config(string xmlConfig)
        {
            lock (this)
            {
                if (_motionDetectionSettings.Xml2Config(xmlConfig))
                {
                    _configChanged = true;
                }
                return _configChanged;
            }
        }

        public string Config2Xml()
        {
            lock (this)
            {
                return _motionDetectionSettings.Config2Xml();
            }
        }

        /// <summary>
        /// Called only from ProcessFrame, inside its lock. The previous result's image is disposed
        /// before the new result replaces it, so only the newest image stays alive. A caller still
        /// holding an older result must not use its image after the next result arrives.
        /// </summary>
        protected void OnImageProcessed(DateTime imageTime, bool MotionDetected, int motionThreshold, int relativeMotion, VideoOS.Platform.MediaProcessing.Image motionImage)
        {
            if (_lastResult != null)
            {
                if (_lastResult.MotionImage != null)
                {
                    _lastResult.MotionImage.Dispose();
                }
            }
            // motionImage is handed to a new BitmapWrapper, which the MotionEventArgs then
            // carries.
            _lastResult = new MotionEventArgs(imageTime, MotionDetected, motionThreshold, relativeMotion, new BitmapWrapper(motionImage));
        }

        /// <summary>
        /// This reads and clears the result under the lock, like the other accessors.
        /// </summary>
        public MotionEventArgs FindLastResultAndClear()
        {
            lock (this)
            {
                MotionEventArgs result = _lastResult;
                _lastResult = null;
                return result;
            }
        }

        /// <summary>
        /// By operator precedence the condition means (_configChanged &amp;&amp; !_showMotion) ||
        /// detector == null. So with _showMotion true, a config change alone does not rebuild: only
        /// Reset or the first frame does. With _showMotion false, any flagged change rebuilds on
        /// the next frame.
        /// </summary>
        void UpdateStreamMotionDetection()
        {
            if (_configChanged && !_showMotion || _streamMotionDetection == null)
            {
                sendFirstImage = true;
                // A new detector gets a new decoder, so the next frame logs the actual decoder
                // again.
                _previousDecoderImplementation = VideoOS.Platform.MediaProcessing.MotionDetectionResult.decoderImplementation_t.NotKnown;
                if (_streamMotionDetection != null)
                {
                    // The old detector is disposed before it is replaced, and any state it held
                    // between frames is lost.
                    _streamMotionDetection.Dispose();
                }

                _streamMotionDetection = new VideoOS.Platform.MediaProcessing.StreamMotionDetection();

                //setting parameters and properties(no need for hard-coded cast to their respective value type, c# is type safe)
                //some can be set and never changed, but to simplify code all of them are set in this if statement
                //some can be adjusted while the system is running without recreating the streamMotionDetection
                _streamMotionDetection.Parameters.provideFullColorImage = _showMotion;
                // Manual sensitivity turns automatic sensitivity off both for detection and for
                // grid generation.
                _streamMotionDetection.Parameters.automaticSensitivity = !this.ManualSensitivity;
                // Computed once and reused for grid sensitivity and for every simple region
                // detector built below.
                double noiseLevel = VideoOS.Platform.MediaProcessing.MotionLegacy.ConvertCorporateNoiseSensitivity(this.MotionPixThreshold);
                _streamMotionDetection.Parameters.motionLevelGridAutomaticSensitivity = !this.ManualSensitivity;
                _streamMotionDetection.Parameters.motionLevelGridSensitivity = noiseLevel;
                // Grids are 64 by 64 only when the factory allowed search data and the setting
                // asks for it; otherwise both sizes are 0.
                if (_allowSearchDataGeneration && GenerateSearchData)
                {
                    _streamMotionDetection.Parameters.motionLevelGridHeight = 64;
                    _streamMotionDetection.Parameters.motionLevelGridWidth = 64;
                }
                else
                {
                    _streamMotionDetection.Parameters.motionLevelGridHeight = 0; //turn off generation of grids
                    _streamMotionDetection.Parameters.motionLevelGridWidth = 0; //turn off generation of grids
                }
                // Off and any unlisted mode both select no hardware decoder. Only Automatic can
                // pick a hardware decoder.
                switch (this.HardwareAcceleration)
                {
                    case VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType.Off:
                        _streamMotionDetection.Parameters.decoderMode = VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.none;
                        break;
                    case VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType.Automatic:
                        // Automatic without Nvidia permission falls back to onlyIntel rather
                        // than the priority-configured mode.
                        _streamMotionDetection.Parameters.decoderMode = this.AllowNvidiaDecoding ? ConfiguredHardwareAcceleration : VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.onlyIntel;
                        break;

                    default:
                        _streamMotionDetection.Parameters.decoderMode = VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.none;
                        break;
                }
                // For example, TimeThresholdMs = 500 gives a minimum interval of 0.5 seconds.
                _streamMotionDetection.Parameters.minimumInterval = TimeSpan.FromMilliseconds(this.TimeThresholdMs);
                _streamMotionDetection.Parameters.forceLowDelayDecoding = true;
                // Keyframes-only skips the other frames, trading detection granularity for less
                // work.
                _streamMotionDetection.Parameters.detectionScope = this.KeyframesOnly ?
                    VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.detectionScope_t.keyFramesOnly :
                    VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.detectionScope_t.allFrames;
                switch (this.PixelStep)
                {
                    case 1:
                        _streamMotionDetection.Parameters.detectionResolution = VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.detectionResolution_t.res_1_1;
                        break;
                    case 2:
                        _streamMotionDetection.Parameters.detectionResolution = VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.detectionResolution_t.res_1_2;
                        break;
                    case 3:
                        _streamMotionDetection.Parameters.detectionResolution = VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.detectionResolution_t.res_1_3;
                        break;
                }

                // One region detector holds one simple detector per converted region, or a single
                // full-frame detector.
                var motionDetector = new VideoOS.Platform.MediaProcessing.RegionMotionDetection();
                if (this.UseRegions)
                {
                    //convert exclude regions data to motion detection points
                    List<List<bool>> motionEnabled = new List<List<bool>>();
                    // Rows are built by y, then x. A cell is true (motion counted) when the
                    // exclude grid does not fill it.
                    for (int yIndex = 0; yIndex < this.MotionExcludeRegions.RegionsYAxis; yIndex++)
                    {
                        List<bool> rowEnabled = new List<bool>();
                        for (int xIndex = 0; xIndex < this.MotionExcludeRegions.RegionsXAxis; xIndex++)
                        {
                            rowEnabled.Add(!this.MotionExcludeRegions.IsRegionFilled(xIndex, yIndex));
                        }
                        motionEnabled.Add(rowEnabled);
                    }
                    // Turns the enabled-cell rows into simple regions, each of which gets its own
                    // SimpleMotionDetector with the shared noise level.
                    List<VideoOS.Platform.MediaProcessing.SimpleMotionRegion> simpleRegionList = VideoOS.Platform.MediaProcessing.MotionLegacy.ConvertMotionDetectionRows(motionEnabled);

                    //add several simple detectors in one region
                    foreach (var simpleRegion in simpleRegionList)
                    {
                        var simpleMotionDetector = new VideoOS.Platform.MediaProcessing.SimpleMotionDetector(simpleRegion, noiseLevel);
                        motionDetector.AddSimpleRegion(simpleMotionDetector);
                    }
                }
                else
                {
                    //add full frame detection
                    var simpleMotionDetector = new VideoOS.Platform.MediaProcessing.SimpleMotionDetector(new VideoOS.Platform.MediaProcessing.SimpleMotionRegion(), noiseLevel);
                    motionDetector.AddSimpleRegion(simpleMotionDetector);
                }

                // onLevel comes from MotionPixCountThreshold. After motion stops, offDelay waits 3
                // seconds before a motion-off is reported.
                motionDetector.onLevel = VideoOS.Platform.MediaProcessing.MotionLegacy.ConvertCorporateMotionLevel(this.MotionPixCountThreshold);
                motionDetector.offDelay = TimeSpan.FromSeconds(3);

                //add to stream
                _streamMotionDetection.AddRegion(motionDetector);
                // Cleared only after the new detector is fully configured, inside the caller's
                // lock, so a setter cannot slip a change in between.
                _configChanged = false;
            }
        }
        /// <summary>
        /// Maps the global acceleration priority to a decoder mode. It is used only for Automatic
        /// mode with Nvidia decoding allowed.
        /// </summary>
        static VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t ConfiguredHardwareAcceleration
        {
            get
            {
                // An unrecognised priority value falls back to automatic.
                var priorityConfiguration = Management.Common.HardwareAccelerationPriorityHelper.PriorityConfiguration;
                switch (priorityConfiguration)
                {
                    case Management.Common.HardwareAccelerationPriority.OnlyIntel:
                        return VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.onlyIntel;

                    case Management.Common.HardwareAccelerationPriority.OnlyNvidia:
                        return VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.onlyNvidia;

                    case Management.Common.HardwareAccelerationPriority.AutoNvidia:
                        return VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.autoNvidia;
                }
                return VideoOS.Platform.MediaProcessing.StreamMotionDetectionParameters.decoderMode_t.automatic;
            }
        }
        /// <summary>
        /// A null frame throws before the lock is taken. When disabled, the frame is dropped
        /// without building a detector.
        /// </summary>
        public virtual void ProcessFrame(Integration.Media.IFrame frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");

            lock (this)
            {
                if (!Enabled)
                {
                    return;
                }
                UpdateStreamMotionDetection();
                // The byte wrapper is disposed once this frame has been processed.
                using (var data = new VideoOS.Platform.MediaProcessing.GenericByteData(frame.FrameBuffer))
                {
                    VideoOS.Platform.MediaProcessing.Image overlay = null;
                    VideoOS.Platform.MediaProcessing.MotionDetectionResult motion;
                    VideoOS.Platform.MediaProcessing.Image fullColorImage = null;

                    // Show-motion mode also asks for a full-colour mask image and may produce a
                    // result through OnImageProcessed.
                    if (_showMotion)
                    {
                        //passing the same data to the stream motion detector, but asking for the overlay image too
                        //the CheckMotionLevelAndGetMask doesn't return fullColor image, just the overlay image
                        motion = _streamMotionDetection.CheckMotionLevelAndGetMask(data, VideoOS.Platform.MediaProcessing.SimpleMotionDetector.maskType_t.fullColor, ref overlay);

                        // A non-null overlay means a complete image is available, so the last full
                        // image is fetched.
                        if (overlay != null)
                        {
                            //get the last "complete image" from the stream motion detector
                            fullColorImage = _streamMotionDetection.GetLastImage();

                            if (ProduceOverlay)
                            {
                                //draw the overlay on the full color
                                fullColorImage.Overlay(overlay);
                            }
                            
                            // Normalised whether or not an overlay was drawn; the overlay itself
                            // is not needed afterwards.
                            fullColorImage.Normalize();
                            //don't forget to dispose the overlay
                            overlay.Dispose();
                        }
                        else if (sendFirstImage)
                        {
                            // when sending mask regions less than the full frame are processed, resulting in
                            // no "complete image" until mask regions have been processed. Therefore wait for
                            // first complete image to be available as it is needed for e.g preview update and
                            // determination of aspect ratio.
                            fullColorImage = _streamMotionDetection.GetLastImage();

                            if (fullColorImage != null)
                            {
                                fullColorImage.Normalize();
                            }
                        }

                        // Stays true only while no full image has been produced since the last
                        // rebuild.
                        sendFirstImage = sendFirstImage && fullColorImage == null;

                        // Defaults used when the detector returns no events: level 0, not
                        // triggered, and the frame's own timestamp.
                        int intLevel = 0;
                        bool isTriggered = false;
                        var imageTime = frame.Timestamp;
                        // the object returned from CheckMotionLevelAndGetMask has a somewhat complicated list of
                        // events (type OnMask, OnNoMask, OnData, OnTrigger)
                        if (motion.Events.Count > 0)
                        {
                            // we want the last event
                            var lastEvent = motion.Events[motion.Events.Count - 1];
                            imageTime = lastEvent.m_timeStamp;
                            // NOTE the value of double MotionDetectionEvent.m_motionLevel will be in the range 0 to 1 and if the comparison
                            // between the threshold should be in the range 0..100000 (corporate noise sensitivity). So need to convert.
                            // Which can be done when NOT automatic sensitivity! NOTE correspondingly the StreamMotionDetectionEvent.intLevel has
                            // a range from 0 to 100000.
                            intLevel = (int)(lastEvent.m_motionLevel * 100000);
                            // For example, a level of 0.25 becomes 25000. That triggers when
                            // MotionPixCountThreshold is 25000 or less.
                            isTriggered = intLevel >= MotionPixCountThreshold;
                        }
                        // A result is recorded only when a full image exists, so frames without
                        // one leave the previous result in place.
                        if (fullColorImage != null)
                        {
                            OnImageProcessed(imageTime, isTriggered, MotionPixCountThreshold, intLevel, fullColorImage);
                        }
                    }
                    else
                    {
                        //without overlay
                        //however the CheckMotionLevel generates both an imageOnly and an overlayImage internally...
                        //which can be time consuming. All the other options run faster
                        motion = _streamMotionDetection.CheckMotionLevel(data);
                    }
                    // Compared in both modes, so a switch of decoder implementation is logged
                    // once, at debug level.
                    bool decodingImplementationChanged = motion.DecoderImplementation != _previousDecoderImplementation;
                    if (_logger != null && _logger.IsLogDebugEnabled && decodingImplementationChanged)
                        _logger.LogDebug($"Configured decoding: {HardwareAcceleration}. Actual decoding: {motion.DecoderImplementation}");
                    _previousDecoderImplementation = motion.DecoderImplementation;
                    // Events and grids are collected in both modes, with or without an image.
                    AddMotionTransisions(motion);
                }
            }
        }

        /// <summary>
        /// Flushes outstanding events from a live detector. With no detector, the null result adds
        /// nothing. The detector is kept, so Reset is still needed before a new stream.
        /// </summary>
        public void EndStream()
        {
            lock (this)
            {
                VideoOS.Platform.MediaProcessing.MotionDetectionResult motion = null;
                if (_streamMotionDetection != null)
                {
                    motion = _streamMotionDetection.EndStream();
                }
                AddMotionTransisions(motion);
            }
        }

        /// <summary>
        /// Only on and off events become transitions, and motionLevel events are dropped. Invalid
        /// grids are disposed at once; valid ones are wrapped and queued for draining.
        /// </summary>
        private void AddMotionTransisions(VideoOS.Platform.MediaProcessing.MotionDetectionResult result)
        {
            if (result != null)
            {
                foreach (var ev in result.Events)
                {
                    switch (ev.m_eType)
                    {
                        case VideoOS.Platform.MediaProcessing.MotionDetectionResult.MotionDetectionEvent.eventType_t.motionOn:
                            _motionEvents.Add(new MotionTransition(MotionTransition.TransitionType.MotionOn, ev.m_timeStamp));
                            break;
                        case VideoOS.Platform.MediaProcessing.MotionDetectionResult.MotionDetectionEvent.eventType_t.motionOff:
                            _motionEvents.Add(new MotionTransition(MotionTransition.TransitionType.MotionOff, ev.m_timeStamp));
                            break;
                        case VideoOS.Platform.MediaProcessing.MotionDetectionResult.MotionDetectionEvent.eventType_t.motionLevel:
                            break;
                    }
                }
                foreach (VideoOS.Platform.MediaProcessing.MotionLevelGrid motionLevelGrid in result.MotionLevelGrids)
                {
                    if (motionLevelGrid.Valid)
                    {
                        _motionLevelGrids.Add(new MotionLevelGridWrapper(motionLevelGrid));
                    }
                    else
                    {
                        motionLevelGrid.Dispose();
                    }
                }
            }
        }

        //resets the motion detector algorithm
        public virtual void Reset()
        {
            // Keeps all settings, _lastResult and _configChanged. Because the detector becomes
            // null, the next enabled frame rebuilds it from the current settings.
            lock (this)
            {
                if (_streamMotionDetection != null)
                {
                    _streamMotionDetection.Dispose();
                    _streamMotionDetection = null;
                }

                _motionEvents.Clear();
                // Only grids not yet drained are disposed here; grids already returned belong to
                // whoever drained them.
                foreach (var grid in _motionLevelGrids)
                {
                    ((VideoOS.Platform.MediaProcessing.MotionLevelGrid)grid).Dispose();
                }
                _motionLevelGrids.Clear();
            }
        }
    }
}
