#pragma warning disable IDE0060 // Remove unused parameter
using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Create instances of <see cref="LogEntryAudit"/> for given <see cref="LogEntryId"/>s.
    /// </summary>
    public static partial class LogEntryAuditFactory
    {
        /// <summary>
        /// The client was denied to play camera recordings..
        /// </summary>
        public static LogEntryAudit AuditPlaybackCameraRecordingsDenied(Guid deviceId, string deviceName /* Camera or Edge Storage enabled Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The device name is passed twice, once as the source name and once as the resource
            // name, so both fields show the same camera. The Guid is stored in its default "D"
            // text form, 36 characters with hyphens. Denied entries set no Arguments, only a fixed
            // Description.
            return new LogEntryAudit(LogEntryId.AuditPlaybackCameraRecordingsDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackVideo, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back video.",
            };
        }

        /// <summary>
        /// The client was denied to play camera recordings because of time based connection.
        /// </summary>
        public static LogEntryAudit AuditPlaybackCameraRecordingsDeniedTimeBased(Guid deviceId, string deviceName /* Camera or Edge Storage enabled Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This differs from the plain denied entry only by its LogEntryId and the "(time
            // based)" suffix. Anything filtering on time-based denials must key on the id, because
            // the resource, audit type and access values are identical.
            return new LogEntryAudit(LogEntryId.AuditPlaybackCameraRecordingsDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackVideo, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back video (time based).",
            };
        }

        /// <summary>
        /// The Server started to retrieve camera recordings in main track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackCameraRecordingsOneLogOnly(Guid deviceId, string deviceName /* Camera */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The two timestamps are formatted with the invariant culture and a fixed pattern, so
            // the digits never follow the server locale. Only the surrounding sentence uses the
            // current culture. "HH" is the 24-hour clock, and fractional seconds are dropped.
            // ToString does not convert the DateTime kind, so the "(UTC time)" text is true only
            // if callers pass UTC values; a local time is printed as-is. Arguments repeats the
            // same two strings in placeholder order, {0} then {1}. Keep both in step if the
            // pattern changes.
            return new LogEntryAudit(LogEntryId.AuditPlaybackCameraRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackVideo, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded video in main track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to retrieve directly camera recordings in edge track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackCameraEdgeRecordingsOneLogOnly(Guid deviceId, string deviceName /* Camera */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the same shape as the main-track entry. Only the LogEntryId and the word
            // "edge" in the text tell the two tracks apart, so keep the id and wording paired.
            return new LogEntryAudit(LogEntryId.AuditPlaybackCameraEdgeRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Camera, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackVideo, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded video in edge track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to play back microphone recordings.
        /// </summary>
        /// <param name="startTime">Start time of the recording data played.</param>
        /// <param name="endTime">End time of the recording data played.</param>
        public static LogEntryAudit AuditPlaybackMicrophoneRecordings(Guid deviceId, string deviceName /* Microphone */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The access value is Granted and there is a time range, unlike the denied microphone
            // entries, which carry neither. The start and end strings are formatted independently,
            // and nothing here checks that the start is earlier than the end.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMicrophoneRecordings, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Playing back recorded audio from microphones '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to play back speaker recordings.
        /// </summary>
        /// <param name="startTime">Start time of the recording data played.</param>
        /// <param name="endTime">End time of the recording data played.</param>
        public static LogEntryAudit AuditPlaybackSpeakerRecordings(Guid deviceId, string deviceName /* Speaker */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The resource type is Speaker and the audit type is PlaybackAudio, so speaker and
            // microphone playback are separated by ResourceType and LogEntryId, not by AuditType.
            return new LogEntryAudit(LogEntryId.AuditPlaybackSpeakerRecordings, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Playing back recorded audio from speakers '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The client was denied to play microphone recordings.
        /// </summary>
        public static LogEntryAudit AuditPlaybackMicrophoneRecordingsDenied(Guid deviceId, string deviceName /* Microphone */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The microphone and speaker denials produce identical Description text. Only
            // ResourceType and LogEntryId distinguish them.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMicrophoneRecordingsDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back audio.",
            };
        }

        /// <summary>
        /// The client was denied to play speaker recordings.
        /// </summary>
        public static LogEntryAudit AuditPlaybackSpeakerRecordingsDenied(Guid deviceId, string deviceName /* Speaker */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same Description as the microphone denial. Rely on ResourceType.Speaker
            // to tell them apart.
            return new LogEntryAudit(LogEntryId.AuditPlaybackSpeakerRecordingsDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back audio.",
            };
        }

        /// <summary>
        /// The client was denied to play microphone recordings because of time based connection.
        /// </summary>
        public static LogEntryAudit AuditPlaybackMicrophoneRecordingsDeniedTimeBased(Guid deviceId, string deviceName /* Microphone */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the time-based variant for microphones. It sets no Arguments, so consumers
            // get no time range for denials.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMicrophoneRecordingsDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back audio (time based).",
            };
        }

        /// <summary>
        /// The client was denied to play speaker recordings because of time based connection.
        /// </summary>
        public static LogEntryAudit AuditPlaybackSpeakerRecordingsDeniedTimeBased(Guid deviceId, string deviceName /* Speaker */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the time-based variant for speakers. It is distinguished from the plain
            // speaker denial by its LogEntryId.
            return new LogEntryAudit(LogEntryId.AuditPlaybackSpeakerRecordingsDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back audio",
            };
        }

        /// <summary>
        /// The Server started to retrieve microphone recordings in main track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackMicrophoneRecordingsOneLogOnly(Guid deviceId, string deviceName /* Microphone */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The microphone and speaker main-track entries share the same Description text.
            // ResourceType and LogEntryId carry the device kind.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMicrophoneRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded audio in main track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to retrieve speaker recordings in main track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackSpeakerRecordingsOneLogOnly(Guid deviceId, string deviceName /* Speaker */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The text is identical to the microphone main-track entry, so the resource type is
            // the only difference in the visible fields.
            return new LogEntryAudit(LogEntryId.AuditPlaybackSpeakerRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded audio in main track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to retrieve directly microphone recordings in edge track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly(Guid deviceId, string deviceName /* Microphone */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the edge-track audio retrieval for microphones. Its timestamps use the same
            // fixed invariant pattern as every other range entry here.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMicrophoneEdgeRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Microphone, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded audio in edge track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to retrieve directly speaker recordings in edge track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackSpeakerEdgeRecordingsOneLogOnly(Guid deviceId, string deviceName /* Speaker */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the edge-track audio retrieval for speakers. Arguments order matches the
            // {0}/{1} placeholders.
            return new LogEntryAudit(LogEntryId.AuditPlaybackSpeakerEdgeRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Speaker, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackAudio, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded audio in edge track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to play back metadata recordings.
        /// </summary>
        /// <param name="startTime">Start time of the recording data played.</param>
        /// <param name="endTime">End time of the recording data played.</param>
        public static LogEntryAudit AuditPlaybackMetadataRecordings(Guid deviceId, string deviceName /* Metadata */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Metadata uses its own ResourceType and AuditType.PlaybackMetadata, so it does not
            // mix with the video or audio audit categories.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMetadataRecordings, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackMetadata, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Playing back recorded metadata '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The Server started to retrieve metadata recordings in main track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackMetadataRecordingsOneLogOnly(Guid deviceId, string deviceName /* Metadata */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the main-track metadata retrieval. It has the same two-argument layout as
            // the video and audio variants.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMetadataRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackMetadata, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded metadata in main track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// The client was denied to play metadata recordings.
        /// </summary>
        public static LogEntryAudit AuditPlaybackMetadataRecordingsDenied(Guid deviceId, string deviceName /* Metadata */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the metadata denial. It has a fixed Description and no Arguments.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMetadataRecordingsDenied, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackMetadata, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back metadata.",
            };
        }

        /// <summary>
        /// The client was denied to play metadata recordings because of time based connection.
        /// </summary>
        public static LogEntryAudit AuditPlaybackMetadataRecordingsDeniedTimeBased(Guid deviceId, string deviceName /* Metadata */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the time-based metadata denial. It is distinguished only by its LogEntryId
            // and the "(time based)" suffix.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMetadataRecordingsDeniedTimeBased, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackMetadata, AccessGranted.Denied)
            {
                Description = "The client was not allowed to play back metadata (time based).",
            };
        }

        /// <summary>
        /// The Server started to retrieve directly metadata recordings in edge track only.
        /// </summary>
        /// <param name="startTime">Start time of the recording data retrieved.</param>
        /// <param name="endTime">End time of the recording data retrieved.</param>
        public static LogEntryAudit AuditPlaybackMetadataEdgeRecordingsOneLogOnly(Guid deviceId, string deviceName /* Metadata */, DateTime startTime, DateTime endTime, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the edge-track metadata retrieval. It shares its argument layout with the
            // other range entries.
            return new LogEntryAudit(LogEntryId.AuditPlaybackMetadataEdgeRecordingsOneLogOnly, locationIPAddress, SourceType.Server, deviceName, userCredentials, ResourceType.Metadata, deviceName, recordingServerName, deviceId.ToString(), AuditType.PlaybackMetadata, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Retrieving recorded metadata in edge track from '{0}' to '{1}' (UTC time).", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {0} */, endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) /* {1} */),
                Arguments = new[] { startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
            };
        }

        /// <summary>
        /// A PTZ (Pan/Tilt/Zoom) session has been started by a client and the camera has been instructed to pan to a certain preset position.
        /// </summary>
        /// <param name="presetName">The name of the preset position that the PTZ session is being instructed to pan to.</param>
        public static LogEntryAudit AuditPtzMoveToPresetPosition(Guid deviceId, string cameraName /* Camera */, string presetName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The preset name is inserted unchanged. A null preset name becomes empty text in the
            // Description but stays null in Arguments.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveToPresetPosition, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ preset position '{0}' activated", presetName /* {0} */),
                Arguments = new[] { presetName },
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to pan to an absolutely defined center position.
        /// </summary>
        public static LogEntryAudit AuditPtzMoveCenterZoomAbsolutePositioned(Guid deviceId, string cameraName /* Camera */, string width, string height, string centerX, string centerY, string zoom, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The dimensions arrive already as strings and are copied verbatim, with no numeric
            // formatting or culture applied. The Arguments order must match the five placeholders:
            // width, height, center-X, center-Y, zoom.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveCenterZoomAbsolutePositioned, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ center activated. Width '{0}', Height '{1}', Center-X '{2}', Center-Y '{3}', Zoom '{4}'", width /* {0} */, height /* {1} */, centerX /* {2} */, centerY /* {3} */, zoom /* {4} */),
                Arguments = new[] { width, height, centerX, centerY, zoom },
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to pan to a relatively defined center position.
        /// </summary>
        public static LogEntryAudit AuditPtzMoveCenterZoomRelativePositioned(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // No coordinates are recorded for the relative variant, only a fixed Description.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveCenterZoomRelativePositioned, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "PTZ center activated. Relative location",
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to zoom in to a given area specified by the client.
        /// </summary>
        public static LogEntryAudit AuditPtzRectangleZoom(Guid deviceId, string cameraName /* Camera */, string width, string height, string left, string right, string top, string bottom, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The parameters are declared as left, right, top, bottom, but the Description and
            // Arguments use left, top, right, bottom. Arguments follows placeholder order, so
            // index 3 is top, not right. Reordering either list without the other mislabels the
            // values.
            return new LogEntryAudit(LogEntryId.AuditPtzRectangleZoom, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ rectangle activated. Width '{0}', Height '{1}', Left '{2}', Top '{3}', Right '{4}', Bottom '{5}'.", width /* {0} */, height /* {1} */, left /* {2} */, top /* {3} */, right /* {4} */, bottom /* {5} */),
                Arguments = new[] { width, height, left, top, right, bottom },
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to change its zoom. This entry is about the client using
        /// specialized zoom controls such as zoom out all the way buttons.
        /// </summary>
        /// <param name="direction">The direction of the zoom (In or Out or All).</param>
        public static LogEntryAudit AuditPtzMoveZoomButtonsActivated(Guid deviceId, string cameraName /* Camera */, string direction, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same Description pattern as the relative move. The zoom-button entry
            // and the relative move are told apart only by LogEntryId.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveZoomButtonsActivated, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ move '{0}'", direction /* {0} */),
                Arguments = new[] { direction },
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to move some combination of Left/Right/Up/Down.
        /// </summary>
        /// <param name="direction">One of the various directions like Left/Right/UpLeft etc.</param>
        public static LogEntryAudit AuditPtzMoveRelative(Guid deviceId, string cameraName /* Camera */, string direction, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The direction text is recorded verbatim in both the Description and Arguments.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveRelative, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ move '{0}'", direction /* {0} */),
                Arguments = new[] { direction },
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to move to its home position.
        /// </summary>
        public static LogEntryAudit AuditPtzMoveHome(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Home is hard-coded in the Description, so no Arguments are set.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveHome, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "PTZ move 'Home'",
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has moving has been started. Will be followed by a "PTZ move stopped" sometime.
        /// </summary>
        public static LogEntryAudit AuditPtzMoveStart(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Start and stop are separate entries with no shared correlation value. Pairing them
            // relies on the device id, the user and ordering.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveStart, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "PTZ move 'Started'",
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has moving has been stopped. Was earlier started by "PTZ move started".
        /// </summary>
        public static LogEntryAudit AuditPtzMoveStop(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The stop entry carries the same fields as the start entry. Only the LogEntryId and
            // the word "Stopped" differ.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveStop, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "PTZ move 'Stopped'",
            };
        }

        /// <summary>
        /// A PTZ session has been started by a client and the camera has been instructed to move the lens to an absolute position.
        /// This entry is about the client using the Absolute Pan/Tilt/Zoom functionality where the client is specifying a new position.
        /// </summary>
        public static LogEntryAudit AuditPtzMoveAbsolute(Guid deviceId, string cameraName /* Camera */, string panValue, string tiltValue, string zoomValue, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The pan, tilt and zoom values are stored as given strings. Arguments order is pan,
            // tilt, zoom, matching {0} to {2}.
            return new LogEntryAudit(LogEntryId.AuditPtzMoveAbsolute, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ move absolute. Pan '{0}', tilt '{1}', zoom '{2}'.", panValue /* {0} */, tiltValue /* {1} */, zoomValue /* {2} */),
                Arguments = new[] { panValue, tiltValue, zoomValue },
            };
        }

        /// <summary>
        /// A PTZ session could not be started because of time based connection.
        /// </summary>
        public static LogEntryAudit AuditPtzControlTimeBased(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the only PTZ denial tied to time-based restrictions. It is Denied with a
            // fixed text.
            return new LogEntryAudit(LogEntryId.AuditPtzControlTimeBased, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Denied)
            {
                Description = "Request for a PTZ session denied due to time based security restrictions.",
            };
        }

        /// <summary>
        /// Reserve PTZ-session requested with granted access.
        /// </summary>
        public static LogEntryAudit AuditPtzReserveGranted(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The granted and denied reservations share the exact Description "Reserve PTZ
            // session". The outcome is visible only through AccessGranted and LogEntryId.
            return new LogEntryAudit(LogEntryId.AuditPtzReserveGranted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "Reserve PTZ session",
            };
        }

        /// <summary>
        /// Reserve PTZ-session requested with denied access.
        /// </summary>
        public static LogEntryAudit AuditPtzReserveDenied(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This has the same text as the granted reservation. AccessGranted.Denied is what
            // marks the refusal.
            return new LogEntryAudit(LogEntryId.AuditPtzReserveDenied, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Denied)
            {
                Description = "Reserve PTZ session",
            };
        }

        /// <summary>
        /// PTZ session released with granted access.
        /// This means that only the release of the PTZ session was granted. There might might have been a failure releasing the PTZ session on the device...
        /// </summary>
        public static LogEntryAudit AuditPtzReleaseGranted(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Granted records only that the release request was allowed, not that the device
            // released the session.
            return new LogEntryAudit(LogEntryId.AuditPtzReleaseGranted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = "PTZ session was released",
            };
        }

        /// <summary>
        /// PTZ-session release requested with denied access.
        /// </summary>
        public static LogEntryAudit AuditPtzReleaseDenied(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This is the denied release, with a fixed Description and no Arguments.
            return new LogEntryAudit(LogEntryId.AuditPtzReleaseDenied, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Denied)
            {
                Description = "PTZ session release was denied",
            };
        }

        /// <summary>
        /// PTZ session activating patrolling profile with granted access.
        /// </summary>
        public static LogEntryAudit AuditPtzActivatePatrollingProfileGranted(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string patrollingprofilename /* Patrolling profile name */, string userCredentials, string locationIPAddress)
        {
            // The profile name parameter comes after recordingServerName in the signature, unlike
            // the PTZ methods that carry a value before it. Watch the positional order at call
            // sites.
            return new LogEntryAudit(LogEntryId.AuditPtzActivatePatrollingProfileGranted, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Granted)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"PTZ patrolling profile '{0}' was started", patrollingprofilename /* {0} */),
                Arguments = new[] { patrollingprofilename },
            };
        }

        /// <summary>
        /// PTZ session activating patrolling profile with denied access.
        /// </summary>
        public static LogEntryAudit AuditPtzActivatePatrollingProfileDenied(Guid deviceId, string cameraName /* Camera */, string recordingServerName, string patrollingprofilename /* Patrolling profile name */, string userCredentials, string locationIPAddress)
        {
            // This is the denied patrol start. It keeps the profile name in Arguments so denials
            // can still be matched to a profile.
            return new LogEntryAudit(LogEntryId.AuditPtzActivatePatrollingProfileDenied, locationIPAddress, SourceType.Server, cameraName, userCredentials, ResourceType.Camera, cameraName, recordingServerName, deviceId.ToString(), AuditType.Ptz, AccessGranted.Denied)
            {
                Description = string.Format(CultureInfo.CurrentCulture,"Start of PTZ patrolling profile '{0}' was denied", patrollingprofilename /* {0} */),
                Arguments = new[] { patrollingprofilename },
            };
        }
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
