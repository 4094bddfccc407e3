/*
 * Carries one visual element to delete and the request ID. Unlike the create request,
 * ElementToDelete has a setter, so the element can be swapped after construction; the constructor
 * takes the element before the ID.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class DeleteObject : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement _elementToDelete;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement ElementToDelete
        {
            get { return _elementToDelete; }
            set { _elementToDelete = value; }
        }

        internal DeleteObject(VideoOS.EventServer.Communication.Map.Client.VisualElement elementToDelete, int requestID)
        {
            _elementToDelete = elementToDelete;
            _requestID = requestID;
        }
    }
}
