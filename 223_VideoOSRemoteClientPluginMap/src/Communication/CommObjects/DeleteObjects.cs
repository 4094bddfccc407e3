/*
 * Batch delete request holding an array of visual elements plus the request ID. ElementsToDelete
 * can be set and keeps the caller's array reference, so edits to that array after construction
 * change what the request holds.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class DeleteObjects : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement[] _elementsToDelete;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement[] ElementsToDelete
        {
            get { return _elementsToDelete; }
            set { _elementsToDelete = value; }
        }

        internal DeleteObjects(VideoOS.EventServer.Communication.Map.Client.VisualElement[] elementsToDelete, int requestID)
        {
            _elementsToDelete = elementsToDelete;
            _requestID = requestID;
        }
    }
}
