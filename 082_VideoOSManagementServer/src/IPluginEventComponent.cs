using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface solely to retrieve and modify information related to <see cref="VideoOS.Management.Server.PluginEvent">PluginEvents</see>.
    /// </summary>
    public interface IPluginEventComponent : IDisposable
    {
        /// <summary>
        /// Creates a <see cref="VideoOS.Management.Server.PluginEvent">PluginEvent</see>
        /// </summary>
        /// <param name="newPluginEvent">Contains the definition of created PluginEvent.</param>
        /// <param name="userSid">User created PluginEvent.</param>
        void CreatePluginEvent(PluginEvent newPluginEvent, string userSid);

        /// <summary>
        /// Query all <see cref="VideoOS.Management.Server.PluginEvent">PluginEvents</see> IDs.
        /// </summary>
        /// <returns>The identities of PluginEvent known to the system.</returns>
        string[] QueryPluginEventIds();

        /// <summary>
        /// Query all <see cref="VideoOS.Management.Server.PluginEvent">PluginEvents</see> configurations.
        /// </summary>
        /// <returns>PluginEvent configurations.</returns>
        PluginEvent[] QueryPluginEvents();

        /// <summary>
        /// Query <see cref="VideoOS.Management.Server.PluginEvent">PluginEvents</see> configurations.
        /// </summary>
        /// <param name="pluginEventIds">All requested PluginEvents configurations must also be part of this list.</param>
        /// <returns>PluginEvent configurations.</returns>
        PluginEvent[] QueryPluginEvents(string[] pluginEventIds);

        /// <summary>
        /// Query one <see cref="VideoOS.Management.Server.PluginEvent">PluginEvent</see> configuration.
        /// </summary>
        /// <param name="pluginEventId">Requested PluginEvent.</param>
        /// <returns>PluginEvent configurations.</returns> 
        PluginEvent QueryPluginEvent(string pluginEventId);

        /// <summary>
        /// Query one <see cref="VideoOS.Management.Server.PluginEvent">PluginEvent</see> configuration by name.
        /// </summary>
        /// <param name="pluginEventName">Requested PluginEvent.</param>
        /// <returns>PluginEvent configurations.</returns>
        PluginEvent QueryPluginEventByName(string pluginEventName);

        /// <summary>
        /// Update a <see cref="VideoOS.Management.Server.PluginEvent">PluginEvent</see>.
        /// </summary>
        /// <param name="pluginEvent">New PluginEvent configuration.</param>
        void UpdatePluginEvent(PluginEvent pluginEvent);

        /// <summary>
        /// Deletes a <see cref="VideoOS.Management.Server.PluginEvent">PluginEvent</see> configurations.
        /// </summary>
        /// <param name="pluginEventId">PluginEvent to be deleted.</param>
        void DeletePluginEvent(string pluginEventId);
    }
}
