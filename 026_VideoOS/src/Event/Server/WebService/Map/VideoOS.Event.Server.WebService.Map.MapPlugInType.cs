/*
 * Describes one type a map plug-in offers: a Guid identifier, a name, a description, the Guid of a
 * default icon and a second Guid stored in ParentId. All five are DataMembers and are serialized.
 * The two non-default constructors differ only in how ParentId is set, with the shorter one
 * chaining to the longer.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="MapPlugInType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInType : object, IExtensibleDataObject
    {
        
        protected System.Guid _defaultIcon;

        protected string _description;

        protected ExtensionDataObject _extensionData;

        protected System.Guid _ID;

        protected string _name;

        /// <summary>
        /// Private, unlike the other fields, which are protected, so a subclass can reach it only
        /// through the ParentId property.
        /// </summary>
        private System.Guid ParentIdField;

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
        public System.Guid DefaultIcon
        {
            get
            {
                return this._defaultIcon;
            }
            set
            {
                this._defaultIcon = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid ParentId
        {
            get
            {
                return this.ParentIdField;
            }
            set
            {
                this.ParentIdField = value;
            }
        }

        public MapPlugInType()
        {
        }

        /// <summary>
        /// Passes Guid.Empty as the parent, so new MapPlugInType(id, "Cameras", "d", icon) ends
        /// with ParentId equal to Guid.Empty. The parameter named ID is passed on as the longer
        /// constructor's id.
        /// </summary>
        public MapPlugInType(System.Guid ID, string name, string description, System.Guid defaultIcon)
            : this(ID, name, description, defaultIcon, System.Guid.Empty)
        {
        }

        /// <summary>
        /// Sets through the properties, which are non-virtual and unvalidated, so null strings and
        /// any Guid are kept as given.
        /// </summary>
        public MapPlugInType(System.Guid id, string name, string description, System.Guid defaultIcon, System.Guid parentId)
        {
            this.ID = id;
            this.Name = name;
            this.Description = description;
            this.DefaultIcon = defaultIcon;
            this.ParentId = parentId;
        }
    }
}
