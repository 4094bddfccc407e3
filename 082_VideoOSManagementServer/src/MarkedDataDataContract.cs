/*
 * Defines the serializable shape of one marked data record, covering device ids, sticker sizes,
 * times and retention settings, under the contract namespace the other management objects share.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A marked data (evidence lock or bookmark) as the database stores it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public sealed class MarkedDataDataContract
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string[] DeviceIds { get; set; }

        /// <summary>
        /// Declared as an interface type, so any collection of StickerSize2 can be assigned.
        /// </summary>
        [DataMember]
        public IEnumerable<StickerSize2> StickerSizes { get; set; }

        [DataMember]
        public DateTime Created { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The type is carried as a plain int, not an enum, so any value passes through without
        /// checking.
        /// </summary>
        [DataMember]
        public int MarkedDataType { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime TagTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The retention fields travel together: a flag, type and units as ints, an expiry time and
        /// a size as a long.
        /// </summary>
        [DataMember]
        public bool UseRetention { get; set; }

        [DataMember]
        public int RetentionType { get; set; }

        [DataMember]
        public int RetentionUnits { get; set; }

        [DataMember]
        public DateTime RetentionExpire { get; set; }

        [DataMember]
        public long RetentionSize { get; set; }
    }
}
