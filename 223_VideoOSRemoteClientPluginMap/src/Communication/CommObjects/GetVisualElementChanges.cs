/*
 * Change query for one visual element ID. It holds two flags, IncludeSubElementChanges and
 * IgnoreCleanup, plus a Timestamp and an int Timeout, and every field has a setter.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetVisualElementChanges : RequestObject
    {
        private bool _includeSubElementChanges;
        internal bool IncludeSubElementChanges
        {
            get { return _includeSubElementChanges; }
            set { _includeSubElementChanges = value; }
        }

        private bool _ignoreCleanup;
        internal bool IgnoreCleanup
        {
            get { return _ignoreCleanup; }
            set { _ignoreCleanup = value; }
        }

        private string _ID;
        internal string ID
        {
            get { return _ID; }
            set { _ID = value; }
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

        /// <summary>
        /// The two leading bool parameters are positional and of the same type, so writing them in
        /// the wrong order compiles and flips their meaning; named arguments avoid that. requestID
        /// comes last.
        /// </summary>
        internal GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout, int requestID)
        {
            _includeSubElementChanges = includeSubElementChanges;
            _ignoreCleanup = ignoreCleanup;
            _ID = ID;
            _timestamp = timestamp;
            _timeout = timeout;
            _requestID = requestID;
        }
    }
}
