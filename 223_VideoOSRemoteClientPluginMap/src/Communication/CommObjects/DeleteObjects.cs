namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    /// <summary>
    /// Batch delete. The array is stored by reference, and a null array is accepted without a
    /// check.
    /// </summary>
    internal class DeleteObjects : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] _elementsToDelete;
        internal VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] ElementsToDelete
        {
            get { return _elementsToDelete; }
            set { _elementsToDelete = value; }
        }

        internal DeleteObjects(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] elementsToDelete, int requestID)
        {
            _elementsToDelete = elementsToDelete;
            _requestID = requestID;
        }
    }
}
