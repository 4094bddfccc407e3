using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Central.PlugIn;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.DRARIVEL.Plugins
{
    /// <summary>
    /// The event server's view of one platform plug-in: its item types and the event types, event
    /// groups and state groups that the item managers of those types know.
    /// </summary>
    public interface IPlugInServer
    {
        void Init();

        Guid GetPluginId();

        IEnumerable<Guid> GetKnownItemTypes();

        PlugInItemTypeDefinition GetItemTypeDefinition(Guid type);

        IEnumerable<EventType> GetEventTypes(Guid type, CultureInfo culture);

        IEnumerable<EventGroup> GetEventTypeGroups(Guid type, CultureInfo culture);

        IEnumerable<StateGroup> GetStateGroups(Guid type, CultureInfo culture);
    }
}
