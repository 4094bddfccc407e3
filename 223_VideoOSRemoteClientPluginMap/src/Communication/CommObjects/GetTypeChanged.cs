/*
 * Polls for changes to a set of types, holding a Types Guid array, a Timestamp and an int Timeout,
 * all of which can be set. Unlike most change requests here, the constructor takes requestID last,
 * after types, timestamp and timeout.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetTypeChanged : RequestObject
    {
        private System.Guid[] _types;
        internal System.Guid[] Types
        {
            get { return _types; }
            set { _types = value; }
        }

        private System.DateTime _timestamp;
        internal System.DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        private int _timeout;
        internal int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        internal GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout, int requestID)
        {
            _types = types;
            _timestamp = timestamp;
            _timeout = timeout;
            _requestID = requestID;
        }
    }
}
