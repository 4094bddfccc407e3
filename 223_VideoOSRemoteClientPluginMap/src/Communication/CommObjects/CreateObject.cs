namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    /// <summary>
    /// Request to create one element. The token-typed element is held as passed, and conversion is
    /// left to whoever consumes the request.
    /// </summary>
    internal class CreateObject : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement _visualElement;
        internal VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement VisualElem
        {
            get { return _visualElement; }
        }

        internal CreateObject(
            VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement visualElement,
                int requestID)
        {
            _requestID = requestID;
            _visualElement = visualElement;
        }
    }
}
