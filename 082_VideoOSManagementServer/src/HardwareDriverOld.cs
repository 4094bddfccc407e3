using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The hardware driver as the old recording server service sends it; the work is done by <see cref="HardwareDriver"/>.
    /// </summary>
    [DataContract(Name = "HardwareDriverInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class HardwareDriverOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal int Number { get; set; }
        [DataMember] internal string GroupName { get; set; }
        [DataMember] internal int UseCount { get; set; }

        internal static HardwareDriverOld[] QueryActiveHardwareDrivers(IGeminiRequestContext requestContext, string recordingServerId)
        {
            return HardwareDriver.QueryActiveHardwareDrivers(requestContext, recordingServerId).Select(ConvertToHardwareDriverOld).ToArray();
        }

        /// <summary>
        /// Null when the driver is not among the recording server's active (and licensed) drivers.
        /// </summary>
        internal static HardwareDriverOld QueryActiveHardwareDriver(IGeminiRequestContext requestContext, string recordingServerId, string driverId)
        {
            return QueryActiveHardwareDrivers(requestContext, recordingServerId).FirstOrDefault(driver => string.Equals(driver.Id, driverId, StringComparison.OrdinalIgnoreCase));
        }

        private static HardwareDriverOld ConvertToHardwareDriverOld(HardwareDriver hardwareDriver)
        {
            return new HardwareDriverOld { Id = hardwareDriver.Id, Name = hardwareDriver.Name, Number = hardwareDriver.Number, GroupName = hardwareDriver.GroupName, UseCount = hardwareDriver.UseCount };
        }
    }
}
