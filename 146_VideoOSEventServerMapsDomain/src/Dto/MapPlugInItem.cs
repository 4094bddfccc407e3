/*
 * Describes one item published by a map plug-in as a data contract: a Guid type, string parent and
 * own IDs, a name, a Guid icon, a context menu array and a folder flag. Each item names a parent
 * through ParentID, so a set of them in MapPlugInItems can describe a hierarchy. Timestamp is the
 * one property without a DataMember attribute. It is not serialized, so a received item always
 * holds the default DateTime there.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public partial class MapPlugInItem : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Backing field for the ItemType property; the serialized member name is ItemType, not
        /// type.
        /// </summary>
        private System.Guid _type;

        /// <summary>
        /// Held as a string like ID rather than a Guid; null or empty is stored unchecked.
        /// </summary>
        private string _parentId;

        private string _id;

        private string _name;

        /// <summary>
        /// A Guid rather than icon bytes, unlike MapPlugIn.Icon.
        /// </summary>
        private System.Guid _icon;

        private MapPlugInContextMenuItem[] _contextMenu;

        private bool _folder;

        private System.DateTime _timestamp;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid ItemType {
            get {
                return this._type;
            }
            set {
                this._type = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string ParentID {
            get {
                return this._parentId;
            }
            set {
                this._parentId = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string ID {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid Icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual MapPlugInContextMenuItem[] ContextMenu {
            get {
                return this._contextMenu;
            }
            set {
                this._contextMenu = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual bool Folder {
            get {
                return this._folder;
            }
            set {
                this._folder = value;
            }
        }
        
        /// <summary>
        /// Without DataMember this value stays on the local side only; after a round trip through
        /// DataContractSerializer it comes back as DateTime.MinValue.
        /// </summary>
        public virtual System.DateTime Timestamp {
            get {
                return this._timestamp;
            }
            set {
                this._timestamp = value;
            }
        }
        
        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        public MapPlugInItem() {
        }
        
        /// <summary>
        /// Parameter order puts timestamp before folder, the reverse of the field order, so
        /// positional callers must follow this signature; the context menu array is stored by
        /// reference, and the virtual setters are bypassed.
        /// </summary>
        public MapPlugInItem(System.Guid type, string parentId, string id, string name, System.Guid icon, MapPlugInContextMenuItem[] contextMenu, System.DateTime timestamp, bool folder)
        {
            this._type = type;
            this._parentId = parentId;
            this._id = id;
            this._name = name;
            this._icon = icon;
            this._contextMenu = contextMenu;
            this._timestamp = timestamp;
            this._folder = folder;
        }
    }
}
