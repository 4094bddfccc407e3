/*
 * Request model that pairs a hardware id with the HardwareUserModel to add to it. HardwareUser
 * carries no validation attribute, so it may arrive null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.WebApi.Models.Server;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class AddHardwareUserModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }

        public HardwareUserModel HardwareUser { get; set; }
    }
}
