/*
 * Batch form of the create request, holding an array of visual elements and the request ID. The
 * array reference is stored as passed, so later changes the caller makes to that array show
 * through VisualElem.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class CreateObjects : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement[] _visualElements;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement[] VisualElem
        {
            get { return _visualElements; }
        }

        internal CreateObjects(
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements,
                int requestID)
        {
            _requestID = requestID;
            _visualElements = visualElements;
        }
    }
}
