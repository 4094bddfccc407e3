namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PanoramicLensInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class PanoramicLensInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraMountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ImmerVisionInfo ImmerVisionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PanoramicLensEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PanoramicLensTypeField;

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
        public string CameraMount {
            get {
                return this.CameraMountField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraMountField, value) != true)) {
                    this.CameraMountField = value;
                    this.RaisePropertyChanged("CameraMount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ImmerVisionInfo ImmerVision {
            get {
                return this.ImmerVisionField;
            }
            set {
                if ((object.ReferenceEquals(this.ImmerVisionField, value) != true)) {
                    this.ImmerVisionField = value;
                    this.RaisePropertyChanged("ImmerVision");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PanoramicLensEnabled {
            get {
                return this.PanoramicLensEnabledField;
            }
            set {
                if ((this.PanoramicLensEnabledField.Equals(value) != true)) {
                    this.PanoramicLensEnabledField = value;
                    this.RaisePropertyChanged("PanoramicLensEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PanoramicLensType {
            get {
                return this.PanoramicLensTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.PanoramicLensTypeField, value) != true)) {
                    this.PanoramicLensTypeField = value;
                    this.RaisePropertyChanged("PanoramicLensType");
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
