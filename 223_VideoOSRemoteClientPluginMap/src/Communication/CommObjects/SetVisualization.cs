namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    /// <summary>
    /// Sends a token VisualizationState, which ConvertToOldVisualizationState can map to the
    /// credential form.
    /// </summary>
    internal class SetVisualization : RequestObject
    {
        private VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState _visualizationState;
        internal VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState VisualizationState
        {
            get { return _visualizationState; }
            set { _visualizationState = value; }
        }

        internal SetVisualization(int requestID, VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState visualizationState)
        {
            _visualizationState = visualizationState;
            _requestID = requestID;
        }
    }
}
