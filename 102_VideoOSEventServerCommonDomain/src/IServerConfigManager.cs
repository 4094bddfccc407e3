using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// This is the interface for what binds two hosts together.
    /// For the server you can use this interface to work on the ConfigHost data
    /// For the client we have another interface
    /// </summary>
    public interface IServerConfigManager
    {
        /// <summary>
        /// Method to update a ConfigHost
        /// </summary>
        /// <param name="configHost">ConfigHost to store, Existing CondigHost is overwritten</param>
        void SetConfigHost(ConfigHost configHost);

        /// <summary>
        /// Method to delete a ConfigHost from the memory.
        /// </summary>
        /// <param name="id">Id of the serverConfiguration</param>
        void DeleteConfigHost(Guid id);

        /// <summary>
        /// Primary ConfigHost
        /// </summary>
        ConfigHost DefaultConfigHost { get; }

        /// <summary>
        /// Returns a specific ConfigHost.
        /// </summary>
        /// <returns>ConfigHost</returns>
        ConfigHost GetConfigHost(Guid id);

        /// <summary>
        /// Get all the ConfigHosts.
        /// </summary>
        /// <returns>List of ConfigHosts</returns>
        IReadOnlyCollection<ConfigHost> GetAllConfigHost();

        /// <summary>
        /// Get all ConfigHosts for a serveryType.
        /// </summary>
        /// <param name="serverType">e.g. Alarm, Analytics ...</param>
        /// <returns>List of ConfigHosts e.g. to fetch alarms</returns>
        IReadOnlyCollection<ConfigHost> GetAllConfigHost(ConfigHost.ServerType serverType);

        /// <summary>
        /// Get all ConfigHosts for a given server type that are "children" to a given host,
        /// for example to get FailOver servers for a given Port number.
        /// </summary>
        /// <param name="id">Id of the serverConfiguration</param>
        /// <returns>List of ConfigHosts</returns>
        IReadOnlyCollection<ConfigHost> GetAllChildHosts(Guid id);

        /// <summary>
        /// DefaultHostGuid contantly reflects the ConfigHost marked as Default = True
        /// ATM a ConfigHost MUST exist already / Is point it change Default = True to 
        /// DefaultHostGuid
        /// </summary>
        Guid DefaultHostGuid { get; set; }

        /// <summary>
        /// This event is fired when a ConfigHost is added to the ServerConfigManager
        /// </summary>
        event EventHandler<ConfigHost> ConfigHostAddedEvent;

        /// <summary>
        /// This event is fired when a ConfigHost is removed from the ServerConfigManager
        /// </summary>
        event EventHandler<ConfigHost> ConfigHostRemovedEvent;

        /// <summary>
        /// This event is fired when one ConfigHost is changed in the ServerConfigManager
        /// Only Version, Port or URL triggers an event
        /// </summary>
        event EventHandler<ConfigHost> ConfigHostChangedEvent;
    }
}
