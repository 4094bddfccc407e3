/*
 * Batch form of the update request: an array of visual elements that share one ForceUpdate flag,
 * plus the request ID. Neither property has a setter, but the array reference is kept as passed,
 * so its contents can still change.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class UpdateObjects : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement[] _visualElements;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement[] VisualElem
        {
            get { return _visualElements; }
        }

        private bool _forceUpdate;
        internal bool ForceUpdate
        {
            get { return _forceUpdate; }
        }

        internal UpdateObjects(
            VideoOS.EventServer.Communication.Map.Client.VisualElement[] visualElements,
                bool forceUpdate, int requestID)
        {
            _visualElements = visualElements;
            _forceUpdate = forceUpdate;
            _requestID = requestID;
        }
    }
}
