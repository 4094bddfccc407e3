using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Utilities.Database;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration;
using VideoOS.Server.Webservice.Shared;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Internal class that is used to map the events associated with a specific device
    /// </summary>
    internal class DeviceEvents
    {
        #region Public Properties

        /// <summary>
        /// The device id of the device
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The index of the device
        /// </summary>
        public int DeviceIndex { get; set; }

        /// <summary>
        /// The last modified date of this entry
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// The hardware guid for the physical device
        /// </summary>
        public string HardwareId { get; set; }

        /// <summary>
        /// The hardware definition content
        /// </summary>
        public string HardwareDefinitionDigest { get; set; }

        /// <summary>
        /// The event settings assoicated with this device
        /// </summary>
        public string EventSettings { get; set; }

        /// <summary>
        /// The definition of the hardware device
        /// </summary>
        public string HardwareDefinition { get; set; }

        #endregion

        /// <summary>
        /// Method used to query a specific device
        /// </summary>
        /// <param name="requestContext">The request context for this request</param>
        /// <param name="path">The path of the device the events are to be returned for</param>
        /// <returns>A manipulated set of device events</returns>
        public static IEnumerable<DeviceEvent> QueryDeviceEvents(IGeminiRequestContext requestContext,
            ConfigurationItemPath path, out DateTime lastModified)
        {

            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            string deviceId = path.Id;
            // Normalizes the id in place before any lookup, so the security namespace query, the
            // permission check and the component calls all see the same value.
            Validation.CheckObjectId(ref deviceId, "deviceId", false);

            Guid deviceSecurityNamespaceId;

            // Need SecurityNamespaceId for the device related operations
            try
            {
                // A device has its own security namespace, which depends on its device type, so it
                // has to be resolved before the read permission can be checked against it.
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                // An unknown device id reaches the caller as DeviceNotFoundException, the same
                // error raised when the event row is missing further down.
                throw new DeviceNotFoundException();
            }
            catch (DatabaseConnectionException)
            {
                // A database connection failure is rethrown unchanged so it is not reported as a
                // missing device.
                throw;
            }

            // The read right is checked before anything about the device's events is loaded, so a
            // caller without rights learns nothing beyond whether the device exists.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, deviceSecurityNamespaceId, "GENERIC_READ", deviceId);

            using (IDeviceComponent component = requestContext.CreateDeviceComponent())
            {
                // A null result means the device has no event record; it is reported as not found,
                // not as an empty list.
                var results = component.QueryDeviceEvents(deviceId);

                if (results == null)
                {
                    throw new DeviceNotFoundException();
                }

                // The out value is assigned only after the null check, so every path that returns
                // normally has set it. The caller can pass it back to UpdateDeviceEvents as the
                // concurrency stamp.
                lastModified = results.LastModified;

                // The device hwid picks both the device's own event definitions from the shared
                // hardware definition and the settings sections whose EventSource names this
                // device.
                DeviceHwid deviceHwid = GetDeviceHwid(component.QueryDeviceById(deviceId));

                // Every defined event is returned. Events with no stored section keep IsUsed
                // false.
                return ExtractEventsForSpecificDevice(GetEventDefinitions(results.HardwareDefinition, deviceHwid),
                    results.EventSettings, deviceId, deviceHwid);
            }
        }

        /// <summary>
        /// Method used to query a hardware entry
        /// </summary>
        /// <param name="requestContext">The request context for the request</param>
        /// <param name="path">The path of the device the events are to be returned for</param>
        /// <returns>A manipulated set of device events</returns>
        public static IEnumerable<DeviceEvent> QueryHardwareEvents(IGeminiRequestContext requestContext,
            ConfigurationItemPath path, out DateTime lastModified)
        {
            // Unlike the device path, this path checks neither argument for null, so a null path
            // fails with a NullReferenceException here.
            string deviceid = path.Id;
            Validation.CheckObjectId(ref deviceid, "hardwareId", false);

            // Hardware permissions are checked against the fixed Hardware namespace, so no
            // per-device namespace lookup is needed.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", deviceid);

            using (IHardwareComponent component = requestContext.CreateHardwareComponent())
            {
                DeviceEvents results = component.QueryHardwareEvents(deviceid);

                if (results == null)
                {
                    throw new DeviceNotFoundException();
                }

                lastModified = results.LastModified;

                // Hardware-level events come from the top-level event definitions, not from any
                // device definition, and are matched against the fixed "hardware" source hwid.
                return ExtractEventsForSpecificHardware(GetHardwareEventDefinitions(results.HardwareDefinition),
                    results.EventSettings, deviceid);
            }
        }

        /// <summary>
        /// Method used to update the event settings for a specific device
        /// </summary>
        /// <param name="requestContext">The request context for the request</param>
        /// <param name="hardwareDeviceId">The hardware/device id the settings are associated with</param>
        /// <param name="deviceEventConfigurations">The new event configuration settings for this device</param>
        /// <param name="lastModified">The last modified time for plugin configuration</param>
        /// <returns>The updated device event configuration</returns>
        public static IEnumerable<DeviceEvent> UpdateDeviceEvents(IGeminiRequestContext requestContext,
            string hardwareDeviceId, IEnumerable<DeviceEvent> deviceEventConfigurations, DateTime? lastModified)
        {
            // The same id is used both as a hardware id and as a device id; IsDeviceHardware below
            // decides which one it is.
            Validation.CheckObjectId(ref hardwareDeviceId, "hardwareDeviceId", false);

            // An id that matches a hardware entry is treated as hardware. Every other id is
            // treated as a device, so a device that does not exist only fails at the namespace
            // lookup.
            bool isDeviceHardware = IsDeviceHardware(requestContext, hardwareDeviceId);
            DeviceEvents deviceEvents;

            if (isDeviceHardware)
            {
                // Updating needs GENERIC_WRITE, which is stricter than the GENERIC_READ the query
                // methods check.
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareDeviceId);
            }
            else
            {
                Guid deviceSecurityNamespaceId;

                // Need SecurityNamespaceId for the device related operations
                try
                {
                    // This lookup catches only UnknownDeviceException. A
                    // DatabaseConnectionException passes through here too, with no explicit
                    // rethrow.
                    deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, hardwareDeviceId);
                }
                catch (UnknownDeviceException)
                {
                    throw new DeviceNotFoundException();
                }

                // The write right is checked before the stored settings are loaded or changed.
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, deviceSecurityNamespaceId, "GENERIC_WRITE", hardwareDeviceId);
            }


            if (isDeviceHardware)
            {
                using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
                {
                    // The event record is read in its own component scope, which is disposed
                    // before the update opens a new one.
                    deviceEvents = hardwareComponent.QueryHardwareEvents(hardwareDeviceId);

                    if (deviceEvents == null)
                    {
                        throw new DeviceNotFoundException();
                    }
                }
            }
            else
            {
                using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
                {
                    deviceEvents = deviceComponent.QueryDeviceEvents(hardwareDeviceId);
                    if (deviceEvents == null)
                    {
                        throw new DeviceNotFoundException();
                    }
                }
            }

            // When the caller sends no timestamp, the stored one is used. The optimistic
            // concurrency check is then skipped in practice, because the stamp always matches the
            // current row.
            if (!lastModified.HasValue)
            {
                lastModified = deviceEvents.LastModified;
            }

            // All settings are written through the device component, for both hardware ids and
            // device ids.
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                EventDefinitionCollection eventDefinitions;
                DriverSettings existingEventSettings;

                DriverSettings allEventSettings = new DriverSettings();
                string existingEventSettingsXml = deviceEvents.EventSettings;
                // The stored XML holds the event sections of every source on the same hardware:
                // the hardware itself and each of its devices.
                allEventSettings.LoadXml(existingEventSettingsXml);

                if (isDeviceHardware)
                {
                    // Hardware-level events are always written with the literal source hwid
                    // "hardware", the same value the query filters on.
                    Hwid hwid = new HardwareHwid("hardware");

                    eventDefinitions = GetHardwareEventDefinitions(deviceEvents.HardwareDefinition);
                    // Sections that belong to other sources are kept and this source's sections
                    // are dropped. UpdateEventSettings then rebuilds this source's sections only
                    // from the events marked IsUsed, so any event left out of the request, or sent
                    // with IsUsed false, is removed.
                    existingEventSettings = FilterEventsExceptDeviceHwid(allEventSettings, hwid);
                    existingEventSettings = UpdateEventSettings(deviceEventConfigurations, existingEventSettings, eventDefinitions, hardwareDeviceId, hwid.Text, isDeviceHardware);
                }
                else
                {
                    DeviceHwid deviceHwid = GetDeviceHwid(deviceComponent.QueryDeviceById(hardwareDeviceId));

                    eventDefinitions = GetEventDefinitions(deviceEvents.HardwareDefinition, deviceHwid);
                    // Same rebuild for one device: the other devices' sections and the hardware's
                    // sections are kept, and this device's sections are regenerated.
                    existingEventSettings = FilterEventsExceptDeviceHwid(allEventSettings, deviceHwid);
                    existingEventSettings = UpdateEventSettings(deviceEventConfigurations, existingEventSettings, eventDefinitions, hardwareDeviceId, deviceHwid.Text, isDeviceHardware);
                }

                string updatedSettingsXml = existingEventSettings.SaveAsXml();
                // A fresh Guid is generated for every save, even when the settings text has not
                // changed.
                Guid deviceEventsGuid = Guid.NewGuid();
                // The whole merged XML replaces the settings stored under the hardware id, because
                // one settings document is shared by the hardware and all of its devices.
                deviceComponent.UpdateEvents(deviceEvents.HardwareId, lastModified.Value, updatedSettingsXml, deviceEventsGuid);
                // The input is returned as given. Values filled in during the update, such as the
                // allocated index or a default DriverEventId, do not appear in it.
                return deviceEventConfigurations;
            }
        }

        /// <summary>
        /// Method used to check if an event exists
        /// </summary>
        /// <param name="requestContext">The request context for the request</param>
        /// <param name="id">The id of the event</param>
        /// <returns>Whether the event exists</returns>
        public static bool EventExists(IGeminiRequestContext requestContext, string id)
        {
            Validation.CheckObjectId(ref id, "id", false);
            // Only the id format and the presence of a context are checked. No event lookup
            // happens, so any well-formed id with a context reports true.
            return requestContext != null;
        }

        /// <summary>
        /// Method used to validate data for a specific event being updated
        /// </summary>
        /// <param name="requestContext">The request context for the request</param>
        /// <param name="id">The id of the event</param>
        /// <param name="name">The name assigned to the event</param>
        /// <param name="description">The description of the event</param>
        /// <param name="eventUsed">Whether the event is user generated/used</param>
        public static void UpdateDeviceEventValidation(IGeminiRequestContext requestContext, string id,
                                                string name, string description, bool? eventUsed)
        {
            // Field checks run before the permission checks, so malformed input is reported before
            // any rights problem.
            Validation.CheckObjectId(ref id, "Id", false);
            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            Validation.CheckBooleanValue(eventUsed, "EventUsed", false);
            // The caller needs write rights in both the Hardware and the Camera namespaces. The
            // same id is checked against both.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", id);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "GENERIC_WRITE", id);
        }

        /// <summary>
        /// Method used to check if an Id is related to a hardware device
        /// </summary>
        /// <param name="requestContext">The request context for the request</param>
        /// <param name="hardwareDeviceId">The id of the hardware device</param>
        /// <returns>Whether the id belongs to a hardware entry</returns>
        public static bool IsDeviceHardware(IGeminiRequestContext requestContext, string hardwareDeviceId)
        {
            // The component is disposed before returning, on both the found and the not-found
            // path.
            using (IHardwareComponent hardwareComponent = requestContext.CreateHardwareComponent())
            {
                Hardware device = hardwareComponent.QueryHardwareById(hardwareDeviceId);
                if (device != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method used to get the hwid of a device
        /// </summary>
        /// <param name="device">The device the hwid will be built from</param>
        /// <returns>The hwid of the device</returns>
        internal static DeviceHwid GetDeviceHwid(Device device)
        {
            // The hwid combines the device type and the device index, so two devices of the same
            // type on one hardware differ only by index.
            return new DeviceHwid(device.DeviceType.ToDeviceTypeEnum(), device.DeviceIndex);
        }

        /// <summary>
        /// Method used to get filter events that match a specific hwid
        /// </summary>
        /// <param name="eventSettings">The event set used to filter for the event</param>
        /// <param name="hwid">The hwid used to filter the event by</param>
        /// <returns>The settings found to be associated with a specific hwid</returns>
        internal static DriverSettings FilterEventsByHwid(DriverSettings eventSettings, Hwid hwid)
        {
            if (eventSettings == null)
            {
                throw new ArgumentNullException(nameof(eventSettings));
            }

            if (hwid == null)
            {
                throw new ArgumentNullException(nameof(hwid));
            }

            // A section belongs to a source when its EventSource entry equals the source's hwid
            // text exactly (ordinal and case-sensitive).
            IEnumerable<string> eventSources = eventSettings.AllEntries
                .Where(se => se.Name == "EventSource" && se.Value == hwid.Text)
                .Select(se => se.Section);

            DriverSettings newEventConfigurations = new DriverSettings();
            foreach (string section in eventSources)
            {
                // Only sections named like "event:<digits>|<digits>" are copied. Any other section
                // that carries an EventSource entry is dropped from the result.
                if (Regex.Match(section, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$").Success)
                {
                    foreach (string name in eventSettings.GetSectionSettingNames(section))
                    {
                        string value = eventSettings.Get(section, name);
                        string typeId = eventSettings.GetTypeId(section, name);

                        // Each value is copied together with its type id, so the result can be
                        // saved again without losing type information.
                        newEventConfigurations.CreateOrUpdate(section, name, value, typeId);
                    }
                }
            }

            return newEventConfigurations;
        }

        /// <summary>
        /// Method used to get the first free index
        /// </summary>
        /// <param name="allConfiguredEvents">All the configured events</param>
        /// <returns>The first free index</returns>
        internal static int GetFirstFreeIndex(DriverSettings allConfiguredEvents)
        {
            List<int> indexes = new List<int>();
            // The search looks at every event section in the given settings. Indexes are shared
            // across event types, so "event:3|0" and "event:7|0" both occupy index 0.
            foreach (string section in allConfiguredEvents.GetSectionNames())
            {
                Match match = Regex.Match(section, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$");
                if (match.Success)
                {
                    // The regex admits only digits here, but a run of digits larger than
                    // int.MaxValue makes int.Parse throw OverflowException.
                    int index = int.Parse(match.Groups["EventIndex"].Value, CultureInfo.InvariantCulture);
                    indexes.Add(index);
                }
            }

            // Returns the lowest gap. With indexes {0, 1, 3} taken, the result is 2; with none
            // taken, it is 0. Each probe scans the list, so the cost grows with the square of the
            // number of sections.
            for (int index = 0; index < int.MaxValue; ++index)
            {
                if (!indexes.Contains(index))
                {
                    return index;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(allConfiguredEvents), "Could not find a free index entry.");
        }

        /// <summary>
        /// Method used to get event definitions within the parameters of a specific hardware
        /// </summary>
        /// <param name="hardwareDefinitionXml">The hardware found within this set of event definitions</param>
        /// <param name="deviceHwid">The hwid used to define which set of events to return</param>
        /// <returns>A set of event definitions</returns>
        private static EventDefinitionCollection GetEventDefinitions(string hardwareDefinitionXml, DeviceHwid deviceHwid)
        {
            // Returns null when no device definition matches the hwid, and enumerating that null
            // result throws further on.
            return new VideoOS.Common.Integration.Definition.HardwareDefinition(MainDefinition.LoadXml(hardwareDefinitionXml))
                .DeviceDefinitions.FirstOrDefault(dev => dev.Hwid.Equals(deviceHwid))?.Events;
        }

        /// <summary>
        /// Method used to get hardware event defnitions
        /// </summary>
        /// <param name="hardwareDefinitionXml">The hardware definition to query</param>
        /// <returns>A set of event defnitions</returns>
        private static EventDefinitionCollection GetHardwareEventDefinitions(string hardwareDefinitionXml)
        {
            // Only the top-level hardware events are returned; events defined per device are not
            // included.
            return new VideoOS.Common.Integration.Definition.HardwareDefinition(MainDefinition.LoadXml(hardwareDefinitionXml)).Events;
        }

        /// <summary>
        /// Method used to get the events for a specific device
        /// </summary>
        /// <param name="deviceEventDefinitions">The settings of the device event definitions</param>
        /// <param name="deviceEventSettingsXml">The XML string of the settings</param>
        /// <param name="deviceId">The id of the device</param>
        /// <param name="deviceHwid">The hwid assigned to this device</param>
        /// <returns>The list of device events</returns>
        private static IEnumerable<DeviceEvent> ExtractEventsForSpecificDevice(EventDefinitionCollection deviceEventDefinitions,
                string deviceEventSettingsXml, string deviceId, DeviceHwid deviceHwid)
        {
            List<DeviceEvent> eventList = new List<DeviceEvent>();

            // The list starts from the definitions, so events that are defined but not configured
            // are still listed, with IsUsed false and null settings.
            foreach (var eventDefinition in deviceEventDefinitions)
            {
                var item = new DeviceEvent()
                {
                    DeviceId = deviceId,
                    EventName = eventDefinition.DisplayNameResolved,
                    EventId = eventDefinition.ReferenceId.ToString(),
                    EventIndexDisplayName = eventDefinition.Capabilities
                               .FirstOrDefault(x => x.Name == "EventIndex")?.TypeDefinition
                               .DisplayNameResolved,
                    Hwid = eventDefinition.Hwid,
                };

                eventList.Add(item);
            }

            DriverSettings allEventSettings = new DriverSettings();
            allEventSettings.LoadXml(deviceEventSettingsXml);
            // Only sections whose source is this device are used, because the stored XML also
            // holds the sections of other devices and of the hardware.
            DriverSettings existingEventSettings = FilterEventsByHwid(allEventSettings, deviceHwid);
            foreach (string section in existingEventSettings.GetSectionNames())
            {
                // The section name, including its "|index" suffix, is turned back into an event
                // hwid so it can be matched against the definition's hwid.
                var eventHwid = new EventHwid(section);
                // Sections whose event type has no current definition are skipped without error.
                // When several sections match the same definition, the last one read wins.
                DeviceEvent item = eventList.Find(e => e.Hwid.Equals(eventHwid));
                if (item != null)
                {
                    item.IsUsed = true;
                    // Any value other than a case-insensitive "True", including a missing one,
                    // gives IsEnabled false.
                    item.IsEnabled = string.Equals(existingEventSettings.Get(section, "EventEnabled"), bool.TrueString, StringComparison.OrdinalIgnoreCase);
                    item.EventIndex = existingEventSettings.Get(section, "EventIndex");
                    item.DriverEventId = existingEventSettings.Get(section, "DriverEventId");
                }
            }

            return eventList;
        }

        /// <summary>
        /// Method used to get the events for a specific hardware
        /// </summary>
        /// <param name="hardwareEventDefinitions">The settings of the hardware event definitions</param>
        /// <param name="hardwareEventsEventSettings">The XML string of the settings</param>
        /// <param name="hardwareId">The id of the hardware</param>
        /// <returns>The list of device events</returns>
        private static IEnumerable<DeviceEvent> ExtractEventsForSpecificHardware(EventDefinitionCollection hardwareEventDefinitions,
                string hardwareEventsEventSettings, string hardwareId)
        {
            List<DeviceEvent> eventList = new List<DeviceEvent>();

            foreach (var eventDefinition in hardwareEventDefinitions)
            {
                var item = new DeviceEvent()
                {
                    DeviceId = hardwareId,
                    EventName = eventDefinition.DisplayNameResolved,
                    EventId = eventDefinition.ReferenceId.ToString(),
                    EventIndexDisplayName = eventDefinition.Capabilities
                               .FirstOrDefault(x => x.Name == "EventIndex")?.TypeDefinition
                               .DisplayNameResolved,
                    Hwid = eventDefinition.Hwid,
                };

                eventList.Add(item);
            }

            DriverSettings allEventSettings = new DriverSettings();
            allEventSettings.LoadXml(hardwareEventsEventSettings);

            // Hardware-level settings are marked with the fixed source "hardware", not with the
            // hardware's id.
            Hwid deviceHwid = new HardwareHwid("hardware");
            DriverSettings existingEventSettings = FilterEventsByHwid(allEventSettings, deviceHwid);
            foreach (string section in existingEventSettings.GetSectionNames())
            {
                var eventHwid = new EventHwid(section);
                DeviceEvent item = eventList.Find(e => e.Hwid.Equals(eventHwid));
                if (item != null)
                {
                    item.IsUsed = true;
                    item.IsEnabled = string.Equals(existingEventSettings.Get(section, "EventEnabled"), bool.TrueString, StringComparison.OrdinalIgnoreCase);
                    item.EventIndex = existingEventSettings.Get(section, "EventIndex");
                    item.DriverEventId = existingEventSettings.Get(section, "DriverEventId");
                }
            }

            return eventList;
        }

        /// <summary>
        /// Method used to filter events excpet the deivce Hwid provide
        /// </summary>
        /// <param name="eventSettings">The event settings to filter</param>
        /// <param name="deviceHwid">The hwid of the device</param>
        /// <returns>Device event settings without the hwid that was passed in</returns>
        private static DriverSettings FilterEventsExceptDeviceHwid(DriverSettings eventSettings, Hwid deviceHwid)
        {
            if (eventSettings == null)
            {
                throw new ArgumentNullException(nameof(eventSettings));
            }

            if (deviceHwid == null)
            {
                throw new ArgumentNullException(nameof(deviceHwid));
            }

            // This keeps every source except the given one, the opposite of FilterEventsByHwid.
            // The updated source's sections can then be rebuilt from scratch.
            IEnumerable<string> eventSources = eventSettings.AllEntries
                .Where(se => se.Name == "EventSource" && se.Value != deviceHwid.Text)
                .Select(se => se.Section);

            DriverSettings newEventConfigurations = new DriverSettings();
            foreach (string section in eventSources)
            {
                // Sections that do not match the event naming pattern are dropped, so saving
                // removes them from the stored XML.
                if (Regex.Match(section, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$").Success)
                {
                    foreach (string name in eventSettings.GetSectionSettingNames(section))
                    {
                        string value = eventSettings.Get(section, name);
                        string typeId = eventSettings.GetTypeId(section, name);

                        newEventConfigurations.CreateOrUpdate(section, name, value, typeId);
                    }
                }
            }

            return newEventConfigurations;
        }

        /// <summary>
        /// Internal method used to update the relevent event settings with the provided values
        /// </summary>
        /// <param name="eventConfigurations">The new event configurations to be applied</param>
        /// <param name="existingEventSettings">The existing configurations</param>
        /// <param name="eventDefinitions">The event definitions associated with the settings</param>
        /// <param name="deviceId">The device ID the event belongs to</param>
        /// <param name="hwid">The harwdware ID the event belongs to</param>
        /// <param name="isHardware">Is this a hardware device</param>
        /// <returns>The updated settings of a device</returns>
        private static DriverSettings UpdateEventSettings(IEnumerable<DeviceEvent> eventConfigurations, DriverSettings existingEventSettings,
            EventDefinitionCollection eventDefinitions, string deviceId, string hwid, bool isHardware)
        {
            foreach (DeviceEvent eventConfig in eventConfigurations)
            {
                // Events that are not marked used get no section. Because the caller has already
                // removed this source's old sections, leaving an event out here deletes its
                // configuration.
                if (eventConfig.IsUsed)
                {
                    // Guid.Parse throws FormatException for an EventId that is not a GUID. Ids
                    // with no matching definition are skipped without error.
                    EventDefinition eventDefinition = eventDefinitions.FirstOrDefault(x => x.ReferenceId == Guid.Parse(eventConfig.EventId));
                    if (eventDefinition != null)
                    {
                        string hwd = eventDefinition.Hwid.Text;
                        // The free index is looked up again for each used event, and it includes
                        // the other sources' sections, which are already present. Two used events
                        // therefore never share an index.
                        int index = GetFirstFreeIndex(existingEventSettings);
                        // Example: definition hwid "event:4" with free index 2 gives the section
                        // "event:4|2", the form the filters recognize.
                        string section = hwd + "|" + index.ToString(CultureInfo.InvariantCulture);
                        // These three lookups are assumed to succeed. A definition missing any of
                        // them makes the name comparisons below throw.
                        CapabilityDefinition eventUserData = eventDefinition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventUserData);
                        CapabilityDefinition eventSource = eventDefinition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource);
                        CapabilityDefinition isEventEnabled = eventDefinition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventEnabled);

                        foreach (CapabilityDefinition capabilityDefinition in eventDefinition.Capabilities)
                        {
                            if (capabilityDefinition.Name == eventUserData.Name)
                            {
                                // The user data records the source kind ("Hardware" or "Device"),
                                // the source id and the event id, so the configured section can be
                                // traced back to what raised it.
                                string userData = isHardware ? WriteEventUserDataXml("Hardware", deviceId, eventDefinition.ReferenceId.ToString())
                                                             : WriteEventUserDataXml("Device", deviceId, eventDefinition.ReferenceId.ToString());
                                existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, userData, TypeReferenceIds.EventUserData.ToString());
                            }
                            else if (capabilityDefinition.Name == eventSource.Name)
                            {
                                // EventSource is set to the source's hwid, which is the value the
                                // filters use later to sort sections by owner.
                                existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, hwid, capabilityDefinition.TypeDefinition.ReferenceId.ToString());
                            }
                            else if (capabilityDefinition.Name == isEventEnabled.Name)
                            {
                                // bool.ToString writes "True" or "False", which the
                                // case-insensitive read in the Extract methods accepts.
                                string isEnabled = eventConfig.IsEnabled.ToString();
                                existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, isEnabled, capabilityDefinition.TypeDefinition.ReferenceId.ToString());
                            }
                            else
                            {
                                string value = null;
                                if (capabilityDefinition.Name == "EventIndex")
                                {
                                    value = eventConfig.EventIndex;
                                }

                                if (capabilityDefinition.Name == "DriverEventId")
                                {
                                    // An empty or missing DriverEventId is replaced by the default
                                    // from the definition's properties for this event hwid, which
                                    // is the empty string when there is none.
                                    value = string.IsNullOrEmpty(eventConfig.DriverEventId) ? GetDefaultSettingValue("DriverEventId", eventDefinition, hwd) : eventConfig.DriverEventId;
                                }

                                // EventIndex has no fallback here: when the caller leaves it null,
                                // it takes the type's default below, like any other capability.
                                if (value != null)
                                {
                                    existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, value, capabilityDefinition.TypeDefinition.ReferenceId.ToString());
                                }
                                else
                                {
                                    // Other capabilities are written with their declared default
                                    // value. A capability whose type is neither data nor
                                    // enumeration is left out of the section.
                                    var content = capabilityDefinition.TypeDefinition.GetActiveTypeContent();
                                    if (content != null)
                                    {
                                        if (content.IsData)
                                        {
                                            existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, content.AsData.Base.defaultvalue,
                                                capabilityDefinition.TypeDefinition.ReferenceId.ToString());
                                        }
                                        else if (content.IsEnumeration)
                                        {
                                            existingEventSettings.CreateOrUpdate(section, capabilityDefinition.Name, content.AsEnumeration.Base.defaultvalue,
                                                capabilityDefinition.TypeDefinition.ReferenceId.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return existingEventSettings;
        }

        /// <summary>
        /// Method used to write the event XML string
        /// </summary>
        /// <param name="sourceType">The source type of the event</param>
        /// <param name="sourceId">The source id of the source the event belongs to</param>
        /// <param name="eventId">The id of the event</param>
        /// <returns>The XML string of the event</returns>
        private static string WriteEventUserDataXml(string sourceType, string sourceId, string eventId)
        {
            // The initial capacity only sets the buffer size; longer content still grows the
            // builder.
            var stringBuilder = new StringBuilder(512);
            StringWriter stringWriter = null;
            try
            {
                stringWriter = new StringWriter(stringBuilder, CultureInfo.InvariantCulture);
                using (var xmlWriter = XmlWriter.Create(stringWriter))
                {
                    // Once the XmlWriter owns the StringWriter, the local is cleared so the
                    // finally block does not dispose it a second time. If XmlWriter.Create throws,
                    // the local is still set and the finally block disposes it.
                    stringWriter = null;
                    // The declaration is written by hand as UTF-16 because the result is a .NET
                    // string, not a byte stream.
                    xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-16\"");
                    xmlWriter.WriteStartElement("data");
                    xmlWriter.WriteElementString("sourcetype", sourceType);
                    xmlWriter.WriteElementString("sourceid", sourceId);
                    xmlWriter.WriteElementString("eventid", eventId);
                    xmlWriter.WriteEndElement();
                }

                // The builder is read after the using block, so the XmlWriter has already flushed
                // the closing tag.
                return stringBuilder.ToString();
            }
            finally
            {
                stringWriter?.Dispose();
            }
        }

        /// <summary>
        /// Method used to get the default setting value
        /// </summary>
        /// <param name="settingName">The name of the settings</param>
        /// <param name="eventDefinition">The event definition containing the settings</param>
        /// <param name="eventHwid">The id the events is associated with</param>
        /// <returns>The default setting value of a specific setting</returns>
        private static string GetDefaultSettingValue(string settingName, EventDefinition eventDefinition, string eventHwid)
        {
            // Settings are looked up by the event's hwid without the "|index" suffix. The first
            // property with a matching setting name wins.
            foreach (var item in eventDefinition.MainDefinition.Base.properties.Where(p => p.hwid == eventHwid))
            {
                foreach (var setting in item.setting)
                {
                    if (setting.name == settingName)
                    {
                        return setting.value;
                    }
                }
            }

            // Callers store this empty string as the value, because it is not null.
            return string.Empty;
        }
    }
}
