/*
 * Holds the helper types and shared static data of the image server request handler. These are
 * invariant-culture error message builders, thin wrappers that report handler lifecycle and
 * request start and stop to WebServerEventSource, and a trace switch read from the registry. It
 * also holds small value holders for transcode size and frame rate, recompression tables, and the
 * audit logging for the end of a live feed. AuditLogLiveEnded reads instance state kept by the
 * rest of the partial class (_lastLiveAuditAction, _deviceType, _requestedFeedId, _activeSTI,
 * _connection). It writes each end record through two paths: the environment's audit and system
 * logger, and the log manager.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Tracing;

namespace VideoOS.Recorder.WebServer
{
    partial class ImageServerRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Builds request error texts with CultureInfo.InvariantCulture so the message text stays
        /// the same whatever the server locale is.
        /// </summary>
        private static class ExceptionMessage
        {
            public static string ParameterMissing(string parameterName)
            {
                return string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' missing in request.", parameterName);
            }
            public static string ParameterNotValid(string parameterName)
            {
                return string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' not valid.", parameterName);
            }
            public static string ParameterRequiresClientCapability(string parameterName, string capabilityName)
            {
                return string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' requires client capability '{1}'", parameterName, capabilityName);
            }
            public static string SigningRequiresTrackSelection()
            {
                return string.Format(CultureInfo.InvariantCulture, "A specific track must be specified when requesting signing.");
            }
            public static string DeviceNotPtzDevice(string requestFeedId)
            {
                return string.Format(CultureInfo.InvariantCulture, "ImageServerRequestHandler, device {0} is not Ptz device", requestFeedId);
            }
            public static string DeviceNotFound(string requestFeedId)
            {
                return string.Format(CultureInfo.InvariantCulture, "ImageServerRequestHandler, device {0} not found", requestFeedId);
            }
            public static string AviInformationParameterNotGiven(string parameterName)
            {
                return string.Format(CultureInfo.InvariantCulture, "AviInformation error, parameter '{0}'not given", parameterName);
            }
            public static string MethodNotImplemented(string methodName)
            {
                return string.Format(CultureInfo.InvariantCulture, "Method '{0}' not implemented", methodName);
            }
            public static string ParametersForTimeRestrictionNotValid()
            {
                return string.Format("Parameters for Time restriction not valid");
            }
            public static string ErrorReadingMedia()
            {
                return string.Format("Error reading media");
            }
        }

        /// <summary>
        /// Maps handler lifecycle and request timing onto WebServerEventSource.Instance, so callers
        /// pair HandleRequestStart with HandleRequestStop around each request.
        /// </summary>
        private static class EventTrace
        {
            public static void HandlerCreated(long handlerId, long connectionId, string remoteAddress)
            {
                WebServerEventSource.Instance.ImageServerRequestHandler_Create(handlerId, connectionId, remoteAddress);
            }
            public static void Close(long handlerId, long connectionId, string remoteAddress)
            {
                WebServerEventSource.Instance.ImageServerRequestHandler_Close(handlerId, connectionId, remoteAddress);
            }
            public static void HandleRequestStart(long handlerId, string methodname, IDevice device)
            {
                // A null device is still traced, reported with Guid.Empty as its id instead of
                // being skipped.
                var deviceid = device != null ? device.Id : System.Guid.Empty;
                WebServerEventSource.Instance.ImageServerRequestHandler_HandleRequest_Start(handlerId, methodname, deviceid);
            }
            public static void HandleRequestStop()
            {
                WebServerEventSource.Instance.ImageServerRequestHandler_HandleRequest_Stop();
            }
        }

        /// <summary>
        /// Decides once, at construction, whether connection tracing and payload tracing are on;
        /// the flags have private setters and do not change afterwards.
        /// </summary>
        private class ImageserverTrace : IWebConnectionTrace
        {
            private ILogger _logger;

            public bool IsEnabled { get; private set; }
            public bool IsPayloadTraceEnabled { get; private set; }

            public ImageserverTrace(ILogger logger)
            {
                _logger = logger;
                // Both flags start false, so a missing registry key or any failure below leaves
                // tracing off.
                IsEnabled = false;
                IsPayloadTraceEnabled = false;
                try
                {
                    // Registry.GetValue returns the given default 0 when the value name is absent
                    // and null when the key itself is absent, so only a present nonzero value
                    // turns tracing on.
                    object obj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Recorder", "TraceImageServer", 0);
                    if (obj != null)
                    {
                        // Any nonzero integer enables tracing, for example 1 or -1; 0 leaves it
                        // off.
                        IsEnabled = Convert.ToInt32(obj, CultureInfo.InvariantCulture) != 0;
                    }
                    // Payload tracing is only considered when general tracing is on, so
                    // IsPayloadTraceEnabled is never true while IsEnabled is false.
                    if (IsEnabled)
                    {
                        // The default here is 1, so once tracing is enabled, payload tracing is
                        // also on unless TraceImageServerPayload is explicitly set to 0.
                        obj = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Recorder", "TraceImageServerPayload", 1);
                        if (obj != null)
                        {
                            IsPayloadTraceEnabled = Convert.ToInt32(obj, CultureInfo.InvariantCulture) != 0;
                        }
                        else
                        {
                            // A null result means the key is absent; this is treated as enabled,
                            // the same as the default value.
                            IsPayloadTraceEnabled = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            public ILogger Logger
            {
                get { return _logger; }
            }
        }

        /// <summary>
        /// Immutable after construction; width, height and the two scaling flags are only set
        /// through the constructor.
        /// </summary>
        private class TranscodeSize
        {
            public TranscodeSize(int width, int height, bool keepAspectRatio, bool allowUpsizing)
            {
                this.Width = width;
                this.Height = height;
                this.KeepAspectRatio = keepAspectRatio;
                this.AllowUpsizing = allowUpsizing;
            }
            public int Width { get; private set; }
            public int Height { get; private set; }
            public bool KeepAspectRatio { get; private set; }
            public bool AllowUpsizing { get; private set; }
        }

        /// <summary>
        /// Pairs a frame count with the time span those frames cover; the struct itself does no
        /// rate calculation.
        /// </summary>
        private struct FpsInfo
        {
            public int frameCount;
            public TimeSpan frameSpan;
            public FpsInfo(TimeSpan frameSpan, int frameCount)
            {
                this.frameSpan = frameSpan;
                this.frameCount = frameCount;
            }
        }

        /// <summary>
        /// Records the last live audit action so AuditLogLiveEnded can suppress a second end record
        /// for the same feed.
        /// </summary>
        private enum AuditLogAction
        {
            LiveStarted,
            LiveDeniedTimeBased,
            LiveEnded,
        }

        private enum RECOMPRESSION_LEVELS
        {
            /// <summary>
            /// MAX_QUALITY_LEVEL and LEVEL_FULL share the value 100, so converting 100 back to this
            /// enum can yield either name.
            /// </summary>
            OLD_QUALITY_LEVEL_SUPER = -6425,
            OLD_QUALITY_LEVEL_HIGH = -3225,
            OLD_QUALITY_LEVEL_MEDIUM = -2025,
            OLD_QUALITY_LEVEL_LOW = -1620,
            DEFAULT_QUALITY_LEVEL = 75,
            MAX_QUALITY_LEVEL = 100,
            LEVEL_FULL = 100,
            LEVEL_SUPERHIGH = 101,
            LEVEL_HIGH = 102,
            LEVEL_MEDIUM = 103,
            LEVEL_LOW = 104,
        }

        internal static readonly Guid LiveRequestStartedEventID = BuiltInEventTypes.EventIDs.LiveClientFeedRequested;
        internal static readonly Guid LiveRequestStoppedEventID = BuiltInEventTypes.EventIDs.LiveClientFeedTerminated;
        /// <summary>
        /// Static, so this lock object and the cached buffer below are shared by every handler
        /// instance in the process.
        /// </summary>
        private static object lockobj = new object();
        /// <summary>
        /// volatile so a value written by one thread is seen by others reading without the lock.
        /// </summary>
        private static volatile ReadOnlySharedBuffer lockEmpty = null;
        /// <summary>
        /// These three tables each have five entries; at index 1, for example, they hold 25, 640
        /// and 2.
        /// </summary>
        private static int[] RECOMPRESSION_JPEGQualityLevels = new int[] { 75, 25, 25, 25, 20 };
        private static int[] RECOMPRESSION_ResizeDesiredPicWidths = new int[] { 0, 640, 320, 200, 160 };
        private static double[] RECOMPRESSION_ResizeReductionFactors = new double[] { 1d, 2d, 3d, 4d, 5d };

        /// <summary>
        /// Writes a single "live ended" audit record for the requested feed; repeated calls do
        /// nothing until _lastLiveAuditAction is set to another action elsewhere.
        /// </summary>
        internal void AuditLogLiveEnded(string deviceName)
        {
            if (_lastLiveAuditAction == AuditLogAction.LiveEnded)
                return;

            // Marked before logging, so a later call is skipped even if the logging below throws.
            _lastLiveAuditAction = AuditLogAction.LiveEnded;

            // With no active STI the username is null and is passed on as null to both logging
            // paths.
            var username = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
            LogEntryAudit entry = null;

            // Only camera, microphone, speaker and metadata devices are handled; any other device
            // type logs nothing, but the action has already been marked as ended.
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    {
                        entry = LogEntryAuditFactory.AuditLiveCameraEnded(_requestedFeedId,
                            deviceName, RecorderInfo.DisplayName,
                            username, _connection.RemoteIPAddress);

                        // The log definition is passed as a delegate rather than as a value,
                        // alongside the resource, source and audit types for a camera.
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveCameraEnded, _requestedFeedId,
                           deviceName, RecorderInfo.DisplayName, ResourceType.Camera, SourceType.ImageServer,
                           _connection.RemoteIPAddress, username, AuditType.LiveViewCamera, AccessGranted.Granted,
                           () => LogDefinitions.AuditLiveCameraEnded);
                        break;
                    }
                case DeviceTypeEnum.Microphone:
                    {
                        entry = LogEntryAuditFactory.AuditLiveMicrophoneEnded(_requestedFeedId,
                            deviceName, RecorderInfo.DisplayName,
                            username, _connection.RemoteIPAddress);

                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveMicrophoneEnded, _requestedFeedId,
                           deviceName, RecorderInfo.DisplayName, ResourceType.Microphone, SourceType.ImageServer,
                           _connection.RemoteIPAddress, username, AuditType.LiveViewMicrophone, AccessGranted.Granted,
                           () => LogDefinitions.AuditLiveMicrophoneEnded);
                        break;
                    }
                case DeviceTypeEnum.Speaker:
                    {
                        entry = LogEntryAuditFactory.AuditLiveSpeakerEnded(_requestedFeedId,
                            deviceName, RecorderInfo.DisplayName,
                            username, _connection.RemoteIPAddress);

                        // The speaker case passes AuditType.LiveViewMicrophone, the same audit
                        // type the microphone case uses.
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveSpeakerEnded, _requestedFeedId,
                           deviceName, RecorderInfo.DisplayName, ResourceType.Speaker, SourceType.ImageServer,
                           _connection.RemoteIPAddress, username, AuditType.LiveViewMicrophone, AccessGranted.Granted,
                           () => LogDefinitions.AuditLiveSpeakerEnded);
                        break;
                    }
                case DeviceTypeEnum.Metadata:
                    {
                        entry = LogEntryAuditFactory.AuditLiveMetadataEnded(_requestedFeedId,
                            deviceName, RecorderInfo.DisplayName,
                            username, _connection.RemoteIPAddress);

                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveMetadataEnded, _requestedFeedId,
                           deviceName, RecorderInfo.DisplayName, ResourceType.Metadata, SourceType.ImageServer,
                           _connection.RemoteIPAddress, username, AuditType.LiveViewMetadata, AccessGranted.Granted,
                           () => LogDefinitions.AuditLiveMetadataEnded);
                        break;
                    }
            }

            // entry stays null for unhandled device types, so only the four listed types add an
            // entry to the log manager, on top of the AuditAndSystemLogger call already made.
            if (entry != null)
                _recorderEnvironment.LogManager.AddAuditLogEntry(entry);
        }
    }
}
