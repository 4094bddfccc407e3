using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Capabilities available from device
    /// </summary>
    public interface ICapabilities
    {
        /// <summary>
        /// Capabilities available from device capabilities request
        /// </summary>
        Dictionary<string, string> Capabilities { get; }
    }
}
