/*
 * Wraps an existing DRARIVELEvent from the management server. The constructor parses its stored
 * Definition once into a DRARIVELEventDefinition. Update rebuilds the definition and name from the
 * provider's event type data and compares them with that parsed snapshot. It writes the definition
 * and name and calls EventUpdateHelper.UpdateVMOEvent only when something differs, and it logs an
 * error for device event types. The static Create builds and creates a new server event from the
 * same inputs, and Delete delegates to EventUpdateHelper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// An VMOEvent class represents device or DRARIVEL event. It is used to update a VMOEvent.
    /// </summary>
    class VMOEvent : IVMOEvent
    {
        /// <summary>
        /// Parsed once in the constructor and not refreshed after Update, so later comparisons use
        /// the definition read at construction.
        /// </summary>
        private readonly DRARIVELEventDefinition _definition;

        private readonly PluginEvent _vmoEvent;

        /// <summary>
        /// Shared by all instances; it is used by SetCompare when comparing event sources.
        /// </summary>
        private static readonly EventSourceComparer _eventSourceComparer = new EventSourceComparer();

        /// <summary>
        /// Taken from the parsed definition, not from the server object.
        /// </summary>
        public Guid GeneratorId { get; }

        public Guid Id { get; }

        internal VMOEvent(PluginEvent vmoEvent)
        {
            _vmoEvent = vmoEvent;
            // Requires vmoEvent.Definition to hold text that DRARIVELEventDefinition can parse.
            _definition = new DRARIVELEventDefinition(vmoEvent.Definition);
            Id = vmoEvent.Id;
            GeneratorId = _definition.GeneratorId;
        }

        /// <summary>
        /// Create a VMO event corresponding to a DRARIVEL event. The VMO event contains a definition
        /// in which the generator and source properties are derived from the provider and DRARIVEL event.
        /// </summary>
        public static void Create(EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider, ManagementServer server)
        {
            // The server event's Id is the event type's ID, which links the two.
            var vmoEvent = new DRARIVELEvent(server, drarivelEvent.EventType.ID);

            vmoEvent.Name = EventUpdateHelper.CreateEventName(drarivelEvent, provider, eventGroups);
            // The name is computed first so the definition's DisplayName equals the event's Name.
            vmoEvent.Definition = CreateEventDefinition(drarivelEvent, vmoEvent.Name, eventGroups, provider).SaveAsXml();

            EventUpdateHelper.CreateVMOEvent(vmoEvent, drarivelEvent.EventType);
        }

        /// <summary>
        /// Delete a VMO event
        /// </summary>
        public void Delete()
        {
            EventUpdateHelper.DeleteVMOEvent(_vmoEvent);
        }

        public void Update(EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider)
        {
            // Only non-device event types are rebuilt here; device types fall to the error branch.
            if (!EventUpdateHelper.IsDeviceEvent(drarivelEvent.EventType))
            {
                var eventName = EventUpdateHelper.CreateEventName(drarivelEvent, provider, eventGroups);

                var eventDefinition = CreateEventDefinition(drarivelEvent, eventName, eventGroups, provider);

                var updated = false;
                // A structural comparison, so a definition that is rebuilt but identical causes no
                // write.
                if (!CompareDefinitions(_definition, eventDefinition))
                {
                    _vmoEvent.Definition = eventDefinition.SaveAsXml();
                    updated = true;
                }

                if (_vmoEvent.Name != eventName)
                {
                    _vmoEvent.Name = eventName;
                    updated = true;
                }

                // A single server update covers both the definition change and the name change.
                if (updated)
                {
                    EventUpdateHelper.UpdateVMOEvent(_vmoEvent, drarivelEvent.EventType);
                }
            }
            else
            {
                //this could only occur to DRARIVEL events as parameters PluginId and DRARIVEL event type id are not editable at all.
                Log.Error("VMODeviceEvent",
                    string.Format(CultureInfo.CurrentCulture, "XPCO Rule config: event type update failed. Event type changed. Event: {0}",
                        _vmoEvent.Name));
            }
        }

        static DRARIVELEventDefinition CreateEventDefinition(EventTypeData drarivelEvent, string eventName, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider)
        {
            // The group ID is resolved against eventGroups, and the two returned values fill the
            // third and fourth constructor arguments.
            var ids = EventUpdateHelper.LookupEventGroupGeneratorInfo(drarivelEvent.EventType.GroupID, eventGroups);
            var definition = new DRARIVELEventDefinition(provider.Id, provider.Name, ids.Item1, ids.Item2,
                drarivelEvent.EventType.StateGroupID, drarivelEvent.EventType.State, EventUpdateHelper.CreateEventSources(drarivelEvent))
            {
                DisplayName = eventName
            };

            return definition;
        }

        /// <summary>
        /// Definitions match only when every generator, state and display field is equal and the
        /// source lists have the same count and pass SetCompare with EventSourceComparer.
        /// </summary>
        private static bool CompareDefinitions(DRARIVELEventDefinition defA, DRARIVELEventDefinition defB)
        {
            if (defA.GeneratorId == defB.GeneratorId &&
                defA.GeneratorGroupId == defB.GeneratorGroupId &&
                defA.GeneratorGroupName == defB.GeneratorGroupName &&
                defA.GeneratorName == defB.GeneratorName &&
                defA.StateGroupId == defB.StateGroupId &&
                defA.State == defB.State &&
                defA.DisplayName == defB.DisplayName &&
                defA.Sources.Count == defB.Sources.Count &&
                defA.Sources.SetCompare(defB.Sources, _eventSourceComparer))
            {
                return true;
            }

            return false;
        }
    }
}
