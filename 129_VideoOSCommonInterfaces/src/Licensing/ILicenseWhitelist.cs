using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Knows a list of all known MACAddress hardware, and their channel count
    /// </summary>
    public interface ILicenseWhitelist
    {
        /// <summary>
        /// A string, not System.Version, so versions compare as text unless parsed first.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Gets the number of channels on a hardware from the whitelist.
        /// </summary>
        int MaximumChannelCount { get; }

        /// <summary>
        /// Validate if a hardware exist in the whitelist, and if it exist count it as known/supported hardware
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <returns></returns>
        bool IsHardwareWhitelisted(IHardwareInfo hardwareInfo);
    }
}
