namespace Calbevia.AxWrapper.ServerCommand {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ProductInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productNameField;
        
        private System.Guid productLineField;
        
        private System.Guid vendorIdField;
        
        private System.Guid subProductField;
        
        private string majorVersionField;
        
        private string minorVersionField;
        
        private string serviceVersionField;
        
        private string buildConfigurationField;
        
        private string buildNumberField;
        
        private System.DateTime buildDateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
                this.RaisePropertyChanged("ProductName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.Guid ProductLine {
            get {
                return this.productLineField;
            }
            set {
                this.productLineField = value;
                this.RaisePropertyChanged("ProductLine");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.Guid VendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
                this.RaisePropertyChanged("VendorId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.Guid SubProduct {
            get {
                return this.subProductField;
            }
            set {
                this.subProductField = value;
                this.RaisePropertyChanged("SubProduct");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
                this.RaisePropertyChanged("MajorVersion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
                this.RaisePropertyChanged("MinorVersion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string ServiceVersion {
            get {
                return this.serviceVersionField;
            }
            set {
                this.serviceVersionField = value;
                this.RaisePropertyChanged("ServiceVersion");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string BuildConfiguration {
            get {
                return this.buildConfigurationField;
            }
            set {
                this.buildConfigurationField = value;
                this.RaisePropertyChanged("BuildConfiguration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string BuildNumber {
            get {
                return this.buildNumberField;
            }
            set {
                this.buildNumberField = value;
                this.RaisePropertyChanged("BuildNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public System.DateTime BuildDate {
            get {
                return this.buildDateField;
            }
            set {
                this.buildDateField = value;
                this.RaisePropertyChanged("BuildDate");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ClientProfileSetting : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string keyField;
        
        private string valueField;
        
        private bool lockedField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
                this.RaisePropertyChanged("Key");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
                this.RaisePropertyChanged("Locked");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="GetVersion", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class GetVersionRequest {
        
        public GetVersionRequest() {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="GetVersionResponse", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class GetVersionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public int GetVersionResult;
        
        public GetVersionResponse() {
        }
        
        public GetVersionResponse(int GetVersionResult) {
            this.GetVersionResult = GetVersionResult;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="GetServerVersion", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class GetServerVersionRequest {
        
        public GetServerVersionRequest() {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true, WrapperName="GetServerVersionResponse", WrapperNamespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class GetServerVersionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", Order=0)]
        public string GetServerVersionResult;
        
        public GetServerVersionResponse() {
        }
        
        public GetServerVersionResponse(string GetServerVersionResult) {
            this.GetServerVersionResult = GetServerVersionResult;
        }
    }
}
