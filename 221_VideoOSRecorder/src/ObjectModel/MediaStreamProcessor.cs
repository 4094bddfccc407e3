using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Media;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Media;
using VideoOS.IO.Drivers;
using VideoOS.ManagedWrapper.Drivers;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class MediaStreamProcessor : IMediaStreamProcessor, IPrivateDeviceUpdater, IDisposable
    {
        private static readonly Guid[] resolutionTypeIds = new Guid[]
        {
            TypeReferenceIds.Resolution,
            TypeReferenceIds.ICPResolution,
            TypeReferenceIds.Resolution2,
            TypeReferenceIds.ResolutionInt,
            TypeReferenceIds.ResolutionMJPEG,
            TypeReferenceIds.ResolutionMpeg,
            TypeReferenceIds.ResolutionMultiStream,
            TypeReferenceIds.ResolutionPattern,
            TypeReferenceIds.ResolutionSecondStream,
            TypeReferenceIds.JpegResolution,
            TypeReferenceIds.H264ModelResolution,
            TypeReferenceIds.MaxResolution,
            TypeReferenceIds.DRARIVELResolution
        };

        // Central place for all Pipelines and their configuration.
        // Access to this dictionary must be done with synchronization (lock syncObj)
        // Each Pipeline might have its own synchronization but shared access to them may only be
        // done within the locks from the MediaStreamProcessor class in order to avoid races
        // during reconfiguration.
        private Dictionary<Guid, Pipeline> pipelines = new Dictionary<Guid, Pipeline>();

        // use "star point" for default mediaFeedHandler in order to share default handler between cameras
        // this is crucial for local preview when using VideoDeviceControl
        private Device device;
        private IMediaStreamDevice mediaStreamDevice;
        private MediaFeedHandler defaultLiveFeedHandler;
        private Guid defaultStreamRefId;

        // Central place for all MediaFeedHandlers with specific stream. stream/recording does not need to be kept here.
        private Dictionary<Guid, MediaFeedHandler> liveFeedHandlers = new Dictionary<Guid, MediaFeedHandler>();

        // Central place for all Plugins
        private Dictionary<Guid, PluginEntry> plugins = new Dictionary<Guid, PluginEntry>();

        // Sink to push recording data to
        private MediaDbGopConsumers mediaDbGopConsumers;

        private HashSet<Guid> recordingStreamReferenceIds = new HashSet<Guid>();

        // The feed are started either when a recorder runs with the camera or
        // directly in "idle" or external live video situations or from the test methods.
        private bool feedStarted = false;

        private object syncObj = new object();

        public event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;
        public event EventHandler<PipelinePluginEventArgs> PluginEvent;
        public event EventHandler<PipelinePluginEventArgs> PluginDisabled;

        // Presented externally via the DriverDevice.CurrentCombinedStreamState property, When the state changes, the DriverDevice.CombinedStreamStateEvent is raised.
        // The IMediaStreamDevice primitive component always reports combined state unknown (not fully supported). It could be made available if driver developers take the combined state handling into account.
        private VideoOS.Common.Integration.Drivers.StreamState currentCombinedStreamState;

        // For internal use: CombinedStreamStateEvent handled in MediaFrameProcessing (mediaFrameProcessing.combinedStreamState_StreamStateEvent) and passed on to driver subscribed to DriverDevice event
        public event EventHandler<EventArgs> CombinedStreamStateEvent;

        private bool lastCombinedOverflowState = false;
        private readonly object overflowStateSyncObj = new object();
        // Copy of pipelines.Values for the overflow check, which runs on pipeline threads and so
        // cannot take syncObj (Configure holds it while it joins those threads).
        private volatile Pipeline[] pipelinesSnapshot = new Pipeline[0];

        private long lastFrameTimeStampTicks = 0;

        // savedAdaptiveStreamInfo is internal caching of the GetAdaptiveMediaStreamInfo() method.
        // It is null until first call to GetAdaptiveMediaStreamInfo(), then reset whenever relevant driver property changes (cameras may change resolutions in runtime).
        private volatile AdaptiveStreamInfo[] savedAdaptiveStreamInfo;

        // Adaptive Playback configuration for CameraDevice is fetched from cameras settings and size relevant, and fetched when configuring recorder
        private volatile List<AdaptiveStreamInfo> playbackAdaptiveStreamInfos;

        private string savedDeviceName = null;
        private bool savedRecordingEnabled = false;
        private bool savedMotionEnabled = false;

        private Timer fpsUpdateTimer = null;
        private PerformanceCounterHelper liveFpsPercentCounter = null;
        private PerformanceCounterHelper recordingFpsPerc = null;
        private volatile HashSet<Guid> streamsWithDynamicFpsSetting = null;

        public event EventHandler<OverflowEventArgs> CombinedOverflowStateEvent;

        public MediaStreamProcessor(Device device, MediaDbGopConsumers mediaDbGopConsumers)
        {
            this.device = device;
            this.mediaStreamDevice = (IMediaStreamDevice)device.InternalDevice;

            // use "star point" for default mediaFeedHandler in order to share default handler between cameras
            this.defaultLiveFeedHandler = new MediaFeedHandler(this.device.Id, Guid.Empty);
            this.defaultLiveFeedHandler.RegistrationChanged += LiveFeedHandler_RegistrationChanged;

            this.mediaDbGopConsumers = mediaDbGopConsumers;
            this.mediaStreamDevice.StreamStateEvent += mediaStreamDevice_StreamStateEvent;

            this.currentCombinedStreamState = VideoOS.Common.Integration.Drivers.StreamState.Stopped;
            this.lastCombinedOverflowState = false;
            this.lastFrameTimeStampTicks = 0;
            this.fpsUpdateTimer = new Timer(PeriodicLiveFpsUpdateCallback);
            this.PrimaryRecordingStreamHwid = new StreamHwid(device.DeviceHwid.Type, device.DeviceHwid.Index, 0);
            this.savedDeviceName = device.Name;
            this.savedRecordingEnabled = false;
            this.savedMotionEnabled = false;
        }

        internal static HashSet<Guid> ComputeDynamicFpsStreamsSetting(
            IEnumerable<StreamInfo> streams,
            DriverSettings settings,
            DeviceDefinition deviceDefinition)
        {
            return streams
                .Where(si => IsDynamicFpsStreamSetting(settings, si, deviceDefinition))
                .Select(si => si.StreamReferenceId)
                .ToHashSet();
        }

        internal static bool IsDynamicFpsStreamSetting(DriverSettings settings, StreamInfo si, DeviceDefinition deviceDefinition)
        {
            var settingEntry = settings.GetSettingEntryByTypeId(si.Hwid.Text, TypeReferenceIds.ZipstreamFpsMode.ToString());
            if (settingEntry != null)
            {
                var streamDefinition = deviceDefinition.Streams[si.Hwid];
                if (TryGetDynamicFpsValue(streamDefinition, out var dynamicValue)
                    && StringComparer.Ordinal.Equals(dynamicValue, settingEntry.Value))
                {
                    return true;
                }
            }

            return false;
        }

        internal static bool TryGetDynamicFpsValue(StreamDefinition streamDefinition, out string dynamicValue)
        {
            dynamicValue = streamDefinition
                ?.Capabilities
                ?.FindByTypeReferenceId(TypeReferenceIds.ZipstreamFpsMode)
                ?.TypeDefinition
                ?.GetActiveTypeContent()
                ?.AsEnumeration
                ?.GetActiveEnumerationValues()
                .FirstOrDefault(ev => StringComparer.OrdinalIgnoreCase.Equals(ev.referenceid, "051A2144-65E5-40D2-BF74-355BDF7E0B53"))?.name;

            return dynamicValue != null;
        }
        
        internal static List<AdaptiveStreamInfo> ComputeAdaptiveStreamInfos(List<StreamInfo> streamsWithRecordingConfigured, DriverSettings settings)
        {
            List<AdaptiveStreamInfo> res = new List<AdaptiveStreamInfo>();
            // With a single recording stream there is nothing to choose between, so the result
            // stays empty and FindAdaptivePlaybackTrackDefinitionId returns Guid.Empty.
            if (streamsWithRecordingConfigured.Count > 1)
            {
                foreach (StreamInfo streamInfo in streamsWithRecordingConfigured)
                {
                    AdaptiveStreamInfo asi = GetCameraConfiguredStreamInfo(streamInfo, settings);
                    if (asi != null)
                    {
                        res.Add(asi);
                    }
                }
            }
            return res;
        }

        public void ClearSavedAdaptiveStreamInfo()
        {
            lock (syncObj)
            {
                Interlocked.Exchange(ref savedAdaptiveStreamInfo, null);
            }
        }

        public void Configure(DeviceUpdateInfo deviceInfo, PrivacyMaskConfiguration activePrivacyMask, string settingsXml)
        {
            bool hadPipelineChanged = false;

            lock (syncObj)
            {
                // The timer is paused while configuring so the fps callback, which also takes
                // syncObj, does not run against pipelines and settings that are being replaced.
                fpsUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                // On camera configuration: Clean all saved/cached values read from device
                ClearSavedAdaptiveStreamInfo();

                ConfigurePlugins(deviceInfo, activePrivacyMask);

                var deviceDefintion = this.device.GetDeviceDefinition();

                // There is a stream configuration, no need to fetch default configuration.
                var streamsConfigurationXml = deviceInfo.DeviceRow.Streams;
                var streamsConfiguration = new StreamsConfiguration();
                streamsConfiguration.LoadXml(streamsConfigurationXml);

                // An empty stream configuration falls back to the driver's default stream XML
                // derived from the device definition and the current settings.
                if (streamsConfiguration.Count == 0)
                {
                    streamsConfigurationXml = VideoOS.Common.Integration.Configuration.Device.GetDefaultStreamXml4NewDevice(deviceDefintion, device.SettingsAsXml);
                    streamsConfiguration.LoadXml(streamsConfigurationXml);
                }

                var deviceNameChanged = !string.Equals(this.savedDeviceName, deviceInfo.DeviceRow.Name, StringComparison.Ordinal);
                savedDeviceName = deviceInfo.DeviceRow.Name;
                var recordingChanged = !(this.savedRecordingEnabled == deviceInfo.RecordingStorageDeviceRow.recording_enabled);
                this.savedRecordingEnabled = deviceInfo.RecordingStorageDeviceRow.recording_enabled;

                bool motionEnabled = false;
                PluginUpdateInfo motionPluginUpdateInfo = deviceInfo.PluginInfo.SingleOrDefault(pi => pi.PluginId == WellKnownPluginIds.MotionPluginId );
                if (motionPluginUpdateInfo != null)
                {
                    motionEnabled = motionPluginUpdateInfo.PluginRow.Enabled;
                }
                bool motionChanged = !(this.savedMotionEnabled == motionEnabled);
                this.savedMotionEnabled = motionEnabled;

                if (deviceNameChanged)
                {
                    this.liveFpsPercentCounter?.UpdateInstanceName(this.savedDeviceName);
                    this.recordingFpsPerc?.UpdateInstanceName(this.savedDeviceName);
                }

                hadPipelineChanged = ConfigurePipelines(streamsConfiguration, deviceNameChanged, recordingChanged, motionChanged);

                var driverSettings = new DriverSettings(settingsXml);
                this.streamsWithDynamicFpsSetting = ComputeDynamicFpsStreamsSetting(streamsConfiguration, driverSettings, deviceDefintion);
                
                if (device.IsCamera)
                {
                    List<StreamInfo> streamsWithRecordingConfigured = streamsConfiguration.Where(si => si.TrackDefinition.HasValue).ToList();
                    playbackAdaptiveStreamInfos = ComputeAdaptiveStreamInfos(streamsWithRecordingConfigured, driverSettings);
                }

                if (device.Enabled)
                {
                    if (liveFpsPercentCounter == null)
                    {
                        liveFpsPercentCounter = DriverPerformance.CreateFpsPercentCounter(this.savedDeviceName, this.device.Id);
                    }
                    if (this.recordingFpsPerc == null)
                    {
                        this.recordingFpsPerc = RecorderDevicePerformance.CreateRecordingFpsPercentageCounter(this.savedDeviceName, this.device.Id);
                    }

                    // The timer fires immediately and then every 975 ms, and only while the device
                    // is enabled. It is stopped at the start of every Configure, so a disabled
                    // device leaves it stopped.
                    this.fpsUpdateTimer.Change(TimeSpan.Zero, TimeSpan.FromMilliseconds(975));
                }
            }

            // The combined stream and overflow checks run outside the lock because they raise
            // events to external subscribers.
            if (hadPipelineChanged)
            {
                CheckAndSendCombinedStreamState();
                CheckAndSendCombinedOverflowState();
            }

            // StreamConfigurationDone is signalled on every Configure, even when no pipeline
            // changed.
            mediaDbGopConsumers.StreamConfigurationDone();
        }

        private bool ConfigurePipelines(StreamsConfiguration streamsConfiguration, bool deviceNameChanged,
            bool recordingChanged, bool motionChanged)
        {
            List<Guid> removeStreamRefIds = new List<Guid>();
            foreach (var existingPipelines in pipelines.Values)
            {
                var existingStreamInfo = existingPipelines.StreamInfo;

                if (streamsConfiguration.TryGetByReferenceId(existingStreamInfo.StreamReferenceId, out var newStreamInfo))
                {
                    // Compare setting
                    if (!deviceNameChanged && !recordingChanged && !motionChanged
                        && existingStreamInfo.LiveFeed == newStreamInfo.LiveFeed
                        && existingStreamInfo.LiveDefault == newStreamInfo.LiveDefault
                        && existingStreamInfo.LiveRunAlways == newStreamInfo.LiveRunAlways
                        && existingStreamInfo.TrackDefinition == newStreamInfo.TrackDefinition
                        && existingStreamInfo.Hwid == newStreamInfo.Hwid
                        && existingStreamInfo.Name == newStreamInfo.Name)
                    {
                        // Nothing changed for this StreamRefId - leave running
                    }
                    else
                    {
                        removeStreamRefIds.Add(existingStreamInfo.StreamReferenceId);
                    }
                }
                else
                {
                    removeStreamRefIds.Add(existingStreamInfo.StreamReferenceId);
                }
            }

            // Removal runs before addition so that a changed stream, which keeps its
            // StreamReferenceId, is removed first and then re-added by the loop below; adding
            // first would hit a duplicate key in pipelines and liveFeedHandlers.
            foreach (var streamRefId in removeStreamRefIds)
            {
                RemovePipeline(streamRefId);
            }

            foreach (StreamInfo newStreamInfo in streamsConfiguration)
            {
                if (!pipelines.ContainsKey(newStreamInfo.StreamReferenceId))
                {
                    AddPipeline(newStreamInfo);
                }
            }

            // Only removals are reported; a configuration that only adds new streams returns false
            // and does not trigger the combined state and overflow checks in Configure.
            return removeStreamRefIds.Any(); // Any change of pipeline set will be reported
        }

        /// <summary>
        /// Get the timestamp of the last received media data.
        /// </summary>
        /// <param name="timeStamp">The timestamp</param>
        /// <returns>true if timestamp is valid (metadata is flowing)</returns>
        public bool GetLastFrameTimestamp(out DateTime timeStamp)
        {
            long long_timeStamp = Interlocked.Read(ref lastFrameTimeStampTicks);
            // Zero ticks is the sentinel for "no frame received yet". A frame stamped with
            // DateTime.MinValue is therefore indistinguishable from no frame at all.
            if (long_timeStamp == 0)
            {
                timeStamp = DateTime.MinValue;
                return false;
            }
            else
            {
                // The stored ticks are always interpreted as UTC, whatever kind the DateTime
                // passed to SetLastFrameTimestamp had.
                timeStamp = new DateTime(long_timeStamp, DateTimeKind.Utc);
                return true;
            }
        }

        /// <summary>
        /// Set the timestamp of the last received media data.
        /// </summary>
        /// <param name="timeStamp">The timestamp</param>
        public void SetLastFrameTimestamp(DateTime timeStamp)
        {
            long long_timeStamp = timeStamp.Ticks;
            Interlocked.Exchange(ref lastFrameTimeStampTicks, long_timeStamp);
        }

        /// <summary>
        /// Return the media feed handler supplying media data on the specified stream
        /// </summary>
        /// <param name="streamRefId">Identity of the stream. Use Guid.Empty to get the default stream</param>
        /// <returns>The driver with the feed handler</returns>
        public MediaFeedHandler GetMediaFeedHandler(Guid streamRefId)
        {
            MediaFeedHandler result = null;

            // Guid.Empty always returns the shared default handler, even when no stream is
            // configured as LiveDefault. Other ids return null when no live-feed pipeline exists
            // for them.
            if (streamRefId == Guid.Empty)
            {
                result = defaultLiveFeedHandler;
            }
            else
            {
                lock (syncObj)
                {
                    this.liveFeedHandlers.TryGetValue(streamRefId, out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Check if there are any event registration for signalling on the pipeline. 
        /// </summary>
        /// <param name="pipeline">The pipeline to check</param>
        /// <returns>true if the pipeline should run</returns>
        private bool Check4LivefeedToRun(Pipeline pipeline)
        {
            if (!pipeline.StreamInfo.LiveRunAlways)
            {
                // not forced by configuration, check if someone wants to see the live video
                if (!pipeline.StreamInfo.TrackDefinition.HasValue || !this.savedRecordingEnabled)
                {
                    // It is not a recording stream or recoding is disabled
                    if (!pipeline.StreamInfo.IsPrimaryTrack || !this.savedMotionEnabled)
                    {
                        // Either not a record stream or motion is not enabled. If not run always and no one is looking, stop
                        if ((!(pipeline.LiveFeedConsumerDefault != null &&
                               pipeline.LiveFeedConsumerDefault.FindRegisteredEventCount() > 0) &&
                             !(pipeline.LiveFeedConsumerSpecific != null &&
                               pipeline.LiveFeedConsumerSpecific.FindRegisteredEventCount() > 0)))
                        {
                            return false; // default handler has no registered wanters and primary handler has no registered wanters
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Add pipeline pipeline for specified stream.
        /// </summary>
        /// <param name="streamInfo">The need to know "things" about the stream</param>
        private void AddPipeline(StreamInfo streamInfo)
        {
            var pipeline = new Pipeline(device, streamInfo);

            pipeline.MediaReceivedEvent += pipeline_MediaReceivedEvent;
            pipeline.OverflowEvent += pipeline_OverflowEvent;

            if (streamInfo.LiveDefault)
            {
                // use "star point" for default mediaFeedHandler in order to share default handler between cameras
                // this is crucial for local preview when using VideoDeviceControl
                pipeline.LiveFeedConsumerDefault = this.defaultLiveFeedHandler;
                defaultStreamRefId = streamInfo.StreamReferenceId;
            }

            if (streamInfo.LiveFeed)
            {
                var liveFeedHandler = new MediaFeedHandler(this.device.Id, streamInfo.StreamReferenceId);
                pipeline.LiveFeedConsumerSpecific = liveFeedHandler;
                // A stream reference id can have only one specific handler. Re-adding the same id
                // without removing it first throws.
                this.liveFeedHandlers.Add(streamInfo.StreamReferenceId, liveFeedHandler);
                
                liveFeedHandler.RegistrationChanged += LiveFeedHandler_RegistrationChanged;
            }
            
            // Every pipeline has to have a statistical MediaFeedHandler
            var statisticsFeedHandler = new MediaFeedHandler(this.device.Id, streamInfo.StreamReferenceId);
            pipeline.LiveFeedConsumerStatistics = statisticsFeedHandler;

            // Plugins are attached only to the primary track, and it also becomes
            // PrimaryRecordingStreamHwid, so if several streams claim primary, the last one added
            // wins.
            if (streamInfo.IsPrimaryTrack)
            {
                pipeline.PluginsAdd(plugins);
                this.PrimaryRecordingStreamHwid = streamInfo.Hwid;
            }
            
            if (streamInfo.TrackDefinition.HasValue)
            {
                pipeline.ConsumerSet(this.mediaDbGopConsumers.FindConsumerForTrackDefinition(streamInfo.TrackDefinition.Value));
                this.recordingStreamReferenceIds.Add(streamInfo.StreamReferenceId);
            }

            pipelines.Add(streamInfo.StreamReferenceId, pipeline);
            pipelinesSnapshot = pipelines.Values.ToArray();

            // If media processing has been started we should start pipeline always when set to "run always".
            // Otherwise only if there are any registrations on one of the feed.
            if (feedStarted)
            {
                if (Check4LivefeedToRun(pipeline))
                {
                    pipeline.StartFeed();
                }
            }
        }

        private void RemovePipeline(Guid streamRefId)
        {
            Pipeline pipeline = pipelines[streamRefId];

            if (pipeline.FeedStarted)
            {
                pipeline.StopFeed();
                pipeline.WaitForFeedStopped();
            }

            pipeline.LiveFeedConsumerDefault = null;
            pipeline.LiveFeedConsumerSpecific = null;
            pipeline.LiveFeedConsumerStatistics = null;
            pipeline.PluginsClearAll();
            pipeline.ConsumerClear();

            pipeline.MediaReceivedEvent -= pipeline_MediaReceivedEvent;
            pipeline.OverflowEvent -= pipeline_OverflowEvent;

            recordingStreamReferenceIds.Remove(streamRefId);
            pipelines.Remove(streamRefId);
            pipelinesSnapshot = pipelines.Values.ToArray();

            if (liveFeedHandlers.ContainsKey(streamRefId))
            {
                MediaFeedHandler specificFeedHandler = liveFeedHandlers[streamRefId];
                liveFeedHandlers.Remove(streamRefId);
                specificFeedHandler.RegistrationChanged -= LiveFeedHandler_RegistrationChanged;
                // Subscribers of the removed stream's handler are signalled, since the handler no
                // longer receives media.
                specificFeedHandler.SignalStreamRemoved();
            }
        }

        private void LiveFeedHandler_RegistrationChanged(object sender, MediaFeedRegistrationChangedEventArgs e)
        {
            lock (syncObj)
            {
                if (feedStarted)
                {
                    // Translate to actual streamRefId - MediaFeedHandler always uses Guid.Empty for default stream
                    Guid streamRefId = e.StreamRefId == Guid.Empty ? this.defaultStreamRefId : e.StreamRefId;

                    Pipeline pipeline;
                    if (pipelines.TryGetValue(streamRefId, out pipeline))
                    {
                        if (Check4LivefeedToRun(pipeline))
                        {
                            if (!pipeline.FeedStarted)
                            {
                                pipeline.StartFeed();
                            }
                        }
                        else
                        {
                            if (pipeline.FeedStarted)
                            {
                                pipeline.StopFeed();
                                pipeline.WaitForFeedStopped();
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Start the processing of the live feed
        /// </summary>
        public void StartFeed()
        {
            lock (syncObj)
            {
                this.feedStarted = true;
                foreach (Pipeline pipeline in pipelines.Values)
                {
                    if (Check4LivefeedToRun(pipeline))
                    {
                        pipeline.StartFeed();
                    }
                }
            }
        }

        /// <summary>
        /// Stop processing of the live feed
        /// </summary>
        public void StopFeed()
        {
            // StopFeed() and StartFeed() methods has to be independent of inflow state.
            // These methods may be called from Configure() where we should not be involved in deciding if inflow is stopped

            lock (syncObj)
            {
                this.feedStarted = false;
                foreach (Pipeline pipeline in pipelines.Values)
                {
                    if (pipeline.FeedStarted)
                    {
                        pipeline.StopFeed();
                    }
                }

                foreach (PluginEntry pluginEntry in plugins.Values)
                {
                    if (pluginEntry.IsEnabled)
                    {
                        SetPluginEnabled(pluginEntry, false);
                        SetPluginEnabled(pluginEntry, true);
                    }
                }
            }
        }

        private void PeriodicLiveFpsUpdateCallback(object state)
        {
            lock(syncObj)
            {
                this.SetLiveFpsPercentCounterValue();
                SetRecordingFpsPercentCounterValue();
            }

            void SetRecordingFpsPercentCounterValue()
            {
                if (this.recordingFpsPerc == null)
                {
                    return;
                }
                long rawValue = 100;

                foreach (Guid streamRefId in recordingStreamReferenceIds) 
                {
                    if (pipelines.TryGetValue(streamRefId, out Pipeline pipeline))
                    {
                        // Only recording streams with a running feed, a stable feed expected from
                        // the device and no dynamic-fps mode count toward the minimum. With no
                        // such stream the counter reads 100; for example, streams at 80 and 95
                        // percent give 80.
                        if (pipeline.FeedStarted == true && this.mediaStreamDevice.StableMediaFeedExpected == true && !this.streamsWithDynamicFpsSetting.Contains(streamRefId))
                        {
                            PipelineRecordingStatisticsData statisticsData = pipeline.GetRecordingStatisticsData();
                            rawValue = Math.Min(rawValue, statisticsData.RecordedFpsPercent);
                        }
                    }
                }
                recordingFpsPerc.RawValue = rawValue;
            }
        }

        private void SetLiveFpsPercentCounterValue()
        {
            if (pipelines.TryGetValue(this.defaultStreamRefId, out Pipeline pipeline))
            {
                // When the default stream is stopped, no stable feed is expected, or the stream
                // uses dynamic fps, the counter is bumped by 100 so that a missing feed does not
                // show up as an fps shortfall. A null dynamic-fps set here would throw, so this
                // relies on Configure having run.
                if (!pipeline.FeedStarted || !this.mediaStreamDevice.StableMediaFeedExpected || this.streamsWithDynamicFpsSetting.Contains(this.defaultStreamRefId))
                {
                    this.liveFpsPercentCounter?.IncrementBy(100);
                }
            }
        }

        /// <summary>
        /// Wait for the media processing to stop (all connections to the recorder closed). Also all asynchronous methods are run to completion.
        /// </summary>
        public void WaitForFeedStopped()
        {
            lock (syncObj)
            {
                foreach (Pipeline pipeline in pipelines.Values)
                {
                    pipeline.WaitForFeedStopped();
                }
            }
        }

        /// <summary>
        /// Request all pending connections to resume normally
        /// </summary>
        /// <param name="waitForData">Wait for the event to complete</param>
        public void FlushPipelines(bool waitForData)
        {
            lock (syncObj)
            {
                if (feedStarted)
                {
                    foreach (Pipeline pipeline in pipelines.Values)
                    {
                        pipeline.FlushPipeline(waitForData);
                    }
                }
            }
        }

        /// <summary>
        /// Get statistical information about the media processing
        /// </summary>
        /// <returns>array of MediaSTreamInfo objects</returns>
        public MediaStreamInfo[] GetMediaStreamInfo()
        {
            List<MediaStreamInfo> mediaStreamInfoList = new List<MediaStreamInfo>();

            DriverSettings driverSettings = null;
            if (device.IsCamera)
            {
                driverSettings = new DriverSettings(device.SettingsAsXml);
            }

            lock (syncObj)
            {
                if (this.feedStarted)
                {
                    using (ISimpleVideoAnalysis simpleVideoAnalysis = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis())
                    {
                        foreach (Pipeline pipeline in pipelines.Values)
                        {
                            double fpsRequested = double.NaN;
                            VideoFrameInfo videoFrameInfo = null;
                            if (device.IsCamera)
                            {
                                var strFpsRequested = driverSettings.GetValueByTypeId(pipeline.StreamHwid.ToString(), TypeReferenceIds.Fps.ToString());
                                if (string.IsNullOrEmpty(strFpsRequested)) // stream Fps takes precedence over device FPS
                                    strFpsRequested = driverSettings.GetValueByTypeId(device.DeviceHwid.ToString(), TypeReferenceIds.Fps.ToString());
                                if (!string.IsNullOrEmpty(strFpsRequested))
                                {
                                    double.TryParse(strFpsRequested, NumberStyles.Float, CultureInfo.InvariantCulture, out fpsRequested);
                                }

                                var firstFrame = pipeline.LiveFeedConsumerStatistics.FindLastKeyframe();
                                if (firstFrame != null)
                                {
                                    videoFrameInfo = simpleVideoAnalysis.FindVideoFrameInfo(firstFrame);
                                    pipeline.LiveFeedConsumerStatistics.ReleaseFrame(ref firstFrame);
                                }
                            }

                            var mediaStreamInfo = new MediaStreamInfo
                            {
                                Id = pipeline.StreamInfo.StreamReferenceId,
                                FPSRequested = fpsRequested,
                                StreamHwid = pipeline.StreamHwid,
                                Name = pipeline.StreamName,
                                PipelineStatisticsData = pipeline.GetPipelineStatisticsData(),
                                VideoFrameInfo = videoFrameInfo,
                                LiveStream = pipeline.StreamInfo.LiveFeed,
                                LiveStreamDefault = pipeline.StreamInfo.LiveDefault,
                                LiveStreamRunAlways = pipeline.StreamInfo.LiveRunAlways,
                                RecordingStream = pipeline.StreamInfo.IsPrimaryTrack
                            };

                            mediaStreamInfoList.Add(mediaStreamInfo);
                        }
                    }
                }
            }
            return mediaStreamInfoList.ToArray();
        }

        public MediaFeedHandler GetAdaptiveMediaFeedHandler(AdaptiveStreaming adaptiveStreaming)
        {
            if (!device.IsCamera)
            {
                throw new InvalidOperationException("Method only supported for Camera");
            }
            AdaptiveStreamInfo[] adaptiveStreamInfos = GetAdaptiveMediaStreamInfo();
            AdaptiveStreamInfo best = FindBestAdaptiveStream(adaptiveStreaming, adaptiveStreamInfos);
            // StreamReferenceId should never be Guid.Empty since that is the default/primary stream. In that case the Regular GetMediaFeedHandler should be used.
            Guid sreamReferenceId = (best == null || best.LiveStreamDefault) ? Guid.Empty : best.Id;
            return GetMediaFeedHandler(sreamReferenceId);
        }

        public Guid FindAdaptivePlaybackTrackDefinitionId(AdaptiveStreaming adaptiveStreaming)
        {
            if (!device.IsCamera)
            {
                throw new InvalidOperationException("Method only supported for Camera");
            }

            AdaptiveStreamInfo adaptiveStreamInfo = FindBestAdaptiveStream(adaptiveStreaming, this.playbackAdaptiveStreamInfos);
            // Playback candidates come only from streams with a TrackDefinition, so Value is
            // present whenever a stream is found. Guid.Empty means no adaptive choice was made.
            Guid res = adaptiveStreamInfo != null ? adaptiveStreamInfo.TrackDefinition.Value : Guid.Empty;
            return res;
        }
        
        internal static AdaptiveStreamInfo FindBestAdaptiveStream(AdaptiveStreaming adaptiveStreaming, IEnumerable<AdaptiveStreamInfo> adaptiveStreamInfos)
        {
            AdaptiveStreamInfo best = null;

            // Adaptive selection only applies when there are at least two candidates; with zero or
            // one candidate, null is returned and callers fall back to the default stream or
            // Guid.Empty.
            if (adaptiveStreamInfos.Count() > 1)
            {
                List<AdaptiveStreamInfo> sortedSettings = new List<AdaptiveStreamInfo>(adaptiveStreamInfos);
                switch (adaptiveStreaming.AdaptiveStreamingType)
                {
                    default:
                    case AdaptiveStreamingType.Disabled:
                        // NOP - this method should not be called!?
                        break;
                    case AdaptiveStreamingType.MaxResolution:
                        // Landscape or square requests sort by height first, and portrait requests
                        // sort by width first, so the dimension matching the request's major axis
                        // drives the choice.
                        if (adaptiveStreaming.Size.Width >= adaptiveStreaming.Size.Height)
                        {
                            sortedSettings.Sort(CompareHeightThenWidth);
                        }
                        else
                        {
                            sortedSettings.Sort(CompareWidthThenHeight);
                        }
                        best = sortedSettings.Last();
                        break;
                    case AdaptiveStreamingType.Resolution:
                        // Resolution strategy depends on the "orientation"
                        if (adaptiveStreaming.Size.Width >= adaptiveStreaming.Size.Height)
                        {
                            sortedSettings.Sort(CompareHeightThenWidth);
                            // This picks the smallest height that is at least the requested
                            // height, then within that height the first width that is at least the
                            // requested width, and otherwise the narrowest at that height. For
                            // example, with streams 640x360, 1280x720 and 1920x1080, a request for
                            // 1000x700 gives 1280x720, and a request for 2000x1200 gives
                            // 1920x1080.
                            var differentHeight = sortedSettings.Where(m => m.Height >= adaptiveStreaming.Size.Height).ToList();
                            // differentHeight.Count == 0 => require resolution is bigger than any resulting candidate stream
                            //                               in that case the biggest is selected which is what .Last() returns
                            if (differentHeight.Count() == 0)
                            {
                                best = sortedSettings.Last();
                            }
                            else
                            {
                                best = differentHeight.FirstOrDefault(m => m.Height == differentHeight.First().Height && m.Width >= adaptiveStreaming.Size.Width);
                                if (best == null)
                                {
                                    best = differentHeight.First();
                                }
                            }
                        }
                        else
                        {
                            sortedSettings.Sort(CompareWidthThenHeight);
                            // Portrait mirror of the branch above: this picks the smallest width
                            // that is at least the requested width, then the first height that is
                            // at least the requested height.
                            List<AdaptiveStreamInfo> differentWidth = sortedSettings.Where(m => m.Width >= adaptiveStreaming.Size.Width).ToList();
                            // differentWidth.Count == 0 => require resolution is bigger than any resulting candidate stream
                            //                              in that case the biggest is selected which is what .Last() returns
                            if (differentWidth.Count() == 0)
                            {
                                best = sortedSettings.Last();
                            }
                            else
                            {
                                best = differentWidth.FirstOrDefault(m => m.Width == differentWidth.First().Width && m.Height >= adaptiveStreaming.Size.Height);
                                if (best == null)
                                {
                                    best = differentWidth.First();
                                }
                            }
                        }
                        break;
                }
            }
            return best;
        }

        private static int CompareWidthThenHeight(AdaptiveStreamInfo asi1, AdaptiveStreamInfo asi2)
        {
            int compareWidth = asi1.Width.CompareTo(asi2.Width);
            if (compareWidth == 0)
            {
                return asi1.Height.CompareTo(asi2.Height);
            }
            return compareWidth;
        }

        private static int CompareHeightThenWidth(AdaptiveStreamInfo asi1, AdaptiveStreamInfo asi2)
        {
            int compareHeight = asi1.Height.CompareTo(asi2.Height);
            if (compareHeight == 0)
            {
                return asi1.Width.CompareTo(asi2.Width);
            }
            return compareHeight;
        }
        private AdaptiveStreamInfo[] GetAdaptiveMediaStreamInfo()
        {
            // this is an optimization to limit the number of times we lock
            AdaptiveStreamInfo[] savedValue = Interlocked.Exchange(ref savedAdaptiveStreamInfo, savedAdaptiveStreamInfo);
            if (savedValue != null)
            {
                return savedValue;
            }

            DriverSettings driverSettings = new DriverSettings(device.SettingsAsXml);

            // cannot use the savedValue since that variable is cached without lock
            lock (syncObj)
            {
                // Re-read under the lock: another caller may have filled the cache between the
                // first read and acquiring the lock, and that result is reused instead of being
                // rebuilt.
                savedValue = Interlocked.Exchange(ref savedAdaptiveStreamInfo, savedAdaptiveStreamInfo);
                if (savedValue != null)
                {
                    return savedValue;
                }
                List<AdaptiveStreamInfo> adaptiveStreamInfos = new List<AdaptiveStreamInfo>();
                // Only live-feed streams are candidates for adaptive live selection, and the list
                // is built from the pipelines currently configured, so the cache must be cleared
                // whenever pipelines change (Configure does this first).
                List<StreamInfo> streams = pipelines.Values.Select(p => p.StreamInfo).Where(s => s.LiveFeed).ToList();
                foreach (StreamInfo streamInfo in streams)
                {
                    AdaptiveStreamInfo asi = GetCameraConfiguredStreamInfo(streamInfo, driverSettings);
                    if (asi != null)
                    {
                        adaptiveStreamInfos.Add(asi);
                    }
                }
                savedValue = adaptiveStreamInfos.ToArray();
                Interlocked.Exchange(ref savedAdaptiveStreamInfo, savedValue);
            }
            return savedValue;
        }
        
        private static AdaptiveStreamInfo GetCameraConfiguredStreamInfo(StreamInfo streamInfo, DriverSettings settings)
        {
            string resolution = string.Empty;
            int width = -1;
            int height = -1;
            string device_id = streamInfo.Hwid.Text;
            // The resolution type ids are tried in array order, and the first setting that parses
            // as a "WxH" pair with both values positive wins. For example, "1280x720" gives width
            // 1280 and height 720.
            foreach (Guid typeId in resolutionTypeIds)
            {
                var settingEntry = settings.GetSettingEntryByTypeId(device_id, typeId.ToString());
                if (settingEntry != null && !string.IsNullOrEmpty(settingEntry.Value))
                {
                    resolution = settingEntry.Value; // currently only 640x480 is known format in settings. So split it.
                    string[] wh = resolution.Split(new[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);
                    if (wh.Length == 2)
                    {
                        if (!int.TryParse(wh[0], out width))
                        {
                            width = -1;
                        }
                        if (width > 0)
                        {
                            if (!int.TryParse(wh[1], out height))
                            {
                                height = 0;
                            }
                            if (height > 0) break;
                        }
                    }
                }
            }

            // A stream with no parseable positive resolution is left out of adaptive selection.
            if (width > 0 && height > 0)
            {
                var asi = new AdaptiveStreamInfo
                {
                    Id = streamInfo.StreamReferenceId,
                    StreamHwid = streamInfo.Hwid,
                    Name = streamInfo.Name,
                    Height = height,
                    Width = width,
                    LiveStream = streamInfo.LiveFeed,
                    LiveStreamDefault = streamInfo.LiveDefault,
                    TrackDefinition = streamInfo.TrackDefinition
                };
                return asi;
            }
            // This can only happen for drivers with no expected format set (until now only for IPLSDriver). It will calulate actual streaming resolution in
            // runtime, as an alternative it should have been arranged to expect new value specifying actual streaming resolution to be entered.
            return null;
        }

        private void pipeline_OverflowEvent(object sender, OverflowEventArgs e)
        {
            // The combined overflow is the OR of all pipelines. A combined event is raised only on
            // a transition, but the per-pipeline set or clear driver event is sent every time.
            CheckAndSendCombinedOverflowState();
            var driverEventType = e.Overflow
                ? DriverEventDefinitions.SetMediaOverflowModeEventID
                : DriverEventDefinitions.ClearMediaOverflowModeEventID;
            OnSimulatedDriverEvent(driverEventType);
        }

        private void CheckAndSendCombinedOverflowState()
        {
            bool combinedOverflow = false;
            bool changed;
            lock (overflowStateSyncObj)
            {
                foreach (Pipeline pipeline in pipelinesSnapshot)
                {
                    combinedOverflow |= pipeline.Overflow;
                }
                changed = combinedOverflow != lastCombinedOverflowState;
                lastCombinedOverflowState = combinedOverflow;
            }
            if (changed)
            {
                OnCombinedOverflowStateEvent(combinedOverflow);
            }
        }

        private void mediaStreamDevice_StreamStateEvent(object sender, VideoOS.Common.Integration.Drivers.StreamEventArgs e)
        {
            switch (e.State)
            {
                case VideoOS.Common.Integration.Drivers.StreamState.Started:
                    device.LogInfo("Device communication established");
                    break;
                case VideoOS.Common.Integration.Drivers.StreamState.Stopped:
                    device.LogInfo("Device communication stopped");
                    break;
                case VideoOS.Common.Integration.Drivers.StreamState.Error:
                    if (e.Exception == null)
                    {
                        device.LogWarning("Device communication error (Unspecified).");
                    }
                    else if (device.IsLogDebugEnabled)
                    {
                        device.LogException(e.Exception, "Device communication error");
                    }
                    else if (!device.IsSpeaker && !device.IsMetadata)
                    {
                        device.LogWarning(string.Format(
                            CultureInfo.InvariantCulture,
                            "Device communication error ({0}). Error: {1}",
                            e.Exception.GetType().Name,
                            e.Exception.Message));
                    }
                    break;
            }
            // The combined state is rechecked after every per-stream state change and raised only
            // when it differs from the last reported value.
            CheckAndSendCombinedStreamState();
        }

        private void CheckAndSendCombinedStreamState()
        {
            var combinedState = mediaStreamDevice.GetCombinedStreamState();
            if (combinedState != currentCombinedStreamState)
            {
                currentCombinedStreamState = combinedState;
                OnCombinedStreamStateEvent(new EventArgs());
            }
        }

        /// <summary>
        /// Get the current combined stream state.
        /// </summary>
        /// <value>The combined stream state, calculated from inputs.
        /// The value is calculated from the different media streams that may come from a driver. It is a combination
        /// of the state of each stream calculated in the following way:
        /// - If any stream has state Error the combined stream state is Error
        /// - Else if any stream has state Started the combined stream state is Started
        /// - Else if all streams have state stopped the combined stream state is Stopped
        /// - Else the combined state is unknown
        /// </value>
        /// <see cref="PrimitiveDriverDevice.CurrentCombinedStreamState"/>
        /// <see cref="DriverDevice.CurrentCombinedStreamState"/>
        public VideoOS.Common.Integration.Drivers.StreamState CurrentCombinedStreamState => currentCombinedStreamState;

        public StreamHwid PrimaryRecordingStreamHwid { get; private set; }

#region IDispose
        public void Dispose()
        {
            // The timer is stopped before taking the lock so no further callback is queued, then
            // it is disposed under the lock, because the callback itself takes syncObj.
            this.fpsUpdateTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            lock (syncObj)
            {
                this.fpsUpdateTimer?.Dispose();
                this.fpsUpdateTimer = null;

                this.liveFpsPercentCounter?.RemoveInstanceAndDispose();
                this.liveFpsPercentCounter = null;

                this.recordingFpsPerc?.RemoveInstanceAndDispose();
                this.recordingFpsPerc = null;
            }
        }
#endregion

#region plugin services

        private static string ProcessPluginSettings(PluginUpdateInfo pluginUpdateInfo, PrivacyMaskConfiguration privacyMaskConfiguration, bool allowNvidiaDecoding)
        {
            return PluginSettingsEnhancer.EnhanceSettings(
                pluginUpdateInfo.PluginId,
                pluginUpdateInfo.PluginRow.Settings,
                pluginUpdateInfo.PluginRow.Enabled,
                privacyMaskConfiguration,
                allowNvidiaDecoding);
        }


        private void ConfigurePlugins(DeviceUpdateInfo deviceInfo, PrivacyMaskConfiguration activePrivacyMask)
        {
            PluginFactory pluginFactory = (PluginFactory) Recorder.Instance.Engine.PluginFactory;

            // Plugin creation and configuration is guarded by the dictionary itself as well as
            // syncObj, and each entry is also locked while its configuration and process order
            // change.
            lock (plugins)
            {
                foreach (PluginUpdateInfo pluginUpdateInfo in deviceInfo.PluginInfo)
                {
                    if (!plugins.ContainsKey(pluginUpdateInfo.PluginId))
                    {
                        VideoOS.Common.Integration.Plugins.IPlugin plugin =
                            pluginFactory.CreateObject(pluginUpdateInfo.PluginId, device);
                        if (plugin != null)
                        {
                            // A new plugin starts disabled and is enabled only through
                            // SetPluginEnabled below, so the PluginDisabled notification logic
                            // applies consistently.
                            plugin.IsEnabled = false;
                            PluginEntry pluginEntry = new PluginEntry(device.Id, pluginUpdateInfo.PluginId, plugin);
                            pluginEntry.PluginEvent += OnPipelinePluginEvent;
                            plugins.Add(pluginEntry.PluginId, pluginEntry);
                        }
                    }

                    if (plugins.TryGetValue(pluginUpdateInfo.PluginId, out PluginEntry pe))
                    {
                        var settingsXml = ProcessPluginSettings(
                            pluginUpdateInfo, activePrivacyMask,
                            Recorder.Instance.LicenseManager.IsFeatureLicensed("NvidiaVMD"));
                        lock (pe)
                        {
                            pe.SetConfiguration(settingsXml);
                            pe.ProcessOrder = pluginUpdateInfo.PluginRow.ProcessOrder;
                        }

                        SetPluginEnabled(pe, pluginUpdateInfo.PluginRow.Enabled);

                    }
                }
            }
        }

        private void SetPluginEnabled(PluginEntry pluginEntry, bool enable)
        {
            bool pluginDisabled;
            lock (pluginEntry)
            {
                // PluginDisabled is raised only when a running plugin is actually being turned
                // off, and it is raised outside the entry lock so handlers cannot deadlock on it.
                pluginDisabled = pluginEntry.IsRunning && !enable;
                if (enable)
                    pluginEntry.Enable();
                else
                    pluginEntry.Disable();
            }
            if (pluginDisabled)
            {
                OnPluginDisabled(pluginEntry, new PipelinePluginEventArgs(this.device.Id, pluginEntry.PluginId));
            }
        }

        private void SetPluginPaused(PluginEntry pluginEntry, bool pause)
        {
            bool pluginDisabled;
            lock (pluginEntry)
            {
                pluginDisabled = pluginEntry.IsRunning && pause;
                if (pause)
                    pluginEntry.Pause();
                else
                    pluginEntry.Resume();
            }
            if (pluginDisabled)
            {
                OnPluginDisabled(pluginEntry, new PipelinePluginEventArgs(this.device.Id, pluginEntry.PluginId));
            }
        }

        /// <summary>
        /// Enable or disable the plugins
        /// </summary>
        /// <param name="pluginIds">PlugIn identities</param>
        /// <param name="enable">Enable or Disable the plugins</param>
        /// <returns>the list of changed Plug-in identities</returns>
        public Guid[] EnablePlugins(Guid[] pluginIds, bool enable)
        {
            lock (syncObj)
            {
                List<Guid> changedPlugins = new List<Guid>();
                foreach (Guid pluginId in pluginIds)
                {
                    if (plugins.TryGetValue(pluginId, out PluginEntry pluginEntry))
                    {
                        if (pluginEntry.IsEnabled != enable)
                        {
                            SetPluginEnabled(pluginEntry, enable);
                            changedPlugins.Add(pluginEntry.PluginId);
                        }
                    }
                }
                return changedPlugins.ToArray();
            }
        }

        /// <summary>
        /// Pause or resume the plugins
        /// </summary>
        /// <param name="pluginIds">PlugIn identities</param>
        /// <param name="pause">Pause or resume the plugins</param>
        /// <returns>the list of changed Plug-in identities</returns>
        public Guid[] PausePlugins(Guid[] pluginIds, bool pause)
        {
            lock (syncObj)
            {
                List<Guid> changedPlugins = new List<Guid>();
                foreach (Guid pluginId in pluginIds)
                {
                    if (plugins.TryGetValue(pluginId, out PluginEntry pluginEntry))
                    {
                        if (pluginEntry.IsPaused != pause)
                        {
                            SetPluginPaused(pluginEntry, pause);
                            changedPlugins.Add(pluginEntry.PluginId);
                        }
                    }
                }
                return changedPlugins.ToArray();
            }
        }

#endregion

#region event handling
        private void pipeline_MediaReceivedEvent(object sender, MediaReceivedEventArgs e)
        {
            OnMediaReceivedEvent(e);
        }

        private void OnMediaReceivedEvent(MediaReceivedEventArgs e)
        {
            MediaReceivedEvent?.Invoke(this, e);
        }

        private void OnCombinedStreamStateEvent(EventArgs e)
        {
            CombinedStreamStateEvent?.Invoke(this, e);
        }

        private void OnCombinedOverflowStateEvent(bool overflow)
        {
            CombinedOverflowStateEvent?.Invoke(this, new OverflowEventArgs(null, overflow));
        }
#endregion

        /// <summary>
        /// Generate an event that the driver can listen to
        /// </summary>
        /// <param name="driverEventType"></param>
        /// Note, these events will not be sent outside the recorder
        private void OnSimulatedDriverEvent(Guid driverEventType)
        {
            SimulatedDriverEvent?.Invoke(this, new DriverEventArgs(device.Id, driverEventType));
        }
        public event EventHandler<DriverEventArgs> SimulatedDriverEvent;
        

        private void OnPipelinePluginEvent(object sender, PipelinePluginEventArgs param)
        {
            PluginEvent?.Invoke(this, param);
        }

        private void OnPluginDisabled(object sender, PipelinePluginEventArgs param)
        {
            PluginDisabled?.Invoke(this, param);
        }

        /// <summary>
        /// Sets the mediaStreamDevice.
        /// </summary>
        IDriverDevice IPrivateDeviceUpdater.InternalIDeviceReference
        {
            set
            {
                lock (syncObj)
                {
                    // The handler is moved from the old device to the new one before the pipelines
                    // are updated, under the lock, so stream state events keep flowing to this
                    // instance.
                    mediaStreamDevice.StreamStateEvent -= mediaStreamDevice_StreamStateEvent;
                    mediaStreamDevice = (IMediaStreamDevice)value;
                    mediaStreamDevice.StreamStateEvent += mediaStreamDevice_StreamStateEvent;
                    foreach (IPrivateDeviceUpdater pd in pipelines.Values)
                    {
                        pd.InternalIDeviceReference = value;
                    }
                }
            }
        }
    }
}
