/*
 * Wraps a device-based plugin event on the management server together with its parsed definition,
 * so UpdateVMOEvents can compare, rewrite or delete it. The constructor reads Id and GeneratorId
 * from the stored event and its definition. Create builds a new server event from a reported type.
 * Update rebuilds the expected name and definition and sends an update only when either one
 * differs. All server writes go through EventUpdateHelper's create, update and delete wrappers,
 * which handle logging and name retries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Event.Server.Utils;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Represents an event type in the VMO Controller model comming from system
    /// </summary>
    internal class VMODeviceEvent : IVMOEvent
    {
        /// <summary>
        /// Parsed once in the constructor from the server's definition text and used as the
        /// baseline in Update. It is not replaced after Update writes a new definition.
        /// </summary>
        private readonly DRARIVELDeviceEventDefinition _definition;
        private readonly PluginEvent _vmoEvent;

        public Guid GeneratorId { get; }
        public Guid Id { get; }

        internal VMODeviceEvent(PluginEvent vmoEvent)
        {
            _vmoEvent = vmoEvent;
            _definition = new DRARIVELDeviceEventDefinition(vmoEvent.Definition);
            Id = vmoEvent.Id;
            // Ownership comes from the definition rather than the plugin event, so it reflects the
            // provider id written into the definition at creation.
            GeneratorId = _definition.GeneratorId;
        }

        public static void Create(EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider, ManagementServer server)
        {
            // The reported type's ID is passed in as the new event's identifier.
            DRARIVELDeviceEvent vmoEvent = new DRARIVELDeviceEvent(server, drarivelEvent.EventType.ID);
            vmoEvent.Name = EventUpdateHelper.CreateEventName(drarivelEvent, provider, eventGroups);
            // DisplayName is set to the unsuffixed name. A later numbered rename during creation
            // changes only the event Name, not the stored DisplayName.
            var definition = CreateEventDefinition(drarivelEvent, vmoEvent.Name, eventGroups, provider);
            vmoEvent.Definition = definition.SaveAsXml();

            EventUpdateHelper.CreateVMOEvent(vmoEvent, drarivelEvent.EventType);
        }

        public void Delete()
        {
            EventUpdateHelper.DeleteVMOEvent(_vmoEvent);
        }

        public void Update(EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider)
        {
            // Guards against a kind change. UpdateVMOEvents already routes changed kinds to
            // deletion, so this branch only logs.
            if (EventUpdateHelper.IsDeviceEvent(drarivelEvent.EventType))
            {
                string newEventName = EventUpdateHelper.CreateEventName(drarivelEvent, provider, eventGroups);
                DRARIVELDeviceEventDefinition newDefinition = CreateEventDefinition(drarivelEvent, newEventName, eventGroups, provider);
                bool update = false;

                // Definition and name are checked separately. Either change sets update, and both
                // are sent in one UpdateVMOEvent call.
                if (!CompareDefinitions(_definition, newDefinition))
                {
                    _vmoEvent.Definition = newDefinition.SaveAsXml();
                    update = true;
                }
                
                // Compares against the current server name. A name that earlier received a numeric
                // suffix differs from the rebuilt one and triggers another update.
                if (_vmoEvent.Name != newEventName)
                {
                    _vmoEvent.Name = newEventName;
                    update = true;
                }

                if (update)
                    EventUpdateHelper.UpdateVMOEvent(_vmoEvent, drarivelEvent.EventType);
            }
            else
                Log.Error(nameof(VMODeviceEvent), string.Format(CultureInfo.CurrentCulture, "XPCO Rule config: event type update failed. Event type changed. Event: {0}", _vmoEvent.Name));
        }
        
        /// <summary>
        /// Creates an DRARIVEL device event definition.
        /// </summary>
        /// <param name="drarivelEvent"></param>
        /// <param name="eventName"></param>
        /// <param name="eventGroups"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        private static DRARIVELDeviceEventDefinition CreateEventDefinition(EventTypeData drarivelEvent, string eventName, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider)
        {
            // Item1 is the group ID as text (empty when unknown), Item2 the group name.
            Tuple<string, string> item = EventUpdateHelper.LookupEventGroupGeneratorInfo(drarivelEvent.EventType.GroupID, eventGroups);
            IEnumerable<DeviceType> sourceTypes;
            if (drarivelEvent.EventType.SourceKinds != null && drarivelEvent.EventType.SourceKinds.Count > 0)
            {
                // Kinds that ConvertToDeviceType does not recognise become DeviceType.Unknown
                // entries.
                sourceTypes = drarivelEvent.EventType.SourceKinds.Select(EventUpdateHelper.ConvertToDeviceType);
            }
            else //no sourcekind, because drarivel.DefaultSourceKind relates to system kinds not onvif topics.
            {
                // Without source kinds, the definition lists every device type.
                sourceTypes = new List<DeviceType>()
                {
                    DeviceType.Camera, DeviceType.Input, DeviceType.Metadata,
                    DeviceType.Microphone, DeviceType.Output, DeviceType.Speaker
                };
            }
            
            var vmoEvent = new DRARIVELDeviceEventDefinition(
                provider.Id,
                provider.Name,
                item.Item1,
                item.Item2,
                drarivelEvent.EventType.StateGroupID,
                drarivelEvent.EventType.State,
                sourceTypes.ToArray())
            {
                DisplayName = eventName
            };
            return vmoEvent;
        }

        /// <summary>
        /// True only when all seven scalar fields match and the SourceTypes collections pass
        /// SetCompare. Nothing else in the definition is checked.
        /// </summary>
        private static bool CompareDefinitions(DRARIVELDeviceEventDefinition defA, DRARIVELDeviceEventDefinition defB)
        {
            if (defA.GeneratorId == defB.GeneratorId &&
                defA.GeneratorName == defB.GeneratorName &&
                defA.GeneratorGroupId == defB.GeneratorGroupId &&
                defA.GeneratorGroupName == defB.GeneratorGroupName &&
                defA.StateGroupId == defB.StateGroupId &&
                defA.State == defB.State &&
                defA.DisplayName == defB.DisplayName &&
                defA.SourceTypes.SetCompare(defB.SourceTypes))
                return true;

            return false;
        }
    }
}
