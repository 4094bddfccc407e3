namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PtzInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class PtzInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CapabilityInfo[] CapabilitiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditPresetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsCenterOnPositionInViewSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPtzCenterAndZoomToRectangleSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPtzDiagonalSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPtzHomeSupportedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PresetInfo[] PresetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PtzEnabledField;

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
        public CapabilityInfo[] Capabilities {
            get {
                return this.CapabilitiesField;
            }
            set {
                if ((object.ReferenceEquals(this.CapabilitiesField, value) != true)) {
                    this.CapabilitiesField = value;
                    this.RaisePropertyChanged("Capabilities");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditPreset {
            get {
                return this.EditPresetField;
            }
            set {
                if ((this.EditPresetField.Equals(value) != true)) {
                    this.EditPresetField = value;
                    this.RaisePropertyChanged("EditPreset");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCenterOnPositionInViewSupported {
            get {
                return this.IsCenterOnPositionInViewSupportedField;
            }
            set {
                if ((this.IsCenterOnPositionInViewSupportedField.Equals(value) != true)) {
                    this.IsCenterOnPositionInViewSupportedField = value;
                    this.RaisePropertyChanged("IsCenterOnPositionInViewSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzCenterAndZoomToRectangleSupported {
            get {
                return this.IsPtzCenterAndZoomToRectangleSupportedField;
            }
            set {
                if ((this.IsPtzCenterAndZoomToRectangleSupportedField.Equals(value) != true)) {
                    this.IsPtzCenterAndZoomToRectangleSupportedField = value;
                    this.RaisePropertyChanged("IsPtzCenterAndZoomToRectangleSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzDiagonalSupported {
            get {
                return this.IsPtzDiagonalSupportedField;
            }
            set {
                if ((this.IsPtzDiagonalSupportedField.Equals(value) != true)) {
                    this.IsPtzDiagonalSupportedField = value;
                    this.RaisePropertyChanged("IsPtzDiagonalSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzHomeSupported {
            get {
                return this.IsPtzHomeSupportedField;
            }
            set {
                if ((this.IsPtzHomeSupportedField.Equals(value) != true)) {
                    this.IsPtzHomeSupportedField = value;
                    this.RaisePropertyChanged("IsPtzHomeSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PresetInfo[] Presets {
            get {
                return this.PresetsField;
            }
            set {
                if ((object.ReferenceEquals(this.PresetsField, value) != true)) {
                    this.PresetsField = value;
                    this.RaisePropertyChanged("Presets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PtzEnabled {
            get {
                return this.PtzEnabledField;
            }
            set {
                if ((this.PtzEnabledField.Equals(value) != true)) {
                    this.PtzEnabledField = value;
                    this.RaisePropertyChanged("PtzEnabled");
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
