using System;
using System.Collections.Generic;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for querying plugins
    /// </summary>
    internal interface IExternalPluginsDataComponent : System.IDisposable
    {
        /// <summary>
        /// Query all plugins belonging to the recording server
        /// </summary>
        /// <returns></returns>
        IEnumerable<ExternalPluginsData> QueryExternalServerPlugins();
        
        /// <summary>
        /// Query all plugins belonging to the smart client
        /// </summary>
        /// <returns></returns>
        IEnumerable<ExternalPluginsData> QueryExternalSmartClientPlugins();

        /// <summary>
        /// Query a plugin by id belonging to the smart client
        /// </summary>
        /// <returns></returns>
        ExternalPluginsData QueryExternalSmartClientPlugin(Guid pluginId);
    }
}
