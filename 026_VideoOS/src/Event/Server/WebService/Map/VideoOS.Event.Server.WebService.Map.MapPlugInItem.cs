/*
 * Represents one node of a plug-in's item tree: its own string ID, the string ID of its parent, a
 * display name, a Guid for its icon, a Guid item type, a folder flag and the context menu that
 * belongs to it. Nodes refer to their parent through ParentID and hold no child array, so the
 * shape of the tree is carried only by these ID strings. Timestamp has no DataMember attribute, so
 * it is not serialized and exists only on the local object.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="MapPlugInItem", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInItem : object, IExtensibleDataObject
    {
        private MapPlugInContextMenuItem[] ContextMenuField;

        protected ExtensionDataObject _extensionData;

        private bool FolderField;

        /// <summary>
        /// Unlike the byte arrays on MapPlugIn and MapPlugInContextMenuItem, the icon here is a
        /// Guid value rather than image data.
        /// </summary>
        private System.Guid IconField;

        private string IDField;

        private string NameField;

        private string ParentIDField;

        private System.Guid ItemTypeField;

        /// <summary>
        /// Protected so subclasses can reach it. It backs the unserialized Timestamp, so on a
        /// deserialized object it holds default(DateTime) until something assigns it.
        /// </summary>
        protected System.DateTime _timestamp;

        public virtual ExtensionDataObject ExtensionData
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

        [DataMemberAttribute()]
        public virtual MapPlugInContextMenuItem[] ContextMenu
        {
            get
            {
                return this.ContextMenuField;
            }
            set
            {
                this.ContextMenuField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual bool Folder
        {
            get
            {
                return this.FolderField;
            }
            set
            {
                this.FolderField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual System.Guid Icon
        {
            get
            {
                return this.IconField;
            }
            set
            {
                this.IconField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual string ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual string ParentID
        {
            get
            {
                return this.ParentIDField;
            }
            set
            {
                this.ParentIDField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual System.Guid ItemType
        {
            get
            {
                return this.ItemTypeField;
            }
            set
            {
                this.ItemTypeField = value;
            }
        }
        
        public virtual System.DateTime Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }

        public MapPlugInItem()
        {
        }

        /// <summary>
        /// The first parameter fills ItemType, and the fields are written directly, bypassing any
        /// overriding setters. Argument order differs from field order, so check it when adding a
        /// parameter; for example the sequence type, parentId, id, name puts the parent's ID before
        /// the item's own.
        /// </summary>
        public MapPlugInItem(System.Guid type, string parentId, string id, string name, System.Guid icon, MapPlugInContextMenuItem[] contextMenu, System.DateTime timestamp, bool folder)
        {
            this.ItemTypeField = type;
            this.ParentIDField = parentId;
            this.IDField = id;
            this.NameField = name;
            this.IconField = icon;
            this.ContextMenuField = contextMenu;
            this._timestamp = timestamp;
            this.FolderField = folder;
        }
    }
}
