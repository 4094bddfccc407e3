/*
 * Keeps the management server's plugin event types in step with the event types a provider
 * reports. UpdateVMOEvents first prunes the reported types. It then walks the existing plugin
 * events: matching ones are updated in place, while ones whose kind changed, that vanished or
 * whose provider is inactive are queued for deletion. It deletes those and finally creates every
 * reported type left unmatched. Device and non-device types are handled by VMODeviceEvent or
 * VMOEvent, which call back into the create, update and delete wrappers here. Those wrappers log
 * failures and retry name clashes with numbered suffixes, trying at most ten.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using KindHelper = VideoOS.Event.Server.Utils.KindHelper;
using EventSource = VideoOS.Management.Common.EventSource;

namespace VideoOS.EventServer.XPCORuleSystem.EventTypeUpdate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal static class EventUpdateHelper
    {
        /// <summary>
        /// Shared comparer that makes GetPrunedEvents keep only the first reported type for each
        /// EventType ID.
        /// </summary>
        private static EventComparer _comparer = new EventComparer();

        /// <summary>
        /// Updates VMO controller with new event types comming from DRARIVEL plugin.
        /// </summary>
        /// <param name="vmoClient"></param>
        /// <param name="provider"></param>
        /// <param name="eventTypes"></param>
        /// <param name="eventGroups"></param>
        /// <param name="providerIds"></param>
        internal static void UpdateVMOEvents(IVmoClient vmoClient, IDrarivelEventTypeProvider provider, IEnumerable<EventTypeData> eventTypes, Dictionary<Guid, EventGroup> eventGroups, HashSet<Guid> providerIds)
        {
            List<IVMOEvent> vmoEventsToRemove = new List<IVMOEvent>();

            // Keyed by EventType ID. Entries are removed as they are matched, so whatever remains
            // afterwards is created as new.
            Dictionary<Guid, EventTypeData> pDrarivelEvents = GetPrunedEvents(eventTypes);

            foreach (PluginEvent pVmoEvent in vmoClient.ManagementServer.PluginEvents)
            {
                // Plugin events the factory cannot map come back as null and are left untouched.
                IVMOEvent vmoEvent = VMOEventFactory.CreateEvent(pVmoEvent);
                if (vmoEvent == null)
                    continue;

                // Events owned by this provider are reconciled against the reported list. Events
                // of other providers are only checked for belonging to an inactive provider.
                if (vmoEvent.GeneratorId.Equals(provider.Id))
                {
                    if (pDrarivelEvents.TryGetValue(vmoEvent.Id, out var drarivelEvent))
                    {
                        //not change type, so we check for update only
                        if (!ChangedType(vmoEvent, drarivelEvent.EventType))
                        {
                            vmoEvent.Update(drarivelEvent, eventGroups, provider);
                            // Removed after updating so the same type is not created again in the
                            // final loop.
                            pDrarivelEvents.Remove(drarivelEvent.EventType.ID);
                        }
                        else
                        {
                            //type of event changed, cant update - need to delete vmo and recreate 
                            vmoEventsToRemove.Add(vmoEvent);
                        }

                        // A changed kind stays in pDrarivelEvents, so the type is deleted and then
                        // created fresh with the same ID in the new form.
                        continue;
                    }

                    // Owned by this provider but no longer reported, or dropped during pruning, so
                    // it is deleted.
                    vmoEventsToRemove.Add(vmoEvent);
                    continue;
                }

                //provider is not active, removing events from it
                if (!providerIds.Contains(vmoEvent.GeneratorId))
                    vmoEventsToRemove.Add(vmoEvent);
            }

            // Deletion runs before creation, so a recreated type's old entry is gone before the
            // type is created again with the same ID.
            foreach (var vmoEvent in vmoEventsToRemove)
            {
                // For a VMODeviceEvent, Delete goes through DeleteVMOEvent, which logs the two
                // handled removal failures instead of throwing.
                vmoEvent.Delete();
            }

            foreach (var item in pDrarivelEvents.Values)
            {
                // AddVMOEvent picks the device or non-device form from each type's source kinds.
                AddVMOEvent(vmoClient.ManagementServer, item, eventGroups, provider);
            }
        }

        /// <summary>
        /// Remove events form VMO for inactive providers
        /// </summary>
        /// <param name="vmoClient"></param>
        /// <param name="providerIds"></param>
        internal static void CleanupVMOEvents(IVmoClient vmoClient, HashSet<Guid> providerIds)
        {
            // No reported list is involved here. Every mappable plugin event whose generator is
            // not in providerIds is deleted, so an empty set removes all of them.
            List<IVMOEvent> vmoEventsToRemove = new List<IVMOEvent>();

            //only remove events for inactive providers
            foreach (PluginEvent pVmoEvent in vmoClient.ManagementServer.PluginEvents)
            {
                IVMOEvent vmoEvent = VMOEventFactory.CreateEvent(pVmoEvent);
                if (vmoEvent == null)
                    continue;

                if (providerIds.Contains(vmoEvent.GeneratorId))  //active provider ids
                    continue;

                vmoEventsToRemove.Add(vmoEvent);
            }

            foreach (var vmoEvent in vmoEventsToRemove)
            {
                vmoEvent.Delete();
            }
        }

        private static void AddVMOEvent(ManagementServer server, EventTypeData drarivelEvent, Dictionary<Guid, EventGroup> eventGroups, IDrarivelEventTypeProvider provider)
        {
            // Uses the same kind test as ChangedType, so a type created here matches as unchanged
            // on the next update.
            if (IsDeviceEvent(drarivelEvent.EventType))
                VMODeviceEvent.Create(drarivelEvent, eventGroups, provider, server);
            else
                VMOEvent.Create(drarivelEvent, eventGroups, provider, server);
        }

        /// <summary>
        /// Returns the generator group id as text and the group name. Both are empty strings when
        /// the group ID is unknown. A known group whose ID is Guid.Empty still yields its name but
        /// an empty id string.
        /// </summary>
        internal static Tuple<string, string> LookupEventGroupGeneratorInfo(Guid eventGroupId, Dictionary<Guid, EventGroup> eventGroups)
        {
            string generatorPluginId = "";
            string groupName = "";
            if (eventGroups.TryGetValue(eventGroupId, out var eventGroup))
            {
                if (eventGroup.ID != Guid.Empty)
                    generatorPluginId = eventGroup.ID.ToString();
                groupName = eventGroup.Name;
            }
            return new Tuple<string, string>(generatorPluginId, groupName);
        }

        /// <summary>
        /// Builds one EventSource per source kind. With a non-empty SubFilter, every source carries
        /// one DRARIVEL filter per SubFilter entry. For example, kinds {A, B} with SubFilter {x, y}
        /// give two sources, each filtered by x and y. Otherwise each source accepts its whole kind
        /// with FilterTypes.None.
        /// </summary>
        internal static EventSource[] CreateEventSources(EventTypeData drarivelEvent)
        {
            return drarivelEvent.EventType.SourceKinds
                .Select(s =>
                {
                    if (drarivelEvent.SubFilter != null && drarivelEvent.SubFilter.Count > 0)
                        //boardkind == boardkind, filter spekifikert i filterne
                        return new EventSource(s.ToString(), drarivelEvent.SubFilter.Select(f => new EventSourceFilter(EventSource.FilterTypes.DRARIVEL, f.ToString())).ToArray());
                    else //hele boardKind kan trigge denne typen
                        return new EventSource(s.ToString(), EventSource.FilterTypes.None);
                })
                .ToArray();
        }
        
        /// <summary>
        /// True when the stored wrapper's class disagrees with the kind test on the reported type:
        /// a device wrapper for a non-device type, or the reverse. Any other wrapper class gives
        /// false.
        /// </summary>
        private static bool ChangedType(IVMOEvent vmoEvent, EventType drarivelEvent)
        {
            bool isDeviceEvent = IsDeviceEvent(drarivelEvent);
            if ((vmoEvent is VMODeviceEvent) && !isDeviceEvent)
                return true;
            if ((vmoEvent is VMOEvent) && isDeviceEvent)
                return true;

            return false;
        }

        internal static bool IsDeviceEvent(EventType drarivelEvent)
        {
            // Only the first source kind decides; VerifyDRARIVELEvent rejects mixed lists before this
            // matters.
            if (drarivelEvent.SourceKinds != null && drarivelEvent.SourceKinds.Count > 0)
                return KindHelper.IsDeviceKind(drarivelEvent.SourceKinds.First());

            // A null or empty SourceKinds list falls back to DefaultSourceKind. A non-device
            // default gives false.
            if (KindHelper.IsDeviceKind(drarivelEvent.DefaultSourceKind))
                return true;

            return false;
        }

        /// <summary>
        /// Distinct keeps the first item for each ID before validation runs. If that first item
        /// fails VerifyDRARIVELEvent, a later duplicate is not considered. Because of Distinct,
        /// ToDictionary never meets a duplicate key.
        /// </summary>
        private static Dictionary<Guid, EventTypeData> GetPrunedEvents(IEnumerable<EventTypeData> drarivelEvents)
        {
            return drarivelEvents
                .Distinct(_comparer)
                .Where(e => VerifyDRARIVELEvent(e.EventType))
                .ToDictionary(e => e.EventType.ID, e => e);
        }

        /// <summary>
        /// Accepts a type whose source kinds are all device kinds or all non-device kinds. For
        /// example, {device, device} passes, while {device, non-device} fails at the second
        /// element. With no source kinds, only a non-empty device DefaultSourceKind is accepted, so
        /// every accepted type without source kinds is a device event. Each rejection is logged at
        /// debug level.
        /// </summary>
        private static bool VerifyDRARIVELEvent(EventType drarivelEvent)
        {
            bool hasDeviceKind = false;
            bool hasSystemKind = false;
            if (drarivelEvent.SourceKinds != null && drarivelEvent.SourceKinds.Count > 0)
            {
                //verify that it is not a mix of system and plugin types
                foreach (var kind in drarivelEvent.SourceKinds)
                {
                    if (KindHelper.IsDeviceKind(kind))
                    {
                        hasDeviceKind = true;
                        if (!hasSystemKind)
                            continue;

                        Log.Debug(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type not added to rule system. Contains both system and plugin source kinds, which is no supported. Event: {0}", drarivelEvent.Message));

                        return false;
                    }

                    hasSystemKind = true;
                    if (hasDeviceKind)
                    {
                        Log.Debug(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type not added to rule system. Contains both system and plugin source kinds, which is no supported. Event: {0}", drarivelEvent.Message));

                        return false;
                    }
                }

                return true;
            }

            // Guid.Empty is excluded explicitly before the kind test.
            if (!drarivelEvent.DefaultSourceKind.Equals(Guid.Empty) && KindHelper.IsDeviceKind(drarivelEvent.DefaultSourceKind))
                return true;

            Log.Debug(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type not added to rule system. Contains no source kinds. Event: {0}", drarivelEvent.Message));

            return false;
        }

        /// <summary>
        /// Writes pending name or definition changes to the server. A rename clash starts numbered
        /// retries at 1. Other update failures are only logged, so the caller carries on with the
        /// next event.
        /// </summary>
        internal static void UpdateVMOEvent(PluginEvent vmoEvent, EventType drarivelEvent)
        {
            try
            {
                Log.Debug(nameof(EventUpdateHelper), "Updating event type: " + vmoEvent.Name);
                vmoEvent.Update();
            }
            catch (PluginEventRenameException)
            {
                UpdateVMOEventRenamed(vmoEvent, drarivelEvent, 1);
            }
            catch (PluginEventUpdateException e)
            {
                Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to update event type: {0}. {1}", drarivelEvent.Message, e.Message));
            }
        }

        /// <summary>
        /// Any creation failure, not only a name clash, leads to numbered retries. The original
        /// failure is logged after the retries finish, so the log line shows the last name tried.
        /// </summary>
        internal static void CreateVMOEvent(PluginEvent vmoEvent, EventType drarivelEvent)
        {
            try
            {
                Log.Debug(nameof(EventUpdateHelper), "Creating event type: " + vmoEvent.Name);

                vmoEvent.Create();
            }
            catch (PluginEventCreationException e)
            {
                CreateVMOEventRenamed(vmoEvent, drarivelEvent, 1);
                Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to create event type: {0}. {1}", vmoEvent.Name, e.Message));
            }
        }

        /// <summary>
        /// A missing group or a missing plugin event during removal is logged and swallowed. Other
        /// exceptions propagate to the caller.
        /// </summary>
        internal static void DeleteVMOEvent(PluginEvent vmoEvent)
        {
            try
            {
                Log.Debug(nameof(EventUpdateHelper), "Deleting event type: " + vmoEvent.Name);

                vmoEvent.Delete();
            }
            catch (RemoveNonExistingGroupException e)
            {
                Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to delete event type: {0}. {1}", vmoEvent.Name, e.Message));
            }
            catch (RemoveNonExistingPluginEventException e)
            {
                Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type delete failed. Event: {0}, {1}", vmoEvent.Name, e.Message));
            }
        }

        /// <summary>
        /// Maps the six platform device kinds one to one. Any other Guid, including Guid.Empty,
        /// gives DeviceType.Unknown.
        /// </summary>
        internal static DeviceType ConvertToDeviceType(Guid kind)
        {
            if (kind.Equals(Kind.Camera))
                return DeviceType.Camera;
            if (kind.Equals(Kind.Microphone))
                return DeviceType.Microphone;
            if (kind.Equals(Kind.InputEvent))
                return DeviceType.Input;
            if (kind.Equals(Kind.Output))
                return DeviceType.Output;
            if (kind.Equals(Kind.Speaker))
                return DeviceType.Speaker;
            if (kind.Equals(Kind.Metadata))
                return DeviceType.Metadata;

            //Unknown device not possible.
            return DeviceType.Unknown;
        }

        /// <summary>
        /// Builds "Message (group name)", or "Message (provider name)" when the group is unknown or
        /// unnamed. For example, message "Motion" with no known group and provider "P" gives
        /// "Motion (P)". A group named exactly "Analytics Events" gets the bare message.
        /// </summary>
        internal static string CreateEventName(EventTypeData drarivelEvent, IDrarivelEventTypeProvider provider,  Dictionary<Guid, EventGroup> eventGroups)
        {
            Tuple<string, string> item = LookupEventGroupGeneratorInfo(drarivelEvent.EventType.GroupID, eventGroups);
            string groupName = item.Item2;

            if (groupName == "Analytics Events")
                return drarivelEvent.EventType.Message;

            StringBuilder builder = new StringBuilder();

            builder.Append(drarivelEvent.EventType.Message);
            builder.Append(" (");
            if (!string.IsNullOrEmpty(groupName))
                builder.Append(groupName);
            else
                builder.Append(provider.Name);
            builder.Append(')');
            return builder.ToString();
        }

        /// <summary>
        /// Formats the counter with the invariant culture: "Motion" and 2 give "Motion (2)".
        /// </summary>
        private static string CreateUniqeEventName(string name, int count)
        {
            return name + " (" + count.ToString(CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// Update PluginEvent and handle PluginEventRenameException (Log.Should only happen for devie events, which can update the message with info about generator name.)
        /// </summary>
        /// <param name="vmoEvent"></param>
        /// <param name="drarivelEvent"></param>
        /// <param name="count"></param>
        private static void UpdateVMOEventRenamed(PluginEvent vmoEvent, EventType drarivelEvent, int count)
        {
            // Each attempt rebuilds the name from the raw message rather than the grouped name, so
            // suffixes never pile up across retries.
            vmoEvent.Name = CreateUniqeEventName(drarivelEvent.Message, count);
            try
            {
                Log.Debug(nameof(EventUpdateHelper), "Renaming event type: " + vmoEvent.Name);

                vmoEvent.Update();
            }
            catch (PluginEventRenameException e)
            {
                // Count starts at 1 and stops at 10, so at most ten numbered names are tried
                // before an error is logged.
                if (count < 10)
                    UpdateVMOEventRenamed(vmoEvent, drarivelEvent, ++count);
                else 
                    Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Failed to rename event type - a unique name could not be created. Event: {0}. {1}", vmoEvent.Name, e.Message));
            }
            catch (PluginEventUpdateException e)
            {
                // Any other update failure stops the retries at once.
                Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type update failed. Event: {0}. {1}", vmoEvent.Name, e.Message));
            }
        }

        private static void CreateVMOEventRenamed(PluginEvent vmoEvent, EventType drarivelEvent, int count)
        {
            // Same scheme as UpdateVMOEventRenamed, but for creation: names "Message (1)" to
            // "Message (10)" are tried, stopping at the first success.
            vmoEvent.Name = CreateUniqeEventName(drarivelEvent.Message, count);
            try
            {
                vmoEvent.Create();
            }
            catch (PluginEventCreationException e)
            {
                if (count < 10)
                    CreateVMOEventRenamed(vmoEvent, drarivelEvent, ++count);
                else
                    Log.Error(nameof(EventUpdateHelper), string.Format(CultureInfo.CurrentCulture, "Event type add failed - failed to create unique name. Event: {0}. {1}", vmoEvent.Name, e.Message));
            }
        }
    }
}
