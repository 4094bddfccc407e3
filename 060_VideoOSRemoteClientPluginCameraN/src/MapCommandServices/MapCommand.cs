using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;

using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices
{
    #region Helper classes

    [Serializable]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "MapPlugInContextMenuItem", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    internal class MapPlugInContextMenuItem : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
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
        private bool CheckedField;

        [global::System.Runtime.Serialization.OptionalField()]
        private string ContextMenuIDField;

        [global::System.Runtime.Serialization.OptionalField()]
        private bool EnabledField;

        [global::System.Runtime.Serialization.OptionalField()]
        private byte[] IconField;

        [global::System.Runtime.Serialization.OptionalField()]
        private bool IsCheckableField;

        [global::System.Runtime.Serialization.OptionalField()]
        private MapPlugInContextMenuItem[] SubMenuItemsField;

        [global::System.Runtime.Serialization.OptionalField()]
        private string TextField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Checked
        {
            get
            {
                return this.CheckedField;
            }
            set
            {
                if ((this.CheckedField.Equals(value) != true))
                {
                    this.CheckedField = value;
                    this.RaisePropertyChanged("Checked");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal string ContextMenuID
        {
            get
            {
                return this.ContextMenuIDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ContextMenuIDField, value) != true))
                {
                    this.ContextMenuIDField = value;
                    this.RaisePropertyChanged("ContextMenuID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Enabled
        {
            get
            {
                return this.EnabledField;
            }
            set
            {
                if ((this.EnabledField.Equals(value) != true))
                {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal byte[] Icon
        {
            get
            {
                return this.IconField;
            }
            set
            {
                if ((object.ReferenceEquals(this.IconField, value) != true))
                {
                    this.IconField = value;
                    this.RaisePropertyChanged("Icon");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsCheckable
        {
            get
            {
                return this.IsCheckableField;
            }
            set
            {
                if ((this.IsCheckableField.Equals(value) != true))
                {
                    this.IsCheckableField = value;
                    this.RaisePropertyChanged("IsCheckable");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal MapPlugInContextMenuItem[] SubMenuItems
        {
            get
            {
                return this.SubMenuItemsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SubMenuItemsField, value) != true))
                {
                    this.SubMenuItemsField = value;
                    this.RaisePropertyChanged("SubMenuItems");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal string Text
        {
            get
            {
                return this.TextField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TextField, value) != true))
                {
                    this.TextField = value;
                    this.RaisePropertyChanged("Text");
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
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "TypeChanged", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class TypeChanged : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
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
        private bool ChangedField;

        [global::System.Runtime.Serialization.OptionalField()]
        private System.DateTime TimestampField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Changed
        {
            get
            {
                return this.ChangedField;
            }
            set
            {
                if ((this.ChangedField.Equals(value) != true))
                {
                    this.ChangedField = value;
                    this.RaisePropertyChanged("Changed");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime Timestamp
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
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "VisualElementChange", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class VisualElementChange : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged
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
        private bool DeletedField;

        [global::System.Runtime.Serialization.OptionalField()]
        private VisualElement VisualElementField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Deleted
        {
            get
            {
                return this.DeletedField;
            }
            set
            {
                if ((this.DeletedField.Equals(value) != true))
                {
                    this.DeletedField = value;
                    this.RaisePropertyChanged("Deleted");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal VisualElement VisualElement
        {
            get
            {
                return this.VisualElementField;
            }
            set
            {
                if ((object.ReferenceEquals(this.VisualElementField, value) != true))
                {
                    this.VisualElementField = value;
                    this.RaisePropertyChanged("VisualElement");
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

    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal class MapCommandClient : System.ServiceModel.ClientBase<IMapCommand>, IMapCommand
    {
        public MapCommandClient()
        {
        }

        public MapCommandClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public MapCommandClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public MapCommandClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public MapCommandClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public VisualElement CreateObject(string token, VisualElement visualElement)
        {
            return base.Channel.CreateObject(token, visualElement);
        }

        public VisualElement[] CreateObjects(string token, VisualElement[] visualElements)
        {
            return base.Channel.CreateObjects(token, visualElements);
        }

        public System.DateTime UpdateObject(string token, VisualElement visualElement, bool force)
        {
            return base.Channel.UpdateObject(token, visualElement, force);
        }

        public System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force)
        {
            return base.Channel.UpdateObjects(token, visualElements, force);
        }

        public System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force)
        {
            return base.Channel.UpdateName(token, ID, visualOwnerID, name, timestamp, force);
        }

        public System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force)
        {
            return base.Channel.UpdateBounds(token, ID, visualOwnerID, bounds, timestamp, force);
        }

        public System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force)
        {
            return base.Channel.UpdateDisplayXML(token, ID, visualOwnerID, displayXML, timestamp, force);
        }

        public VisualElement GetObject(string token, string ID, string visualOwnerID)
        {
            return base.Channel.GetObject(token, ID, visualOwnerID);
        }

        public TypeForTree[] GetAllObjectsOfType(string token, Guid type, Guid relationType, string ID, int maxLevels)
        {
            return base.Channel.GetAllObjectsOfType(token, type, relationType, ID, maxLevels);
        }

        public VisualElement[] GetAllObjectsOnVisualElement(string token, string ID)
        {
            return base.Channel.GetAllObjectsOnVisualElement(token, ID);
        }

        public VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area)
        {
            return base.Channel.GetObjectsWithinGPSArea(token, area);
        }

        public TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID)
        {
            return base.Channel.GetAllObjectIDsOnVisualElement(token, ID);
        }

        public VisualElement[] DeleteObject(string token, VisualElement visualElement)
        {
            return base.Channel.DeleteObject(token, visualElement);
        }

        public VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete)
        {
            return base.Channel.DeleteObjects(token, elementsToDelete);
        }

        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive)
        {
            base.Channel.DeleteObjectAndChildObjects(token, ID, visualOwnerID, recursive);
        }

        public MapPlugIn[] GetPlugIns(string token)
        {
            return base.Channel.GetPlugIns(token);
        }

        public MapPlugInItems GetPlugInItems(string token)
        {
            return base.Channel.GetPlugInItems(token);
        }

        public MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout)
        {
            return base.Channel.GetPlugInItemChanges(token, timestamp, timeout);
        }

        public void ActivatePlugInAction(string token, Guid typeID, string itemID, string actionID)
        {
            base.Channel.ActivatePlugInAction(token, typeID, itemID, actionID);
        }

        public void UpdateToken(string oldToken, string newToken)
        {
            base.Channel.UpdateToken(oldToken, newToken);
        }

        public void Logout(string token)
        {
            base.Channel.Logout(token);
        }

        public byte[] GetIconData(string token, Guid type, Guid iconID)
        {
            return base.Channel.GetIconData(token, type, iconID);
        }

        public TypeChanged GetTypeChanged(string token, Guid[] types, System.DateTime timestamp, int timeout)
        {
            return base.Channel.GetTypeChanged(token, types, timestamp, timeout);
        }

        public VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout)
        {
            return base.Channel.GetVisualElementChanges(token, includeSubElementChanges, ignoreCleanup, ID, timestamp, timeout);
        }
    }
}
