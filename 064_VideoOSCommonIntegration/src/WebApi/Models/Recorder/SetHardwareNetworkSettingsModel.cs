/*
 * Request model for new hardware network settings. Address, gateway and mask are unchecked
 * strings. HardwarePort is nullable, so a missing port is distinct from any number.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class SetHardwareNetworkSettingsModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }
        public string HardwareAddress { get; set; }

        public int? HardwarePort { get; set; }

        public string DefaultGateway { get; set; }
        public string SubnetMask { get; set; }
    }
}
