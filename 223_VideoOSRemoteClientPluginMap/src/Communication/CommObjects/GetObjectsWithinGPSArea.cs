namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    /// <summary>
    /// Area query. It stores the token Bounds reference as passed, and the converter's
    /// ConvertToOldBounds can turn that into the credential form.
    /// </summary>
    internal class GetObjectsWithinGPSArea : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds _area;
        internal VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds Area
        {
            get { return _area; }
            set { _area = value; }
        }

        internal GetObjectsWithinGPSArea(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds area, int requestID)
        {
            _area = area;
            _requestID = requestID;
        }
    }
}
