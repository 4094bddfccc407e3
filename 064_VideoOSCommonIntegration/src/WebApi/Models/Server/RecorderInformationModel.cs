/*
 * Describes a recorder by display and host name, web server URI, scan ranges, time zone, device
 * pack info XML, two ports, failover server id and version. The ports are ushort, so they range
 * from 0 to 65535, and nothing here is validated.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class RecorderInformationModel
    {
        public string DisplayName { get; set; }
        public string HostName { get; set; }
        public Uri WebserverUri { get; set; }
        public string ScanRanges { get; set; }
        public string TimeZone { get; set; }
        public string DevicePackInfoXml { get; set; }
        public ushort FailoverServerPort { get; set; }
        public ushort DatabasePort { get; set; }
        public Guid FailoverServerId { get; set; }
        public string Version { get; set; }
    }
}
