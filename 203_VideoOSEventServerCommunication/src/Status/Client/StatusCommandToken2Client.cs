namespace VideoOS.EventServer.Communication.Status.Client {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StatusCommandToken2Client : System.ServiceModel.ClientBase<IStatusCommandToken2>, IStatusCommandToken2 {
        
        public StatusCommandToken2Client() {
        }
        
        public StatusCommandToken2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public StatusCommandToken2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusCommandToken2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StatusCommandToken2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public MapObjectState[] GetStatus(string token, string ID) {
            return base.Channel.GetStatus(token, ID);
        }
        
        public MapObjectState[] GetStatusTranslated(string token, string ID, string language) {
            return base.Channel.GetStatusTranslated(token, ID, language);
        }

        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels) {
            return base.Channel.GetStatusForAllObjectsOfType(token, ID, type, relationType, maxLevels);
        }
        
        public string GetStatusDetails(string token, string ID, System.Guid type, string language) {
            return base.Channel.GetStatusDetails(token, ID, type, language);
        }
        
        public System.DateTime SetVisualization(string token, VisualizationState visualizationState) {
            return base.Channel.SetVisualization(token, visualizationState);
        }
        
        public VisualizationState GetVisualization(string token) {
            return base.Channel.GetVisualization(token);
        }
        
        public VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualizationChanges(token, timestamp, timeout);
        }
    }
}
