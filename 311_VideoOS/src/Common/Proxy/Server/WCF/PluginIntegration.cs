namespace VideoOS.Common.Proxy.Server.WCF {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;
    using VideoOS.Common.Messages;
    using VideoOS.Common.Data.VideoOS.Common.Messages;
    using VideoOS.Common.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PluginIntegration", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class PluginIntegration : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Guid IntegrationIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string IntegrationNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string IntegrationVersionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string ManufacturerNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid IntegrationId {
            get {
                return this.IntegrationIdField;
            }
            set {
                if ((this.IntegrationIdField.Equals(value) != true)) {
                    this.IntegrationIdField = value;
                    this.RaisePropertyChanged("IntegrationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationName {
            get {
                return this.IntegrationNameField;
            }
            set {
                if ((object.ReferenceEquals(this.IntegrationNameField, value) != true)) {
                    this.IntegrationNameField = value;
                    this.RaisePropertyChanged("IntegrationName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationVersion {
            get {
                return this.IntegrationVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.IntegrationVersionField, value) != true)) {
                    this.IntegrationVersionField = value;
                    this.RaisePropertyChanged("IntegrationVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturerName {
            get {
                return this.ManufacturerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerNameField, value) != true)) {
                    this.ManufacturerNameField = value;
                    this.RaisePropertyChanged("ManufacturerName");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) 
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
