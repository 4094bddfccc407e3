namespace VideoOS.EventServer.Communication.Status.Client {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StatusCommandCredentialsClient : System.ServiceModel.ClientBase<IStatusCommandCredentials>, IStatusCommandCredentials {
        
        public StatusCommandCredentialsClient() {
        }
        
        public StatusCommandCredentialsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public StatusCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusCommandCredentialsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public MapObjectState[] GetStatus(string ID) {
            return base.Channel.GetStatus(ID);
        }

        public MapObjectState[] GetStatusTranslated(string ID, string language) {
            return base.Channel.GetStatusTranslated(ID, language);
        }

        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, System.Guid type, System.Guid relationType, int maxLevels) {
            return base.Channel.GetStatusForAllObjectsOfType(ID, type, relationType, maxLevels);
        }

        public string GetStatusDetails(string ID, System.Guid type, string language) {
            return base.Channel.GetStatusDetails(ID, type, language);
        }

        public System.DateTime SetVisualization(VisualizationState visualizationState) {
            return base.Channel.SetVisualization(visualizationState);
        }

        public VisualizationState GetVisualization() {
            return base.Channel.GetVisualization();
        }

        public VisualizationState GetVisualizationChanges(System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualizationChanges(timestamp, timeout);
        }
    }
}
