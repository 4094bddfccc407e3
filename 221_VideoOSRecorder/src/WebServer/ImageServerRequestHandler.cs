/*
 * Serves one client web connection on the recorder's image server. Each request is an XML
 * methodcall that HandleRequest parses and sends, by method name, to the live feed, playback
 * navigation, PTZ, AVI information or output handlers. HandleConnect does the following in order:
 * it reads the connection parameters, resolves the security token, checks the options against the
 * device, obtains the device's media feed handler, and then sets the device type, permission names
 * and performance counters that later requests read. All handlers share per-connection state held
 * in fields, and several helpers are created lazily on first use. Stop marks the handler stopped
 * and detaches the device, and Close disposes the lazily created helpers and removes the counter
 * instances.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using System.Xml;
using CSCore;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.Tracing;
using VideoOS.Recorder.WebService.Shared;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Handles live feed connection and goto playback connections, defined by an urlELEMEN connection method.
    /// </summary>
    internal partial class ImageServerRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Backing field for Logger; it is created once per process on first access and shared by
        /// every handler instance.
        /// </summary>
        private static Microsoft.Extensions.Logging.ILogger logger;

        #region Public properties

        /// <summary>
        /// Process wide internal <see cref="ILogger"/> implementation
        /// </summary>
        public static ILogger Logger
        {
            get
            {
                // Double-checked locking: the unlocked test avoids taking the lock on every read,
                // and the second test inside the lock stops two threads that both saw null from
                // creating two loggers and writing the start banner twice.
                if (logger == null)
                {
                    lock (typeof(ImageServerRequestHandler))
                    {
                        if (logger == null)
                        {
                            // The category name ImageServer is fixed, and the banner line marks in
                            // the log the point where this process first used the logger.
                            logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("ImageServer");
                            logger.LogInformation("******************************* Starting logger *******************************");
                        }
                    }
                }

                return logger;
            }
        }

        /// <summary>
        /// Reads through _recorderEnvironment on every access, so it returns whatever that
        /// environment holds at the time of the call.
        /// </summary>
        private IRecorderInfo RecorderInfo => _recorderEnvironment.RecorderInfo;

        #endregion Public properties

        #region Construction, initialization

        /// <summary>
        /// Create the request handler for browsing and also (when supported) live playback
        /// </summary>
        /// <param name="connection">Web connection that called connect (and shall receive media data)</param>
        /// <param name="webServerPerformanceCounters">Host webserver performance counters</param>
        /// <param name="recorderEnvironment">Host recorder environment</param>
        public ImageServerRequestHandler(IWebConnection connection, IWebserverPerformanceCounters webServerPerformanceCounters, IRecorderEnvironment recorderEnviroment)
            : this(connection, new ImageserverTrace(Telemetry.ProcessLoggerFactoryInstance.CreateLogger("ImageServerTrace")), webServerPerformanceCounters, recorderEnviroment, MediaProcessingFactory.Instance)
        {
        }

        /// <summary>
        /// Create the request handler for browsing and also (when supported) live playback
        /// </summary>
        /// <param name="connection">Web connection that called connect (and shall receive media data)</param>
        /// <param name="connectiontrace">Handler for UI flow logging</param>
        /// <param name="webServerPerformanceCounters">Hosting webserver performance counters</param>
        /// <param name="recorderEnvironment">Host recorder environment</param>
        /// <param name="mediaProcessingFactory">The media processing factory to use</param>
        internal ImageServerRequestHandler(IWebConnection connection, IWebConnectionTrace connectiontrace, IWebserverPerformanceCounters webServerPerformanceCounters, IRecorderEnvironment recorderEnviroment, IMediaProcessingFactory mediaProcessingFactory)
        {
            // The public constructor reaches here with a trace built on an ImageServerTrace logger
            // and MediaProcessingFactory.Instance, while internal callers can pass their own trace
            // and factory.
            _connection = connection;
            _recorderEnvironment = recorderEnviroment;
            _mediaProcessingFactory = mediaProcessingFactory;
            _webServerPerformanceCounters = webServerPerformanceCounters;
            // Tracing is attached to the connection before any request is handled, so
            // TraceRequestStart and TraceRequestEnd in HandleRequest go to the given trace.
            _connection.ConfigureTracing(connectiontrace);

            // AlternateId is passed for both id arguments of the event.
            EventTrace.HandlerCreated(_connection.AlternateId, _connection.AlternateId, _connection.RemoteIPAddress);
        }

        /// <summary>
        /// Set by Stop and checked at the start of HandleRequest; it is volatile so a Stop on
        /// another thread is seen by the request thread without a lock.
        /// </summary>
        private volatile bool _stopped;

        /// <summary>
        /// The connection that receives all responses; it is assigned once, in the constructor.
        /// </summary>
        private IWebConnection _connection;

        //////////////////////////////////////////////
        // LiveFeed related items
        //
        private volatile bool _adaptiveStreamingLicensed;
        private volatile bool _adaptivePlaybackLicensed;
        /// <summary>
        /// Handed to the feed handler through AdaptiveStreamingSelection, which clears the field
        /// when it is read.
        /// </summary>
        private volatile VideoOS.Recorder.ObjectModel.AdaptiveStreaming _adaptiveStreamingSelection;
        private volatile bool _alwaysStdJpeg;
        /// <summary>
        /// Starts at 100, the same value as RECOMPRESSION_NO_CHANGE_LEVEL, and is exposed read-only
        /// through LiveCompressionRate.
        /// </summary>
        private volatile int _liveCompressionRate = 100;
        /// <summary>
        /// Readonly access to _liveCompressionRate
        /// </summary>
        public int LiveCompressionRate
        {
            get { return _liveCompressionRate; }
        }
        /// <summary>
        /// Assigned only by HandleConnect_ReadTranscoding, and only when the transcode element
        /// carries both width and height.
        /// </summary>
        private ImageServerRequestHandler.TranscodeSize _transcodeSize;
        private volatile bool _useBrowseLayer;
        private volatile bool _transcodeAllFrames;

        /// <summary>
        /// In these recompression constants, 100 serves both as the named no-change level and as
        /// the base number for default levels. A desired width of 0 is the named no-desired-width
        /// value, and a resize factor of 1 leaves the size unchanged.
        /// </summary>
        private const bool RECOMPRESSION_OLD_QUALITY_LEVELS_SUPPORTED = true;
        private const int RECOMPRESSION_NO_CHANGE_LEVEL = 100;
        private const int RECOMPRESSION_DEFAULT_LEVEL_BASE_NUM = 100;
        private const int RECOMPRESSION_NO_DESIRED_PIC_WIDTH = 0;
        private const double RECOMPRESSION_DEFAULT_RESIZE_FACTOR = 1d;
        private const int RECOMPRESSION_MAX_DEFINED_LEVELS = 5;

        /// <summary>
        /// Client capabilities are cleared and re-read on every connect by
        /// HandleConnect_ReadClientCapabilities; the privacy mask version stays 0 unless the
        /// privacy mask capability is on.
        /// </summary>
        private volatile bool _clientCapPrivacyMask;
        private volatile int _clientCapPrivacyMaskVersion;
        private volatile bool _clientCapMultiPartData;
        private volatile bool _clientCapDataRestriction;

        /// <summary>
        /// Media options from HandleConnect_ReadMediaOptions. HandleConnect_ValidateOptions only
        /// accepts a request for signatures when the multipartdata capability is present and,
        /// unless the device plays back from edge storage, a track id is given.
        /// </summary>
        private volatile bool _includeMotionFlags;
        private volatile bool _includeRecordSeqNo;
        private volatile bool _includeSignature;
        private DateTime _lastSignatureTime = DateTime.MinValue;
        /// <summary>
        /// Timeout used both when asking the device for a media feed handler and when signalling
        /// the connection to close.
        /// </summary>
        private TimeSpan _waitTime = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Time window from the timerestriction element. The defaults of MinValue and MaxValue span
        /// all time, and HandleConnect_ValidateOptions rejects a restricted window that ends after
        /// the current UTC time.
        /// </summary>
        private bool _timeRestricted;
        private DateTime _timeLimitStart = DateTime.MinValue;
        private DateTime _timeLimitEnd = DateTime.MaxValue;

        private object _privacyMaskLock = new object();

        /// <summary>
        /// Volatile references, so a replacement made on one thread is seen by others without
        /// taking a lock.
        /// </summary>
        private volatile VideoOS.Recorder.ObjectModel.IPrivacyMaskSearch _privacyMaskSearch;
        private bool _lastPrivacyMaskHasMaskDefined;

        internal volatile VideoOS.Recorder.ObjectModel.IRestrictedMediaSearch _restrictedMediaSearch;

        /// <summary>
        /// Permission names set by HandleConnect_ResolveSecurity from the device type; they stay
        /// null until a connect resolves them for one of the listed device types.
        /// </summary>
        private string _deviceSecurityLive;
        private string _deviceSecurityLiveRestricted;
        internal string _deviceSecurityBrowse;
        internal string _deviceSecurityBrowseRestricted;
        private VideoOS.Recorder.ObjectModel.IDevice _device;
        /// <summary>
        /// Security token from the most recent connect; it is null when the token was not accepted.
        /// </summary>
        internal VideoOS.Common.Integration.Security.SecurityToken _activeSTI;

        private LiveFeedHandler _liveFeedHandler;

        private VideoOS.Common.Interfaces.Recorder.IDataSecurityExtension _dataSecurityExtension;

        private ImageServerRequestHandler.AuditLogAction _lastLiveAuditAction = ImageServerRequestHandler.AuditLogAction.LiveEnded;


        ////////// web server performance counters
        private IWebserverPerformanceCounters _webServerPerformanceCounters;

        //////////////////////////////////////////////
        // Goto related items
        //
        private Guid _requestedFeedId = Guid.Empty;
        /// <summary>
        /// Stream and track ids come from the optional streamid and trackid connect parameters. The
        /// stream id is passed as is to GetMediaFeedHandler. A track id of Guid.Empty skips the
        /// track check in HandleConnect and selects the reader overload without a track in
        /// MediaStorageReader.
        /// </summary>
        private Guid _requestedStreamId = Guid.Empty;
        private Guid _requestedTrackId = Guid.Empty;
        /// <summary>
        /// Stays Unknown until a connect finds an enabled device with a feed handler and a valid
        /// track, and HandleConnect treats Unknown as its failure signal.
        /// </summary>
        private VideoOS.Common.Integration.Definition.DeviceTypeEnum _deviceType = VideoOS.Common.Integration.Definition.DeviceTypeEnum.Unknown;
        /// <summary>
        /// These locks guard lazy creation of the storage reader and the frame collector; the
        /// transcoder, the analysis object and the browse layer are created without a lock.
        /// </summary>
        private object _mediaStorageReaderLock = new object();
        private VideoOS.Common.Integration.Media.IMediaStorageReader _mediaStorageReader;
        private IMediaProcessingFactory _mediaProcessingFactory;
        private VideoOS.Common.Media.IFrameCollector _sharedFrameCollector;
        private object _sharedFrameCollectorLock = new object();
        private IRecorderEnvironment _recorderEnvironment;
        private IBrowseTranscoder _browseTranscoder;
        private FrameBrowseLayer _frameBrowseLayer;

        ////////// web server performance counters
        private PerformanceCounterHelper _pcFPSLiveFeed;
        /// <summary>
        /// Per-connection counter instances, created only once HandleConnect's device checks pass.
        /// They stay null otherwise, which is why Close removes them with null-conditional calls.
        /// </summary>
        private PerformanceCounterHelper _pcBPSLiveFeed;
        private PerformanceCounterHelper _pcFPSHandleGoto;
        private PerformanceCounterHelper _pcGOPHandleGoto;
        private PerformanceCounterHelper _pcBPSHandleGoto;
        private PerformanceCounterHelper _pcLiveFeedHandleGoto;
        private PerformanceCounterHelper _pcLiveFeedHandleGotoBase;

        #endregion Construction, initialization

        #region RestrictedData functions

        /// <summary>
        /// Window bounds, frame counts and logged flags for allowed data and time-denied data; they
        /// all start empty, as MinValue, zero and false.
        /// </summary>
        private DateTime _windowMinAllowed = DateTime.MinValue;
        private DateTime _windowMaxAllowed = DateTime.MinValue;
        private int _framesSubmittedInWindowAllowed = 0;
        private bool _haveLoggedAllowed = false;

        private DateTime _windowMinDeniedTimeBased = DateTime.MinValue;
        private DateTime _windowMaxDeniedTimeBased = DateTime.MinValue;
        private int _framesSubmittedInWindowDeniedTimeBased = 0;
        private bool _haveLoggedDeniedTimeBased = false;
        private bool _haveLoggedBrowse = false;

        /// <summary>
        /// Shared empty bytes instance for polling use cases and for anything else decided by data restriction capability.
        /// </summary>
        public static ReadOnlySharedBuffer LockEmpty
        {
            get
            {
                // Unlocked fast path once the shared empty buffer exists; each call still returns
                // a new ReadOnlySharedBuffer built from the shared one.
                if (lockEmpty != null)
                {
                    return new ReadOnlySharedBuffer(lockEmpty);
                }

                // The re-check inside lockobj stops two first callers from each creating the
                // shared buffer.
                lock (lockobj)
                {
                    if (lockEmpty != null)
                    {
                        return new ReadOnlySharedBuffer(lockEmpty);
                    }

                    // The shared buffer wraps a zero-length array, so callers receive no payload
                    // bytes.
                    var emptybytes = new byte[0];

                    lockEmpty = new ReadOnlySharedBuffer(emptybytes);

                    return new ReadOnlySharedBuffer(lockEmpty);
                }
            }
        }

        /// <summary>
        /// Chooses the payload to send in place of restricted media. A client that declared the
        /// datarestriction capability gets the empty LockEmpty buffer. Any other client gets what
        /// RestrictedDataProvider builds from the device type, the time, the sequence number and
        /// the alternative-restriction flag.
        /// </summary>
        private ReadOnlySharedBuffer RestrictedData(DateTime dt, ushort seqNo, bool useAlternativeRestriction)
        {
            ReadOnlySharedBuffer error = null;
            if (_clientCapDataRestriction)
            {
                error = LockEmpty;
            }
            else
            {
                error = RestrictedDataProvider.RestrictedData(_deviceType, dt, seqNo, useAlternativeRestriction);
            }

            return error;
        }

        #endregion RestrictedData functions

        #region Properties

        /// <summary>
        /// Access to connection this handler was created for
        /// </summary>
        public IWebConnection Connection
        {
            [DebuggerStepThrough]
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Access to transcoder object
        /// </summary>
        public IBrowseTranscoder BrowseTranscoder
        {
            get
            {
                // Created on first access without a lock, and kept until Close disposes it. The
                // check for the NvidiaVMD licence feature is read from
                // RecorderEnvironment.Instance, not from the environment given to the constructor.
                if (_browseTranscoder == null)
                {
                    _browseTranscoder = _mediaProcessingFactory.CreateBrowseTranscoder(RecorderEnvironment.Instance.LicenseFeatureProvider.IsFeatureLicensed("NvidiaVMD"));
                }

                return _browseTranscoder;
            }
        }

        /// <summary>
        /// Access to browse layer object
        /// </summary>
        public FrameBrowseLayer FrameBrowseLayer
        {
            get
            {
                if (_frameBrowseLayer == null)
                {
                    // Created on first access, without a lock.
                    _frameBrowseLayer = new FrameBrowseLayer();
                }

                return _frameBrowseLayer;
            }
        }
        /// <summary>
        /// Access to visual motion analysis object
        /// </summary>
        public ISimpleVideoAnalysis BrowseVideoAnalysis
        {
            get
            {
                if (_browseVideoAnalysis == null)
                {
                    // Created on first access; Close disposes it and clears the field.
                    _browseVideoAnalysis = _mediaProcessingFactory.CreateSimpleVideoAnalysis();
                }

                return _browseVideoAnalysis;
            }
        }
        private ISimpleVideoAnalysis _browseVideoAnalysis;

        /// <summary>
        /// Access to the frame collector object
        /// </summary>
        public IFrameCollector Collector
        {
            get
            {
                // The unlocked test skips the lock once the collector exists, and the re-check
                // inside the lock ensures only one collector is ever created.
                if (_sharedFrameCollector == null)
                {
                    lock (_sharedFrameCollectorLock)   
                    {
                        if (_sharedFrameCollector == null)
                        {
                            // compressionFree is true only for audio input, audio output and
                            // metadata devices, and false while there is no device, that is before
                            // connect or after Stop. The choice is fixed when the collector is
                            // created, so a collector made before _device is set keeps false.
                            bool compressionFree = _device != null && (VideoOS.Common.Integration.Configuration.RegisteredDeviceType.IsAudioInput(_device.DeviceType)
                                                        || VideoOS.Common.Integration.Configuration.RegisteredDeviceType.IsAudioOutput(_device.DeviceType)
                                                        || VideoOS.Common.Integration.Configuration.RegisteredDeviceType.IsMetadata(_device.DeviceType));
                            _sharedFrameCollector = _mediaProcessingFactory.CreateFrameCollector(compressionFree);
                        }
                    }
                }
                return _sharedFrameCollector;
            }
        }

        /// <summary>
        /// Access to the media storage reader
        /// </summary>
        public VideoOS.Common.Integration.Media.IMediaStorageReader MediaStorageReader
        {
            get
            {
                if (_mediaStorageReader == null)
                {
                    // Reads _device.BrowseMediaFactory, so it needs a connect to have set the
                    // device first; the overload that takes a track is used when a trackid was
                    // given.
                    lock (_mediaStorageReaderLock)   
                    {
                        if (_mediaStorageReader == null)
                        {
                            // The media data types come from the request parameters through
                            // FindMediaDataTypesFromParams and stay fixed for the reader's
                            // lifetime.
                            var requestMediaDataType = FindMediaDataTypesFromParams();
                            if (_requestedTrackId == Guid.Empty)
                                _mediaStorageReader = _device.BrowseMediaFactory.GetMediaStorageReader(requestMediaDataType);
                            else
                                _mediaStorageReader = _device.BrowseMediaFactory.GetMediaStorageReader(requestMediaDataType, _requestedTrackId);
                        }
                    }
                }
                return _mediaStorageReader;
            }
        }


        /// <summary>
        /// Allow feedhandler to access the adaptive streaming stream
        /// </summary>
        internal VideoOS.Recorder.ObjectModel.AdaptiveStreaming AdaptiveStreamingSelection
        {
            // Reading takes the value and leaves null behind, so each selection that is set is
            // handed out once, and a second read before the next set returns null. Both the read
            // and the set use Interlocked.Exchange, so a set and a read on different threads
            // neither lose nor duplicate a value.
            get { return Interlocked.Exchange(ref _adaptiveStreamingSelection, null); }
            set { Interlocked.Exchange(ref _adaptiveStreamingSelection, value); }
        }

        #endregion Properties

        /// <summary>
        /// Implement IRequestHandler Stop.
        /// This is typically a result of client disconnect or idle server timeout
        /// </summary>
        /// <param name="waitForTermination">If true, must return when termination are complete</param>
        public void Stop(bool waitForTermination)
        {
            // Set first, so that a request arriving while the rest of Stop runs is rejected by
            // HandleRequest.
            _stopped = true;
            if (_liveFeedHandler != null)
            {
                // waitForTermination is passed through, so the caller's wait also covers the live
                // feed's shutdown.
                _liveFeedHandler.Stop(waitForTermination);
            }

            if (_device != null)
            {
                // Unsubscribing before clearing _device stops configuration change events from
                // reaching this handler after it has stopped.
                _device.ConfigurationChanged -= Device_ConfigurationChanged;
                _device = null;
            }
        }

        /// <summary>
        /// Actually for connect so not to be habdled at all since we are not the connect
        /// </summary>
        /// <param name="idDevice"></param>
        /// <returns></returns>
        public bool IsHandlerForDevice(Guid idDevice)
        {
            // Before a connect, _requestedFeedId is Guid.Empty, so only Guid.Empty matches; after
            // a connect it is the id parsed from connectparam.
            if (_requestedFeedId == idDevice)
                return true;
            return false;
        }

        /// <summary>
        /// Implement IRequestHandler Close.
        /// </summary>
        public void Close()
        {
            // Each helper is disposed only if it was created, and its field is cleared, so a
            // second Close leaves it alone.
            EventTrace.Close(_connection.AlternateId, _connection.AlternateId, _connection.RemoteIPAddress);
            if (_mediaStorageReader != null)
            {
                _mediaStorageReader.Dispose();
                _mediaStorageReader = null;
            }
            
            if (_browseTranscoder != null)
            {
                _browseTranscoder.Dispose();
                _browseTranscoder = null;
            }
            
            if (_browseVideoAnalysis != null)
            {
                _browseVideoAnalysis.Dispose();
                _browseVideoAnalysis = null;
            }

            // The counters exist only after a successful connect, hence the null-conditional
            // calls.
            _pcFPSLiveFeed?.RemoveInstanceAndDispose();
            _pcBPSLiveFeed?.RemoveInstanceAndDispose();
            _pcFPSHandleGoto?.RemoveInstanceAndDispose();
            _pcGOPHandleGoto?.RemoveInstanceAndDispose();
            _pcBPSHandleGoto?.RemoveInstanceAndDispose();
            _pcLiveFeedHandleGoto?.RemoveInstanceAndDispose();
            _pcLiveFeedHandleGotoBase?.RemoveInstanceAndDispose();
        }

        /// <summary>
        /// Parse the request, dispatch to command handlers and submit result back
        /// </summary>
        /// <param name="requestReader">Stream reader where the request can be obtained.
        /// The use of a StreamReader ensures proper decoding of the Stream into and
        /// is thereby much more helpful than the simply network Stream object</param>
        public virtual void HandleRequest(IWebRequestReader requestReader)
        {
            // Both checks throw before the connection or any state is touched.
            if (requestReader == null)
            {
                throw new ArgumentNullException("requestReader");
            }
            if (_stopped)
            {
                throw new InvalidOperationException("Request handler has been stopped");
            }
            // Called before the request is parsed, so it also happens when LoadXml throws on
            // invalid XML.
            _connection.ForceKeepAlive();

            // The request line holds a whole XML document whose root methodcall element carries a
            // methodname child plus the method's parameters, for example a methodname of goto.
            string xml = requestReader.RequestLine;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement methodcall = doc["methodcall"];
            string methodname = methodcall["methodname"].InnerText;

            // The trace start receives the full XML. The matching TraceRequestEnd below runs only
            // when the dispatched handler returns without throwing.
            _connection.TraceRequestStart(methodname, xml);

            // The event trace scope wraps only the dispatch, so parse errors above are not inside
            // it.
            using (new ScopedTrace(() => EventTrace.HandleRequestStart(Connection.AlternateId, methodname, _device), EventTrace.HandleRequestStop))
            {
                // Method names are matched exactly and case-sensitively, so any name not listed,
                // such as Connect with a capital C, ends in an HTTP 400 WebHttpException.
                switch (methodname)
                {
                    //////////////////////////////////////////////
                    // LiveFeed related commands
                    //
                    case "connect":
                        HandleConnect(methodcall);
                        break;
                    case "connectupdate":
                        HandleConnectUpdate(methodcall);
                        break;
                    case "live":
                        HandleLive(methodcall);
                        break;
                    case "stop":
                        HandleStop(methodcall);
                        break;
                    case "changeliveadaptivestreaming":
                        HandleChangeLiveAdaptiveStreaming(methodcall);
                        break;
                    case "changeplaybackadaptivestreaming":
                        HandleChangePlaybackAdaptiveStreaming(methodcall);
                        break;
                    case "changelivecompressionrate":
                        HandleChangeLiveCompressionRate(methodcall);
                        break;
                    //////////////////////////////////////////////
                    // Goto related commands
                    //
                    case "goto":
                        HandleGoto(methodcall);
                        break;
                    case "next":
                        HandleNext(methodcall);
                        break;
                    case "previous":
                        HandlePrevious(methodcall);
                        break;
                    case "begin":
                        HandleBegin(methodcall);
                        break;
                    case "end":
                        HandleEnd(methodcall);
                        break;
                    case "nextsequence":
                        HandleNextSequence(methodcall);
                        break;
                    case "previoussequence":
                        HandlePreviousSequence(methodcall);
                        break;
                    case "alarms":
                        HandleAlarms(methodcall);
                        break;
                    //////////////////////////////////////////////
                    // Vector related (PTZ) commands
                    //
                    case "ptz":
                        HandlePtz(methodcall);
                        break;
                    case "ptzcenter":
                        HandlePtzCenter(methodcall);
                        break;
                    case "ptzrectangle":
                        HandlePtzRectangle(methodcall);
                        break;
                    case "ptzcommand":
                        HandlePtzCommand(methodcall);
                        break;
                    case "preset":
                        HandlePreset(methodcall);
                        break;
                    case "aviinformation":
                        HandleAviInformation(methodcall);
                        break;
                    //////////////////////////////////////////////
                    // Action and Rules related commands
                    //
                    case "output":
                        HandleOutput(methodcall);
                        break;
                    default:
                        throw new WebHttpException(400, ExceptionMessage.MethodNotImplemented(methodname));
                }
            }
            _connection.TraceRequestEnd();
        }

        #region Connection related

        /// <summary>
        /// Returns the text after the equals sign of the first parameter whose name matches
        /// case-insensitively, or an empty string when none matches. Appending = keeps a name from
        /// matching a longer one: looking for id in [idx=1, ID=7] skips idx=1 and returns 7.
        /// </summary>
        private static string FindConnectParam(string paramToFind, string[] cParams)
        {
            string defaultValue = string.Empty;
            paramToFind = paramToFind + "=";
            foreach (string setting in cParams)
            {
                if (setting.StartsWith(paramToFind, StringComparison.OrdinalIgnoreCase))
                {
                    return setting.Substring(paramToFind.Length);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Options are parsed whether or not the token is accepted, so malformed options throw 400
        /// before any token-based reply. All options are read before HandleConnect_ValidateOptions
        /// checks them against the device.
        /// </summary>
        private void HandleConnect(XmlElement methodcall)
        {
            // Both reads throw WebHttpException 400 when a required parameter is missing;
            // ReadConnectParam stores the feed id before it checks the token.
            string requestId = HandleConnect_ReadRequestId(methodcall);
            string connectToken = HandleConnect_ReadConnectParam(methodcall);

            // Now do the work...
            //
            _activeSTI = _recorderEnvironment.SecurityProvider.GetSecurityToken(connectToken, out VideoOS.Common.Integration.Security.TokenStatus stiState);

            // handle properties, these may be used for Live Feed work but they doesn't make sense for Goto work
            //
            HandleConnect_ReadMediaOptions(methodcall);
            // transcoding doesn't make sense unless we are doing LiveFeed work
            HandleConnect_ReadTranscoding(methodcall);
            // The time restriction can reduce the result, but it can also restrict direct live when we have stored a cutoff time.
            HandleConnect_ReadTimerestriction(methodcall);
            // Most QA clients will create a new connection for any change. However, some may use the connectupdate method instead. Only connect can change client capabilities.
            HandleConnect_ReadClientCapabilities(methodcall);


            // A null token means the token was rejected, and stiState then decides between a
            // forced close for Forbidden and an invalid-token reply.
            if (_activeSTI != null)
            {
                // Reset so that a failed check below leaves Unknown, which selects the failure
                // branch.
                _deviceType = VideoOS.Common.Integration.Definition.DeviceTypeEnum.Unknown;
                VideoOS.Recorder.ObjectModel.IDevice device = _recorderEnvironment.DeviceProvider.GetDevice(_requestedFeedId);

                // the three if's below can only be true if device is not null
                IMediaFeedHandler mediaFeedHandler = null;
                bool trackIdOk = false;
                bool mediaFeedHandlerTimeOut = false;

                if (device != null)
                {
                    // Throws 400 for invalid option combinations before any feed handler is
                    // requested.
                    HandleConnect_ValidateOptions(device);

                    try
                    {
                        // May wait up to _waitTime. A timeout is recorded instead of propagated,
                        // so the failure branch can close the connection rather than answer.
                        mediaFeedHandler = device.GetMediaFeedHandler(_requestedStreamId, _waitTime);
                    }
                    catch (TimeoutException)
                    {
                        mediaFeedHandlerTimeOut = true;
                        Logger.LogWarning("HandleConnect: Timeout getting a mediaFeedHandler from the device");
                    }

                    // An empty track id skips the check; otherwise the id must match one of the
                    // device's tracks.
                    trackIdOk = (_requestedTrackId == Guid.Empty) || device.Tracks.Any(t => t.Id == _requestedTrackId);
                    if (device.Enabled && mediaFeedHandler != null && trackIdOk)
                    {
                        // The device type and counters are set only when all three checks pass,
                        // and a device type that maps to Unknown still ends in the failure branch.
                        _deviceType = VideoOS.Common.Integration.Configuration.RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
                        HandleConnect_InitializePerformanceCounters(device);
                    }
                }

                if (_deviceType != VideoOS.Common.Integration.Definition.DeviceTypeEnum.Unknown)
                {
                    // Permission names are resolved before the device is initialised and the
                    // success response is written.
                    HandleConnect_ResolveSecurity();

                    HandleConnect_InitializeDevice(device);

                    WriteConnectResponse(requestId, true, "Success", false);
                }
                else
                {
                    // The failure checks run in the same order as the success conditions, so the
                    // first failing one decides the reply.
                    if (device == null)
                    {
                        // A device unknown here but known to the configuration as local gets a
                        // timed close and no connect response; any other unknown id gets Unknown
                        // device.
                        bool isLocal = _recorderEnvironment.ConfigurationLookupProvider.IsLocalDevice(_requestedFeedId);
                        if (isLocal)
                        {
                            // Local device is not ready to be switched on yet; this is a temporary unknown device, so no use of WriteConnectResponse in this case.
                            _connection.SignalClose(_waitTime);
                            return;
                        }

                        WriteConnectResponse(requestId, false, "Unknown device", false);
                        return;
                    }
                    if (!device.Enabled)
                    {
                        // dealing with a disabled device, Disavow existance of the device
                        WriteConnectResponse(requestId, false, "Unknown device", false);
                        return;
                    }
                    if (mediaFeedHandler == null)
                    {
                        // Device is not ready to provide mediaFeedHandler yet; this is a temporary unknown device, so no use of WriteConnectResponse in this case.
                        if (mediaFeedHandlerTimeOut)
                            _connection.SignalClose();
                        else
                            WriteConnectResponse(requestId, false, "Unknown stream", false);
                        return;
                    }
                    if (!trackIdOk)
                    {
                        WriteConnectResponse(requestId, false, "Unknown track", false);
                        return;
                    }
                    // Reached only when every check passed but the device type maps to Unknown.
                    WriteConnectResponse(requestId, false, "Unknown selection", false);
                }
            }
            else if (stiState == VideoOS.Common.Integration.Security.TokenStatus.Forbidden)
            {
                // Standby server will return DisconnectRequired.. but we connect to the primary server... which rejects the user with Forbidden state.
                // sending back "Security token invalid" will cause the client to consider it a session expiration.
                // sending back a forced disconnect will reset the current connection when the client will automatically try to reconnect

                _connection.SignalClose(_waitTime);
            }
            else
            {
                // Every rejected token whose status is not Forbidden gets this reply.
                WriteConnectResponse(requestId, false, "Security token invalid", false);
            }
        }

        private void HandleConnect_ValidateOptions(VideoOS.Recorder.ObjectModel.IDevice device)
        {
            // Signatures are accepted only from a client that declared the multipartdata
            // capability.
            if (_includeSignature && !_clientCapMultiPartData)
            {
                throw new WebHttpException(400, ExceptionMessage.ParameterRequiresClientCapability("includesignatures", "multipartdata"));
            }

            // Signing also needs an explicit track, unless the device plays back from edge
            // storage.
            if (_includeSignature && _requestedTrackId == Guid.Empty  &&  !device.EdgeStoragePlayback)
            {
                throw new WebHttpException(400, ExceptionMessage.SigningRequiresTrackSelection());
            }

            if (_timeRestricted)
            {
                // A restricted window is rejected when it is reversed or ends after the current
                // UTC time. For example, start 10:00 with end 09:00 fails, while a start equal to
                // the end passes.
                if (_timeLimitStart > _timeLimitEnd || _timeLimitEnd > DateTime.UtcNow)
                {   // NOTE item 3768809:  If end in future perception is practically the same here and on client with possibly inaccurate clocks,
                    // so we will reconsider this check if support issues appear due to that. If so the code isn't practically right but waiting
                    // for more evidence...
                    throw new WebHttpException(400, ExceptionMessage.ParametersForTimeRestrictionNotValid());
                }
            }
        }

        /// <summary>
        /// requestid is required and is returned as raw text, which is echoed in each connect
        /// response.
        /// </summary>
        private static string HandleConnect_ReadRequestId(XmlElement methodcall)
        {
            if (methodcall["requestid"] == null)
                throw new WebHttpException(400, ExceptionMessage.ParameterMissing("requestid"));
            string requestId = methodcall["requestid"].InnerText;
            return requestId;
        }

        private string HandleConnect_ReadConnectParam(XmlElement methodcall)
        {
            if (methodcall["connectparam"] == null)
                throw new WebHttpException(400, ExceptionMessage.ParameterMissing("connectparam"));

            // connectparam is a query-string-style list split on &, such as
            // id=<guid>&connectiontoken=<token>&streamid=<guid>; only the token is URL-decoded.
            string p = methodcall["connectparam"].InnerText;
            string[] parames = p.Split(new[] { '&' });

            // id is required and must parse as a Guid; a missing id and a malformed one both
            // report the parameter as missing.
            if (!Guid.TryParse(FindConnectParam("id", parames), out _requestedFeedId))
                throw new WebHttpException(400, ExceptionMessage.ParameterMissing("connectparam.id"));

            // A token that is absent, or that decodes to empty text, is rejected.
            string connectToken = HttpUtility.UrlDecode(FindConnectParam("connectiontoken", parames));
            if (string.IsNullOrEmpty(connectToken))
                throw new WebHttpException(400, ExceptionMessage.ParameterMissing("connectparam.token"));

            // streamid and trackid are optional. When present they must parse as a Guid, or the
            // request fails with 400; when absent, the field is not assigned.
            string strStreamId = FindConnectParam("streamid", parames);
            if (!string.IsNullOrEmpty(strStreamId))
            {
                if (!Guid.TryParse(strStreamId, out _requestedStreamId))
                    throw new WebHttpException(400, ExceptionMessage.ParameterNotValid("connectparam.streamid"));
            }
            string strTrackId = FindConnectParam("trackid", parames);
            if (!string.IsNullOrEmpty(strTrackId))
            {
                if (!Guid.TryParse(strTrackId, out _requestedTrackId))
                    throw new WebHttpException(400, ExceptionMessage.ParameterNotValid("connectparam.trackid"));
            }

            return connectToken;
        }

        private void HandleConnect_ReadMediaOptions(XmlElement methodcall)
        {
            // Each flag is cleared first, so a connect without the element turns it off. Only yes
            // or true, in any letter case, turn a flag on, and any other text such as 1 leaves it
            // false.
            _includeMotionFlags = false;
            XmlElement param = methodcall["includehasmotionflags"];
            if (param != null)
            {
                if (
                    string.Equals(param.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(param.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                )
                {
                    _includeMotionFlags = true;
                }
            }

            _includeRecordSeqNo = false;
            param = methodcall["includesequencenumber"];
            if (param != null)
            {
                if (
                    string.Equals(param.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(param.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                )
                {
                    _includeRecordSeqNo = true;
                }
            }

            _includeSignature = false;
            param = methodcall["includesignatures"];
            if (param != null)
            {
                if (
                    string.Equals(param.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(param.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                )
                {
                    _includeSignature = true;
                }
            }
        }

        private void HandleConnect_ReadTranscoding(XmlElement methodcall)
        {

            // Uses the same yes/true rule as the media options.
            _alwaysStdJpeg = false;
            XmlElement param = methodcall["alwaysstdjpeg"];
            if (param != null)
            {
                if (
                    string.Equals(param.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(param.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                )
                {
                    _alwaysStdJpeg = true;
                }
            }

            // transcode may hold allframes, width, height, keepaspectratio and allowupsizing
            // children, each optional.
            _transcodeAllFrames = false;
            param = methodcall["transcode"];
            if (param != null)
            {
                XmlNode subParam = param["allframes"];
                if (subParam != null)
                {
                    if (
                        string.Equals(subParam.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(subParam.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                    )
                    {
                        _transcodeAllFrames = true;
                    }
                }

                XmlNode wNode = param["width"];
                XmlNode hNode = param["height"];
                // A size is set only when both width and height are present. Non-numeric text
                // makes Convert.ToInt32 throw a FormatException.
                if (wNode != null && hNode != null)
                {
                    var width = Convert.ToInt32(wNode.InnerText, CultureInfo.InvariantCulture);
                    var height = Convert.ToInt32(hNode.InnerText, CultureInfo.InvariantCulture);

                    var keepNodeAspectRatio = false;
                    XmlNode kNode = param["keepaspectratio"];
                    if (kNode != null)
                    {
                        if (
                            string.Equals(kNode.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(kNode.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                        )
                        {
                            keepNodeAspectRatio = true;
                        }
                    }

                    var allowUpsizing = false;
                    XmlNode uNode = param["allowupsizing"];
                    if (uNode != null)
                    {
                        if (
                            string.Equals(uNode.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(uNode.InnerText, "true", StringComparison.OrdinalIgnoreCase)
                        )
                        {
                            allowUpsizing = true;
                        }
                    }

                    // keepaspectratio and allowupsizing stay false when their elements are absent
                    // or hold text other than yes or true.
                    _transcodeSize = new TranscodeSize(width, height, keepNodeAspectRatio, allowUpsizing);
                }
            }
        }

        private void HandleConnect_ReadTimerestriction(XmlElement methodcall)
        {
            // Cleared on every connect. When the element exists, its starttime and endtime
            // children are read as 64-bit integers and converted with ConvertEpochTime, and
            // HandleConnect_ValidateOptions checks the resulting window later.
            _timeRestricted = false;
            XmlElement param = methodcall["timerestriction"];
            if (param != null)
            {
                _timeRestricted = true;
                string startNode = param["starttime"].InnerText;
                var epoch = Convert.ToInt64(startNode, CultureInfo.InvariantCulture);
                _timeLimitStart = ConvertEpochTime.EpochTime2DateTime(epoch);
                string endNode = param["endtime"].InnerText;
                epoch = Convert.ToInt64(endNode, CultureInfo.InvariantCulture);
                _timeLimitEnd = ConvertEpochTime.EpochTime2DateTime(epoch);
            }
        }

        private void HandleConnect_ReadClientCapabilities(XmlElement methodcall)
        {
            // All capabilities are reset first, so only those named in the current connect are on.
            _clientCapPrivacyMask = false;
            _clientCapPrivacyMaskVersion = 0;
            _clientCapMultiPartData = false;
            _clientCapDataRestriction = false;

            XmlElement param = methodcall["clientcapabilities"];
            if (param != null)
            {
                XmlNode subParam = param.SelectSingleNode("privacymask");
                if (subParam != null)
                {
                    if (string.Equals(subParam.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(subParam.InnerText, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        _clientCapPrivacyMask = true;
                    }
                }
                // The version is read only when privacymask is yes or true, and it is clamped to
                // the range PrivacyMaskTransportConverter supports: a value above LatestVersion
                // becomes LatestVersion, and one below FirstVersion becomes FirstVersion.
                if (_clientCapPrivacyMask)
                {
                    XmlNode privacyMaskNode = param.SelectSingleNode("privacymaskversion"); 
                    if (privacyMaskNode != null)
                    {
                        var version = Convert.ToInt32(privacyMaskNode.InnerText, CultureInfo.InvariantCulture);
                        _clientCapPrivacyMaskVersion = Math.Min(Math.Max(PrivacyMaskTransportConverter.FirstVersion, version), PrivacyMaskTransportConverter.LatestVersion);
                    }
                }

                XmlNode multipartDataNode = param.SelectSingleNode("multipartdata");
                if (multipartDataNode != null)
                {
                    if (string.Equals(multipartDataNode.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(multipartDataNode.InnerText, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        _clientCapMultiPartData = true;
                    }
                }

                // With datarestriction set, RestrictedData returns the empty LockEmpty buffer
                // instead of provider content.
                XmlNode datarestrictionNode = param.SelectSingleNode("datarestriction");
                if (datarestrictionNode != null)
                {
                    if (string.Equals(datarestrictionNode.InnerText, "yes", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(datarestrictionNode.InnerText, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        _clientCapDataRestriction = true;
                    }
                }
            }
        }

        #endregion Connection related functions

        #region startup helpers

        /// <summary>
        /// Counter instance names combine the client address and the device name in the form
        /// [address] - name, so clients at different addresses watching the same device get
        /// separate instances; Close removes all seven.
        /// </summary>
        private void HandleConnect_InitializePerformanceCounters(VideoOS.Recorder.ObjectModel.IDevice device)
        {
            string name = $"[{_connection.RemoteIPAddress}] - {device.Name}";

            _pcFPSLiveFeed = ImageServerPerformance.CreateFPSLiveFeedCounter(name);
            _pcBPSLiveFeed = ImageServerPerformance.CreateBPSLiveFeedCounter(name);
            _pcFPSHandleGoto = ImageServerPerformance.CreateFPSHandleGotoCounter(name);
            _pcGOPHandleGoto = ImageServerPerformance.CreateGOPHandleGotoCounter(name);
            _pcBPSHandleGoto = ImageServerPerformance.CreateBPSHandleGotoCounter(name);
            _pcLiveFeedHandleGoto = ImageServerPerformance.CreateAverageHandleGotoFeed(name);
            _pcLiveFeedHandleGotoBase = ImageServerPerformance.CreateAverageHandleGotoFeedBase(name);
        }

        private void HandleConnect_ResolveSecurity()
        {
            // Maps the device type to the four permission names used for live, restricted live,
            // browse and restricted browse access; any type not listed leaves the names as they
            // were.
            switch (_deviceType)
            {
                case VideoOS.Common.Integration.Definition.DeviceTypeEnum.Camera:
                    _deviceSecurityLive = "DEVICELIVEVIEW";
                    _deviceSecurityLiveRestricted = "DEVICELIVEVIEWRESTRICTED";
                    _deviceSecurityBrowse = "DEVICERECORDEDBROWSE";
                    _deviceSecurityBrowseRestricted = "DEVICERECORDEDBROWSERESTRICTED";
                    break;

                case VideoOS.Common.Integration.Definition.DeviceTypeEnum.Microphone:
                    _deviceSecurityLive = "DEVICEMICLIVEVIEW";
                    _deviceSecurityLiveRestricted = "DEVICEMICLIVEVIEWRESTRICTED";
                    _deviceSecurityBrowse = "DEVICEMICRECORDEDBROWSE";
                    _deviceSecurityBrowseRestricted = "DEVICEMICRECORDEDBROWSERESTRICTED";
                    break;

                case VideoOS.Common.Integration.Definition.DeviceTypeEnum.Speaker:
                    _deviceSecurityLive = "DEVICESPEAKERLIVEVIEW";
                    _deviceSecurityLiveRestricted = "DEVICESPEAKERLIVEVIEWRESTRICTED";
                    _deviceSecurityBrowse = "DEVICESPEAKERRECORDEDBROWSE";
                    _deviceSecurityBrowseRestricted = "DEVICESPEAKERRECORDEDBROWSERESTRICTED";
                    break;

                case VideoOS.Common.Integration.Definition.DeviceTypeEnum.Metadata:
                    _deviceSecurityLive = "DEVICEMETADATALIVEVIEW";
                    _deviceSecurityLiveRestricted = "DEVICEMETADATALIVEVIEWRESTRICTED";
                    _deviceSecurityBrowse = "DEVICEMETADATARECORDEDBROWSE";
                    _deviceSecurityBrowseRestricted = "DEVICEMETADATARECORDEDBROWSERESTRICTED";
                    break;
            }
        }

        #endregion startup helpers
    }
}
