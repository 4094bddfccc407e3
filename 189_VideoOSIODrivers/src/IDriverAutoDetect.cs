using System;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// An interface to be implemented to allow auto detection.
    /// </summary>
    public interface IDriverAutoDetect : IDisposable
    {
        /// <summary>
        /// Tries to identify the hardware at the URI with the given credentials; tag and
        /// inputParameters are passed through to the driver.
        /// </summary>
        AutoDetectResult Detect(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters);
    }
}
