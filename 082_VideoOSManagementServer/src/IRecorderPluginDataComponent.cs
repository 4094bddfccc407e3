using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides interface for RecorderPluginData configuration API's.
    /// </summary>
    internal interface IRecorderPluginDataComponent : IDisposable
    {
        /// <summary>
        /// Returns a list of all recorder plugins.
        /// </summary>
        /// <returns>RecorderPluginData.</returns>
        IEnumerable<RecorderPluginData> QueryPlugins();

        /// <summary>
        /// Returns the plugin for the id.
        /// If no plugin exist with the specified id, null is returned.
        /// </summary>
        /// <param name="id">The id of the plugin.</param>
        /// <returns>RecorderPluginData.</returns>
        RecorderPluginData QueryPluginById(string id);
    }
}
