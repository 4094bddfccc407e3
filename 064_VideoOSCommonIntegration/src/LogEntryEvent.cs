/*
 * LogEntryEvent is a serializable LogEntry that also records which service raised an event, plus
 * the event type's ID and name. Both constructors pass the LogEntryId to the base class as its int
 * value. Custom serialization adds the three extra values after the base data under fixed names,
 * and the protected constructor reads them back under the same names. ExtendedUserLogging answers
 * whether a LogEntryId belongs to a fixed set of audit entries that carry extended information.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Resources;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Definition of a standard LogEntry
    /// </summary>
    [Serializable]
    public class LogEntryEvent : LogEntry
    {
        #region private fields

        private string _serviceName;
        private Guid _eventTypeId;
        private string _eventType;
        #endregion

        #region public properties
        /// <summary>
        /// Which service generated the event
        /// </summary>
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        /// <summary>
        /// Id of event type, should match a EventDefinition
        /// </summary>
        public Guid EventTypeId
        {
            get { return _eventTypeId; }
            set { _eventTypeId = value; }
        }

        /// <summary>
        /// Name of event type, should match a EventDefinition
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        #endregion
        #region ctor
        /// <summary>
        /// Only the id and arguments reach the base. ServiceName and EventType stay null and
        /// EventTypeId stays Guid.Empty until they are set.
        /// </summary>
        public LogEntryEvent(LogEntryId logEntryId, params string[] arguments)
            :base((int)logEntryId, arguments)
        {
        }

        public LogEntryEvent(LogEntryId logEntryId, string serviceName, Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, params string[] arguments)
            :base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
        {
            _serviceName = serviceName;
            _eventTypeId = eventTypeId;
            _eventType = eventType;
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Runtime serialization calls this constructor. The key names have to match GetObjectData
        /// exactly, because GetValue throws SerializationException when a key is absent.
        /// </summary>
        protected LogEntryEvent(SerializationInfo info, StreamingContext context)
            :base(info, context)
        {
            ServiceName = (string)info.GetValue("ServiceName", typeof(string));
            EventTypeId = (Guid)info.GetValue("EventTypeId", typeof(Guid));
            EventType = (string)info.GetValue("EventType", typeof(string));
        }

        /// <summary>
        /// Demands the serialization formatter permission from every caller on the stack.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The base writes its values first. AddValue throws SerializationException if a name
            // added below is already present.
            base.GetObjectData(info, context);

            info.AddValue("ServiceName", ServiceName);
            info.AddValue("EventTypeId", EventTypeId);
            info.AddValue("EventType", EventType);
        }
        #endregion
    }

    /// <summary>
    /// Retrieves extended information from the LogEntryId for building more meaningful
    /// audit log messages.
    /// </summary>
    public static class ExtendedUserLogging
    {
        /// <summary>
        /// Returns true only for the listed members; every other value, including any LogEntryId
        /// member not listed here, falls through to false.
        /// </summary>
        public static bool IsExtendedLog(LogEntryId logId)
        {
            switch (logId)
            {
                // Live start entries for camera, microphone, speak-to-speaker and speaker.
                case LogEntryId.AuditLiveCameraStarted:
                case LogEntryId.AuditLiveMicrophoneStarted:
                case LogEntryId.AuditLiveSpeakToSpeakerStarted:
                case LogEntryId.AuditLiveSpeakerStarted:
                // The matching live end entries for the same four device kinds.
                case LogEntryId.AuditLiveCameraEnded:
                case LogEntryId.AuditLiveMicrophoneEnded:
                case LogEntryId.AuditLiveSpeakToSpeakerEnded:
                case LogEntryId.AuditLiveSpeakerEnded:
                // Playback entries, including the denied, time-based denied and one-log-only
                // variants.
                case LogEntryId.AuditPlaybackCameraRecordings:
                case LogEntryId.AuditPlaybackMicrophoneRecordings:
                case LogEntryId.AuditPlaybackSpeakerRecordings:
                case LogEntryId.AuditPlaybackCameraRecordingsDenied:
                case LogEntryId.AuditPlaybackCameraRecordingsDeniedTimeBased:
                case LogEntryId.AuditPlaybackMicrophoneRecordingsDenied:
                case LogEntryId.AuditPlaybackMicrophoneRecordingsDeniedTimeBased:
                case LogEntryId.AuditPlaybackSpeakerRecordingsDenied:
                case LogEntryId.AuditPlaybackSpeakerRecordingsDeniedTimeBased:
                case LogEntryId.AuditPlaybackCameraRecordingsOneLogOnly:
                case LogEntryId.AuditPlaybackMicrophoneRecordingsOneLogOnly:
                case LogEntryId.AuditPlaybackSpeakerRecordingsOneLogOnly:
                // All PTZ movement entries listed here count as extended.
                case LogEntryId.AuditPtzMoveToPresetPosition:
                case LogEntryId.AuditPtzMoveCenterZoomAbsolutePositioned:
                case LogEntryId.AuditPtzMoveCenterZoomRelativePositioned:
                case LogEntryId.AuditPtzRectangleZoom:
                case LogEntryId.AuditPtzMoveZoomButtonsActivated:
                case LogEntryId.AuditPtzMoveRelative:
                case LogEntryId.AuditPtzMoveHome:
                case LogEntryId.AuditPtzMoveStart:
                case LogEntryId.AuditPtzMoveStop:
                case LogEntryId.AuditPtzMoveAbsolute:
                // Export entries for camera, speaker and microphone, covering AVI, database with
                // and without encryption, completion and cancellation.
                case LogEntryId.AuditExportCameraToAvi:
                case LogEntryId.AuditExportCameraToDBNoEncryption:
                case LogEntryId.AuditExportCameraToDBWithEncryption:
                case LogEntryId.AuditExportCameraCompleted:
                case LogEntryId.AuditExportCameraCancelled:
                case LogEntryId.AuditExportSpeakerToAvi:
                case LogEntryId.AuditExportSpeakerToDBNoEncryption:
                case LogEntryId.AuditExportSpeakerToDBWithEncryption:
                case LogEntryId.AuditExportSpeakerCompleted:
                case LogEntryId.AuditExportSpeakerCancelled:
                case LogEntryId.AuditExportMicrophoneToAvi:
                case LogEntryId.AuditExportMicrophoneToDBNoEncryption:
                case LogEntryId.AuditExportMicrophoneToDBWithEncryption:
                case LogEntryId.AuditExportMicrophoneCompleted:
                case LogEntryId.AuditExportMicrophoneCancelled:
                // Single entries for map display, sequence browsing and requests, output
                // activation, alert requests and user-defined events.
                case LogEntryId.AuditMapDisplayed:
                case LogEntryId.AuditClientBrowseSequence:
                case LogEntryId.AuditRecordingSequencesRequested:
                case LogEntryId.AuditOutputActivated:
                case LogEntryId.AuditAlertsRequested:
                case LogEntryId.AuditUserDefinedEventActivated:
                // Every bookmark action: create, edit, delete and view.
                case LogEntryId.AuditBookmarkCreated:
                case LogEntryId.AuditBookmarkEdited:
                case LogEntryId.AuditBookmarkDeleted:
                case LogEntryId.AuditBookmarkViewed:
                // Video wall preset and monitor layout changes.
                case LogEntryId.AuditVideoWallPresetActivate:
                case LogEntryId.AuditVideoWallMonitorLayoutChanged:
                case LogEntryId.AuditVideoWallMonitorLayoutCameraChanged:
                case LogEntryId.AuditVideoWallMonitorLayoutPositionCleared:
                case LogEntryId.AuditVideoWallMonitorLayoutPresetActivated:
                case LogEntryId.AuditVideoWallMonitorLayoutCleared:
                case LogEntryId.AuditVideoWallMonitorLayoutMonitorApplied:
                case LogEntryId.AuditVideoWallMonitorLayoutViewApplied:
                // Live denied entries, both plain and time-based, for all four device kinds.
                case LogEntryId.AuditLiveCameraDenied:
                case LogEntryId.AuditLiveMicrophoneDenied:
                case LogEntryId.AuditLiveSpeakToSpeakerDenied:
                case LogEntryId.AuditLiveSpeakerDenied:
                case LogEntryId.AuditLiveCameraDeniedTimeBased:
                case LogEntryId.AuditLiveMicrophoneDeniedTimeBased:
                case LogEntryId.AuditLiveSpeakToSpeakerDeniedTimeBased:
                case LogEntryId.AuditLiveSpeakerDeniedTimeBased:
                    return true;
            }
            return false;
        }
    }
}
