/*
 * Carries one visual element to update and a ForceUpdate flag, plus the request ID. VisualElem and
 * ForceUpdate have only getters, so the instance cannot be altered after construction except by
 * changing the element itself.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class UpdateObject : RequestObject
    {
        private VideoOS.EventServer.Communication.Map.Client.VisualElement _visualElement;
        internal VideoOS.EventServer.Communication.Map.Client.VisualElement VisualElem
        {
            get { return _visualElement; }
        }

        private bool _forceUpdate;
        internal bool ForceUpdate
        {
            get { return _forceUpdate; }
        }

        internal UpdateObject(VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement, bool forceUpdate, int requestID)
        {
            _visualElement = visualElement;
            _forceUpdate = forceUpdate;
            _requestID = requestID;
        }
    }
}
