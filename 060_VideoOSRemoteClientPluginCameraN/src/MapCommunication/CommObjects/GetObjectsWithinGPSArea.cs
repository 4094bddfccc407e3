/*
 * A request for CommServerCalls.GetObjectsWithinGPSArea. It carries a Bounds value from the map
 * client contract and a request ID.
 */
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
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
