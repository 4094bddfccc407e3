/*
 * Builds the event line from the parameter sets that a write returns. The base parameters supply
 * the core fields. Analytics parameters, and after them access-control parameters, then overlay
 * camera, object values, object data, rule type and vendor name. Without base parameters the
 * response carries no event line, and callers such as the event cache then skip the update
 * notification.
 */
using System;
using VideoOS.EventServer.Events.Domain;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    /// <summary>
    /// Wrapper class to parse the event write result.
    /// </summary>
    public class EventWriteResponse
    {
        /// <summary>
        /// Event line with full parsed event data.
        /// </summary>
        public EventLine EventLine { get; }

        /// <summary>
        /// Public constructor
        /// </summary>
        public EventWriteResponse(AnalyticsEventParameters analyticsEventParameters, AccessControlEventParameters accessControlEventParameters, BaseEventParameters baseEventParameters, long localId)
        {
            // The conversion runs once, in the constructor, and the get-only property keeps the
            // result.
            EventLine = ConvertToEventLine(analyticsEventParameters, accessControlEventParameters, baseEventParameters, localId);
        }

        /// <summary>
        /// Converts the provided event data to EventLine.
        /// </summary>
        private static EventLine ConvertToEventLine(AnalyticsEventParameters analyticsEventParameters, AccessControlEventParameters accessControlEventParameters, BaseEventParameters baseEventParameters, long localId)
        {
            EventLine eventLine = null;
            // When the base parameters are null, the result stays null even if analytics or
            // access-control parameters are present.
            if (baseEventParameters != null)
            {
                // SourceId is taken from the base ObjectId, and localId is cast from long to int.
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
                // A Guid.Empty camera ID is not copied, so CameraId keeps its default value.
                if (baseEventParameters.CameraId != Guid.Empty)
                {
                    eventLine.CameraId = baseEventParameters.CameraId;
                }
            }

            if (eventLine != null && analyticsEventParameters != null)
            {
                // A non-empty referenced camera replaces the base camera, while the four fields
                // below are overwritten even when their values are null.
                if (analyticsEventParameters.ReferencedCamera != Guid.Empty)
                {
                    eventLine.CameraId = analyticsEventParameters.ReferencedCamera;
                }
                eventLine.ObjectValue = analyticsEventParameters.ObjectsValues;
                eventLine.ObjectData = analyticsEventParameters.ObjectsData;
                eventLine.RuleType = analyticsEventParameters.RuleType;
                eventLine.VendorName = analyticsEventParameters.VendorName;
            }

            // Access-control parameters are applied last, so they win whenever both sets are
            // present; for example, with base camera A, analytics camera B and an empty
            // access-control camera, CameraId ends up as B, while ObjectValue, ObjectData,
            // RuleType and VendorName come from the access-control parameters.
            if (eventLine != null && accessControlEventParameters != null)
            {
                if (accessControlEventParameters.ReferencedCamera != Guid.Empty)
                {
                    eventLine.CameraId = accessControlEventParameters.ReferencedCamera;
                }
                eventLine.ObjectValue = accessControlEventParameters.ObjectsValues;
                eventLine.ObjectData = accessControlEventParameters.ObjectsData;
                eventLine.RuleType = accessControlEventParameters.RuleType;
                eventLine.VendorName = accessControlEventParameters.VendorName;
            }

            return eventLine;
        }
    }
}
