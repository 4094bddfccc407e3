/*
 * Returns a hardware's network address, port, gateway and subnet mask; only the hardware id is
 * validated, and the port is nullable, so it can be absent.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class GetHardwareNetworkSettingsResponseModel : ResponseModel
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }
        public string HardwareAddress { get; set; }
        public int? HardwarePort { get; set; }
        public string DefaultGateway { get; set; }
        public string SubnetMask { get; set; }
    }
}
