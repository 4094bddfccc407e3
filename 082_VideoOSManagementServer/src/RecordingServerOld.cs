/*
 * Gives the old recording server service its data in the old wire shape, while the recording
 * server component does the work. Each query or update calls RecordingServer and then passes the
 * result through ConvertToRecordingServerOld. That conversion copies the flat fields and gathers
 * the failover, scanning and web server fields into three nested contract objects. A null from the
 * component stays null, and a list is converted element by element in the order returned. Only the
 * name and description travel back: nothing converts the old shape into a RecordingServer.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The recording server as the old recording server service sends it; the work is done by <see cref="RecordingServer"/>.
    /// </summary>
    [DataContract(Name = "RecordingServerInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerOld
    {
        /// <summary>
        /// The contract's Name and Namespace, together with these property names, are what old
        /// clients see on the wire, so renaming a property or the contract name changes the
        /// message. DataContractSerializer reads and writes these internal properties because they
        /// carry DataMember.
        /// </summary>
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal bool Enabled { get; set; }
        [DataMember] internal string HostName { get; set; }
        [DataMember] internal string DevicePackInfo { get; set; }
        [DataMember] internal string MulticastSettings { get; set; }
        [DataMember] internal string TimeZoneName { get; set; }
        [DataMember] internal bool X64 { get; set; }
        [DataMember] internal RecordingServerFailoverOptions FailoverOptions { get; set; }
        [DataMember] internal RecordingServerScanning Scanning { get; set; }
        [DataMember] internal RecordingServerWebServer WebServer { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        /// <summary>
        /// This takes two round trips: first the ids of the servers in the group, then the servers
        /// for those ids. The result has one entry per server the second query returns, in its
        /// order.
        /// </summary>
        internal static RecordingServerOld[] QueryRecordingServers(IGeminiRequestContext requestContext, string serverGroupId)
        {
            string[] ids = RecordingServer.QueryRecordingServerIdsByServerGroupId(requestContext, serverGroupId);
            return RecordingServer.QueryRecordingServersByIds(requestContext, ids).Select(ConvertToRecordingServerOld).ToArray();
        }

        internal static RecordingServerOld QueryRecordingServer(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Returns null when the component finds no server for the id, because the conversion
            // passes null through.
            return ConvertToRecordingServerOld(RecordingServer.QueryRecordingServer(requestContext, recordingServerId));
        }

        /// <summary>
        /// Null when the group has no recording server of that name that the caller may read.
        /// </summary>
        internal static RecordingServerOld QueryRecordingServerByName(IGeminiRequestContext requestContext, string serverGroupId, string recordingServerName)
        {
            // The match is exact and case-sensitive (string ==). The whole group is loaded and
            // converted before filtering, and when two servers share a name, the first in the
            // returned order wins.
            return QueryRecordingServers(requestContext, serverGroupId).FirstOrDefault(recordingServer => recordingServer.Name == recordingServerName);
        }

        /// <summary>
        /// The old service changes the name and description only: the synchronization time and
        /// custom properties are passed as not given.
        /// </summary>
        internal static RecordingServerOld UpdateRecordingServer(IGeminiRequestContext requestContext, string recordingServerId, string recordingServerName, string description)
        {
            // The returned object is the server after the update, converted, so the caller sees
            // every field the component now holds and not only the two it sent.
            return ConvertToRecordingServerOld(RecordingServer.UpdateRecordingServer(requestContext, recordingServerId, recordingServerName, description, null, null));
        }

        /// <summary>
        /// The recording server component has no operation that moves a server to another group,
        /// so the old service's move is refused.
        /// </summary>
        internal static void MoveRecordingServer(IGeminiRequestContext requestContext, string recordingServerId, string serverGroupId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The nested objects are always created, even when every failover, scanning or web server
        /// field is null or zero, so a found server never reaches a client with a null
        /// FailoverOptions, Scanning or WebServer. The web server configuration is taken from the
        /// active configuration property.
        /// </summary>
        private static RecordingServerOld ConvertToRecordingServerOld(RecordingServer recordingServer)
        {
            if (recordingServer == null)
                return null;
            return new RecordingServerOld
            {
                Id = recordingServer.Id,
                Name = recordingServer.Name,
                Description = recordingServer.Description,
                Enabled = recordingServer.Enabled,
                HostName = recordingServer.HostName,
                DevicePackInfo = recordingServer.DevicePackInfo,
                MulticastSettings = recordingServer.MulticastSettings,
                TimeZoneName = recordingServer.TimeZoneName,
                X64 = recordingServer.X64,
                LastModified = recordingServer.LastModified,
                FailoverOptions = new RecordingServerFailoverOptions
                {
                    FailoverHostName = recordingServer.FailoverHostName,
                    FailoverId = recordingServer.FailoverId,
                    FailoverPort = recordingServer.FailoverPort,
                    PrimaryFailoverGroup = recordingServer.PrimaryFailoverGroup,
                    SecondaryFailoverGroup = recordingServer.SecondaryFailoverGroup
                },
                Scanning = new RecordingServerScanning { ScanRanges = recordingServer.ScanRanges, ScanRangeWarning = recordingServer.ScanRangeWarning },
                WebServer = new RecordingServerWebServer { WebServerUri = recordingServer.WebServerUri, WebServerUriConfiguration = recordingServer.ActiveWebServerUriConfiguration }
            };
        }
    }

    /// <summary>
    /// The failover part of RecordingServerInfo, filled only by ConvertToRecordingServerOld. Its
    /// own contract name keeps it apart from the other nested types on the wire.
    /// </summary>
    [DataContract(Name = "RecordingServerFailoverOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerFailoverOptions
    {
        [DataMember] internal string FailoverHostName { get; set; }
        [DataMember] internal string FailoverId { get; set; }
        [DataMember] internal int FailoverPort { get; set; }
        [DataMember] internal string PrimaryFailoverGroup { get; set; }
        [DataMember] internal string SecondaryFailoverGroup { get; set; }
    }

    /// <summary>
    /// Scan ranges and their warning value, copied as they stand from the recording server.
    /// </summary>
    [DataContract(Name = "RecordingServerScanning", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerScanning
    {
        [DataMember] internal string ScanRanges { get; set; }
        [DataMember] internal int ScanRangeWarning { get; set; }
    }

    /// <summary>
    /// The web server address and its active configuration; the old service has no operation that
    /// changes them.
    /// </summary>
    [DataContract(Name = "RecordingServerWebServer", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerWebServer
    {
        [DataMember] internal string WebServerUri { get; set; }
        [DataMember] internal string WebServerUriConfiguration { get; set; }
    }
}
