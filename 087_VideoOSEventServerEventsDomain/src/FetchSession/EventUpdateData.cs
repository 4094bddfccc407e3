/*
 * Data contract pairing the ids of deleted event lines with the inserted event lines, under an
 * explicit contract name and namespace.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm", Name = "EventUpdateData")]
    public class EventUpdateData : IExtensibleDataObject
    {
        /// <summary>
        /// Leaves both arrays null, as the serializer expects before filling members.
        /// </summary>
        public EventUpdateData()
        {
        }

        public EventUpdateData(Guid[] deletedItems, EventLine[] insertedItems)
        {
            Deleted = deletedItems;
            Inserted = insertedItems;
        }

        [DataMember]
        public Guid[] Deleted { get; set; }

        [DataMember]
        public EventLine[] Inserted { get; set; }
        /// <summary>
        /// Holds data members this contract does not declare, so they survive a round trip through
        /// the serializer.
        /// </summary>
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
