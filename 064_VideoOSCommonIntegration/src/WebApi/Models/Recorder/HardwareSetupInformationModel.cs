/*
 * Request model describing hardware to set up on a recorder: its address, credentials, custom
 * driver data, driver number and MAC address to accept. UserName and Password are plain optional
 * strings. HttpsPort is nullable, so a missing port is distinct from any number.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class HardwareSetupInformationModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid RecorderId { get; set; }

        [Required]
        public Uri Address { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CustomDriverData { get; set; }

        [Required]
        public int DriverNumber { get; set; }
        public string AcceptMacAddress { get; set; }

        [Required]
        public bool AacSupported { get; set; }

        public int? HttpsPort { get; set; }
    }
}
