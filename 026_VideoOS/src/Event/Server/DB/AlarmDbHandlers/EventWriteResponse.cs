/*
 * Combines the base, analytics and access control parameters of one stored event into a single
 * EventLine, built once in the constructor and exposed read-only. The base parameters fill the
 * core fields. Analytics values are then laid over them, and access control values after that, so
 * the later part wins where both are given.
 */
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Event write response entity
    /// </summary>
    internal class EventWriteResponse
    {
        /// <summary>
        /// Event line
        /// </summary>
        internal EventLine EventLine { get; private set; }

        /// <summary>
        /// Pass null for any part the event lacks; a null baseEventParameters leaves EventLine null
        /// whatever the other arguments hold.
        /// </summary>
        internal EventWriteResponse(AnalyticsEventParameters analyticsEventParameters, AccessControlEventParameters accessControlEventParameters, BaseEventParameters baseEventParameters, long localId)
        {
            EventLine = ConvertToEventLine(analyticsEventParameters, accessControlEventParameters, baseEventParameters, localId);
        }

        /// <summary>
        /// Conversion to an <see cref="EventLine"/> from base elements of the current type.
        /// </summary>
        /// <param name="analyticsEventParameters">Analytics event parameters storage elements.</param>
        /// <param name="accessControlEventParameters">Access control event parameters storage elements.</param>
        /// <param name="baseEventParameters">Base event parameters storage elements.</param>
        /// <param name="localId">Local id of the event.</param>
        private static EventLine ConvertToEventLine(AnalyticsEventParameters analyticsEventParameters, AccessControlEventParameters accessControlEventParameters, BaseEventParameters baseEventParameters, long localId)
        {
            EventLine eventLine = null;

            if (baseEventParameters != null)
            {
                // localId is narrowed to int; in unchecked arithmetic, the C# default, a value
                // above int.MaxValue wraps instead of throwing.
                eventLine = new EventLine
                {
                    CustomTag = baseEventParameters.CustomTag,
                    Id = baseEventParameters.Id,
                    LocalId = (int)localId,
                    Message = baseEventParameters.Message,
                    MessageId = baseEventParameters.MessageId,
                    Name = baseEventParameters.Name,
                    SourceId = baseEventParameters.ObjectId,
                    SourceName = baseEventParameters.SourceName,
                    Timestamp = baseEventParameters.Timestamp,
                    Type = baseEventParameters.Type
                };

                // Only a non-empty camera id is copied from the base parameters.
                if (baseEventParameters.CameraId != System.Guid.Empty)
                {
                    eventLine.CameraId = baseEventParameters.CameraId;
                }
            }

            // Camera precedence comes from the order of these blocks: a non-empty access control
            // referenced camera, then a non-empty analytics referenced camera, then the base
            // CameraId.
            if (eventLine != null && analyticsEventParameters != null)
            {
                if (analyticsEventParameters.ReferencedCamera != System.Guid.Empty)
                {
                    eventLine.CameraId = analyticsEventParameters.ReferencedCamera;
                }

                // These three fields are copied even when null, so an access control part given
                // alongside an analytics part replaces all three, null or not.
                eventLine.ObjectValue = analyticsEventParameters.Objects;
                eventLine.RuleType = analyticsEventParameters.RuleType;
                eventLine.VendorName = analyticsEventParameters.VendorName;
            }

            if (eventLine != null && accessControlEventParameters != null)
            {
                if (accessControlEventParameters.ReferencedCamera != System.Guid.Empty)
                {
                    eventLine.CameraId = accessControlEventParameters.ReferencedCamera;
                }

                eventLine.ObjectValue = accessControlEventParameters.Objects;
                eventLine.RuleType = accessControlEventParameters.RuleType;
                eventLine.VendorName = accessControlEventParameters.VendorName;
            }

            return eventLine;
        }
    }
}
