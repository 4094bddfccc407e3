namespace VideoOS.EventServer.Communication.AlarmSecurity.Client {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmSecurityServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmSecurityServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ErrorDescriptionField;
        
        private AlarmSecurityFaultType ErrorReasonField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription {
            get {
                return this.ErrorDescriptionField;
            }
            set {
                this.ErrorDescriptionField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlarmSecurityFaultType ErrorReason {
            get {
                return this.ErrorReasonField;
            }
            set {
                this.ErrorReasonField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlarmSecurityClient : System.ServiceModel.ClientBase<IAlarmSecurity>, IAlarmSecurity {
        
        public AlarmSecurityClient() {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmSecurityClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId) {
            return base.Channel.GetUsersPermittedByObject(objectId);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList) {
            return base.Channel.GetUsersPermittedByObjectList(objectIdList);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(System.Guid type) {
            return base.Channel.GetUsersPermittedByKind(type);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(System.Guid type, string[] serverIds) {
            return base.Channel.GetUsersPermittedByKindOnServer(type, serverIds);
        }
        
        public VideoOS.Management.Common.Identity[] GetAllUsers() {
            return base.Channel.GetAllUsers();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AlarmSecurityTokenClient : System.ServiceModel.ClientBase<IAlarmSecurityToken>, IAlarmSecurityToken {
        
        public AlarmSecurityTokenClient() {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmSecurityTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId) {
            return base.Channel.GetUsersPermittedByObject(token, objectId);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObjectList(string token, string[] objectIdList) {
            return base.Channel.GetUsersPermittedByObjectList(token, objectIdList);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKind(string token, System.Guid type) {
            return base.Channel.GetUsersPermittedByKind(token, type);
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByKindOnServer(string token, System.Guid type, string[] serverIds) {
            return base.Channel.GetUsersPermittedByKindOnServer(token, type, serverIds);
        }
        
        public VideoOS.Management.Common.Identity[] GetAllUsers(string token) {
            return base.Channel.GetAllUsers(token);
        }
    }
}
