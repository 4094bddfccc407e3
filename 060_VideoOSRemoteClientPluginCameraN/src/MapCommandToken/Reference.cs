namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TypeChanged", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    [System.SerializableAttribute()]
    public class TypeChanged : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ChangedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimestampField;
        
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
        public bool Changed {
            get {
                return this.ChangedField;
            }
            set {
                if ((this.ChangedField.Equals(value) != true)) {
                    this.ChangedField = value;
                    this.RaisePropertyChanged("Changed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp {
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VisualElementChange", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    [System.SerializableAttribute()]
    public class VisualElementChange : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DeletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VisualElement VisualElementField;
        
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
        public bool Deleted {
            get {
                return this.DeletedField;
            }
            set {
                if ((this.DeletedField.Equals(value) != true)) {
                    this.DeletedField = value;
                    this.RaisePropertyChanged("Deleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VisualElement VisualElement {
            get {
                return this.VisualElementField;
            }
            set {
                if ((object.ReferenceEquals(this.VisualElementField, value) != true)) {
                    this.VisualElementField = value;
                    this.RaisePropertyChanged("VisualElement");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MapCommandToken2Client : System.ServiceModel.ClientBase<IMapCommandToken2>, IMapCommandToken2 {
        
        public MapCommandToken2Client() {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandToken2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandToken2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VisualElement CreateObject(string token, VisualElement visualElement) {
            return base.Channel.CreateObject(token, visualElement);
        }
        
        public VisualElement[] CreateObjects(string token, VisualElement[] visualElements) {
            return base.Channel.CreateObjects(token, visualElements);
        }
        
        public System.DateTime UpdateObject(string token, VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(token, visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(token, visualElements, force);
        }
        
        public System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(token, ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(token, ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(token, ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VisualElement GetObject(string token, string ID, string visualOwnerID) {
            return base.Channel.GetObject(token, ID, visualOwnerID);
        }
        
        public TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(token, type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VisualElement[] GetAllObjectsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(token, ID);
        }
        
        public VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(token, area);
        }
        
        public TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(token, ID);
        }
        
        public VisualElement[] DeleteObject(string token, VisualElement visualElement) {
            return base.Channel.DeleteObject(token, visualElement);
        }
        
        public VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(token, elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(token, ID, visualOwnerID, recursive);
        }
        
        public MapPlugIn[] GetPlugIns(string token) {
            return base.Channel.GetPlugIns(token);
        }
        
        public MapPlugInItems GetPlugInItems(string token) {
            return base.Channel.GetPlugInItems(token);
        }
        
        public MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(token, timestamp, timeout);
        }
        
        public void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(token, typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(string token, System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(token, type, iconID);
        }
        
        public TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(token, types, timestamp, timeout);
        }
        
        public VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(token, includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
