namespace VideoOS.Mobile.InstallerWizard.CorporateBasicLogin
{
    using TimeDuration = VideoOS.WebService.Common.ServerCommandService.TimeDuration;

    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    #pragma warning disable 1591

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    [DataContractAttribute(Name="ProductInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ProductInfo : object, IExtensibleDataObject, INotifyPropertyChanged {

        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;

        [OptionalFieldAttribute()]
        private string BuildConfigurationField;

        [OptionalFieldAttribute()]
        private System.DateTime BuildDateField;

        [OptionalFieldAttribute()]
        private string BuildNumberField;

        [OptionalFieldAttribute()]
        private string MajorVersionField;

        [OptionalFieldAttribute()]
        private string MinorVersionField;

        [OptionalFieldAttribute()]
        private System.Guid ProductLineField;

        [OptionalFieldAttribute()]
        private string ProductNameField;

        [OptionalFieldAttribute()]
        private string ServiceVersionField;

        [OptionalFieldAttribute()]
        private System.Guid SubProductField;

        [OptionalFieldAttribute()]
        private System.Guid VendorIdField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string BuildConfiguration {
            get {
                return this.BuildConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.BuildConfigurationField, value) != true)) {
                    this.BuildConfigurationField = value;
                    this.RaisePropertyChanged("BuildConfiguration");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime BuildDate {
            get {
                return this.BuildDateField;
            }
            set {
                if ((this.BuildDateField.Equals(value) != true)) {
                    this.BuildDateField = value;
                    this.RaisePropertyChanged("BuildDate");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string BuildNumber {
            get {
                return this.BuildNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.BuildNumberField, value) != true)) {
                    this.BuildNumberField = value;
                    this.RaisePropertyChanged("BuildNumber");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string MajorVersion {
            get {
                return this.MajorVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.MajorVersionField, value) != true)) {
                    this.MajorVersionField = value;
                    this.RaisePropertyChanged("MajorVersion");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string MinorVersion {
            get {
                return this.MinorVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.MinorVersionField, value) != true)) {
                    this.MinorVersionField = value;
                    this.RaisePropertyChanged("MinorVersion");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid ProductLine {
            get {
                return this.ProductLineField;
            }
            set {
                if ((this.ProductLineField.Equals(value) != true)) {
                    this.ProductLineField = value;
                    this.RaisePropertyChanged("ProductLine");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true)) {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string ServiceVersion {
            get {
                return this.ServiceVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.ServiceVersionField, value) != true)) {
                    this.ServiceVersionField = value;
                    this.RaisePropertyChanged("ServiceVersion");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid SubProduct {
            get {
                return this.SubProductField;
            }
            set {
                if ((this.SubProductField.Equals(value) != true)) {
                    this.SubProductField = value;
                    this.RaisePropertyChanged("SubProduct");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid VendorId {
            get {
                return this.VendorIdField;
            }
            set {
                if ((this.VendorIdField.Equals(value) != true)) {
                    this.VendorIdField = value;
                    this.RaisePropertyChanged("VendorId");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    [DataContractAttribute(Name="SmartClientVersion", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SmartClientVersion : object, IExtensibleDataObject, INotifyPropertyChanged {

        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;

        [OptionalFieldAttribute()]
        private int BetaField;

        [OptionalFieldAttribute()]
        private string DisplayNameField;

        [OptionalFieldAttribute()]
        private bool ForceUpgradeField;

        [OptionalFieldAttribute()]
        private int MajorField;

        [OptionalFieldAttribute()]
        private int MinorField;

        [OptionalFieldAttribute()]
        private string RevisionField;

        [OptionalFieldAttribute()]
        private UpgradeInfo UpgradeInfoField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int Beta {
            get {
                return this.BetaField;
            }
            set {
                if ((this.BetaField.Equals(value) != true)) {
                    this.BetaField = value;
                    this.RaisePropertyChanged("Beta");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged("DisplayName");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool ForceUpgrade {
            get {
                return this.ForceUpgradeField;
            }
            set {
                if ((this.ForceUpgradeField.Equals(value) != true)) {
                    this.ForceUpgradeField = value;
                    this.RaisePropertyChanged("ForceUpgrade");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int Major {
            get {
                return this.MajorField;
            }
            set {
                if ((this.MajorField.Equals(value) != true)) {
                    this.MajorField = value;
                    this.RaisePropertyChanged("Major");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int Minor {
            get {
                return this.MinorField;
            }
            set {
                if ((this.MinorField.Equals(value) != true)) {
                    this.MinorField = value;
                    this.RaisePropertyChanged("Minor");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Revision {
            get {
                return this.RevisionField;
            }
            set {
                if ((object.ReferenceEquals(this.RevisionField, value) != true)) {
                    this.RevisionField = value;
                    this.RaisePropertyChanged("Revision");
                }
            }
        }
        
        [DataMemberAttribute()]
        public UpgradeInfo UpgradeInfo {
            get {
                return this.UpgradeInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.UpgradeInfoField, value) != true)) {
                    this.UpgradeInfoField = value;
                    this.RaisePropertyChanged("UpgradeInfo");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    [DataContractAttribute(Name="UpgradeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class UpgradeInfo : object, IExtensibleDataObject, INotifyPropertyChanged {

        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;

        [OptionalFieldAttribute()]
        private string HostnameField;

        [OptionalFieldAttribute()]
        private string MessageField;

        [OptionalFieldAttribute()]
        private string PathField;

        [OptionalFieldAttribute()]
        private int PortField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Hostname {
            get {
                return this.HostnameField;
            }
            set {
                if ((object.ReferenceEquals(this.HostnameField, value) != true)) {
                    this.HostnameField = value;
                    this.RaisePropertyChanged("Hostname");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                if ((object.ReferenceEquals(this.PathField, value) != true)) {
                    this.PathField = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int Port {
            get {
                return this.PortField;
            }
            set {
                if ((this.PortField.Equals(value) != true)) {
                    this.PortField = value;
                    this.RaisePropertyChanged("Port");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [SerializableAttribute()]
    [DataContractAttribute(Name="LoginInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginInfo : object, IExtensibleDataObject, INotifyPropertyChanged {

        [NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;

        [OptionalFieldAttribute()]
        private System.DateTime RegistrationTimeField;

        [OptionalFieldAttribute()]
        private TimeDuration TimeToLiveField;

        [OptionalFieldAttribute()]
        private bool TimeToLiveLimitedField;

        [OptionalFieldAttribute()]
        private string TokenField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime RegistrationTime {
            get {
                return this.RegistrationTimeField;
            }
            set {
                if ((this.RegistrationTimeField.Equals(value) != true)) {
                    this.RegistrationTimeField = value;
                    this.RaisePropertyChanged("RegistrationTime");
                }
            }
        }
        
        [DataMemberAttribute()]
        public TimeDuration TimeToLive {
            get {
                return this.TimeToLiveField;
            }
            set {
                if ((object.ReferenceEquals(this.TimeToLiveField, value) != true)) {
                    this.TimeToLiveField = value;
                    this.RaisePropertyChanged("TimeToLive");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool TimeToLiveLimited {
            get {
                return this.TimeToLiveLimitedField;
            }
            set {
                if ((this.TimeToLiveLimitedField.Equals(value) != true)) {
                    this.TimeToLiveLimitedField = value;
                    this.RaisePropertyChanged("TimeToLiveLimited");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Token {
            get {
                return this.TokenField;
            }
            set {
                if ((object.ReferenceEquals(this.TokenField, value) != true)) {
                    this.TokenField = value;
                    this.RaisePropertyChanged("Token");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler value2 =
                        (System.ComponentModel.PropertyChangedEventHandler) Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, value2, propertyChangedEventHandler2);
                } while ((object) propertyChangedEventHandler != (object) propertyChangedEventHandler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
