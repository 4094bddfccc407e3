/*
 * Request model for the initial setup of hardware at a URI under a recorder. SecurePort is
 * nullable, so a missing port is distinct from any number. HardwareUser and DriverNumber carry no
 * checks, and DriverNumber defaults to 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.WebApi.Models.Server;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class HardwareInitialSetupModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid RecorderId { get; set; }

        [Required]
        public Uri HardwareUri { get; set; }

        public int DriverNumber { get; set; }

        public HardwareUserModel HardwareUser { get; set; }

        public int? SecurePort { get; set; }
    }
}
