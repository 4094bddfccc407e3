/*
 * Identifies an object by three parts: a string ID, a Guid Type and a Guid ServerID, all
 * serialized. TypeForTree and VisualElement hold TypeID references and call its copy constructor
 * to duplicate them.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="TypeID", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeID : object, IExtensibleDataObject
    {
        
        protected string _ID;
        protected System.Guid _serverID;
        
        protected System.Guid _type;
        
        protected ExtensionDataObject _extensionData;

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
        public virtual string ID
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
        public virtual System.Guid ServerID
        {
            get
            {
                return this._serverID;
            }
            set
            {
                this._serverID = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual System.Guid Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public TypeID()
        {
        }

        /// <summary>
        /// Argument order is ID, type, serverID, which differs from field order. Values go through
        /// the virtual setters.
        /// </summary>
        public TypeID(string ID, System.Guid type, System.Guid serverID)
        {
            this.ID = ID;
            this.Type = type;
            this.ServerID = serverID;
        }

        /// <summary>
        /// Copies the ID string and both Guids into a new object. That is enough for independence,
        /// because strings cannot be mutated and Guids are values. The argument must not be null.
        /// </summary>
        public TypeID(TypeID typeID)
        {
            this.ID = typeID.ID;
            this.Type = typeID.Type;
            this.ServerID = typeID.ServerID;
        }
    }
}
