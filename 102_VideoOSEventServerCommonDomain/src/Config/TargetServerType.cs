/*
 * Declares a flags enum of server kinds for data contract serialization, whose single member XPCO
 * has the value 2.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain.Config
{
    [DataContract(Name = "TargetServerType", Namespace = "http://eventserver.example/2/CentralServerConfigurationCommand")]
    [Flags]
    public enum TargetServerType
    {
        [EnumMember]
        XPCO = 2
    }
}
