/*
 * Describes one map plug-in as a data contract: a Guid identity, a display name, raw icon bytes, a
 * Guid kind and the array of MapPlugInType values it offers. All five are DataMember properties
 * under their property names. ExtensionData keeps incoming members this class does not define.
 * Unlike the map state contracts, there is no copy constructor.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapPlugIn", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public partial class MapPlugIn : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Guid _id;

        private string _name;

        /// <summary>
        /// Raw bytes handed over as is; DataContractSerializer writes a byte array as base64 text,
        /// so a large icon enlarges every serialized MapPlugIn.
        /// </summary>
        private byte[] _icon;

        private System.Guid _kind;

        /// <summary>
        /// Array of MapPlugInType entries; null and an empty array are both allowed and stay
        /// distinct when serialized.
        /// </summary>
        private MapPlugInType[] _mapPlugInTypes;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid ID {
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
        public virtual byte[] Icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid Kind {
            get {
                return this._kind;
            }
            set {
                this._kind = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual MapPlugInType[] MapPlugInTypes {
            get {
                return this._mapPlugInTypes;
            }
            set {
                this._mapPlugInTypes = value;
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

        public MapPlugIn() {
        }
        
        /// <summary>
        /// Writes the backing fields directly, so overrides of the virtual setters do not run here;
        /// the icon and type arrays are stored by reference.
        /// </summary>
        public MapPlugIn(System.Guid id, string name, byte[] icon, System.Guid kind, MapPlugInType[] mapPlugInTypes)
        {
            this._id = id;
            this._name = name;
            this._icon = icon;
            this._kind = kind;
            this._mapPlugInTypes = mapPlugInTypes;
        }
    }
}
