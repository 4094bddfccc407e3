namespace VideoOS.Common.Integration.StateServiceRef {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CounterState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum CounterState : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Normal = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 2,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Critical = 3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/StateService/2008/06/Vmo/01", ConfigurationName="StateServiceRef.IStateService")]
    public interface IStateService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StartStateSession", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StartStateSessionResponse")]
        int StartStateSession();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StartStateSession", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StartStateSessionResponse")]
        System.Threading.Tasks.Task<int> StartStateSessionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StopStateSession", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StopStateSessionResponse")]
        void StopStateSession(int sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StopStateSession", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/StopStateSessionResponse")]
        System.Threading.Tasks.Task StopStateSessionAsync(int sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeServerStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeServerStatesResponse")]
        CurrentState[] SubscribeServerStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeServerStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeServerStatesResponse")]
        System.Threading.Tasks.Task<CurrentState[]> SubscribeServerStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeCameraStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeCameraStatesResponse")]
        CurrentState[] SubscribeCameraStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeCameraStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/SubscribeCameraStatesResponse")]
        System.Threading.Tasks.Task<CurrentState[]> SubscribeCameraStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/UnsubscribeStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/UnsubscribeStatesResponse")]
        void UnsubscribeStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/UnsubscribeStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/UnsubscribeStatesResponse")]
        System.Threading.Tasks.Task UnsubscribeStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetStatesResponse")]
        CurrentState[] GetStates(int sessionId, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetStatesResponse")]
        System.Threading.Tasks.Task<CurrentState[]> GetStatesAsync(int sessionId, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentServerStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentServerStatesResponse")]
        CurrentState[] GetCurrentServerStates(int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentServerStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentServerStatesResponse")]
        System.Threading.Tasks.Task<CurrentState[]> GetCurrentServerStatesAsync(int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentCameraStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentCameraStatesResponse")]
        CurrentState[] GetCurrentCameraStates(int[] eventTypes, System.Guid[] itemGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentCameraStates", ReplyAction="http://schemas.videoos/StateService/2008/06/Vmo/01/IStateService/GetCurrentCameraStatesResponse")]
        System.Threading.Tasks.Task<CurrentState[]> GetCurrentCameraStatesAsync(int[] eventTypes, System.Guid[] itemGuids);
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class StateServiceClient : System.ServiceModel.ClientBase<IStateService>, IStateService {
        
        public StateServiceClient() {
        }
        
        public StateServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public StateServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StateServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public StateServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int StartStateSession() {
            return base.Channel.StartStateSession();
        }
        
        public System.Threading.Tasks.Task<int> StartStateSessionAsync() {
            return base.Channel.StartStateSessionAsync();
        }
        
        /// <remarks/>
        public void StopStateSession(int sessionId) {
            base.Channel.StopStateSession(sessionId);
        }
        
        public System.Threading.Tasks.Task StopStateSessionAsync(int sessionId) {
            return base.Channel.StopStateSessionAsync(sessionId);
        }
        
        public CurrentState[] SubscribeServerStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.SubscribeServerStates(sessionId, eventTypes, itemGuids);
        }
        
        public System.Threading.Tasks.Task<CurrentState[]> SubscribeServerStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.SubscribeServerStatesAsync(sessionId, eventTypes, itemGuids);
        }
        
        public CurrentState[] SubscribeCameraStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.SubscribeCameraStates(sessionId, eventTypes, itemGuids);
        }
        
        public System.Threading.Tasks.Task<CurrentState[]> SubscribeCameraStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.SubscribeCameraStatesAsync(sessionId, eventTypes, itemGuids);
        }
        
        public void UnsubscribeStates(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            base.Channel.UnsubscribeStates(sessionId, eventTypes, itemGuids);
        }
        
        public System.Threading.Tasks.Task UnsubscribeStatesAsync(int sessionId, int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.UnsubscribeStatesAsync(sessionId, eventTypes, itemGuids);
        }
        
        public CurrentState[] GetStates(int sessionId, int timeout) {
            return base.Channel.GetStates(sessionId, timeout);
        }
        
        public System.Threading.Tasks.Task<CurrentState[]> GetStatesAsync(int sessionId, int timeout) {
            return base.Channel.GetStatesAsync(sessionId, timeout);
        }
        
        public CurrentState[] GetCurrentServerStates(int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.GetCurrentServerStates(eventTypes, itemGuids);
        }
        
        public System.Threading.Tasks.Task<CurrentState[]> GetCurrentServerStatesAsync(int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.GetCurrentServerStatesAsync(eventTypes, itemGuids);
        }
        
        public CurrentState[] GetCurrentCameraStates(int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.GetCurrentCameraStates(eventTypes, itemGuids);
        }
        
        public System.Threading.Tasks.Task<CurrentState[]> GetCurrentCameraStatesAsync(int[] eventTypes, System.Guid[] itemGuids) {
            return base.Channel.GetCurrentCameraStatesAsync(eventTypes, itemGuids);
        }
    }
}
