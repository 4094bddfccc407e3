namespace VideoOS.Server.ServiceChannel
{
    using System.Runtime.Serialization;
    using System;
    
    
    // GeneratedCode and DebuggerStepThrough stand on the message creator's part of this class.
    [System.Runtime.Serialization.DataContractAttribute(Name="SCHmessage", Namespace="urn:videoos:contracts:servicechannel:main:common:1")]
    public partial class SCHmessage : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime CreatedField;

        private SCHmessageDataItem[] DataItemsField;
        
        private int MessageIDField;
        
        private string MsgTypeNameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created {
            get {
                return this.CreatedField;
            }
            set {
                this.CreatedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCHmessageDataItem[] DataItems {
            get {
                return this.DataItemsField;
            }
            set {
                this.DataItemsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MessageID {
            get {
                return this.MessageIDField;
            }
            set {
                this.MessageIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MsgTypeName {
            get {
                return this.MsgTypeNameField;
            }
            set {
                this.MsgTypeNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SCHmessageDataItem", Namespace="urn:videoos:contracts:servicechannel:main:common:1")]
    public class SCHmessageDataItem : object, System.Runtime.Serialization.IExtensibleDataObject {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string KeyField;

        private string ValueField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
}

namespace VideoOS.Server.ServiceChannel
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]    
    public class SCHMessageCreatorManagerClient : System.ServiceModel.ClientBase<ISCHMessageCreatorManager>, ISCHMessageCreatorManager {
        
        public SCHMessageCreatorManagerClient() {
        }
        
        public SCHMessageCreatorManagerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SCHMessageCreatorManagerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SCHMessageCreatorManagerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SCHMessageCreatorManagerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public CreateMessagesMsgOut CreateMessages(SCHmessage[] messages) {
            return base.Channel.CreateMessages(messages);
        }
    }
}
