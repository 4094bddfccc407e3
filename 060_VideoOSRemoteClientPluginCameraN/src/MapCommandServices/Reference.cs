namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VisualElement", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class VisualElement : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds BoundsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DisplayXMLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID IDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID RelationIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimestampField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID VisualOwnerIDField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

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
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds Bounds {
            get {
                return this.BoundsField;
            }
            set {
                if ((object.ReferenceEquals(this.BoundsField, value) != true)) {
                    this.BoundsField = value;
                    this.RaisePropertyChanged("Bounds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayXML {
            get {
                return this.DisplayXMLField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayXMLField, value) != true)) {
                    this.DisplayXMLField = value;
                    this.RaisePropertyChanged("DisplayXML");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID ID {
            get {
                return this.IDField;
            }
            set {
                if ((object.ReferenceEquals(this.IDField, value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID RelationID {
            get {
                return this.RelationIDField;
            }
            set {
                if ((object.ReferenceEquals(this.RelationIDField, value) != true)) {
                    this.RelationIDField = value;
                    this.RaisePropertyChanged("RelationID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime Timestamp {
            get {
                return this.TimestampField;
            }
            set {
                if ((this.TimestampField.Equals(value) != true)) {
                    this.TimestampField = value;
                    this.RaisePropertyChanged("Timestamp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID VisualOwnerID {
            get {
                return this.VisualOwnerIDField;
            }
            set {
                if ((object.ReferenceEquals(this.VisualOwnerIDField, value) != true)) {
                    this.VisualOwnerIDField = value;
                    this.RaisePropertyChanged("VisualOwnerID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler combined = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, combined, propertyChanged2);
                } while ((object.ReferenceEquals(propertyChanged, propertyChanged2) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler removed = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, removed, propertyChanged2);
                } while ((object.ReferenceEquals(propertyChanged, propertyChanged2) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bounds", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class Bounds : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsRealGPSField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position LowerRightPositionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position UpperLeftOrCenterPositionField;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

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
        internal bool IsRealGPS {
            get {
                return this.IsRealGPSField;
            }
            set {
                if ((this.IsRealGPSField.Equals(value) != true)) {
                    this.IsRealGPSField = value;
                    this.RaisePropertyChanged("IsRealGPS");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position LowerRightPosition {
            get {
                return this.LowerRightPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.LowerRightPositionField, value) != true)) {
                    this.LowerRightPositionField = value;
                    this.RaisePropertyChanged("LowerRightPosition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position UpperLeftOrCenterPosition {
            get {
                return this.UpperLeftOrCenterPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.UpperLeftOrCenterPositionField, value) != true)) {
                    this.UpperLeftOrCenterPositionField = value;
                    this.RaisePropertyChanged("UpperLeftOrCenterPosition");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler combined = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, combined, propertyChanged2);
                } while ((object.ReferenceEquals(propertyChanged, propertyChanged2) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler removed = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, removed, propertyChanged2);
                } while ((object.ReferenceEquals(propertyChanged, propertyChanged2) != true));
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
