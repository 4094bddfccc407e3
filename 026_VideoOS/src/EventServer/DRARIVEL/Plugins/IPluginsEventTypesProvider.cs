using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.DRARIVEL.Plugins
{
    /// <summary>
    /// The event types that the loaded plug-ins define.
    /// </summary>
    public interface IPluginsEventTypesProvider
    {
        /// <summary>
        /// The event types of every plug-in, by item kind.
        /// </summary>
        Dictionary<Guid, List<EventType>> GetEventTypes(CultureInfo culture);

        /// <summary>
        /// The event types of one item kind of one plug-in; empty when the plug-in is not loaded.
        /// </summary>
        List<EventType> GetEventTypes(CultureInfo culture, Guid pluginId, Guid itemKind);

        /// <summary>
        /// The event types of all item kinds of a plug-in.
        /// </summary>
        IEnumerable<EventType> GetEventTypes(PluginDefinition pluginDefinition);
    }

    /// <summary>
    /// The event groups that the loaded plug-ins define.
    /// </summary>
    public interface IPluginsEventGroupsProvider
    {
        IEnumerable<EventGroup> GetEventGroups(CultureInfo culture);

        IEnumerable<EventGroup> GetEventGroups(PluginDefinition pluginDefinition);
    }

    /// <summary>
    /// The state groups that the loaded plug-ins define.
    /// </summary>
    public interface IPluginsStateGroupsProvider
    {
        IEnumerable<StateGroup> GetStateGroups(PluginDefinition pluginDefinition);
    }
}
