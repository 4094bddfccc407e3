using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken
{
    #region Helper classes

    [Serializable]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "VisualElement", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElement : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        [NonSerialized]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        [global::System.Runtime.Serialization.OptionalField()]
        private Bounds BoundsField;

        [global::System.Runtime.Serialization.OptionalField()]
        private string DisplayXMLField;

        [global::System.Runtime.Serialization.OptionalField()]
        private TypeID IDField;

        [global::System.Runtime.Serialization.OptionalField()]
        private string NameField;

        [global::System.Runtime.Serialization.OptionalField()]
        private TypeID RelationIDField;

        [global::System.Runtime.Serialization.OptionalField()]
        private System.DateTime TimestampField;

        [global::System.Runtime.Serialization.OptionalField()]
        private TypeID VisualOwnerIDField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Bounds Bounds
        {
            get
            {
                return this.BoundsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.BoundsField, value) != true))
                {
                    this.BoundsField = value;
                    this.RaisePropertyChanged("Bounds");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayXML
        {
            get
            {
                return this.DisplayXMLField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DisplayXMLField, value) != true))
                {
                    this.DisplayXMLField = value;
                    this.RaisePropertyChanged("DisplayXML");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TypeID ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.IDField, value) != true))
                {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.NameField, value) != true))
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TypeID RelationID
        {
            get
            {
                return this.RelationIDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.RelationIDField, value) != true))
                {
                    this.RelationIDField = value;
                    this.RaisePropertyChanged("RelationID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp
        {
            get
            {
                return this.TimestampField;
            }
            set
            {
                if ((this.TimestampField.Equals(value) != true))
                {
                    this.TimestampField = value;
                    this.RaisePropertyChanged("Timestamp");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TypeID VisualOwnerID
        {
            get
            {
                return this.VisualOwnerIDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.VisualOwnerIDField, value) != true))
                {
                    this.VisualOwnerIDField = value;
                    this.RaisePropertyChanged("VisualOwnerID");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "Bounds", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Bounds : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        [NonSerialized]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        [global::System.Runtime.Serialization.OptionalField()]
        private bool IsRealGPSField;

        [global::System.Runtime.Serialization.OptionalField()]
        private Position LowerRightPositionField;

        [global::System.Runtime.Serialization.OptionalField()]
        private Position UpperLeftOrCenterPositionField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRealGPS
        {
            get
            {
                return this.IsRealGPSField;
            }
            set
            {
                if ((this.IsRealGPSField.Equals(value) != true))
                {
                    this.IsRealGPSField = value;
                    this.RaisePropertyChanged("IsRealGPS");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Position LowerRightPosition
        {
            get
            {
                return this.LowerRightPositionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LowerRightPositionField, value) != true))
                {
                    this.LowerRightPositionField = value;
                    this.RaisePropertyChanged("LowerRightPosition");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Position UpperLeftOrCenterPosition
        {
            get
            {
                return this.UpperLeftOrCenterPositionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.UpperLeftOrCenterPositionField, value) != true))
                {
                    this.UpperLeftOrCenterPositionField = value;
                    this.RaisePropertyChanged("UpperLeftOrCenterPosition");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "TypeID", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class TypeID : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        [NonSerialized]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [global::System.ComponentModel.Browsable(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        [global::System.Runtime.Serialization.OptionalField()]
        private string IDField;

        [global::System.Runtime.Serialization.OptionalField()]
        private Guid ServerIDField;

        [global::System.Runtime.Serialization.OptionalField()]
        private Guid TypeField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.IDField, value) != true))
                {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Guid ServerID
        {
            get
            {
                return this.ServerIDField;
            }
            set
            {
                if ((this.ServerIDField.Equals(value) != true))
                {
                    this.ServerIDField = value;
                    this.RaisePropertyChanged("ServerID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Guid Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                if ((this.TypeField.Equals(value) != true))
                {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    #endregion
}
