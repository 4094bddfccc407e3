/*
 * Packages one batch of alarm list changes for transfer as a WCF data contract. The batch holds
 * ids of deleted alarms, new AlarmLine rows and changed AlarmLine rows. Through
 * IExtensibleDataObject, members this contract does not know are kept in ExtensionData and written
 * back when the object is serialized again.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// AlarmUpdateData
    /// </summary>
    [DataContract(Name = "AlarmUpdateData", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmUpdateData : IExtensibleDataObject
    {
        /// <summary>
        /// Each of the three sets may be null or empty independently. Nothing here checks that an
        /// id is absent from the other sets.
        /// </summary>
        private Guid[] _deletedItems;
        private AlarmLine[] _insertedItems;
        private AlarmLine[] _updatedItems;


 
        /// <summary>
        /// NO args constructor 
        /// </summary>
        public AlarmUpdateData(){}


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deletedItems">Deleted items</param>
        /// <param name="insertedItems">Inserted items</param>
        /// <param name="updatedItems">Updated items</param>
        public AlarmUpdateData(Guid[] deletedItems, AlarmLine[] insertedItems, AlarmLine[] updatedItems)
        {
            // The arrays are stored by reference, not copied. A caller that changes an array after
            // constructing the object changes what gets serialized.
            _deletedItems = deletedItems;
            _insertedItems = insertedItems;
            _updatedItems = updatedItems;
        }

        /// <summary>
        /// Deleted items
        /// </summary>
        [DataMember]
        public Guid[] Deleted
        {
            get { return _deletedItems; }
            set { _deletedItems = value; }
        }

        /// <summary>
        /// Inserted items
        /// </summary>
        [DataMember]
        public AlarmLine[] Inserted
        {
            get { return _insertedItems; }
            set { _insertedItems = value; }
        }

        /// <summary>
        /// Updated items
        /// </summary>
        [DataMember]
        public AlarmLine[] Updated
        {
            get { return _updatedItems; }
            set { _updatedItems = value; }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// This field is protected and paired with a virtual property, so derived types can reach
        /// or replace the stored extension data.
        /// </summary>
        protected ExtensionDataObject _extensionData;

        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        #endregion
    }
}
