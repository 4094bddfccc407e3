using System;
using System.Collections.Generic;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Contains (private) helper methods and public dto-methods for evidence lock commands and responses.
    /// </summary>
    public static class EvidenceLockDto
    {
        /// <summary>
        /// Create a dto for the failed devices.
        /// </summary>
        /// <param name="failedDevices">The failed devices.</param>
        /// <returns>The dto.</returns>
        /// <exception cref="ArgumentNullException">When the <paramref name="failedDevices"/> is null.</exception>
        public static Dictionary<string, EvidenceLockResponseCodeDto> CreateFailedDevicesDto(Dictionary<string, EvidenceLockResponseCode> failedDevices)
        {
            // Throws instead of returning an empty result, so a missing failure list is reported
            // rather than sent as "no failures".
            if (failedDevices == null)
            {
                throw new ArgumentNullException("failedDevices");
            }

            var failedDevicesDto = new Dictionary<string, EvidenceLockResponseCodeDto>();
            foreach (var kvp in failedDevices)
            {
                // Add cannot hit a duplicate here because the keys come from another dictionary.
                // Each code goes through DtoConvert one at a time.
                failedDevicesDto.Add(kvp.Key, DtoConvert.ToEvidenceLockResponseCodeDto(kvp.Value));
            }

            return failedDevicesDto;
        }

        /// <summary>
        /// Create the failed devices from a dto.
        /// </summary>
        /// <param name="failedDevicesDto">The dto.</param>
        /// <returns>The failed devices.</returns>
        /// <exception cref="ArgumentNullException">When the <paramref name="failedDevicesDto"/> is null.</exception>
        public static Dictionary<string, EvidenceLockResponseCode> CreateFailedDevices(Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto)
        {
            // Also throws on null rather than treating it as no failures.
            if (failedDevicesDto == null)
            {
                throw new ArgumentNullException("failedDevicesDto");
            }

            var failedDevices = new Dictionary<string, EvidenceLockResponseCode>();
            foreach (var kvp in failedDevicesDto)
            {
                // Converts each transfer code back with DtoConvert and keeps the same device keys.
                // The result is a new dictionary, so changing it does not affect the input.
                failedDevices.Add(kvp.Key, DtoConvert.ToEvidenceLockResponseCode(kvp.Value));
            }

            return failedDevices;
        }
    }
}
