/*
 * The base type for map requests. Each subclass constructor sets _requestID.
 */
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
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
