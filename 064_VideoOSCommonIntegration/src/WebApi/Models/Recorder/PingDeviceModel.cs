/*
 * Request model for pinging a device address from a recorder. DeviceAddress is unmarked, and
 * Timeout defaults to TimeSpan.Zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class PingDeviceModel : CommandModelBase
    {
        public string DeviceAddress { get; set; }
        [RequiredNonemptyGuid]
        public Guid RecorderId { get; set; }

        public TimeSpan Timeout { get; set; }
    }
}
