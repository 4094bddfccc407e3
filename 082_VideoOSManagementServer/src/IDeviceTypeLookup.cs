using System;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to Device type and security namespace.
    /// </summary>
    internal interface IDeviceTypeLookup
    {
        /// <summary>
        /// Query the id of the security namespace used
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The security namespace id.</returns>
        Guid QueryDeviceSecurityNamespaceId(IGeminiRequestContext requestContext, string deviceId);

        /// <summary>
        /// Query the device type based on the device id
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The device type.</returns>
        DeviceType QueryDeviceTypeFromDeviceId(IGeminiRequestContext requestContext, string deviceId);

        /// <summary>
        /// Query the device type based on the input security attribute value - note that the input here does not come from the ServerIdHelper and is different from the one used in the databases/tables.
        /// </summary>
        /// <param name="securityAttributeValue">The security attribute value.</param>
        /// <returns>The device type</returns>
        DeviceType QueryDeviceTypeFromSecurityAttributeValue(string securityAttributeValue);
    }
}
