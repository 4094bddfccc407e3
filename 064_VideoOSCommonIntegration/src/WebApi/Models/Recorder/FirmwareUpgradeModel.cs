/*
 * Request model naming the hardware for a firmware upgrade. FileId carries no validation
 * attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class FirmwareUpgradeModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }

        public string FileId { get; set; }
    }
}
