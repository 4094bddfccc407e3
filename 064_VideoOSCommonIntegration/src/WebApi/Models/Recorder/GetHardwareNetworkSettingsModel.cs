/*
 * Request model that names only the hardware whose network settings are read.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class GetHardwareNetworkSettingsModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }
    }
}
