/*
 * Flags enum of device kinds for data-contract serialization; each single kind owns its own bit,
 * so kinds combine with bitwise OR.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract(Name = "DeviceTypes", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [FlagsAttribute]
    public enum DeviceTypes
    {
        [EnumMember]
        Unknown = 0x00,
        [EnumMember]
        Camera = 0x01,
        [EnumMember]
        Input = 0x02,
        [EnumMember]
        Output = 0x04,
        [EnumMember]
        Microphone = 0x08,
        [EnumMember]
        Speaker = 0x10,
        /// <summary>
        /// 0x18 is Microphone (0x08) OR Speaker (0x10).
        /// </summary>
        [EnumMember]
        AllAudio = 0x18,
        [EnumMember]
        All = 0x7F,
    };
}
