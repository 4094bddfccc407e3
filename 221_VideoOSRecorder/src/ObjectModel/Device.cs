/*
 * Wraps one driver device: it probes which interfaces the driver implements, builds the matching
 * media, recording, PTZ, preset, output and edge-storage handlers, relays their events, and keeps
 * the device's share of the status reported with its hardware. Configure pushes new configuration
 * to the driver and handlers. Start then StartFeed bring the device and its feed up, and StopFeed
 * then Stop take them down, each under InternalDeviceSync, with state flags changed under the
 * hardware's StateSync. Every state setter compares DeviceState snapshots taken before and after
 * its change and raises DeviceStateChanged only on a difference. Stream and overflow changes are
 * queued and applied on pool threads.
 */
namespace VideoOS.Recorder.ObjectModel
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Definition;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.IO.Drivers;
    using VideoOS.Vms.Utilities.Diagnostics;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;
    using Recorder = VideoOS.Recorder.Recorder;

    /// <summary>
    /// A Device stays bound to one driver device id for its whole life. The driver object itself
    /// can be replaced through IPrivateDeviceUpdater, but only by one with the same id.
    /// </summary>
    internal sealed class Device : IDevice, IDeviceLog, IPrivateDeviceUpdater , IEventDataProcessor, IDisposable
    {
        /// <summary>
        /// One logger is shared by every Device instance. It is created on first use with
        /// double-checked locking on the type object, so the start banner is written once per
        /// process.
        /// </summary>
        public static ILogger Logger
        {
            get
            {
                if (logger == null)
                {
                    lock (typeof(Device))
                    {
                        if (logger == null)
                        {
                            logger = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DeviceHandling");
                            logger.LogInformation("******************************* Starting logger *******************************");
                        }
                    }
                }

                return logger;
            }
        }

        #region Events
        public event EventHandler<EventArgs> ConfigurationChanged;

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// Most internal events are re-raised with this device as the sender, so listeners can tell
        /// which device the relayed handler event came from.
        /// </summary>
        internal event EventHandler<DeviceDriverEventArgs> DeviceDriverEvent;

        internal event EventHandler<PipelinePluginEventArgs> PipelinePluginEvent;

        internal event EventHandler<PipelinePluginEventArgs> PipelinePluginDisabledEvent;

        internal event EventHandler<RecordingStateChangedEventArgs> RecordingStateChanged;

        internal event EventHandler<RecordingStateChangedEventArgs> ManualRecordingStateChanged;

        internal event EventHandler<WriteGopStateChangedEventArgs> WriteGopStateChanged;

        internal event EventHandler<LiveRestrictionChangedEventArgs> LiveRestrictionStateChanged;

        /// <summary>
        /// Unlike the other relayed events, MediaReceivedEvent keeps the stream processor's
        /// original sender.
        /// </summary>
        public event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;
        #endregion Events

        #region Private fields

        private static ILogger logger;
        /// <summary>
        /// The last combined stream state and overflow flag seen from the media pipeline.
        /// _isInError is recomputed from both, together with _isInWriteGopError, whenever one of
        /// them changes, so none of the three alone decides the error flag.
        /// </summary>
        private StreamState _lastStreamState = StreamState.Stopped;
        private bool _lastOverflowState;

        /// <summary>
        /// Objects that must follow a swap of the driver object. Only the media stream processor is
        /// ever added, and only for media stream devices.
        /// </summary>
        private List<IPrivateDeviceUpdater> _internalDeviceUpdateList = new List<IPrivateDeviceUpdater>();

        /// <summary>
        /// Disk space used by this device's tracks. IncrementPerformanceCounters writes it through
        /// the private setter, and reads and writes go through the reader-writer lock.
        /// </summary>
        private long _usedSpaceInBytes;
        private EasyReaderWriterLock _usedSpaceRWLock = new EasyReaderWriterLock();

        /// <summary>
        /// Serializes calls into the driver object, and being public it can also be taken by code
        /// outside this class. Methods here that need both locks take this one first and
        /// Hardware.StateSync second.
        /// </summary>
        public object InternalDeviceSync = new object();
        /// <summary>
        /// Guards creation, renaming, updates and removal of the used-bytes counter, which
        /// Configure, IncrementPerformanceCounters and Dispose can reach from different threads.
        /// </summary>
        private object _performanceCounterSyncObj = new object();

        /// <summary>
        /// Holds at most one pending one-shot timer for a stream error. The instance is also the
        /// lock for the error-delay logic, and Dispose sets the field to null, which the stream
        /// handlers re-check after locking.
        /// </summary>
        private DelayedActionHandler delayedStreamErrorHandler;

        private IEnumerable<Track> _tracks;

        /// <summary>
        /// _deviceStorageInfo is a one-time hand-off: Configure stores the new value and
        /// CheckForDeviceStorageInfoUpdates takes it and leaves null, so each configuration is
        /// picked up once. _lastDeviceStorageInfo keeps the latest value for plain reads.
        /// </summary>
        private volatile DeviceStorageConfigurationInfo _deviceStorageInfo;
        private volatile DeviceStorageConfigurationInfo _lastDeviceStorageInfo;

        /// <summary>
        /// Each stream or overflow event enqueues its value and starts a pool task that dequeues
        /// one value while holding Hardware.StateSync. Values are therefore applied one at a time
        /// in arrival order, whatever order the tasks happen to run in.
        /// </summary>
        private readonly Queue<StreamState> streamStates = new Queue<StreamState>();
        private readonly Queue<OverflowEventArgs> overflowEvents = new Queue<OverflowEventArgs>();

        private PerformanceCounterHelper _performanceCounterUsedBytes;

        /// <summary>
        /// Device-level flags. The reported DeviceState combines most of them with the hardware's
        /// own state, so a flag read alone does not give the device's status.
        /// </summary>
        private volatile bool _enabled;
        private volatile bool _disableOnFailover;
        private volatile bool _isStarted;
        private volatile bool _isFeedStarted;
        private volatile bool _isInError;
        private volatile bool _isCommunicationError;
        private volatile bool _isLicensed = true;
        private volatile bool _isInMotion;
        private volatile bool _isRecording;
        private volatile bool _isManualRecording;
        private volatile bool _isLiveRestricted;
        /// <summary>
        /// Last input or output activation seen in driver events. Inputs and outputs share this one
        /// field, so the latest event of either kind wins.
        /// </summary>
        private IOState _cachedIoState;
        private volatile bool _isAutoEdgeRetrievalEnabled;
        private volatile bool _isInWriteGopError;
        private volatile bool _isInDbRepair;
        #region DbRepair Tracks 
        /// <summary>
        /// Ids of tracks currently in database repair. _isInDbRepair is only changed by
        /// SetDbRepairState, which sets it exactly while this set is non-empty.
        /// </summary>
        private HashSet<Guid> _tracksInRepair = new HashSet<Guid>();
        #endregion
        #endregion Private fields

        #region Private methods
        /// <summary>
        /// Reports edge storage support only for drivers that implement IMediaStreamDevice. For any
        /// other driver both results are false, and the driver is not asked about edge storage at
        /// all.
        /// </summary>
        private static bool CheckMediaStreamDevice(object device, out bool isEdgeSupported)
        {
            IMediaStreamDevice asMediaStreamDevice = device as IMediaStreamDevice;
            bool isMediaStreamDevice = asMediaStreamDevice != null;
            isEdgeSupported = isMediaStreamDevice && asMediaStreamDevice.EdgeStorageSupported();
            return isMediaStreamDevice;
        }

        /// <summary>
        /// Captured from the driver once in the constructor and used in
        /// DeviceStateChangedEventArgs. A driver swap does not refresh it.
        /// </summary>
        private string deviceType;
        /// <summary>
        /// These handlers are created in the constructor only for media stream devices, except the
        /// edge storage handler, which depends on edge support. They stay null otherwise, and
        /// callers see that through the public wrapper properties.
        /// </summary>
        private MulticastHandler _multicastHandler;
        private EdgeStorageHandler _edgeStorageHandler;
        private ManualRecordingHandler _manualRecordingHandler;
        private RelatedDeviceHandler _relatedDeviceHandler;

        /// <summary>
        /// A privacy mask handler exists only for cameras, while a restricted media handler exists
        /// for every media stream device.
        /// </summary>
        private PrivacyMaskHandler _privacyMaskHandler;
        private RestrictedMediaHandler _restrictedMediaHandler;
        #endregion Private methods

        #region Public methods
        #region Constructor
        /// <summary>
        /// Builds the device around an already created driver object. It registers itself as the
        /// driver's log, takes the name and edge flags from the configuration rows for this id,
        /// probes the driver's interfaces, and creates only the handlers that those interfaces
        /// allow.
        /// </summary>
        public Device(Hardware hardware, IDriverDevice device, HardwareConfiguration settings)
        {
            if (hardware == null)
                throw new ArgumentException("Value cannot be null.", "hardware");
            if (device == null)
                throw new ArgumentException("Value cannot be null.", "device");
            if (settings == null)
                throw new ArgumentNullException("settings");

            // Set first, so driver log calls made from this point on go through this device's log
            // methods.
            device.Log = this;

            Id = device.Id;

            // Single throws when no device row, or more than one, has this id, so construction
            // fails unless the configuration lists the device exactly once. The ids are stored as
            // strings and parsed with new Guid, which throws on a malformed value.
            ConfigurationDataSet.DevicesRow dr = settings.DeviceRows.Single(r => new Guid(r.IDDevice) == Id);
            Name = dr.Name;
            // A device without a recording storage row gets both edge retrieval and edge playback
            // turned off.
            ConfigurationDataSet.RecordingStorageDeviceRow rsdr = settings.RecordingStorageDeviceRows
                    .FirstOrDefault(r => new Guid(r.device_id) == Id);
            _isAutoEdgeRetrievalEnabled = rsdr != null && rsdr.edgestorage_enabled;
            EdgeStoragePlayback = rsdr != null && rsdr.edgestorage_playback;

            delayedStreamErrorHandler = new DelayedActionHandler();

            // Entry and exit lines are written only when debug logging is on. Any exception other
            // than OutOfMemoryException is logged and rethrown, so the constructor fails instead
            // of returning a partly built device.
            LogMethod(true);
            try
            {
                _isLicensed = true;
                _enabled = dr.Enabled;
                _disableOnFailover = dr.DisableOnFailover;
                Hardware = hardware;

                InternalDevice = device;
                deviceType = device.DeviceType;

                bool isEdgeSupported;
                IsMediaStreamDevice = CheckMediaStreamDevice(device, out isEdgeSupported);

                IsPtzDevice = device is IPtz;
                IsPresetDevice = device is IPreset;
                IsCamera = device is ICameraDevice;
                IsMicrophone = device is IMicrophone;
                IsSpeaker = device is ISpeaker;
                IsMetadata = device is IMetadata;
                IsEdgeStorageDevice = isEdgeSupported;

                // Driver events pass through HandleDeviceDriverEvent, which updates the cached I/O
                // state before republishing them. The subscription is moved to the new driver
                // object when the driver is swapped.
                InternalDevice.DeviceDriverEvent += HandleDeviceDriverEvent;
                DeviceHwid = device.Hwid;

                MediaStreamHandler = null;
                // Only media stream devices get recording consumers, a stream processor and the
                // handlers built on them. For other devices these stay null, and the null checks
                // on MediaStreamHandler and MediaDbGopConsumers elsewhere depend on that.
                if (IsMediaStreamDevice)
                {
                    MediaDbGopConsumers = new MediaDbGopConsumers(this, RecorderEnvironment.Instance);
                    MediaDbGopConsumers.RecordingStateChanged += OnRecordingStateChanged;
                    MediaDbGopConsumers.ManualRecordingStateChanged += OnManualRecordingStateChanged;
                    MediaDbGopConsumers.WriteGopStateChanged += OnWriteGopStateChanged;

                    MediaStreamHandler = new MediaStreamProcessor(this, MediaDbGopConsumers);
                    MediaStreamHandler.MediaReceivedEvent += OnMediaReceived;
                    _restrictedMediaHandler = new RestrictedMediaHandler(device.Id);
                    _restrictedMediaHandler.LiveRestrictionStateChanged += OnLiveRestrictionStateChanged;

                    if (IsCamera)
                    {
                        this._privacyMaskHandler = new PrivacyMaskHandler();
                    }

                    // Speakers and metadata devices do not feed combined stream state into this
                    // device, which matches HasDriverFeed. Their recording state in
                    // GetIsRecordingStateValue also ignores _lastStreamState.
                    if (!IsSpeaker && !IsMetadata)
                    {
                        MediaStreamHandler.CombinedStreamStateEvent += mediaStreamHandler_CombinedStreamStateEvent;
                    }
                    MediaStreamHandler.CombinedOverflowStateEvent += mediaStreamHandler_CombinedOverflowStateEvent;
                    MediaStreamHandler.PluginEvent += OnPipelinePluginEvent;
                    MediaStreamHandler.PluginDisabled += OnPipelinePluginDisabled;
                    // Simulated driver events from the pipeline take the same path as real driver
                    // events, including the I/O state cache.
                    MediaStreamHandler.SimulatedDriverEvent += HandleDeviceDriverEvent;


                    // The feed handler for the empty stream id is taken as the default feed and
                    // handed to the multicast handler below.
                    IMediaFeedHandler defaultFeedHandler = MediaStreamHandler.GetMediaFeedHandler(Guid.Empty);

                    // Registered so that a later driver swap also reaches the stream processor.
                    _internalDeviceUpdateList.Add(MediaStreamHandler);

                    _relatedDeviceHandler = new RelatedDeviceHandler(Id, IsCamera);
                    BrowseMediaFactory = new BrowseMediaFactory(this);

                    // The configured linger time is a count of seconds; for example, a setting of
                    // 30 gives a 30 second TimeSpan.
                    TimeSpan defaultMulticastLingerTime = TimeSpan.FromSeconds((double)RecorderConfig.Instance.Multicast.SessionLingerSeconds);
                    _multicastHandler = new MulticastHandler(this, defaultFeedHandler, defaultMulticastLingerTime);

                    _manualRecordingHandler = new ManualRecordingHandler(this);

                    // The initial track list comes from the settings for this id. Configure
                    // replaces it later.
                    _tracks = settings.GetDeviceTracks(Id);
                }

                // Each capability handler exists only when the driver implements its interface and
                // is null otherwise. The driver swap code re-runs these checks for PTZ, preset,
                // output and edge storage.
                SpeakerHandlerInstance = null;
                if (IsSpeaker)
                {
                    SpeakerHandlerInstance = new SpeakerHandler(this);
                }
                PresetHandler = null;
                if (IsPresetDevice)
                {
                    PresetHandler = new PresetHandler(this);
                }
                PtzHandler = null;
                if (IsPtzDevice)
                {
                    PtzHandler = new PtzHandler(this);
                }
                OutputHandler = null;
                if (device is IOutputDevice)
                {
                    OutputHandler = new OutputHandler(this);
                }
                _edgeStorageHandler = null;
                if (IsEdgeStorageDevice)
                {
                    _edgeStorageHandler = new EdgeStorageHandler(this);
                }
                // Custom commands are available for every kind of device, so this handler is
                // always created.
                CustomCommandHandler = new CustomCommandHandler(this);
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }
        #endregion Constructor



        #region Privacy mask

        /// <summary>
        /// Relays media from the stream processor unchanged, keeping the processor as the sender.
        /// </summary>
        private void OnMediaReceived(object sender, MediaReceivedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            MediaReceivedEvent?.Invoke(sender, e);
        }
        #endregion Privacy mask
        #region Configure
        /// <summary>
        /// Applies new configuration to a constructed device. Under InternalDeviceSync it renames
        /// the device, updates restricted media, privacy masks, edge flags and storage info, then
        /// pushes presets, driver settings, recording consumers, stream processor, related devices
        /// and multicast in that order. A failure in one of these steps is logged and the next step
        /// still runs. Tracks and the counter are updated after the lock, and ConfigurationChanged
        /// is raised only if no exception escaped.
        /// </summary>
        internal void Configure(DeviceUpdateInfo deviceInfo)
        {
            if (deviceInfo == null)
                throw new ArgumentNullException("deviceInfo");

            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    // After Dispose, InternalDevice is null, so configuring a disposed device
                    // throws here before any handler is touched.
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    Name = deviceInfo.DeviceRow.Name;

                    this._restrictedMediaHandler?.Configure(deviceInfo.DeviceRestrictedMedia);

                    // The privacy mask handler exists only for cameras, so this guard keeps the
                    // call off a null handler.
                    if (IsCamera)
                    {
                        this._privacyMaskHandler.Configure(deviceInfo.DevicePrivacyMasks);
                    }

                    _isAutoEdgeRetrievalEnabled = deviceInfo.RecordingStorageDeviceRow != null
                        && deviceInfo.RecordingStorageDeviceRow.edgestorage_enabled;
                    EdgeStoragePlayback = deviceInfo.RecordingStorageDeviceRow != null
                        && deviceInfo.RecordingStorageDeviceRow.edgestorage_playback;

                    // Stored for a single pickup by CheckForDeviceStorageInfoUpdates, and also
                    // kept as the last value for readers.
                    Interlocked.Exchange(ref _deviceStorageInfo, deviceInfo.DeviceStorageConfigInfo);
                    _lastDeviceStorageInfo = deviceInfo.DeviceStorageConfigInfo;

                    // update preset settings with the presets available in the Recorder
                    if (PresetHandler != null)
                    {
                        try
                        {
                            PresetHandler.Configure(deviceInfo.DeviceRow.Presets);
                        }
                        catch (OutOfMemoryException)
                        {
                            // Rethrow without logging in case of OutOfMemoryException
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                        }
                    }

                    // Stays null when preparing the settings throws, and the stream processor
                    // below is then configured with null settings XML.
                    string settingsXml = null;

                    // prepare settings xml for device
                    try
                    {
                        bool isEdgeSupported;
                        settingsXml = PrepareDeviceSettingsXml(deviceInfo.DeviceRow, deviceInfo.RecordingStorageDeviceRow, out isEdgeSupported);
                        // Edge support can only be lost here: the constructor's value is combined
                        // with AND with what the new settings report. A device that once reports
                        // false stays false until a driver swap re-probes it.
                        IsEdgeStorageDevice &= isEdgeSupported;
                        // Applying the settings also clears the stream processor's saved adaptive
                        // stream info. The same string is passed to the stream processor further
                        // down.
                        UpdateSettings(settingsXml);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Rethrow without logging in case of OutOfMemoryException
                        throw;
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }

                    // configure imagehandling
                    if (MediaDbGopConsumers != null)
                    {
                        try
                        {
                            MediaDbGopConsumers.Configure(deviceInfo);
                        }
                        catch (OutOfMemoryException)
                        {
                            // Rethrow without logging in case of OutOfMemoryException
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                        }
                    }

                    // configure mediastreaming
                    if (MediaStreamHandler != null)
                    {
                        try
                        {
                            // The active privacy mask is null for devices other than cameras,
                            // because only cameras have a mask handler.
                            MediaStreamHandler.Configure(deviceInfo, this.PrivacyMaskHandler?.ActivePrivacyMask, settingsXml);
                        }
                        catch (OutOfMemoryException)
                        {
                            // Rethrow without logging in case of OutOfMemoryException
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                        }
                    }

                    // The property and the field refer to the same handler, so the null check
                    // covers the call on the field.
                    if (RelatedDeviceHandler != null)
                    {
                        try
                        {
                            _relatedDeviceHandler.Configure(deviceInfo);
                        }
                        catch (OutOfMemoryException)
                        {
                            // Rethrow without logging in case of OutOfMemoryException
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                        }
                    }

                    if (MulticastHandler != null)
                    {
                        try
                        {
                            _multicastHandler.Configure(deviceInfo);
                        }
                        catch (OutOfMemoryException)
                        {
                            // Rethrow without logging in case of OutOfMemoryException
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                        }
                    }
                }

                // record configured tracks
                if (IsMediaStreamDevice)
                {
                    // The counter is created with the device name on the first Configure and
                    // renamed on later ones, so it follows a rename. IncrementPerformanceCounters
                    // does nothing until it exists.
                    _tracks = deviceInfo.Tracks;

                    lock (_performanceCounterSyncObj)
                    {
                        if (_performanceCounterUsedBytes == null)
                        {
                            _performanceCounterUsedBytes = DeviceStoragePerformance.CreateUsedBytesCounter(Name, Id);
                        }
                        else
                        {
                            _performanceCounterUsedBytes.UpdateInstanceName(Name);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }

            // Raised after every lock is released, with this device as the sender.
            OnConfigurationChanged(this, new EventArgs());
            LogMethod(false);
        }

        /// <summary>
        /// Convenience overload for callers that do not need to know whether edge storage is
        /// supported.
        /// </summary>
        public static string PrepareDeviceSettingsXml(ConfigurationDataSet.DevicesRow deviceRow,
            ConfigurationDataSet.RecordingStorageDeviceRow recordingStorageDeviceRow)
        {
            bool isEdgeStorageSupported;
            return PrepareDeviceSettingsXml(deviceRow, recordingStorageDeviceRow, out isEdgeStorageSupported);
        }

        /// <summary>
        /// Reads the device type, index, stream list and driver settings from the device row. It
        /// sets edge storage enabled from the storage row, which counts as false when there is no
        /// row.
        /// </summary>
        public static string PrepareDeviceSettingsXml(ConfigurationDataSet.DevicesRow deviceRow,
            ConfigurationDataSet.RecordingStorageDeviceRow recordingStorageDeviceRow, out bool isEdgeStorageSupported)
        {
            if (deviceRow == null)
                throw new ArgumentNullException("deviceRow");

            // update run-time settings with the settings in the Recorder
            bool isAutoEdgeRetrievalEnabled = recordingStorageDeviceRow != null && recordingStorageDeviceRow.edgestorage_enabled;

            string deviceType = deviceRow.DeviceType;
            int deviceIndex = deviceRow.DeviceIndex;
            string streamsXml = deviceRow.Streams;
            string settingsXml = PrepareDeviceSettingsXml(deviceRow.Settings, deviceType, deviceIndex, streamsXml, isAutoEdgeRetrievalEnabled,
                out isEdgeStorageSupported);
            return settingsXml;
        }

        /// <summary>
        /// Rewrites the driver settings only when they show edge storage support. It then sets the
        /// enabled flag and points the edge storage index at the first settings section whose
        /// stream hwid belongs to a primary track. Otherwise the input XML is returned unchanged
        /// and support is reported as false.
        /// </summary>
        private static string PrepareDeviceSettingsXml(string settingsXml, string deviceType, int deviceIndex,
            string streamsXml, bool isAutoEdgeRetrievalEnabled, out bool isEdgeStorageSupported)
        {
            DriverSettings settings = new DriverSettings(settingsXml);

            DeviceHwid hwid = new DeviceHwid(deviceType, deviceIndex);
            DeviceSettingUtilities du = new DeviceSettingUtilities(settings, hwid.Type, hwid.Index);

            isEdgeStorageSupported = false;

            if (du.IsEdgeStorageSupported)
            {
                isEdgeStorageSupported = true;
                du.IsEdgeStorageEnabled = isAutoEdgeRetrievalEnabled;

                StreamsConfiguration streams = new StreamsConfiguration();
                streams.LoadXml(streamsXml);

                // The query is deferred, so it is evaluated again for each section checked below.
                IEnumerable<StreamInfo> primaryStreams = from s in streams where s.IsPrimaryTrack select s;

                foreach (string section in settings.GetSectionNames())
                {
                    // Sections whose parsed hwid is not a StreamHwid are skipped by the null
                    // check.
                    StreamHwid streamHwid = Hwid.ParseHwid(section) as StreamHwid;

                    if (streamHwid != null)
                    {
                        bool found = primaryStreams.Any(rs => rs.Hwid == streamHwid);

                        if (found)
                        {
                            // For example, if the section for stream index 2 belongs to a primary
                            // track, the string "2" is written. The loop stops at the first match,
                            // and the invariant culture keeps the number free of locale
                            // formatting.
                            du.EdgeStorageIndex = streamHwid.StreamIndex.ToString(CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }

                // Saved even when no section matched, so the enabled flag change still reaches the
                // returned XML.
                settingsXml = settings.SaveAsXml();
            }

            return settingsXml;
        }
        #endregion Configure

        #region Multicast
        /// <summary>
        /// Waits up to the timeout for InternalDeviceSync and throws TimeoutException if it cannot
        /// get it. Devices without a stream processor get null.
        /// </summary>
        public IMediaFeedHandler GetMediaFeedHandler(Guid streamRefId, TimeSpan timeout)
        {
            MediaFeedHandler mediaFeedHandler = null;
            if (Monitor.TryEnter(InternalDeviceSync, timeout))
            {
                try
                {
                    mediaFeedHandler = MediaStreamHandler?.GetMediaFeedHandler(streamRefId);
                }
                finally
                {
                    Monitor.Exit(InternalDeviceSync);
                }
            }
            else
                throw new TimeoutException("Did not obtain lock on device within the specified time");

            return mediaFeedHandler;
        }

        /// <summary>
        /// Only cameras with a stream processor support adaptive streaming, and no device lock is
        /// taken here.
        /// </summary>
        public IMediaFeedHandler GetAdaptiveMediaFeedHandler(AdaptiveStreaming adaptiveStreaming)
        {
            if (adaptiveStreaming == null)
                throw new ArgumentNullException("adaptiveStreaming");
            if (!IsCamera || MediaStreamHandler == null)
                throw new InvalidOperationException("Method only supported for Camera");
            return MediaStreamHandler.GetAdaptiveMediaFeedHandler(adaptiveStreaming);
        }

        public Guid FindAdaptivePlaybackTrackDefinitionId(AdaptiveStreaming adaptiveStreaming)
        {
            if (adaptiveStreaming == null)
                throw new ArgumentNullException("adaptiveStreaming");
            if (!IsCamera || MediaStreamHandler == null)
                throw new InvalidOperationException("Method only supported for Camera");
            return MediaStreamHandler.FindAdaptivePlaybackTrackDefinitionId(adaptiveStreaming);
        }
        #endregion Multicast

        #region OnEvents
        /// <summary>
        /// Motion start and stop events update IsInMotion, which can raise a state change before
        /// the plugin event is relayed. DeviceState reports motion only while the stream is
        /// Started.
        /// </summary>
        private void OnPipelinePluginEvent(object sender, PipelinePluginEventArgs e)
        {
            if (e.PluginEventArgs.EventTypeId == BuiltInEventTypes.EventIDs.MotionStarted)
                IsInMotion = true;
            else if (e.PluginEventArgs.EventTypeId == BuiltInEventTypes.EventIDs.MotionStopped)
                IsInMotion = false;

            PipelinePluginEvent?.Invoke(this, e);
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            ConfigurationChanged?.Invoke(sender, e);
        }

        private void OnPipelinePluginDisabled(object sender, PipelinePluginEventArgs e)
        {
            PipelinePluginDisabledEvent?.Invoke(this, e);
        }

        /// <summary>
        /// _relatedDeviceHandler is set whenever recording consumers exist, because both are
        /// created in the constructor's media stream branch. The flag is set first, so the state
        /// change is raised before RecordingStateChanged.
        /// </summary>
        private void OnRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            IsRecording = e.IsRecording;
            _relatedDeviceHandler.RecordingChanged(e.IsRecording, e.TimeStamp);
            RecordingStateChanged?.Invoke(this, e);
        }

        private void OnManualRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            IsManualRecording = e.IsRecording;
            ManualRecordingStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Setting IsInWriteGopError also recomputes the general error flag before the event is
        /// relayed.
        /// </summary>
        private void OnWriteGopStateChanged(object sender, WriteGopStateChangedEventArgs e)
        {
            IsInWriteGopError = e.FailureWritingGop;
            WriteGopStateChanged?.Invoke(this, e);
        }
        private void OnLiveRestrictionStateChanged(object sender, LiveRestrictionChangedEventArgs e)
        {
            IsLiveRestricted = e.IsLiveRestricted;
            LiveRestrictionStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Debounces stream errors. An Error with a non-zero configured timeout starts one timer,
        /// and further errors while it is pending are ignored; with a zero timeout the error is
        /// reported at once. A non-error state while a timer is pending cancels the timer and is
        /// reported only if it is Stopped, so an error that recovers to Started produces no events.
        /// Without a pending timer, every state is reported.
        /// </summary>
        private void mediaStreamHandler_CombinedStreamStateEvent(object sender, EventArgs e)
        {
            // Copied to a local before locking, and checked again inside the lock, because Dispose
            // nulls the field while holding the same instance.
            DelayedActionHandler handler = delayedStreamErrorHandler;
            if (handler == null)
                return;

            lock (handler)
            {
                if (delayedStreamErrorHandler == null)
                    return;

                StreamState currentCombinedStreamState = MediaStreamHandler.CurrentCombinedStreamState;
                if (currentCombinedStreamState == StreamState.Error)
                {
                    // For example, with a timeout of 10, an Error at 0 s is reported at 10 s only
                    // if the combined state is still Error then. A Started at 4 s cancels the
                    // timer without reporting anything.
                    int errorTimeOut = Recorder.Instance.ConfigurationDatasetHolder.GetDeviceErrorTimeoutSeconds();
                    if (errorTimeOut != 0)
                    {
                        if (!delayedStreamErrorHandler.HasDelayedEvent)
                            delayedStreamErrorHandler.DelayEvent(errorTimeOut, ProcessDelayedStreamError);
                    }
                    else
                    {
                        ProcessStreamStateEvent(currentCombinedStreamState);
                    }
                }
                else if (delayedStreamErrorHandler.HasDelayedEvent)
                {
                    delayedStreamErrorHandler.CancelDelayedEvent();
                    if (currentCombinedStreamState == StreamState.Stopped)
                        ProcessStreamStateEvent(currentCombinedStreamState);
                }
                else
                {
                    ProcessStreamStateEvent(currentCombinedStreamState);
                }
            }
        }

        /// <summary>
        /// Runs on the timer's thread. It returns if the device was disposed or the timer was
        /// cancelled meanwhile, clears the pending timer, and reports the error only if the
        /// combined state is still Error.
        /// </summary>
        private void ProcessDelayedStreamError(object state)
        {
            DelayedActionHandler handler = delayedStreamErrorHandler;
            if (handler == null)
                return;

            lock (handler)
            {
                if (delayedStreamErrorHandler == null || !delayedStreamErrorHandler.HasDelayedEvent)
                    return;

                delayedStreamErrorHandler.CancelDelayedEvent();
                StreamState currentCombinedStreamState = MediaStreamHandler.CurrentCombinedStreamState;
                if (currentCombinedStreamState == StreamState.Error)
                {
                    ProcessStreamStateEvent(currentCombinedStreamState);
                }
            }
        }

        /// <summary>
        /// The pool task takes Hardware.StateSync before dequeuing, so the caller, which holds the
        /// error-handler lock, returns without waiting for StateSync.
        /// </summary>
        private void ProcessStreamStateEvent(StreamState streamState)
        {
            lock (streamStates)
            {
                streamStates.Enqueue(streamState);
            }

            Task.Run(() =>
            {
                lock (Hardware.StateSync)
                {
                    StreamState state;
                    lock (streamStates)
                    {
                        state = streamStates.Dequeue();
                    }
                    ProcessStreamStateEventAsync(state);
                }
            });
        }

        /// <summary>
        /// Runs under Hardware.StateSync. A communication error comes only from a stream Error,
        /// while the general error flag also follows overflow and write failures. The driver event
        /// for Started, Stopped or Error is raised even when the combined state did not change, and
        /// any other StreamState value raises none.
        /// </summary>
        void ProcessStreamStateEventAsync(StreamState streamState)
        {
            DeviceState oldState = GetState();

            _lastStreamState = streamState;
            // For example, a Started stream with overflow set gives _isInError true and
            // _isCommunicationError false.
            _isInError = (streamState == StreamState.Error || _lastOverflowState || _isInWriteGopError);
            _isCommunicationError = (streamState == StreamState.Error);

            DeviceState newState = GetState();
            OnDeviceStateChanged(newState, oldState);

            switch (streamState)
            {
                case StreamState.Started:
                    OnDeviceDriverEvent(new DriverEventArgs(Id, DriverEventDefinitions.DeviceCommunicationEstablishedEventID));
                    break;
                case StreamState.Stopped:
                    OnDeviceDriverEvent(new DriverEventArgs(Id, DriverEventDefinitions.DeviceCommunicationStoppedEventID));
                    break;
                case StreamState.Error:
                    OnDeviceDriverEvent(new DriverEventArgs(Id, DriverEventDefinitions.DeviceCommunicationErrorEventID));
                    break;
            }
        }

        /// <summary>
        /// Follows the same queue-then-apply pattern as stream states, but changes only the
        /// overflow flag and the general error flag, and raises no driver event.
        /// </summary>
        private void mediaStreamHandler_CombinedOverflowStateEvent(object sender, OverflowEventArgs e)
        {
            lock (overflowEvents)
            {
                overflowEvents.Enqueue(e);
            }

            Task.Run(() =>
            {
                lock (Hardware.StateSync)
                {
                    OverflowEventArgs overflowEventArgs;
                    lock (overflowEvents)
                    {
                        overflowEventArgs = overflowEvents.Dequeue();
                    }

                    DeviceState oldState = GetState();

                    _lastOverflowState = overflowEventArgs.Overflow;
                    _isInError = (_lastStreamState == StreamState.Error || _lastOverflowState || _isInWriteGopError);

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            });
        }


        /// <summary>
        /// Reset-connection events are dropped unless edge storage playback is on. Input and output
        /// activation events update the cached I/O state, which can raise DeviceStateChanged,
        /// before the event itself is republished.
        /// </summary>
        private void HandleDeviceDriverEvent(object sender, DriverEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            if (!this.EdgeStoragePlayback && e.Type == DriverEventDefinitions.ResetDeviceConnectionID)
            {
                return;
            }

            if (e.Type == DriverEventDefinitions.InputActivatedEventID)
            {
                CachedIOState = IOState.Activated;
            }
            else if (e.Type == DriverEventDefinitions.InputDeactivatedEventID)
            {
                CachedIOState = IOState.Deactivated;
            }
            else if (e.Type == DriverEventDefinitions.OutputActivatedEventID)
            {
                CachedIOState = IOState.Activated;
            }
            else if (e.Type == DriverEventDefinitions.OutputDeactivatedEventID)
            {
                CachedIOState = IOState.Deactivated;
            }

            OnDeviceDriverEvent(e);
        }

        /// <summary>
        /// Wraps the driver event with this device's id and current name.
        /// </summary>
        private void OnDeviceDriverEvent(DriverEventArgs e)
        {
            DeviceDriverEvent?.Invoke(this, new DeviceDriverEventArgs(Id, Name, e));
        }

        /// <summary>
        /// Does nothing when the new state is identical to the old one; otherwise it notifies
        /// subscribers and the multicast handler. Devices without a driver feed get no combined
        /// stream events, so a communication event is derived here: Stopped if the feed is not
        /// started, Error if the connection is broken, else Established. It is raised only when
        /// that status differs between the two states, and a null old state skips it.
        /// </summary>
        public void OnDeviceStateChanged(DeviceState state, DeviceState oldState)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            if (DeviceState.IsIdentical(state, oldState))
                return; // nothing has changed

            DeviceStateChangedEventArgs args = new DeviceStateChangedEventArgs(Id, deviceType, Name, state, oldState);

            DeviceStateChanged?.Invoke(this, args);

            _multicastHandler?.OnDeviceStateChanged(args);

            if (!HasDriverFeed && oldState != null)
            {
                // For example, an old state with the feed started and the connection intact maps
                // to Established, a new state with the connection broken maps to Error, and the
                // Error event is raised.
                Guid oldStatus =
                    (!oldState.IsFeedStarted) ? DriverEventDefinitions.DeviceCommunicationStoppedEventID :
                        (oldState.IsConnectionBroken ? DriverEventDefinitions.DeviceCommunicationErrorEventID :
                            DriverEventDefinitions.DeviceCommunicationEstablishedEventID);
                Guid status =
                    (!state.IsFeedStarted) ? DriverEventDefinitions.DeviceCommunicationStoppedEventID :
                        (state.IsConnectionBroken ? DriverEventDefinitions.DeviceCommunicationErrorEventID :
                            DriverEventDefinitions.DeviceCommunicationEstablishedEventID);
                if (oldStatus != status)
                {
                    OnDeviceDriverEvent(new DriverEventArgs(Id, status));
                }
            }
        }

        /// <summary>
        /// Loads the hardware definition together with the hardware's and this device's current
        /// settings XML, then picks this device's entry by hwid. SettingsAsXml throws once the
        /// driver has been released.
        /// </summary>
        public DeviceDefinition GetDeviceDefinition()
        {
            MainDefinition maindef = MainDefinition.LoadXml(this.Hardware.DefinitionAsXml, new string[] { this.Hardware.SettingsAsXml, this.SettingsAsXml });
            return maindef.HardwareDefinition.GetDeviceDefinition(DeviceHwid);
        }
        #endregion OnEvents

        #region Start/stop
        /// <summary>
        /// Starts the driver device and the recording consumers; the mirror of Stop. A started or
        /// disabled device is left as it is. The feed is started apart (StartFeed).
        /// </summary>
        public void Start()
        {
            // The driver Start runs under StateSync together with the started and enabled check,
            // so no state change can slip in between them. The recording consumers start outside
            // StateSync, and IsStarted is set last, which raises the state change. If either step
            // throws, IsStarted stays false.
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    lock (Hardware.StateSync)
                    {
                        if (IsStarted || !Enabled)
                            return;
                        InternalDevice.Start();
                    }

                    if (MediaDbGopConsumers != null)
                        MediaDbGopConsumers.Start();

                    lock (Hardware.StateSync)
                    {
                        IsStarted = true;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }

        /// <summary>
        /// Reverses Start: the feed is stopped and drained first, then the driver, recording
        /// consumers, speaker reservation, multicast and any running edge storage job are stopped,
        /// and IsStarted is cleared last. A device that was never started returns at once.
        /// </summary>
        public void Stop()
        {
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    lock (Hardware.StateSync)
                    {
                        if (!IsStarted)
                            return; // already stopped
                    }

                    StopFeed();

                    lock (Hardware.StateSync)
                    {
                        InternalDevice.Stop();
                    }

                    if (MediaDbGopConsumers != null)
                        MediaDbGopConsumers.Stop();
                    if (SpeakerHandlerInstance != null)
                        SpeakerHandlerInstance.ForceReleaseReservation();
                    if (MulticastHandler != null)
                        MulticastHandler.Stop();
                    if (EdgeStorageHandler != null)
                        EdgeStorageHandler.StopAndWaitForRunningJob(-1);

                    lock (Hardware.StateSync)
                    {
                        IsStarted = false;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }

        /// <summary>
        /// Only a started device gets a feed, and a feed that is already running is left alone. The
        /// stream processor starts before the driver feed, both under both locks, and setting
        /// IsFeedStarted raises the state change.
        /// </summary>
        public void StartFeed()
        {
            Hardware.ThrowIfReadOnly();
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    lock (Hardware.StateSync)
                    {
                        if (!IsStarted)
                            return; // device has not been started

                        if (!IsFeedStarted)
                        {
                            if (IsMediaStreamDevice)
                                MediaStreamHandler.StartFeed();

                            InternalDevice.StartFeed();
                            IsFeedStarted = true;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }

        /// <summary>
        /// The processor and driver feeds stop under StateSync, but the wait for the processor to
        /// finish happens after StateSync is released and still under InternalDeviceSync. Pool
        /// tasks that need StateSync can therefore run during the wait.
        /// </summary>
        public void StopFeed()
        {
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    bool feedStopped = false;
                    lock (Hardware.StateSync)
                    {
                        if (IsFeedStarted)
                        {
                            if (IsMediaStreamDevice)
                            {
                                MediaStreamHandler.StopFeed();
                                feedStopped = true;
                            }

                            InternalDevice.StopFeed();
                            IsFeedStarted = false;
                        }
                    }
                    if (feedStopped)
                    {
                        MediaStreamHandler.WaitForFeedStopped();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }
        #endregion Start/stop
        #region Timer event
        /// <summary>
        /// Gives the manual recording handler a chance to end a manual recording. Only started
        /// devices that have one, which means media stream devices, do this.
        /// </summary>
        public void PeriodicUpdate()
        {
            if (IsStarted && ManualRecordingHandler != null)
            {
                _manualRecordingHandler.CheckStopManualRecording();
            }
        }
        #endregion Timer event

        #region Driver settings
        public string DeviceType
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return deviceType; }
        }

        /// <summary>
        /// Read under InternalDeviceSync so it never overlaps a settings update or a driver swap.
        /// It throws after Dispose.
        /// </summary>
        public string SettingsAsXml
        {
            get
            {
                lock (InternalDeviceSync)
                {
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    return InternalDevice.SettingsAsXml;
                }
            }
        }

        /// <summary>
        /// Saved adaptive stream info is cleared after every settings change, so none derived from
        /// the old settings is kept.
        /// </summary>
        public void UpdateSettings(string settingsXml)
        {
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    if (InternalDevice == null)
                        throw new DriverNotLoadedException("The property 'InternalDevice' was null");

                    InternalDevice.UpdateSettings(settingsXml);

                    if (MediaStreamHandler != null)
                    {
                        MediaStreamHandler.ClearSavedAdaptiveStreamInfo();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }


        /// <summary>
        /// Forwards event data only when the driver implements IEventDataProcessor. A null driver
        /// after Dispose also ends in NotSupportedException, because the as cast of null gives
        /// null.
        /// </summary>
        void IEventDataProcessor.ProcessEventData(string eventXmlFragment)
        {
            LogMethod(true);
            try
            {
                lock (InternalDeviceSync)
                {
                    IEventDataProcessor eventhandler = InternalDevice as IEventDataProcessor;
                    if (eventhandler == null)
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The device does not support the IEventDataProcessor interface. Device Id: {0}", this.Id));
                    eventhandler.ProcessEventData(eventXmlFragment);
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrow without logging in case of OutOfMemoryException
                throw;
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
            LogMethod(false);
        }
        #endregion Driver settings

        #region Device state

        /// <summary>
        /// Takes the hardware snapshot and builds the device state under the same lock, so the two
        /// are consistent.
        /// </summary>
        public DeviceState GetState()
        {
            lock (Hardware.StateSync)
            {
                HardwareState hardwareState = Hardware.RetrieveState();
                return GetState(hardwareState);
            }
        }

        /// <summary>
        /// Started, enabled and licensed need both the hardware and the device to be true. Error
        /// and connection broken take either one, so for example a hardware error alone makes the
        /// device report an error. On a failover server, a device marked disable-on-failover counts
        /// as disabled. The remaining flags come from the device alone.
        /// </summary>
        public DeviceState GetState(HardwareState hardwareState)
        {
            if (hardwareState == null)
                throw new ArgumentNullException("hardwareState");

            lock (Hardware.StateSync)
            {
                bool enabled = _enabled;
                if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                {
                    enabled = _enabled && !_disableOnFailover;
                }

                // Motion counts only while the stream is Started, so a stale motion flag is not
                // reported after a stop or an error.
                bool deviceIsInMotion = _isInMotion && _lastStreamState == StreamState.Started;

                return new DeviceState
                (
                    hardwareState.IsStarted && _isStarted,
                    _isFeedStarted,
                    hardwareState.Enabled && enabled,
                    hardwareState.IsInError || _isInError,
                    hardwareState.IsLicensed && _isLicensed,
                    deviceIsInMotion,
                    GetIsRecordingStateValue(),
                    hardwareState.IsConnectionBroken || _isCommunicationError,
                    _cachedIoState,
                    _lastOverflowState,
                    _isInWriteGopError,
                    _isInDbRepair,
                    _isManualRecording,
                    _isLiveRestricted
                );
            }
        }

        /// <summary>
        /// Recording needs the consumers to be recording, the feed to be running and GOP writes to
        /// be succeeding. A camera whose stream just went to Error shows as not recording even
        /// while _isRecording is still true, whereas speakers and metadata ignore stream state.
        /// </summary>
        private bool GetIsRecordingStateValue()
        {
            return _isRecording && _isFeedStarted && !_isInWriteGopError && (IsSpeaker || IsMetadata || _lastStreamState == StreamState.Started);
        }

        /// <summary>
        /// Publishes the current state with no old state, which also skips the derived
        /// communication event in OnDeviceStateChanged.
        /// </summary>
        public void SendDeviceState()
        {
            lock (Hardware.StateSync)
            {
                DeviceState state = GetState();
                OnDeviceStateChanged(state, null);
            }
        }
        #endregion Device state
        #endregion Public methods

        #region Public properties
        /// <summary>
        /// Null after Dispose. Apart from that, it is replaced only through IPrivateDeviceUpdater,
        /// with a driver that has the same id.
        /// </summary>
        public IDriverDevice InternalDevice { get; private set; }

        public Hardware Hardware { get; private set; }

        public Guid Id { get; private set; }

        public DeviceHwid DeviceHwid { get; private set; }

        public IDeviceInfo Info { get; set; }

        public string Name { get; set; }

        public long UsedSpaceInBytes
        {
            get
            {
                using (_usedSpaceRWLock.ReaderLock)
                {
                    return _usedSpaceInBytes;
                }
            }
            private set
            {
                using (_usedSpaceRWLock.WriterLock)
                {
                    _usedSpaceInBytes = value;
                }
            }
        }

        public IEnumerable<Track> Tracks => _tracks;

        /// <summary>
        /// Returns the storage info from the last Configure and clears it, so a second call without
        /// a new Configure returns null.
        /// </summary>
        public DeviceStorageConfigurationInfo CheckForDeviceStorageInfoUpdates()
        {
            return Interlocked.Exchange(ref _deviceStorageInfo, null);
        }

        public DeviceStorageConfigurationInfo LastDeviceStorageInfo => _lastDeviceStorageInfo;

        #region Performance counters
        /// <summary>
        /// Recomputes used space only for enabled, unblocked media devices whose storage is online
        /// and not moving, and only once the counter exists. It sums UsedSpace over online banks:
        /// for example, online banks of 100 and 250 bytes and an offline bank of 50 give 350. A
        /// MediaDbException leaves both earlier values unchanged.
        /// </summary>
        internal void IncrementPerformanceCounters()
        {
            if (!Enabled
                || Blocked
                || !IsMediaStreamDevice
                || IsStorageMoving
                || !Recorder.Instance.MediaDbManager.IsStorageOnlineForDevice(Id))
            {
                return;
            }

            lock (_performanceCounterSyncObj)
            {
                if (_performanceCounterUsedBytes == null)
                {
                    return;
                }

                try
                {
                    IEnumerable<VideoOS.Database.DatabaseBankInfo> databaseBankInfos = Recorder.Instance.MediaDbManager.MediaDb.DiskUsageInformationTables(Tracks.Select(t => t.Id).ToArray());

                    UInt64 usedSpace = 0;
                    foreach (VideoOS.Database.DatabaseBankInfo bi in databaseBankInfos.Where(bi => bi.IsOnline))
                    {
                        usedSpace += bi.UsedSpace;
                    }

                    UsedSpaceInBytes = (long)usedSpace;
                    _performanceCounterUsedBytes.RawValue = (long)usedSpace;
                }
                catch (MediaDbException)
                {
                }
            }
        }
        #endregion Performance counters

        #region State
        /// <summary>
        /// Blocking is a hardware-level flag; the device has no blocked flag of its own.
        /// </summary>
        public bool Blocked
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (Hardware.StateSync)
                {
                    return Hardware.Blocked;
                }
            }
        }

        /// <summary>
        /// Follows the same rule as GetState: both the hardware and the device must be enabled, and
        /// on a failover server disable-on-failover also turns the device off.
        /// </summary>
        public bool Enabled
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                lock (Hardware.StateSync)
                {
                    if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                    {
                        return Hardware.Enabled && _enabled && !_disableOnFailover;
                    }

                    return Hardware.Enabled && _enabled;
                }
            }
        }

        /// <summary>
        /// Returns early when neither flag changes. On a server not installed for failover, a
        /// change to disableOnFailover alone cannot change Enabled or the reported state, so it is
        /// stored without an event. Otherwise both flags change under StateSync between two
        /// snapshots, and DeviceStateChanged is raised if the combined state differs.
        /// </summary>
        public void SetEnabled(bool enabled, bool disableOnFailover)
        {
            if (_enabled == enabled && _disableOnFailover == disableOnFailover)
                return;

            if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer && _enabled == enabled)
            {
                /// No entries from this device is added in monitoring table, because this device has the same value as state.
                /// - skip lock to enhance performance on recording server start
                _disableOnFailover = disableOnFailover;
                return;
            }

            lock (Hardware.StateSync)
            {
                DeviceState oldState = GetState();
                _enabled = enabled;
                _disableOnFailover = disableOnFailover;

                DeviceState newState = GetState();
                OnDeviceStateChanged(newState, oldState);
            }
        }

        public bool IsStarted
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isStarted; }
            // Every state setter follows one pattern: snapshot, assign, snapshot, compare and
            // notify, all under StateSync, so no other change can fall between the two snapshots.
            // Assigning the current value again raises nothing, because both snapshots match.
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isStarted = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        public bool IsFeedStarted
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isFeedStarted; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isFeedStarted = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        /// <summary>
        /// The getter includes the hardware's error, but the setter changes only the device's own
        /// flag.
        /// </summary>
        public bool IsInError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { lock (Hardware.StateSync) { return Hardware.IsInError || _isInError; } }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isInError = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        /// <summary>
        /// True when either the hardware connection is broken or the last combined stream state was
        /// Error.
        /// </summary>
        public bool IsConnectionBroken
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { lock (Hardware.StateSync) { return Hardware.IsConnectionBroken || _isCommunicationError; } }
        }

        public bool IsLicensed
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { lock (Hardware.StateSync) { return Hardware.IsLicensed && _isLicensed; } }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isLicensed = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        /// <summary>
        /// The getter returns the raw flag, while DeviceState reports motion only when the stream
        /// is Started as well.
        /// </summary>
        public bool IsInMotion
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isInMotion; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isInMotion = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        public bool IsRecording
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isRecording; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isRecording = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        public bool IsManualRecording
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isManualRecording; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isManualRecording = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }

        public bool IsLiveRestricted
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isLiveRestricted; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isLiveRestricted = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }


        /// <summary>
        /// A plain flag that raises no state event. It only stops IncrementPerformanceCounters
        /// while storage is moving.
        /// </summary>
        public bool IsStorageMoving { get; set; }

        public IOState CachedIOState
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _cachedIoState; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();

                    _cachedIoState = value;

                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }
        /// <summary>
        /// Fixed at construction. A driver swap re-probes only edge support, not the device kind.
        /// </summary>
        public bool IsMediaStreamDevice { get; }

        public bool IsPtzDevice { get; private set; }

        public bool IsPresetDevice { get; private set; }

        public bool IsCamera { get; }

        public bool IsMicrophone { get; }

        public bool IsSpeaker { get; }

        public bool IsMetadata { get; }

        /// <summary>
        /// True only for media stream devices other than speakers and metadata, which are the
        /// devices that receive combined stream state events.
        /// </summary>
        public bool HasDriverFeed
        {
            get
            {
                return IsMediaStreamDevice && !IsSpeaker && !IsMetadata;
            }
        }

        public bool IsEdgeStorageDevice { get; private set; }

        /// <summary>
        /// Needs both the edge capability and the edge-enabled flag from the recording storage
        /// configuration.
        /// </summary>
        public bool IsAutoEdgeRetrievalEnabled => IsEdgeStorageDevice && _isAutoEdgeRetrievalEnabled;

        public bool EdgeStoragePlayback
        {
            get; private set;
        }

        public bool IsInWriteGopError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _isInWriteGopError; }
            set
            {
                lock (Hardware.StateSync)
                {
                    DeviceState oldState = GetState();
                    _isInWriteGopError = value;

                    // Goes through the IsInError setter, which re-enters StateSync and can raise
                    // its own state change first. A write failure can therefore produce two
                    // DeviceStateChanged events, each compared with its own earlier snapshot.
                    IsInError = (_lastStreamState == StreamState.Error || _lastOverflowState || _isInWriteGopError);
                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }


        /// <summary>
        /// Counts tracks in repair, and only the first track entering or the last one leaving
        /// changes the device flag. Adding an id twice, or removing an unknown id, does nothing.
        /// For example, A then B entering raises one event, A leaving raises none, and B leaving
        /// raises one.
        /// </summary>
        public void SetDbRepairState(Guid trackId, bool isInRepair)
        {
            lock (Hardware.StateSync)
            {
                if (isInRepair)
                {
                    if (_tracksInRepair.Add(trackId) && _tracksInRepair.Count == 1)
                    {
                        // First track enters repair
                        DeviceState oldState = GetState();
                        _isInDbRepair = true;
                        DeviceState newState = GetState();
                        OnDeviceStateChanged(newState, oldState);
                    }
                }
                else if (_tracksInRepair.Remove(trackId) && _tracksInRepair.Count == 0)
                {
                    // Last track exits repair
                    DeviceState oldState = GetState();
                    _isInDbRepair = false;
                    DeviceState newState = GetState();
                    OnDeviceStateChanged(newState, oldState);
                }
            }
        }
        /// <summary>
        /// Only devices with a running driver feed report a stream error, and only while the last
        /// combined stream state was Error.
        /// </summary>
        public bool HasStreamError
        {
            get
            {
                lock (Hardware.StateSync)
                {
                    return this.HasDriverFeed && this._isFeedStarted && this._isCommunicationError;
                }
            }
        }
        #endregion State

        #region Media

        /// <summary>
        /// Null for devices that do not implement IMediaStreamDevice.
        /// </summary>
        internal MediaStreamProcessor MediaStreamHandler { get; private set; }

        /// <summary>
        /// Gets a reference to the MediaDbConsumers associated with the device.
        /// </summary>
        /// <value>A reference to an <see cref="MediaDbGopConsumers"/> object.</value>
        public IMediaDbConsumer MediaDbConsumers => MediaDbGopConsumers;

        private MediaDbGopConsumers MediaDbGopConsumers { get; set; }

        #endregion Media

        #endregion Public properties

        #region Private Interface Methods
        /// <summary>
        /// Swaps in a new driver object for the same device id and moves the event subscription,
        /// log and hwid to it. PTZ, preset, output and edge storage support are probed again: a
        /// handler is dropped when support is gone, created when support is new, and kept
        /// otherwise. Finally, the stream processor receives the new driver too.
        /// </summary>
        IDriverDevice IPrivateDeviceUpdater.InternalIDeviceReference
        {
            set
            {
                lock (InternalDeviceSync)
                {
                    if (value == null)
                    {
                        throw new ArgumentException("Value cannot be null.", nameof(value));
                    }
                    if (value.Id != InternalDevice.Id)
                    {
                        throw new InvalidOperationException("Reusing the Device class for a device with another id is not allowed.");
                    }

                    // Unsubscribed before the swap, so events from the old driver object stop
                    // reaching this device.
                    InternalDevice.DeviceDriverEvent -= HandleDeviceDriverEvent;

                    InternalDevice = value;
                    InternalDevice.Log = this;
                    DeviceHwid = InternalDevice.Hwid;

                    InternalDevice.DeviceDriverEvent += HandleDeviceDriverEvent;

                    IsPtzDevice = InternalDevice is IPtz;
                    IsPresetDevice = InternalDevice is IPreset;


                    bool isEdgeSupported;
                    // Only the edge storage result is used here; IsMediaStreamDevice has no setter
                    // and keeps its constructor value.
                    CheckMediaStreamDevice(InternalDevice, out isEdgeSupported);
                    IsEdgeStorageDevice = isEdgeSupported;

                    // Existing handlers are kept rather than rebuilt, so any state they hold
                    // carries over to the new driver.
                    if (!IsPresetDevice)
                    {
                        PresetHandler = null;
                    }
                    else if (PresetHandler == null)
                    {
                        PresetHandler = new PresetHandler(this);
                    }

                    if (!IsPtzDevice)
                    {
                        PtzHandler = null;
                    }
                    else if (PtzHandler == null)
                    {
                        PtzHandler = new PtzHandler(this);
                    }

                    if (!(InternalDevice is IOutputDevice))
                    {
                        OutputHandler = null;
                    }
                    else if (OutputHandler == null)
                    {
                        OutputHandler = new OutputHandler(this);
                    }

                    if (!IsEdgeStorageDevice)
                    {
                        _edgeStorageHandler = null;
                    }
                    else if (_edgeStorageHandler == null)
                    {
                        _edgeStorageHandler = new EdgeStorageHandler(this);
                    }

                    foreach (IPrivateDeviceUpdater updater in _internalDeviceUpdateList)
                    {
                        updater.InternalIDeviceReference = value;
                    }
                }
            }
        }
        #endregion Private Interface Methods

        #region ISpeakerHandlerProvider
        public SpeakerHandler SpeakerHandlerInstance { get; private set; }

        /// <summary>
        /// Exposes the speaker handler through its interface. It is null for devices that are not
        /// speakers.
        /// </summary>
        public ISpeakerHandler SpeakerHandler => SpeakerHandlerInstance;
        #endregion ISpeakerHandlerProvider

        #region IMulticastHandlerProvider
        public IMulticastHandler MulticastHandler => _multicastHandler;
        #endregion IMulticastHandlerProvider

        #region IPresetHandlerProvider
        public IPresetHandler PresetHandler { get; private set; }
        #endregion IPresetHandlerProvider

        #region IPtzHandlerProvider
        public IPtzHandler PtzHandler { get; private set; }
        #endregion IPtzHandlerProvider

        #region IOutputHandlerProvider
        public OutputHandler OutputHandler { get; private set; }
        #endregion IOutputHandlerProvider

        #region IEdgeStorageHandlerProvider
        public IEdgeStorageHandler EdgeStorageHandler => _edgeStorageHandler;

        #endregion IEdgeStorageHandlerProvider

        public CustomCommandHandler CustomCommandHandler { get; private set; }

        #region IBrowseMediaHandlerProvider
        public IBrowseMediaFactory BrowseMediaFactory { get; private set; }
        #endregion IBrowseMediaHandlerProvider

        #region IManualRecordingHandlerProvider
        public IManualRecordingHandler ManualRecordingHandler => _manualRecordingHandler;
        #endregion IManualRecordingHandlerProvider

        #region IRelatedDeviceHandlerProvider
        public IRelatedDeviceHandler RelatedDeviceHandler => _relatedDeviceHandler;
        #endregion IRelatedDeviceHandlerProvider

        #region IPrivacyMaskHandlerProvider
        public IPrivacyMaskHandler PrivacyMaskHandler => _privacyMaskHandler;
        #endregion IPrivacyMaskHandlerProvider

        #region IRestrictedMediaHandlerProvider
        public IRestrictedMediaHandler RestrictedMediaHandler => _restrictedMediaHandler;
        #endregion IRestrictedMediaHandlerProvider

        #region IDevice Members
        IHardware IDevice.Hardware
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return this.Hardware;
            }
        }

        /// <summary>
        /// The device is its own log, which is why the constructor and the driver swap assign this
        /// to the driver's Log.
        /// </summary>
        public IDeviceLog Log => this;

        /// <summary>
        /// The level is checked first, so nothing is formatted when debug logging is off.
        /// </summary>
        public void LogDebug(string entry)
        {
            if (IsLogDebugEnabled)
            {
                Logger.LogDebug("{DeviceId}  {DeviceName}  {Entry}", Id, Name, entry);
            }
        }

        public void LogError(string entry)
        {
            Logger.LogError("{DeviceId}  {DeviceName}  {Entry}", Id, Name, entry);
        }

        public void LogWarning(string entry)
        {
            Logger.LogWarning("{DeviceId}  {DeviceName}  {Entry}", Id, Name, entry);
        }

        /// <summary>
        /// The entry is a composite format string and is formatted with the invariant culture. The
        /// result is logged as one Entry value next to the device id and name.
        /// </summary>
        public void LogInfo(string entry, params object[] args)
        {
            entry = string.Format(CultureInfo.InvariantCulture, entry, args);
            Logger.LogInformation("{DeviceId}  {DeviceName}  {Entry}", Id, Name, entry);
        }

        public void LogInfo(string entry)
        {
            Logger.LogInformation("{DeviceId}  {DeviceName}  {Entry}", Id, Name, entry);
        }

        /// <summary>
        /// Frame 1 is the method that called LogMethod, so the line names it, for example
        /// "Device.Start" on entry and "Device.Start Done" on exit. The stack walk happens only
        /// when debug logging is on.
        /// </summary>
        public void LogMethod(bool begin)
        {
            if (IsLogDebugEnabled)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(false);
                System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(1);
                System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
                string message = methodBase.DeclaringType.Name + "." + methodBase.Name;
                if (!begin)
                    message += " Done";
                this.LogDebug(message);
            }
        }

        /// <summary>
        /// Logs the full exception text, including the stack trace, as an error tagged with this
        /// device's id and name.
        /// </summary>
        public void LogException(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            LogError("Exception: " + Environment.NewLine + exception.ToString());
        }

        /// <summary>
        /// Formats the comment with the invariant culture and then logs it in front of the
        /// exception text.
        /// </summary>
        public void LogException(Exception exception, string comment, params object[] args)
        {
            comment = string.Format(CultureInfo.InvariantCulture, comment, args);
            LogException(exception, comment);
        }

        public void LogException(Exception exception, string comment)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            LogError(comment + "  Exception: " + Environment.NewLine + exception.ToString());
        }

        public bool IsLogDebugEnabled => Logger.IsEnabled(LogLevel.Debug);
        #endregion IDevice Members

        #region Dispose
        /// <summary>
        /// Disposes the error timer and nulls it under its own lock, so the stream handlers stop
        /// reporting. It then removes the counter, stops and disposes edge storage, and drops the
        /// driver under InternalDeviceSync, so methods that check InternalDevice throw from then
        /// on. The stream processor is disposed last.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (delayedStreamErrorHandler)
                {
                    delayedStreamErrorHandler.Dispose();
                    delayedStreamErrorHandler = null;
                }

                lock (_performanceCounterSyncObj)
                {
                    _performanceCounterUsedBytes?.RemoveInstanceAndDispose();
                    _performanceCounterUsedBytes = null;
                }

                if (_edgeStorageHandler != null)
                {
                    _edgeStorageHandler.StopAndWaitForRunningJob(-1);
                    _edgeStorageHandler.Dispose();
                }

                lock (InternalDeviceSync)
                {
                    InternalDevice = null;
                }

                MediaStreamHandler?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable

        /// <summary>
        /// For example, a device named Lobby gives "Lobby, " followed by its id in the default Guid
        /// format.
        /// </summary>
        public override string ToString()
        {
            return Name + ", " + Id.ToString();
        }

        #region DelayedActionHandler
        /// <summary>
        /// Wraps a one-shot timer, and HasDelayedEvent is true from DelayEvent until
        /// CancelDelayedEvent or Dispose. It has no lock of its own; Device locks on the instance
        /// around every use.
        /// </summary>
        internal sealed class DelayedActionHandler : IDisposable
        {
            private System.Threading.Timer timer;

            public DelayedActionHandler()
            {
                timer = null;
            }

            public bool HasDelayedEvent => timer != null;

            /// <summary>
            /// Runs the action once after the delay, and a period of -1 keeps it from repeating;
            /// for example, 10 seconds becomes a 10000 ms due time. Callers check HasDelayedEvent
            /// first, because a new call replaces the field without disposing an earlier timer.
            /// </summary>
            public void DelayEvent(long delaySeconds, Action<object> action)
            {
                timer = new System.Threading.Timer(action.Invoke, null, delaySeconds * 1000, -1);
            }

            /// <summary>
            /// Expects a pending timer, which is why every caller checks HasDelayedEvent before
            /// calling it.
            /// </summary>
            public void CancelDelayedEvent()
            {
                timer.Dispose();
                timer = null;
            }

            public void Dispose()
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }
        #endregion DelayedActionHandler

    }
}
