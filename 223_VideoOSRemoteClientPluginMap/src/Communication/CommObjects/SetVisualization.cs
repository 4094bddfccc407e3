/*
 * Carries a VisualizationState to apply, plus the request ID. The state type comes from the Status
 * client namespace, unlike the Map client types used by the other requests, and VisualizationState
 * can still be set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class SetVisualization : RequestObject
    {
        private VideoOS.EventServer.Communication.Status.Client.VisualizationState _visualizationState;
        internal VideoOS.EventServer.Communication.Status.Client.VisualizationState VisualizationState
        {
            get { return _visualizationState; }
            set { _visualizationState = value; }
        }

        internal SetVisualization(int requestID, VideoOS.EventServer.Communication.Status.Client.VisualizationState visualizationState)
        {
            _visualizationState = visualizationState;
            _requestID = requestID;
        }
    }
}
