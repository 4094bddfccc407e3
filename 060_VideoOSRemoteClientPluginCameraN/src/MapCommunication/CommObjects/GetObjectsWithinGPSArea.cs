namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
{
    /// <summary>
    /// Request for the objects inside a geographic bounds area.
    /// </summary>
    internal class GetObjectsWithinGPSArea : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.Bounds _area;
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.Bounds Area
        {
            get { return _area; }
            set { _area = value; }
        }

        internal GetObjectsWithinGPSArea(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.Bounds area, int requestID)
        {
            _area = area;
            _requestID = requestID;
        }
    }
}
