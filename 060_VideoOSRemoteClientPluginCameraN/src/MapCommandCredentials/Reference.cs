namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    internal class MapPlugInItem : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MapPlugInContextMenuItem[] ContextMenuField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IconField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ItemTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParentIDField;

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
        internal MapPlugInContextMenuItem[] ContextMenu {
            get {
                return this.ContextMenuField;
            }
            set {
                if ((object.ReferenceEquals(this.ContextMenuField, value) != true)) {
                    this.ContextMenuField = value;
                    this.RaisePropertyChanged("ContextMenu");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID {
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
        internal System.Guid Icon {
            get {
                return this.IconField;
            }
            set {
                if ((this.IconField.Equals(value) != true)) {
                    this.IconField = value;
                    this.RaisePropertyChanged("Icon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.Guid ItemType {
            get {
                return this.ItemTypeField;
            }
            set {
                if ((this.ItemTypeField.Equals(value) != true)) {
                    this.ItemTypeField = value;
                    this.RaisePropertyChanged("ItemType");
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
        internal string ParentID {
            get {
                return this.ParentIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentIDField, value) != true)) {
                    this.ParentIDField = value;
                    this.RaisePropertyChanged("ParentID");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInContextMenuItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    internal class MapPlugInContextMenuItem : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CheckedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContextMenuIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] IconField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsCheckableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MapPlugInContextMenuItem[] SubMenuItemsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextField;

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
        internal bool Checked {
            get {
                return this.CheckedField;
            }
            set {
                if ((this.CheckedField.Equals(value) != true)) {
                    this.CheckedField = value;
                    this.RaisePropertyChanged("Checked");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ContextMenuID {
            get {
                return this.ContextMenuIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ContextMenuIDField, value) != true)) {
                    this.ContextMenuIDField = value;
                    this.RaisePropertyChanged("ContextMenuID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                if ((this.EnabledField.Equals(value) != true)) {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal byte[] Icon {
            get {
                return this.IconField;
            }
            set {
                if ((object.ReferenceEquals(this.IconField, value) != true)) {
                    this.IconField = value;
                    this.RaisePropertyChanged("Icon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsCheckable {
            get {
                return this.IsCheckableField;
            }
            set {
                if ((this.IsCheckableField.Equals(value) != true)) {
                    this.IsCheckableField = value;
                    this.RaisePropertyChanged("IsCheckable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal MapPlugInContextMenuItem[] SubMenuItems {
            get {
                return this.SubMenuItemsField;
            }
            set {
                if ((object.ReferenceEquals(this.SubMenuItemsField, value) != true)) {
                    this.SubMenuItemsField = value;
                    this.RaisePropertyChanged("SubMenuItems");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Text {
            get {
                return this.TextField;
            }
            set {
                if ((object.ReferenceEquals(this.TextField, value) != true)) {
                    this.TextField = value;
                    this.RaisePropertyChanged("Text");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="TypeChanged", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class TypeChanged : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ChangedField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TimestampField;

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
        internal bool Changed {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="VisualElementChange", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class VisualElementChange : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DeletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VisualElement VisualElementField;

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
        internal bool Deleted {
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
        internal VisualElement VisualElement {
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class MapCommandCredentialsClient : System.ServiceModel.ClientBase<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.IMapCommandCredentials>, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.IMapCommandCredentials {
        
        public MapCommandCredentialsClient() {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandCredentialsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MapCommandCredentialsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement CreateObject(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement visualElement) {
            return base.Channel.CreateObject(visualElement);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] CreateObjects(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] visualElements) {
            return base.Channel.CreateObjects(visualElements);
        }
        
        public System.DateTime UpdateObject(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement visualElement, bool force) {
            return base.Channel.UpdateObject(visualElement, force);
        }
        
        public System.DateTime[] UpdateObjects(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] visualElements, bool force) {
            return base.Channel.UpdateObjects(visualElements, force);
        }
        
        public System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateName(ID, visualOwnerID, name, timestamp, force);
        }
        
        public System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds bounds, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateBounds(ID, visualOwnerID, bounds, timestamp, force);
        }
        
        public System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force) {
            return base.Channel.UpdateDisplayXML(ID, visualOwnerID, displayXML, timestamp, force);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement GetObject(string ID, string visualOwnerID) {
            return base.Channel.GetObject(ID, visualOwnerID);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot) {
            return base.Channel.GetAllObjectsOfType(type, relationType, ID, maxLevels, includeRoot);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] GetAllObjectsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectsOnVisualElement(ID);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] GetObjectsWithinGPSArea(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds area) {
            return base.Channel.GetObjectsWithinGPSArea(area);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID[] GetAllObjectIDsOnVisualElement(string ID) {
            return base.Channel.GetAllObjectIDsOnVisualElement(ID);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] DeleteObject(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement visualElement) {
            return base.Channel.DeleteObject(visualElement);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] DeleteObjects(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] elementsToDelete) {
            return base.Channel.DeleteObjects(elementsToDelete);
        }
        
        public void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive) {
            base.Channel.DeleteObjectAndChildObjects(ID, visualOwnerID, recursive);
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] GetPlugIns() {
            return base.Channel.GetPlugIns();
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItems() {
            return base.Channel.GetPlugInItems();
        }
        
        public VideoOS.EventServer.Communication.Map.Client.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout) {
            return base.Channel.GetPlugInItemChanges(timestamp, timeout);
        }
        
        public void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID) {
            base.Channel.ActivatePlugInAction(typeID, itemID, actionID);
        }
        
        public byte[] GetIconData(System.Guid type, System.Guid iconID) {
            return base.Channel.GetIconData(type, iconID);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout) {
            return base.Channel.GetTypeChanged(types, timestamp, timeout);
        }
        
        public VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout) {
            return base.Channel.GetVisualElementChanges(includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
