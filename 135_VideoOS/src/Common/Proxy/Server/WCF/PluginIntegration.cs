namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PluginIntegration", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class PluginIntegration : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IntegrationIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntegrationNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntegrationVersionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManufacturerNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowIntegrationRegistrationField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid IntegrationId
        {
            get
            {
                return this.IntegrationIdField;
            }
            set
            {
                if ((this.IntegrationIdField.Equals(value) != true))
                {
                    this.IntegrationIdField = value;
                    this.RaisePropertyChanged("IntegrationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationName
        {
            get
            {
                return this.IntegrationNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.IntegrationNameField, value) != true))
                {
                    this.IntegrationNameField = value;
                    this.RaisePropertyChanged("IntegrationName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationVersion
        {
            get
            {
                return this.IntegrationVersionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.IntegrationVersionField, value) != true))
                {
                    this.IntegrationVersionField = value;
                    this.RaisePropertyChanged("IntegrationVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturerName
        {
            get
            {
                return this.ManufacturerNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ManufacturerNameField, value) != true))
                {
                    this.ManufacturerNameField = value;
                    this.RaisePropertyChanged("ManufacturerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowIntegrationRegistration
        {
            get
            {
                return this.AllowIntegrationRegistrationField;
            }
            set
            {
                if ((this.AllowIntegrationRegistrationField.Equals(value) != true))
                {
                    this.AllowIntegrationRegistrationField = value;
                    this.RaisePropertyChanged("AllowIntegrationRegistration");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
