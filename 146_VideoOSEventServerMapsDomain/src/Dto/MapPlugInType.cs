/*
 * Describes one item type a map plug-in offers, as a data contract with a Guid ID, name,
 * description, default icon Guid and parent Guid. MapPlugIn carries an array of these. Two
 * constructors build an instance. The four-argument one delegates to the five-argument one with
 * Guid.Empty as the parent, so a type made that way has ParentId equal to Guid.Empty.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public partial class MapPlugInType : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Guid _ID;

        private string _name;

        private string _description;

        private System.Guid _defaultIcon;

        /// <summary>
        /// Guid.Empty when no parent is given, both from the four-argument constructor and after
        /// deserializing a message that omits this member.
        /// </summary>
        private System.Guid _parentId;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ID {
            get {
                return this._ID;
            }
            set {
                this._ID = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        /// <summary>
        /// An icon identifier held as a Guid, in the same form as MapPlugInItem.Icon.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DefaultIcon {
            get {
                return this._defaultIcon;
            }
            set {
                this._defaultIcon = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ParentId {
            get {
                return this._parentId;
            }
            set {
                this._parentId = value;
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

        public MapPlugInType() {
        }

        /// <summary>
        /// Example: new MapPlugInType(id, name, description, icon) yields the same object as
        /// passing Guid.Empty as a fifth argument, so ParentId reads Guid.Empty.
        /// </summary>
        public MapPlugInType(System.Guid ID, string name, string description, System.Guid defaultIcon) : this(ID, name, description, defaultIcon, System.Guid.Empty)
        {
        }
        
        /// <summary>
        /// Sets members through the non-virtual properties; no argument is validated, so null
        /// strings and Guid.Empty IDs are stored as given.
        /// </summary>
        public MapPlugInType(System.Guid id, string name, string description, System.Guid defaultIcon, System.Guid parentId)
        {
            ID = id;
            Name = name;
            Description = description;
            DefaultIcon = defaultIcon;
            ParentId = parentId;
        }
    }
}
