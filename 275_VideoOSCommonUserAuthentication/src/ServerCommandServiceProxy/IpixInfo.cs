namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IpixInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class IpixInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CeilingMountedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private HemisphereInfo HemisphereField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PositionInfo HomepositionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IpixEnabledField;

        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        public bool CeilingMounted {
            get {
                return this.CeilingMountedField;
            }
            set {
                if ((this.CeilingMountedField.Equals(value) != true)) {
                    this.CeilingMountedField = value;
                    this.RaisePropertyChanged("CeilingMounted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HemisphereInfo Hemisphere {
            get {
                return this.HemisphereField;
            }
            set {
                if ((object.ReferenceEquals(this.HemisphereField, value) != true)) {
                    this.HemisphereField = value;
                    this.RaisePropertyChanged("Hemisphere");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PositionInfo Homeposition {
            get {
                return this.HomepositionField;
            }
            set {
                if ((object.ReferenceEquals(this.HomepositionField, value) != true)) {
                    this.HomepositionField = value;
                    this.RaisePropertyChanged("Homeposition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IpixEnabled {
            get {
                return this.IpixEnabledField;
            }
            set {
                if ((this.IpixEnabledField.Equals(value) != true)) {
                    this.IpixEnabledField = value;
                    this.RaisePropertyChanged("IpixEnabled");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
