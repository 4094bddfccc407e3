using VideoOS.Transact.Webservice;
namespace VideoOS.Transact.AdminService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="WSTransactEventGroup", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactEventGroup : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string HostField;
        
        private System.Guid IdField;
        
        private string NameField;
        
        private int PortField;
        
        private string ProtocolField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Host {
            get {
                return this.HostField;
            }
            set {
                this.HostField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Port {
            get {
                return this.PortField;
            }
            set {
                this.PortField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Protocol {
            get {
                return this.ProtocolField;
            }
            set {
                this.ProtocolField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="WSTransactFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DataField;
        
        private WSTransactFaultState StateField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data {
            get {
                return this.DataField;
            }
            set {
                this.DataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WSTransactFaultState State {
            get {
                return this.StateField;
            }
            set {
                this.StateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TransactAdminWebServiceClient : System.ServiceModel.ClientBase<ITransactAdminWebService>, ITransactAdminWebService {
        
        public TransactAdminWebServiceClient() {
        }
        
        public TransactAdminWebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TransactAdminWebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TransactAdminWebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TransactAdminWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Guid GetId() {
            return base.Channel.GetId();
        }
        
        public string GetMac(string token) {
            return base.Channel.GetMac(token);
        }
        
        public string GetSLC(string token) {
            return base.Channel.GetSLC(token);
        }
        
        public bool SetSLC(string token, string slc) {
            return base.Channel.SetSLC(token, slc);
        }
        
        public string GetCLK(string token) {
            return base.Channel.GetCLK(token);
        }
        
        public bool SetCLK(string token, string clk) {
            return base.Channel.SetCLK(token, clk);
        }
        
        public int GetMaxRunningSources(string token) {
            return base.Channel.GetMaxRunningSources(token);
        }
        
        public WSTransactConnectionData GetConnectionData(string token) {
            return base.Channel.GetConnectionData(token);
        }
        
        public bool SetConnectionData(string token, WSTransactConnectionData connectionData) {
            return base.Channel.SetConnectionData(token, connectionData);
        }
        
        public bool RemoveConnectionData(string token, System.Guid id) {
            return base.Channel.RemoveConnectionData(token, id);
        }
        
        public WSTransactConnectionData[] GetMasters(string token) {
            return base.Channel.GetMasters(token);
        }
        
        public bool CreateMaster(string token, WSTransactConnectionData data) {
            return base.Channel.CreateMaster(token, data);
        }
        
        public bool DeleteMaster(string token, WSTransactConnectionData data) {
            return base.Channel.DeleteMaster(token, data);
        }
        
        public int GetDaysToKeepTransactions(string token) {
            return base.Channel.GetDaysToKeepTransactions(token);
        }
        
        public bool SetDaysToKeepTransactions(string token, int days) {
            return base.Channel.SetDaysToKeepTransactions(token, days);
        }
        
        public WSTransactSource[] GetSources(string token) {
            return base.Channel.GetSources(token);
        }
        
        public WSTransactSource GetSource(string token, System.Guid sourceId) {
            return base.Channel.GetSource(token, sourceId);
        }
        
        public WSTransactSourceState GetSourceState(string token, System.Guid sourceId) {
            return base.Channel.GetSourceState(token, sourceId);
        }
        
        public void SuspendSource(string token, System.Guid sourceId) {
            base.Channel.SuspendSource(token, sourceId);
        }
        
        public bool ResumeSource(string token, System.Guid sourceId) {
            return base.Channel.ResumeSource(token, sourceId);
        }
        
        public System.Guid CreateSource(string token, System.Guid providerId, string name, System.Guid configurationId, int daysToKeepTransactions, System.Guid eventConfigurationId, WSTransactProperty[] properties) {
            return base.Channel.CreateSource(token, providerId, name, configurationId, daysToKeepTransactions, eventConfigurationId, properties);
        }
        
        public bool UpdateSource(string token, System.Guid sourceId, string name, System.Guid configurationId, int daysToKeepTransactions, System.Guid eventConfigurationId, WSTransactProperty[] properties) {
            return base.Channel.UpdateSource(token, sourceId, name, configurationId, daysToKeepTransactions, eventConfigurationId, properties);
        }
        
        public bool DeleteSource(string token, System.Guid sourceId) {
            return base.Channel.DeleteSource(token, sourceId);
        }
        
        public WSTransactProperty[] GetPropertiesForSource(string token, System.Guid sourceId) {
            return base.Channel.GetPropertiesForSource(token, sourceId);
        }
        
        public bool SetPropertiesForSource(string token, System.Guid sourceId, WSTransactProperty[] properties) {
            return base.Channel.SetPropertiesForSource(token, sourceId, properties);
        }
        
        public System.Guid CreateConfiguration(string token, System.Guid providerId, string name, WSTransactProperty[] properties) {
            return base.Channel.CreateConfiguration(token, providerId, name, properties);
        }
        
        public bool UpdateConfiguration(string token, System.Guid configurationId, string name, WSTransactProperty[] properties) {
            return base.Channel.UpdateConfiguration(token, configurationId, name, properties);
        }
        
        public bool DeleteConfiguration(string token, System.Guid configurationId) {
            return base.Channel.DeleteConfiguration(token, configurationId);
        }
        
        public WSTransactConfiguration GetConfiguration(string token, System.Guid sourceId) {
            return base.Channel.GetConfiguration(token, sourceId);
        }
        
        public WSTransactProperty[] GetPropertiesForConfiguration(string token, System.Guid providerId, System.Guid configurationId) {
            return base.Channel.GetPropertiesForConfiguration(token, providerId, configurationId);
        }
        
        public bool SetPropertiesForConfiguration(string token, System.Guid configurationId, WSTransactProperty[] properties) {
            return base.Channel.SetPropertiesForConfiguration(token, configurationId, properties);
        }
        
        public WSTransactSource[] GetSourcesForConfiguration(string token, System.Guid configurationId) {
            return base.Channel.GetSourcesForConfiguration(token, configurationId);
        }
        
        public WSTransactProvider[] GetProviders(string token) {
            return base.Channel.GetProviders(token);
        }
        
        public WSTransactProvider GetProvider(string token, System.Guid providerId) {
            return base.Channel.GetProvider(token, providerId);
        }
        
        public WSTransactProvider GetProviderForSource(string token, System.Guid sourceId) {
            return base.Channel.GetProviderForSource(token, sourceId);
        }
        
        public WSTransactSource[] GetSourcesForProvider(string token, System.Guid providerId) {
            return base.Channel.GetSourcesForProvider(token, providerId);
        }
        
        public WSTransactConfiguration[] GetConfigurationsForProvider(string token, System.Guid providerId) {
            return base.Channel.GetConfigurationsForProvider(token, providerId);
        }
        
        public bool StartCapture(string token, System.Guid providerId, System.Guid sourceId) {
            return base.Channel.StartCapture(token, providerId, sourceId);
        }
        
        public byte[] StopCapture(string token, System.Guid providerId) {
            return base.Channel.StopCapture(token, providerId);
        }
        
        public int GetCaptureCount(string token, System.Guid providerId) {
            return base.Channel.GetCaptureCount(token, providerId);
        }
        
        public WSTransactProperty[] GetNameValueCollectionForSource(string token, System.Guid providerId, System.Guid sourceId) {
            return base.Channel.GetNameValueCollectionForSource(token, providerId, sourceId);
        }
        
        public WSTransactEvent[] GetEvents(string token) {
            return base.Channel.GetEvents(token);
        }
        
        public WSTransactEvent GetEvent(string token, System.Guid id) {
            return base.Channel.GetEvent(token, id);
        }
        
        public System.Guid CreateEvent(string token, WSTransactEvent eventObj) {
            return base.Channel.CreateEvent(token, eventObj);
        }
        
        public bool UpdateEvent(string token, WSTransactEvent eventObj) {
            return base.Channel.UpdateEvent(token, eventObj);
        }
        
        public bool DeleteEvent(string token, System.Guid id) {
            return base.Channel.DeleteEvent(token, id);
        }
        
        public WSTransactEventGroup[] GetEventGroups(string token) {
            return base.Channel.GetEventGroups(token);
        }
        
        public WSTransactEventGroup GetEventGroup(string token, System.Guid id) {
            return base.Channel.GetEventGroup(token, id);
        }
        
        public System.Guid CreateEventGroup(string token, WSTransactEventGroup eventGroupObj, WSTransactEvent[] events) {
            return base.Channel.CreateEventGroup(token, eventGroupObj, events);
        }
        
        public bool UpdateEventGroup(string token, WSTransactEventGroup eventGroupObj, WSTransactEvent[] events) {
            return base.Channel.UpdateEventGroup(token, eventGroupObj, events);
        }
        
        public bool DeleteEventGroup(string token, System.Guid id) {
            return base.Channel.DeleteEventGroup(token, id);
        }
        
        public WSTransactEvent[] GetEventsForGroup(string token, System.Guid groupID) {
            return base.Channel.GetEventsForGroup(token, groupID);
        }
        
        public WSTransactEventGroup[] GetGroupsForEvent(string token, System.Guid eventID) {
            return base.Channel.GetGroupsForEvent(token, eventID);
        }
        
        public WSTransactSource[] GetSourcesForGroup(string token, System.Guid groupID) {
            return base.Channel.GetSourcesForGroup(token, groupID);
        }
        
        public void SendGenericEvent(string token, System.Guid eventId, string host, int port, CommTypes commType) {
            base.Channel.SendGenericEvent(token, eventId, host, port, commType);
        }
    }
}
