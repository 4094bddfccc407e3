/*
 * Wraps an array of MapPlugInItem with two timestamps. Items and Timestamp are serialized.
 * DeletedTimestamp has no DataMember attribute, so it exists only on the local object and holds
 * default(DateTime) after deserialization.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="MapPlugInItems", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInItems : object, IExtensibleDataObject
    {
        
        protected ExtensionDataObject _extensionData;
        
        protected MapPlugInItem[] _items;

        /// <summary>
        /// Sent alongside the items; nothing here relates it to the Timestamp values on the
        /// individual items.
        /// </summary>
        protected System.DateTime _timestamp;

        protected System.DateTime _deletedTimestamp;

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
        public virtual MapPlugInItem[] Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }
        
        [DataMemberAttribute()]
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

        public virtual System.DateTime DeletedTimestamp
        {
            get
            {
                return this._deletedTimestamp;
            }
            set
            {
                this._deletedTimestamp = value;
            }
        }

        public MapPlugInItems()
        {
        }

        /// <summary>
        /// Assigns through the virtual properties, so a subclass that overrides Items, Timestamp or
        /// DeletedTimestamp has its setter run here, before the subclass constructor body. The
        /// items array is stored as given, null included.
        /// </summary>
        public MapPlugInItems(MapPlugInItem[] items, System.DateTime timestamp, System.DateTime deletedTimestamp)
        {
            this.Items = items;
            this.Timestamp = timestamp;
            this.DeletedTimestamp = deletedTimestamp;
        }
    }
}
