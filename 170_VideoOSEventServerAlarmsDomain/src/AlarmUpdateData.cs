using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// A data class that containts inserted and deleted alarms.
    /// </summary>
    [DataContract(Name = "AlarmUpdateData", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmUpdateData : IExtensibleDataObject
    {
        /// <summary>
        /// The three arrays may be null; both constructors store what they are given without
        /// copying.
        /// </summary>
        private Guid[] _deletedItems;
        private AlarmLine[] _insertedItems;
        private AlarmLine[] _updatedItems;

        /// <summary>
        /// Serialization relies on a public parameterless constructor.
        /// </summary>
        public AlarmUpdateData()
        {
            
        }

        /// <summary>
        /// Creates an instance of the <see cref="AlarmUpdateData"/> object containing sufficient information to update alarm information in the <see cref="FetchSession"/>.
        /// </summary>
        /// <param name="deletedItems"><see cref="Guid"/> array of alarms to delete.</param>
        /// <param name="insertedItems"><see cref="AlarmLine"/> array of new alarms to insert.</param>
        /// <param name="updatedItems"><see cref="AlarmLine"/> array of existing alarms to update.</param>
        public AlarmUpdateData(Guid[] deletedItems, AlarmLine[] insertedItems, AlarmLine[] updatedItems)
        {
            _deletedItems = deletedItems;
            _insertedItems = insertedItems;
            _updatedItems = updatedItems;
        }

        [DataMember]
        public Guid[] Deleted
        {
            get { return _deletedItems; }
            set { _deletedItems = value; }
        }

        [DataMember]
        public AlarmLine[] Inserted
        {
            get { return _insertedItems; }
            set { _insertedItems = value; }
        }

        [DataMember]
        public AlarmLine[] Updated
        {
            get { return _updatedItems; }
            set { _updatedItems = value; }
        }

        /// <summary>
        /// Keeps unknown members from newer senders so they survive a round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
