/*
 * Adds seven map-specific reason strings to the common ones inherited from
 * CommonCommandFaultExceptionErrorReason. Each has a matching MapCommandFaultException subclass
 * that passes it as ErrorReason, so ErrorReason can be mapped back to the subclass that set it.
 * The class is sealed with a private constructor, so only its static properties are used, and its
 * private fields are set only by their initializers.
 */
namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    public sealed class MapCommandFaultExceptionErrorReason : CommonCommandFaultExceptionErrorReason
    {
        private static string _referenceExists = "ReferenceExists";
        private static string _timestamp = "Timestamp";
        private static string _invalidId = "InvalidId";
        private static string _invalidBounds = "InvalidBounds";
        private static string _markedForDeletion = "MarkedForDeletion";
        private static string _insufficientRights = "InsufficientRights";
        private static string _invalidServerId = "InvalidServerId";

        private MapCommandFaultExceptionErrorReason()
        {
        }

        public static string ReferenceExists
        {
            get { return _referenceExists; }
        }

        public static string Timestamp
        {
            get { return _timestamp; }
        }

        public static string InvalidId
        {
            get { return _invalidId; }
        }

        public static string InvalidBounds
        {
            get { return _invalidBounds; }
        }

        public static string MarkedForDeletion
        {
            get { return _markedForDeletion; }
        }

        public static string InsufficientRights
        {
            get { return _insufficientRights; }
        }

        public static string InvalidServerId
        {
            get { return _invalidServerId; }
        }
    }
}
