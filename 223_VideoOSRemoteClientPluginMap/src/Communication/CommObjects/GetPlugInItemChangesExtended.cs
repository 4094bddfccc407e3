/*
 * Extended form of the item-changes request. It adds a Kinds Guid array and a Language string to
 * the Timestamp and Timeout values, and all four can be set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInItemChangesExtended : RequestObject
    {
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

        private System.Guid[] _kinds;
        internal System.Guid[] Kinds
        {
            get { return _kinds; }
            set { _kinds = value; }
        }

        private string _language;
        internal string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// The last parameter is spelled langauge and is stored into _language. The Kinds array is
        /// kept as the same reference the caller passed; no copy is made.
        /// </summary>
        internal GetPlugInItemChangesExtended(
            int requestId,
            System.DateTime timestamp,
            int timeout,
            System.Guid[] kinds,
            string langauge)
        {
            _requestID = requestId;
            _timestamp = timestamp;
            _timeout = timeout;
            _kinds = kinds;
            _language = langauge;
        }
    }
}
