namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    
    
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DebuggerStepThrough(), Serializable(), DataContract(Name="VisualElement", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class VisualElement : object, IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerialized()]
        private ExtensionDataObject extensionDataField;
        
        [OptionalField()]
        private Bounds BoundsField;
        
        [OptionalField()]
        private string DisplayXMLField;
        
        [OptionalField()]
        private TypeID IDField;
        
        [OptionalField()]
        private string NameField;
        
        [OptionalField()]
        private TypeID RelationIDField;
        
        [OptionalField()]
        private System.DateTime TimestampField;
        
        [OptionalField()]
        private TypeID VisualOwnerIDField;
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMember()]
        internal Bounds Bounds {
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
        
        [DataMember()]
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
        
        [DataMember()]
        internal TypeID ID {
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
        
        [DataMember()]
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
        
        [DataMember()]
        internal TypeID RelationID {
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
        
        [DataMember()]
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
        
        [DataMember()]
        internal TypeID VisualOwnerID {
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
