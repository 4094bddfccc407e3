/*
 * Asks for visualization changes after a TimeStamp, with an int Timeout. Both can be set. The
 * constructor takes requestID first even though its body assigns the request ID last, which does
 * not affect the result.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetVisualizationChanges : RequestObject
    {
        private System.DateTime _timeStamp;
        internal System.DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        private int _timeout;
        internal int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        internal GetVisualizationChanges(int requestID, System.DateTime timeStamp, int timeout)
        {
            _timeStamp = timeStamp;
            _timeout = timeout;
            _requestID = requestID;
        }
    }
}
