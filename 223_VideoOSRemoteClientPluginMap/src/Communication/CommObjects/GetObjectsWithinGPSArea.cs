/*
 * Carries a Bounds area for a spatial query together with the request ID. Area can still be set
 * after construction, and the constructor takes the area before the ID.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetObjectsWithinGPSArea : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.Bounds _area;
        internal VideoOS.EventServer.Communication.Map.Client.Bounds Area
        {
            get { return _area; }
            set { _area = value; }
        }

        internal GetObjectsWithinGPSArea(VideoOS.EventServer.Communication.Map.Client.Bounds area, int requestID)
        {
            _area = area;
            _requestID = requestID;
        }
    }
}
