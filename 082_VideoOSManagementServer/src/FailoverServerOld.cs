/*
 * Declares two data contracts, the failover server record and its options, for the
 * DataContractSerializer. Both use fixed wire names in one shared namespace, so renaming a class
 * or property leaves the wire shape unchanged, while editing a Name or Namespace changes it.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    // The data contracts of the old failover server service (IFailoverServerService). The service
    // itself has no implementation in this tree (see the README); its contract names these types.

    [DataContract(Name = "FailoverServerInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class FailoverServerOld
    {
        /// <summary>
        /// These internal properties still serialize because DataContractSerializer honours
        /// DataMember on non-public members. This class goes on the wire as FailoverServerInfo.
        /// </summary>
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal int Position { get; set; }
        [DataMember] internal string HotStandbyRecorderId { get; set; }
        /// <summary>
        /// Status is a ServiceStatus, and the options travel inside the record as a nested
        /// contract.
        /// </summary>
        [DataMember] internal ServiceStatus Status { get; set; }
        [DataMember] internal FailoverServerOptions FailoverServerOptions { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }
    }

    [DataContract(Name = "FailoverServerOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class FailoverServerOptions
    {
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal string DatabasePath { get; set; }
        [DataMember] internal bool Enabled { get; set; }
        [DataMember] internal string HostName { get; set; }
        [DataMember] internal string ServiceId { get; set; }
        [DataMember] internal int UdpPort { get; set; }
        [DataMember] internal string WebServerUri { get; set; }
        [DataMember] internal string WebServerUriConfiguration { get; set; }
        /// <summary>
        /// Goes on the wire as "x64", not under the property name X64.
        /// </summary>
        [DataMember(Name = "x64")] internal bool X64 { get; set; }
    }
}
