using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicensedHardwareProvider
    {
        /// <summary>
        /// Determines whether the hardware is licensed.
        /// </summary>
        /// <param name="macAddress">The mac address of the hardware.</param>
        void IsHardwareLicensed(string macAddress);


        /// <summary>
        /// mac is a string and deviceId a Guid, matching IDeviceInfo.Id.
        /// </summary>
        void IsDeviceLicensed(String mac, Guid deviceId);
    }
}
