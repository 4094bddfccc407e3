namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    /// <summary>
    /// Single delete request that carries the whole token element, not just its ID.
    /// </summary>
    internal class DeleteObject : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement _elementToDelete;
        internal VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement ElementToDelete
        {
            get { return _elementToDelete; }
            set { _elementToDelete = value; }
        }

        internal DeleteObject(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement elementToDelete, int requestID)
        {
            _elementToDelete = elementToDelete;
            _requestID = requestID;
        }
    }
}
