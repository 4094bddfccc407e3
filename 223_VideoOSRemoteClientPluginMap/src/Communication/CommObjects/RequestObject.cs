/*
 * Shared base class: each subclass constructor sets _requestID, which is exposed read-only as
 * RequestID.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal abstract class RequestObject
    {
        protected int _requestID;
        internal int RequestID
        {
            get { return _requestID; }
        }
    }
}
