using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Predefined Header types - from other server types than Smart Client
    /// who need to take a look at EventSource, EventId and StartTime/EndTime
    /// </summary>
    public static class EventHeaderTypes
    {
        /// <summary>
        /// Header for receiving Server-Defined Events
        /// </summary>
        public const string SystemEventType = "System Event";

        /// <summary>
        /// Header for receiving Server-Defined Alarms
        /// </summary>
        public const string SystemAlarmType = "System Alarm";

        /// <summary>
        /// Header for receiving Server-Defined MADs
        /// </summary>
        public const string SystemMADType = "MAD";

        /// <summary>
        /// Header for Access Control received from external Access Control server
        /// </summary>
        public const string AccessControlSystemEventType = "Access Control System Event";
        /// <summary>
        /// Header for LPR received from external LPR server
        /// </summary>
        public const string LPRServerEventType = "LPR Server Event";
        /// <summary>
        /// Header for LPR received from external LPR server
        /// </summary>
        public const string LPREventType = "LPR Event";
        /// <summary>
        /// Header for LPR received from external LPR server
        /// </summary>
        public const string LPRVideoSourceEventType = "LPR Video Source Event";
    }
}
