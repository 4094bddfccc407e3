/*
 * Bundles an array of MapPlugInItem values with two DateTime stamps as a data contract. Only Items
 * and Timestamp carry DataMember. DeletedTimestamp has none, so it is not serialized, and a
 * deserialized instance holds DateTime.MinValue there.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapPlugInItems", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public partial class MapPlugInItems : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private MapPlugInItem[] _items;

        private System.DateTime _timestamp;

        private System.DateTime _deletedTimestamp;

        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual MapPlugInItem[] Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <summary>
        /// Set by the caller as given; nothing here ties this value to the Timestamp of each
        /// contained item.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.DateTime Timestamp {
            get {
                return this._timestamp;
            }
            set {
                this._timestamp = value;
            }
        }
        
        /// <summary>
        /// Survives only within one process; a value set here does not reach the other side of a
        /// serialized call.
        /// </summary>
        public virtual System.DateTime DeletedTimestamp {
            get {
                return this._deletedTimestamp;
            }
            set {
                this._deletedTimestamp = value;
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

        public MapPlugInItems() {
        }
        
        /// <summary>
        /// Assigns through the virtual properties, so setter overrides in a subclass run; the item
        /// array is stored by reference, and null is accepted.
        /// </summary>
        public MapPlugInItems(MapPlugInItem[] items, System.DateTime timestamp, System.DateTime deletedTimestamp)
        {
            this.Items = items;
            this.Timestamp = timestamp;
            this.DeletedTimestamp = deletedTimestamp;
        }
    }
}
