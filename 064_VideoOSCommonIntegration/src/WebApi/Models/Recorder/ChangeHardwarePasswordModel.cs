/*
 * Request model for a hardware password change. NewPassword must be present; TargetUserName is
 * optional and carries no validation attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class ChangeHardwarePasswordModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }

        [Required]
        public string NewPassword { get; set; }

        public string TargetUserName { get; set; }
    }
}
