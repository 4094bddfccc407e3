/*
 * Asks for plug-in item changes since a given DateTime, with an int timeout. Since and TimeOut can
 * both be set, and the constructor order is request ID, since, timeout. The property is spelled
 * TimeOut, not Timeout as in the other change requests.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInItemChanges : RequestObject
    {
        private System.DateTime _since;
        internal System.DateTime Since
        {
            get { return _since; }
            set { _since = value; }
        }

        private int _timeout;
        internal int TimeOut
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        internal GetPlugInItemChanges(int requestID, System.DateTime since, int timeout)
        {
            _requestID = requestID;
            _since = since;
            _timeout = timeout;
        }
    }
}
