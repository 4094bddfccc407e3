using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The size of a marked data's recording of one device (-1 or 0 until it is known).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public sealed class StickerSize2
    {
        public StickerSize2(Guid deviceId, long size)
        {
            DeviceId = deviceId;
            Size = size;
        }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public long Size { get; set; }
    }
}
