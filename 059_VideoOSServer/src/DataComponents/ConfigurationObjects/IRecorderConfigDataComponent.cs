using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Recorder configuration data access component.
    /// </summary>
    internal interface IRecorderConfigDataComponent : IDisposable
    {
        /// <summary>
        /// Queries the recorder data.
        /// </summary>
        /// <returns>Array of <see cref="RecorderConfigData"/> items.</returns>
        RecorderConfigData[] QueryRecorderData();

        /// <summary>
        /// Queries the recorder data.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns>The recorder instance found.</returns>
        RecorderConfigData QueryRecorderData(Guid recorderId);

        /// <summary>
        /// Determines if the Recorder exists on any active Recording Servers.
        /// </summary>
        /// <param name="id">The recorder id.</param>
        /// <returns>True if recorder exists and is active. Otherwise false</returns>
        bool RecorderExists(Guid id);

        /// <summary>
        /// Determines if the Recorder exists on any active and enabled Recording Servers.
        /// </summary>
        /// <param name="id">The recorder id.</param>
        /// <returns>True if recorder exists and is active and enabled. Otherwise false</returns>
        bool RecorderEnabled(Guid id);
    }
}
