/*
 * Writes audit records when a client of this request handler is granted or refused live or
 * playback access to a device. Each event is written twice: a LogEntryAudit built by
 * LogEntryAuditFactory and queued through LogManager.AddAuditLogEntry, and a matching
 * AuditAndSystemLogger.Log call carrying the same LogEntryId name, a ResourceType, an AuditType
 * and a Granted or Denied outcome. Every method chooses its variant from _deviceType; camera,
 * microphone, speaker and metadata devices are logged, while input, output and any other type
 * write nothing. Handler fields limit repeats: _lastLiveAuditAction logs live start and time-based
 * live denial only when the state changes, _haveLoggedBrowse makes the playback denial a one-off,
 * and a time window with a frame counter throttles time-based playback denials. AuditLogLive is
 * the file's only internal method; it routes a live decision to the allowed or time-based denied
 * path.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IdentityModel.Tokens.Jwt;

using Microsoft.Extensions.Logging;

using CSCore;
using CSCore.Codecs.WAV;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.Platform.Proxy.ArchiveQuery;
using VideoOS.Platform.Proxy.ConfigurationAPI;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.Util;
using VideoOS.Common.Integration.Definition;

using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Server.Database;
using VideoOS.Recorder.WaveLib;

namespace VideoOS.Recorder.WebServer
{
	internal partial class ImageServerRequestHandler : IRequestHandler
	{
        #region Audit logging

        /// <summary>
        /// Records a granted playback of edge recordings for the period from startTime to endTime
        /// on the current device. No flag or counter is checked here, so each call writes a new
        /// pair of records, and how often that happens depends on the caller. For input, output or
        /// unknown device types neither log receives anything.
        /// </summary>
        private void AuditLogBrowseEdgeAllowedTimePeriod(DateTime startTime, DateTime endTime)
        {
            // The name is read once so that the queued entry and the logger record carry the same
            // device name.
            string deviceName = _device.Name;
            // With no active security token info the account is recorded as null in both records
            // instead of throwing; the remote IP address from _connection is still included.
            string accountName = _activeSTI == null? null : _activeSTI.Identity.DomainAccountName;
            // Stays null unless one of the supported device cases below builds an entry, and the
            // null check after the switch relies on that.
            LogEntryAudit logEntry = null;
            // In each case the factory method and the LogEntryId share a name, so both records
            // describe the same event. When adding or changing a device type, keep the factory
            // call, the LogEntryId, the LogDefinitions member and the ResourceType in step.
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    // The factory receives startTime and endTime as DateTime values, while the
                    // logger call below receives them as formatted text.
                    logEntry = LogEntryAuditFactory.AuditPlaybackCameraEdgeRecordingsOneLogOnly(
                        _requestedFeedId,
                        deviceName,
                        startTime,
                        endTime,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    // The definition is passed as a delegate rather than as a value. The two
                    // trailing arguments are the period bounds in the fixed "yyyy-MM-dd HH:mm:ss"
                    // pattern with the invariant culture, so the text does not change with the
                    // server's regional settings. Fractions of a second are dropped and no
                    // time-zone marker is written, so the DateTime kind is not visible in the
                    // text.
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditPlaybackCameraEdgeRecordingsOneLogOnly,
                        _requestedFeedId,
                        deviceName,
                        RecorderInfo.DisplayName,
                        ResourceType.Camera,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.RelatedTo,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditPlaybackCameraEdgeRecordingsOneLogOnly; },
                            startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                case DeviceTypeEnum.Microphone:
                    // Same layout as the camera case, with the microphone factory method,
                    // LogEntryId and ResourceType.Microphone, and AuditType.RetrievedFrom instead
                    // of RelatedTo.
                    logEntry = LogEntryAuditFactory.AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly(
                        _requestedFeedId,
                        deviceName,
                        startTime,
                        endTime,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    // The definition is again passed as a delegate, and the period bounds use the
                    // same invariant-culture pattern as in the camera case.
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly,
                        _requestedFeedId,
                        deviceName,
                        RecorderInfo.DisplayName,
                        ResourceType.Microphone,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.RetrievedFrom,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly; },
                            startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                case DeviceTypeEnum.Speaker:
                    // Speaker case, same layout as the microphone case and with the same
                    // AuditType.RetrievedFrom, but with speaker identifiers.
                    logEntry = LogEntryAuditFactory.AuditPlaybackSpeakerEdgeRecordingsOneLogOnly(
                        _requestedFeedId,
                        deviceName,
                        startTime,
                        endTime,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditPlaybackSpeakerEdgeRecordingsOneLogOnly,
                        _requestedFeedId,
                        deviceName,
                        RecorderInfo.DisplayName,
                        ResourceType.Speaker,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.RetrievedFrom,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditPlaybackSpeakerEdgeRecordingsOneLogOnly; },
                            startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                case DeviceTypeEnum.Metadata:
                    // Metadata case, with the metadata factory method, LogEntryId and
                    // ResourceType.Metadata.
                    logEntry = LogEntryAuditFactory.AuditPlaybackMetadataEdgeRecordingsOneLogOnly(
                        _requestedFeedId,
                        deviceName,
                        startTime,
                        endTime,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditPlaybackMetadataEdgeRecordingsOneLogOnly,
                        _requestedFeedId,
                        deviceName,
                        RecorderInfo.DisplayName,
                        ResourceType.Metadata,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditPlaybackMetadataEdgeRecordingsOneLogOnly; },
                            startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                // Input and Output are named explicitly but share the default case, so they
                // produce no audit entry and no logger call.
                case DeviceTypeEnum.Input:
                case DeviceTypeEnum.Output:
                default:
                    break;
            }
            // Only a supported device type reaches the log manager; the logger call for that type
            // has already been made inside its case.
            if (logEntry != null)
                _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);

        }

        /// <summary>
        /// Throttled audit of playback frames refused under a time-based restriction. Frames are
        /// grouped into a window set around the frame that opened it. In each window a single
        /// denial pair is written once the count reaches AuditLogPlaybackFramesBeforeLogging, and
        /// later frames in that window write nothing. The records carry no time period, unlike the
        /// edge playback method.
        /// </summary>
        private void AuditLogBrowseDeniedTimeBased(DateTime imageTime)
        {
            int frames;
            // A new window opens on the first call, when the counter is still 0, or when imageTime
            // falls outside the current bounds. The bounds are inclusive, so a frame exactly on
            // the min or max stays in the window. Jumping well back or forward in playback
            // therefore opens a fresh window that can log again.
            if (_framesSubmittedInWindowDeniedTimeBased == 0 ||
                imageTime < _windowMinDeniedTimeBased ||
                imageTime > _windowMaxDeniedTimeBased)
            {
                // This is a new window, reset counter, so that we count number of requested frames from a
                // certain starting point
                double size = (RecorderLogManager.AuditLogPlaybackWindowSizeInSec);
                // The window is uneven: a quarter of its size before the opening frame and three
                // quarters after it, so later frames have more room than earlier ones. Example:
                // with a size of 60 s and an opening frame at 10:00:00, the window runs from
                // 09:59:45 to 10:00:45.
                _windowMinDeniedTimeBased = imageTime.Subtract(TimeSpan.FromSeconds(size*0.25));
                _windowMaxDeniedTimeBased = imageTime.AddSeconds(size*0.75);
                // Clearing the flag allows the new window to log once.
                _haveLoggedDeniedTimeBased = false;
                // Set to zero so that the increment below counts the opening frame as 1.
                _framesSubmittedInWindowDeniedTimeBased = 0;

            }
            // Every denied frame is counted, including the one that opened the window.
            _framesSubmittedInWindowDeniedTimeBased++;

            // Example: with a threshold of 3, frames 1 and 2 in a window log nothing, frame 3
            // logs, and frames 4 and later stay silent until a new window opens. A threshold of 1
            // or less makes the opening frame log at once.
            frames = RecorderLogManager.AuditLogPlaybackFramesBeforeLogging;
            if (_framesSubmittedInWindowDeniedTimeBased >= frames && !_haveLoggedDeniedTimeBased)
            {
                // The flag is set before the device switch, so input and output devices are also
                // marked as logged and are not reconsidered within this window.
                _haveLoggedDeniedTimeBased = true;
                string deviceName = _device.Name;
                // The account is null when no security token info is active, as in the other
                // methods.
                string accountName = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
                LogEntryAudit logEntry = null;
                switch (_deviceType)
                {
                    case DeviceTypeEnum.Camera:
                        // The time-based denial factory methods take no DateTime arguments; the
                        // window bounds are not recorded anywhere.
                        logEntry = LogEntryAuditFactory.AuditPlaybackCameraRecordingsDeniedTimeBased(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        // The outcome is AccessGranted.Denied, and no arguments follow the
                        // definition delegate.
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackCameraRecordingsDeniedTimeBased,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Camera,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RelatedTo,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackCameraRecordingsDeniedTimeBased; });
                        break;
                    case DeviceTypeEnum.Microphone:
                        // Microphone case, same layout as the camera case, with
                        // AuditType.RetrievedFrom.
                        logEntry = LogEntryAuditFactory.AuditPlaybackMicrophoneRecordingsDeniedTimeBased(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackMicrophoneRecordingsDeniedTimeBased,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Microphone,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RetrievedFrom,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackMicrophoneRecordingsDeniedTimeBased; });
                        break;
                    case DeviceTypeEnum.Speaker:
                        // Speaker case, same layout as the microphone case.
                        logEntry = LogEntryAuditFactory.AuditPlaybackSpeakerRecordingsDeniedTimeBased(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackSpeakerRecordingsDeniedTimeBased,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Speaker,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RetrievedFrom,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackSpeakerRecordingsDeniedTimeBased; });
                        break;
                    case DeviceTypeEnum.Metadata:
                        // Metadata case, with ResourceType.Metadata.
                        logEntry = LogEntryAuditFactory.AuditPlaybackMetadataRecordingsDeniedTimeBased(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackMetadataRecordingsDeniedTimeBased,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Metadata,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.ViewedLive,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackMetadataRecordingsDeniedTimeBased; });
                        break;
                    // Input, Output and other types write nothing, even though the counter and
                    // flag above have already been updated.
                    case DeviceTypeEnum.Input:
                    case DeviceTypeEnum.Output:
                    default:
                        break;
                }
                // The queued entry is added only when a supported device case built one.
                if (logEntry != null)
                    _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Writes the playback denial that is not tied to a time-based restriction, at most once
        /// while _haveLoggedBrowse stays set. Nothing in this method clears that flag, so denied
        /// requests after the first produce no records. Unlike the time-based variant, it uses no
        /// window or frame count.
        /// </summary>
        private void AuditLogBrowseDenied()
        {
            // Once the flag is set, every later call returns without reading the device or the
            // account.
            if (!_haveLoggedBrowse)
            {
                string deviceName = _device.Name;
                // A missing security token info gives a null account in both records.
                string accountName = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
                LogEntryAudit logEntry = null;
                switch (_deviceType)
                {
                    case DeviceTypeEnum.Camera:
                        // The factory call and the logger call use the same event name; keep them
                        // in step when editing.
                        logEntry = LogEntryAuditFactory.AuditPlaybackCameraRecordingsDenied(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        // Camera denial uses AuditType.RelatedTo with AccessGranted.Denied.
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackCameraRecordingsDenied,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Camera,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RelatedTo,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackCameraRecordingsDenied; });
                        break;
                    case DeviceTypeEnum.Microphone:
                        // Microphone case, same layout as the camera case, with
                        // AuditType.RetrievedFrom.
                        logEntry = LogEntryAuditFactory.AuditPlaybackMicrophoneRecordingsDenied(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackMicrophoneRecordingsDenied,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Microphone,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RetrievedFrom,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackMicrophoneRecordingsDenied; });
                        break;
                    case DeviceTypeEnum.Speaker:
                        // Speaker case, same layout as the microphone case.
                        logEntry = LogEntryAuditFactory.AuditPlaybackSpeakerRecordingsDenied(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackSpeakerRecordingsDenied,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Speaker,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.RetrievedFrom,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackSpeakerRecordingsDenied; });
                        break;
                    case DeviceTypeEnum.Metadata:
                        // Metadata case, with ResourceType.Metadata.
                        logEntry = LogEntryAuditFactory.AuditPlaybackMetadataRecordingsDenied(
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            accountName,
                            _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(
                            LogEntryId.AuditPlaybackMetadataRecordingsDenied,
                            _requestedFeedId,
                            deviceName,
                            RecorderInfo.DisplayName,
                            ResourceType.Metadata,
                            SourceType.Recorder,
                            _connection.RemoteIPAddress,
                            accountName,
                            AuditType.ViewedLive,
                            AccessGranted.Denied,
                            () => { return LogDefinitions.AuditPlaybackMetadataRecordingsDenied; });
                        break;
                    // These types build no entry, yet they still fall through to the flag being
                    // set below.
                    case DeviceTypeEnum.Input:
                    case DeviceTypeEnum.Output:
                    default:
                        break;
                }
                // Only a supported device type produces a queued entry.
                if (logEntry != null)
                    _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);
                // The flag is set after the switch for every device type, including those that
                // wrote nothing, so no type is retried.
                _haveLoggedBrowse = true;
            }
        }

        /// <summary>
        /// Routes a live access decision: allowed calls log a live start, and refused calls log a
        /// time-based live denial. AuditLogLiveDenied is not called from here. Both targets share
        /// _lastLiveAuditAction, so each change between allowed and denied writes one record pair.
        /// </summary>
        internal void AuditLogLive(bool isAllowed)
        {
            if (isAllowed)
                AuditLogLiveAllowed();
            else
                AuditLogLiveDeniedTimeBased();
        }


        /// <summary>
        /// Logs the start of live access only when the state changes. If _lastLiveAuditAction
        /// already holds LiveStarted, the call returns at once. Because AuditLogLiveDeniedTimeBased
        /// stores its own value in the same field, the call sequence allowed, allowed, denied,
        /// allowed writes three record pairs: start, denial, start.
        /// </summary>
        private void AuditLogLiveAllowed()
        {
            if (_lastLiveAuditAction == AuditLogAction.LiveStarted)
                return;
            // The state is updated before the device switch, so input and output devices are also
            // treated as started and skip later allowed calls.
            _lastLiveAuditAction = AuditLogAction.LiveStarted;

            // The account is null when no security token info is active.
            string accountName = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
            LogEntryAudit logEntry = null;
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    // Live records take no time values; the device name is read directly from
                    // _device for each record rather than cached.
                    logEntry = LogEntryAuditFactory.AuditLiveCameraStarted(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    // Camera and metadata live records use AuditType.ViewedLive with
                    // AccessGranted.Granted.
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveCameraStarted,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Camera,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditLiveCameraStarted; });
                    break;
                case DeviceTypeEnum.Microphone:
                    // Microphone case, same layout as the camera case.
                    logEntry = LogEntryAuditFactory.AuditLiveMicrophoneStarted(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    // Microphone and speaker live records use AuditType.ListenToLive instead of
                    // ViewedLive.
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMicrophoneStarted,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Microphone,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditLiveMicrophoneStarted; });
                    break;
                case DeviceTypeEnum.Speaker:
                    // Speaker case, same layout as the microphone case.
                    logEntry = LogEntryAuditFactory.AuditLiveSpeakerStarted(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveSpeakerStarted,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Speaker,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditLiveSpeakerStarted; });
                    break;
                case DeviceTypeEnum.Metadata:
                    // Metadata case, same layout as the camera case.
                    logEntry = LogEntryAuditFactory.AuditLiveMetadataStarted(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMetadataStarted,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Metadata,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Granted,
                        () => { return LogDefinitions.AuditLiveMetadataStarted; });
                    break;
                // Input, Output and other types write nothing, although the state has already been
                // set to LiveStarted.
                case DeviceTypeEnum.Input:
                case DeviceTypeEnum.Output:
                default:
                    break;
            }
            // The queued entry is added only for the four supported device types.
            if (logEntry != null)
                _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);
        }

        /// <summary>
        /// Writes a live denial on every call. It checks no flag and leaves _lastLiveAuditAction
        /// unchanged, so it does not affect the change tracking used by AuditLogLiveAllowed and
        /// AuditLogLiveDeniedTimeBased.
        /// </summary>
        private void AuditLogLiveDenied()
        {
            // The account is null when no security token info is active.
            string accountName = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
            LogEntryAudit logEntry = null;
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    // Camera denial, with AuditType.ViewedLive and AccessGranted.Denied in the
                    // logger call below.
                    logEntry = LogEntryAuditFactory.AuditLiveCameraDenied(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveCameraDenied,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Camera,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveCameraDenied; });
                    break;
                case DeviceTypeEnum.Microphone:
                    // Microphone case, which uses AuditType.ListenToLive.
                    logEntry = LogEntryAuditFactory.AuditLiveMicrophoneDenied(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMicrophoneDenied,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Microphone,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveMicrophoneDenied; });
                    break;
                case DeviceTypeEnum.Speaker:
                    // Speaker case, same layout as the microphone case.
                    logEntry = LogEntryAuditFactory.AuditLiveSpeakerDenied(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveSpeakerDenied,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Speaker,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveSpeakerDenied; });
                    break;
                case DeviceTypeEnum.Metadata:
                    // Metadata case, which uses AuditType.ViewedLive like the camera case.
                    logEntry = LogEntryAuditFactory.AuditLiveMetadataDenied(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMetadataDenied,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Metadata,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveMetadataDenied; });
                    break;
                // No record is written for these device types.
                case DeviceTypeEnum.Input:
                case DeviceTypeEnum.Output:
                default:
                    break;
            }
            // The log manager receives an entry only when a supported case built one.
            if (logEntry != null)
                _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);


        }
        /// <summary>
        /// Time-based counterpart of the live start record. It shares _lastLiveAuditAction with
        /// AuditLogLiveAllowed, so a run of refused live frames logs once, and a later allowed call
        /// logs a start again.
        /// </summary>
        private void AuditLogLiveDeniedTimeBased()
        {
            // A repeated denial with no allowed call in between is skipped here.
            if (_lastLiveAuditAction == AuditLogAction.LiveDeniedTimeBased)
                return;
            // The state is set before the device switch, so unsupported device types also stop
            // logging for repeated denials.
            _lastLiveAuditAction = AuditLogAction.LiveDeniedTimeBased;

            // The account is null when no security token info is active.
            string accountName = _activeSTI == null ? null : _activeSTI.Identity.DomainAccountName;
            LogEntryAudit logEntry = null;
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    // Camera case, which uses AuditType.ViewedLive with AccessGranted.Denied.
                    logEntry = LogEntryAuditFactory.AuditLiveCameraDeniedTimeBased(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveCameraDeniedTimeBased,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Camera,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveCameraDeniedTimeBased; });
                    break;
                case DeviceTypeEnum.Microphone:
                    // Microphone case, which uses AuditType.ListenToLive.
                    logEntry = LogEntryAuditFactory.AuditLiveMicrophoneDeniedTimeBased(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMicrophoneDeniedTimeBased,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Microphone,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveMicrophoneDeniedTimeBased; });
                    break;
                case DeviceTypeEnum.Speaker:
                    // Speaker case, same layout as the microphone case.
                    logEntry = LogEntryAuditFactory.AuditLiveSpeakerDeniedTimeBased(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveSpeakerDeniedTimeBased,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Speaker,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ListenToLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveSpeakerDeniedTimeBased; });
                    break;
                case DeviceTypeEnum.Metadata:
                    // Metadata case, same layout as the camera case.
                    logEntry = LogEntryAuditFactory.AuditLiveMetadataDeniedTimeBased(
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        accountName,
                        _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(
                        LogEntryId.AuditLiveMetadataDeniedTimeBased,
                        _requestedFeedId,
                        _device.Name,
                        RecorderInfo.DisplayName,
                        ResourceType.Metadata,
                        SourceType.Recorder,
                        _connection.RemoteIPAddress,
                        accountName,
                        AuditType.ViewedLive,
                        AccessGranted.Denied,
                        () => { return LogDefinitions.AuditLiveMetadataDeniedTimeBased; });
                    break;
                // Input, Output and other types write nothing, although _lastLiveAuditAction has
                // already changed.
                case DeviceTypeEnum.Input:
                case DeviceTypeEnum.Output:
                default:
                    break;
            }
            // The queued entry is added only when one of the four supported cases built it.
            if (logEntry != null)
                _recorderEnvironment.LogManager.AddAuditLogEntry(logEntry);
        }



        #endregion

    }

}
