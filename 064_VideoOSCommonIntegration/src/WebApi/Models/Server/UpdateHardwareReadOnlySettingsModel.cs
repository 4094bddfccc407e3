/*
 * Command carrying a hardware id and the updated settings as an XML string; neither is validated.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class UpdateHardwareReadOnlySettingsModel : CommandModelBase
    {
        public Guid HardwareId { get; set; }
        public string UpdatedSettingsXml { get; set; }
    }
}
