/*
 * Wraps a single visual element to be created, together with its request ID. VisualElem has only a
 * getter, so the element can be replaced only by building a new request.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class CreateObject : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement _visualElement;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement VisualElem
        {
            get { return _visualElement; }
        }

        internal CreateObject(
            VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement,
                int requestID)
        {
            _requestID = requestID;
            _visualElement = visualElement;
        }
    }
}
