/*
 * Packages one batch of event list changes as a WCF data contract. The batch holds ids of deleted
 * events and newly inserted EventLine rows, with no set for updated rows. Unknown incoming members
 * survive a round trip in ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// EventUpdateData
    /// </summary>
    [DataContract(Name = "EventUpdateData", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventUpdateData : IExtensibleDataObject
    {
        /// <summary>
        /// Either array may be null or empty. The constructor stores both references without
        /// copying or checking them.
        /// </summary>
        private Guid[] _deletedItems;
        private EventLine[] _insertedItems;


        /// <summary>
        /// No args constructor
        /// </summary>
        public EventUpdateData(){}


        /// <summary>
        /// EventUpdateData
        /// </summary>
        /// <param name="deletedItems">Deleted items</param>
        /// <param name="insertedItems">Inserted items</param>
        public EventUpdateData(Guid[] deletedItems, EventLine[] insertedItems)
        {
            _deletedItems = deletedItems;
            _insertedItems = insertedItems;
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
        public EventLine[] Inserted
        {
            get { return _insertedItems; }
            set { _insertedItems = value; }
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
