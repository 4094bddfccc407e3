using System;
using VideoOS.Common.Interfaces.Recorder;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Creates plugin instances.
    /// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// Creates a data security extension for the given device.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        IDataSecurityExtension CreateDataSecurityExtension(Guid deviceId);
    }
}
