/*
 * Exposes a recording server's multicast settings through the configuration API as a folder under
 * the recording server that holds exactly one multicast item. Reads look up the recording server
 * by the GUID in the path, parse its stored MulticastSettings XML into a RecorderMulticastSetting
 * and turn it into an item with ConvertToRecordingServerMulticastConfigurationItem. SetItem and
 * ValidateItem share ValidateItemInternal, so a value that validates will also save. SetItem then
 * copies the parsed values into the settings, writes the XML back to the database and returns the
 * refreshed item. ThrowIfPathInvalid runs before any database lookup in every entry point except
 * InvokeMethod.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using static VideoOS.ConfigurationAPI.ConfigurationFaultException;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Extensions;
using VideoOS.Utilities.Network;
using VideoOS.Utilities.Validation;
using ConfigurationApiItemType = VideoOS.ConfigurationAPI.ItemTypes;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIRecordingServerMulticast")]
    [EntityName("ConfigAPIRecordingServerMulticastFolder")]
    // ReSharper disable once InconsistentNaming
    internal class RecordingServerMulticastConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Returns the single multicast item for a folder path, an empty array for an item path
        /// (the item has no children) and throws NotSupportedException for any other type. The item
        /// type comparisons here are case-insensitive.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck("requestContext");
            path.NullCheck("path");
            // Rejects a non-GUID id, or a folder whose parent is not a recording server, before
            // the id reaches the database query.
            ThrowIfPathInvalid(path);
            string itemType = path.ItemType;
            if (string.Equals(itemType, ConfigurationApiItemType.RecordingServerMulticastFolder, StringComparison.OrdinalIgnoreCase))
            {
                string recordingServerId = path.Id;
                RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
                if (recordingServer == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                // The folder path passed in becomes the item's ParentPath.
                return new[] { ConvertToRecordingServerMulticastConfigurationItem(path, recordingServer) };
            }

            if (string.Equals(itemType, ConfigurationApiItemType.RecordingServerMulticast, StringComparison.OrdinalIgnoreCase))
            {
                return new ConfigurationItem[] { };
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// A folder path returns a generic folder item without touching the database. Any other
        /// type is treated as the multicast item, whose id is the owning recording server's id.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck("requestContext");
            path.NullCheck("path");
            ThrowIfPathInvalid(path);
            if (string.Equals(path.ItemType, ConfigurationApiItemType.RecordingServerMulticastFolder, StringComparison.OrdinalIgnoreCase))
            {
                // Parent path is the recording server that owns the folder, built from the
                // folder's parent type and id.
                ConfigurationItemPath parentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationApiItemType.RecordingServerMulticastFolder, parentPath);
            }

            string recorderId = path.Id;
            RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, recorderId);
            if (recordingServer == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // Rebuilds the folder path under the recording server, so the returned ParentPath
            // matches the one GetChildItems uses for this item.
            ConfigurationItemPath configurationPath = ConfigurationItemPath.CreateFolderPath(ConfigurationApiItemType.RecordingServer, recorderId, ConfigurationApiItemType.RecordingServerMulticastFolder);
            return ConvertToRecordingServerMulticastConfigurationItem(configurationPath, recordingServer);
        }

        /// <summary>
        /// Multicast items expose no methods; ConvertToRecordingServerMulticastConfigurationItem
        /// gives them an empty MethodIds list.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the multicast item can be set. Unlike the read methods, the type check here is
        /// ordinal and case-sensitive. Nothing is written unless every validation step passes.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck("requestContext");
            item.NullCheck("item");
            path.NullCheck("path");
            parentPath.NullCheck("parentPath");
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (!string.Equals(path.ItemType, ConfigurationApiItemType.RecordingServerMulticast, StringComparison.Ordinal))
                throw new NotSupportedException();

            // Get the recorder
            RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, path.Id);
            if (recordingServer == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            bool enabled;
            string ipAddressStartString;
            string ipAddressEndString;
            int portStart;
            int portEnd;
            int mtu;
            int ttl;
            // On a failed validation the result goes back to the caller unchanged and the stored
            // settings stay as they were.
            ValidateResult result = ValidateItemInternal(requestContext, item, path, out enabled, out ipAddressStartString, out ipAddressEndString, out portStart, out portEnd, out mtu, out ttl);
            if (!result.ValidatedOk) return result;
            
            // Starts from the currently stored XML, then overwrites every field that this API
            // manages.
            RecorderMulticastSetting recorderMulticastSetting = new RecorderMulticastSetting(recordingServer.MulticastSettings);
            recorderMulticastSetting.Enabled = enabled;
            recorderMulticastSetting.IPAddressStart = ipAddressStartString;
            recorderMulticastSetting.IPAddressEnd = ipAddressEndString;
            // Numbers are stored as invariant-culture strings, e.g. 6000 becomes "6000" whatever
            // the server's locale.
            recorderMulticastSetting.PortRangeStart = portStart.ToString(CultureInfo.InvariantCulture);
            recorderMulticastSetting.PortRangeEnd = portEnd.ToString(CultureInfo.InvariantCulture);
            recorderMulticastSetting.MTU = mtu.ToString(CultureInfo.InvariantCulture);
            recorderMulticastSetting.TTL = ttl.ToString(CultureInfo.InvariantCulture);

            // Updates the in-memory object first, so the database write and the returned item use
            // the same XML.
            recordingServer.MulticastSettings = recorderMulticastSetting.SaveAsXml();
            // Update recording server in database
            RecordingServer.UpdateRecordingServerMulticastSettings(requestContext, recordingServer.Id, recordingServer.MulticastSettings);
            // The result item uses the caller's parentPath, and its properties show the values
            // that were just saved.
            result.ResultItem = ConvertToRecordingServerMulticastConfigurationItem(parentPath, recordingServer);
            return result;
        }

        /// <summary>
        /// Runs the same checks as SetItem, including the overlap check against other recorders,
        /// but discards the parsed values and saves nothing.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck("requestContext");
            item.NullCheck("item");
            path.NullCheck("path");
            parentPath.NullCheck("parentPath");
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (string.Equals(path.ItemType, ConfigurationApiItemType.RecordingServerMulticast, StringComparison.Ordinal))
            {
                // Get the recording server
                RecordingServer recording = RecordingServer.QueryRecordingServer(requestContext, path.Id);
                if (recording == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                bool enabled;
                string ipAddressStartString;
                string ipAddressEndString;
                int portStart;
                int portEnd;
                int mtu;
                int ttl;
                return ValidateItemInternal(requestContext, item, path, out enabled, out ipAddressStartString, out ipAddressEndString, out portStart, out portEnd, out mtu, out ttl);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned. Integer parsing comes
        /// first, then the IP addresses and their overlap with other recorders, then the port, MTU
        /// and TTL ranges. All out values are assigned before the first possible return, so the
        /// compiler accepts early exits.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out bool enabled, out string ipAddressStartString, out string ipAddressEndString, out int portStart, out int portEnd, out int mtu, out int ttl)
        {
            ipAddressStartString = null;
            ipAddressEndString = null;
            portStart = 0;
            portEnd = 0;
            mtu = 0;
            ttl = 0;
            // Missing properties throw instead of producing a validation result.
            if (item.Properties == null)
                throw new ArgumentNullException("item.Properties", "No properties provided");
            
            // A missing enable property counts as disabled, which also skips the overlap check
            // below.
            enabled = item.EnableProperty?.Enabled ?? false;
            
            Property ipAddressStart = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.IPAddressStartKey);
            // A missing IP property leaves the string null, and ValidateMulticastIP later rejects
            // null.
            ipAddressStartString = ipAddressStart?.Value;

            Property ipAddressEnd = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.IPAddressEndKey);
            ipAddressEndString = ipAddressEnd?.Value;
            
            Property propertyPortStart = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.PortRangeStartKey);
            // NumberStyles.Integer allows surrounding whitespace and a sign, so " 6000" parses but
            // "6,000" fails and is reported as invalid.
            if (int.TryParse(propertyPortStart.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out portStart) == false)
                return ErrorHelper.ErrorResultPropertyInvalid(propertyPortStart, string.Empty);

            Property propertyPortEnd = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.PortRangeEndKey);
            if (int.TryParse(propertyPortEnd.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out portEnd) == false)
                return ErrorHelper.ErrorResultPropertyInvalid(propertyPortEnd, string.Empty);

            Property propertyMTU = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.MTUKey);
            if (int.TryParse(propertyMTU.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out mtu) == false)
                return ErrorHelper.ErrorResultPropertyInvalid(propertyMTU, string.Empty);

            Property propertyTTL = item.Properties.GetProperty(RecordingServerMulticastPropertyDefinition.TTLKey);
            if (int.TryParse(propertyTTL.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ttl) == false)
                return ErrorHelper.ErrorResultPropertyInvalid(propertyTTL, string.Empty);

            // Each address must parse and lie inside the allowed multicast range for its address
            // family.
            if (!ValidateMulticastIP(ipAddressStartString))
                return ErrorHelper.ErrorResultPropertyOutOfRange(ipAddressStart);

            if (!ValidateMulticastIP(ipAddressEndString))
                return ErrorHelper.ErrorResultPropertyOutOfRange(ipAddressEnd);

            // Both strings already passed TryParse in ValidateMulticastIP, so Parse succeeds here.
            IPAddress start = IPAddress.Parse(ipAddressStartString);
            IPAddress end = IPAddress.Parse(ipAddressEndString);

            // A range that mixes IPv4 and IPv6 is rejected and reported on the end address.
            if (start.AddressFamily != end.AddressFamily)
                return ErrorHelper.ErrorResultPropertyOutOfRange(ipAddressEnd);

            // Start must not exceed end. Equal addresses pass, so a one-address range is allowed.
            if (IPHelper.IPAddressCompare(start, end) > 0)
                return ErrorHelper.ErrorResultPropertyInvalid(ipAddressEnd, ConfigurationApiResources.PropertyIPAddressOverlap);

            // Overlap with other recorders is checked only when multicast is being enabled, so a
            // disabled setting may overlap freely.
            if (enabled)
            {
                IPEndPointRange ipEndPointRange = new IPEndPointRange(start, end);

                // Passing this recorder's id excludes its own stored range, so saving unchanged
                // addresses does not conflict with itself.
                if (IsRangeUsed(requestContext, ipEndPointRange, path.Id, out string occupyingRecorderName))
                    return ErrorHelper.ErrorResultPropertyInvalid(ipAddressEnd, string.Format(CultureInfo.InvariantCulture, ConfigurationApiResources.PropertyIPAddressOverlapWithAnotherRecorder, occupyingRecorderName));
            }

            // Ports are inclusive 1..65535: 1 and 65535 pass, 0 and 65536 fail.
            if (!ValidateIntValue(portStart, 1, 65535))
                return ErrorHelper.ErrorResultPropertyOutOfRange(propertyPortStart);

            if (!ValidateIntValue(portEnd, 1, 65535))
                return ErrorHelper.ErrorResultPropertyOutOfRange(propertyPortEnd);

            // Start port equal to end port is allowed; only start > end fails.
            if (portStart > portEnd)
                return ErrorHelper.ErrorResultPropertyInvalid(propertyPortEnd, ConfigurationApiResources.PropertyPortOverlap);


            if (!IPAddress.TryParse(ipAddressStartString, out IPAddress outIPAddress))
                return ErrorHelper.ErrorResultPropertyInvalid(ipAddressStart, ConfigurationApiResources.PropertyInvalidIPAddress);

            if (outIPAddress.AddressFamily != IPAddress.Parse(ipAddressStartString).AddressFamily)
                return ErrorHelper.ErrorResultPropertyInvalid(ipAddressStart, ConfigurationApiResources.PropertyIPAddressNotSame);

            // MTU is inclusive 100..65535, e.g. 99 fails and 1500 passes.
            if (!ValidateIntValue(mtu, 100, 65535))
                return ErrorHelper.ErrorResultPropertyOutOfRange(propertyMTU);

            // TTL is inclusive 0..255, so 0 is accepted.
            if (!ValidateIntValue(ttl, 0, 255))
                return ErrorHelper.ErrorResultPropertyOutOfRange(propertyTTL);

            return new ValidateResult() { ValidatedOk = true };
        }

        /// <summary>
        /// Collects the enabled ranges of every other recording server, then returns true with that
        /// server's name for the first range that overlaps the candidate. It returns false with an
        /// empty name when none overlaps.
        /// </summary>
        private static bool IsRangeUsed(IGeminiRequestContext requestContext, IPEndPointRange range, string recorderId, out string occupyingRecorder)
        {
            occupyingRecorder = string.Empty;
            bool occupied = false;

            Dictionary<IPEndPointRange, string> ranges = new Dictionary<IPEndPointRange, string>();
            string[] recordingServerIds = RecordingServer.QueryRecordingServerIds(requestContext);
            
            foreach (RecordingServer recordingServer in RecordingServer.QueryRecordingServersByIds(requestContext, recordingServerIds))
            {
                if (recordingServer.Id == recorderId) continue;

                // Any exception while reading one server's settings skips that server without
                // failing validation. This includes unparsable XML, bad addresses and a failed
                // Add.
                try
                {
                    if (!string.IsNullOrEmpty(recordingServer.MulticastSettings))
                    {
                        RecorderMulticastSetting recorderMulticastSetting = new RecorderMulticastSetting(recordingServer.MulticastSettings);

                        if (recorderMulticastSetting.Enabled)
                        {
                            // Stored addresses are parsed with Parse, so a malformed stored value
                            // throws into the catch below.
                            IPEndPointRange rangeTmp = new IPEndPointRange(IPAddress.Parse(recorderMulticastSetting.IPAddressStart), IPAddress.Parse(recorderMulticastSetting.IPAddressEnd));
                            ranges.Add(rangeTmp, recordingServer.Name);
                        }
                    }
                }
                catch
                {
                    // Ignore
                }
            }

            // If several ranges overlap, only the first one met in the dictionary's enumeration is
            // reported.
            foreach (IPEndPointRange iPEndPointRange in ranges.Keys)
            {
                if (iPEndPointRange.IsRangeOverlapping(range))
                {
                    occupied = true;
                    occupyingRecorder = ranges[iPEndPointRange];
                    break;
                }
            }

            return occupied;
        }

        /// <summary>
        /// Bounds are inclusive and a null value fails. For example, with 1..65535, 65535 passes
        /// and 65536 fails.
        /// </summary>
        private static bool ValidateIntValue(int? intValue, int minValue, int maxValue)
        {
            bool result = true;
            if (intValue.HasValue)
            {
                int val = intValue.Value;
                if (val < minValue || val > maxValue)
                    result = false;
            }
            else
                result = false;
            return result;
        }

        private static bool ValidateMulticastIP(string text)
        {
            // TryParse returns false for null or unparsable text, so missing addresses fail here
            // instead of throwing.
            return IPAddress.TryParse(text, out IPAddress address) && IsAddressWithinRange(address);
        }

        /// <summary>
        /// IPv4 addresses are compared with the IPv4 bounds; every other family is compared with
        /// the IPv6 bounds. Both ends are inclusive.
        /// </summary>
        private static bool IsAddressWithinRange(IPAddress address)
        {
            //Check if ipv4 or ipv6
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                return IPHelper.IPAddressCompare(address, Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeStart) >= 0 && IPHelper.IPAddressCompare(address, Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeEnd) <= 0; 
            }
            return IPHelper.IPAddressCompare(address, Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeStart) >= 0 && IPHelper.IPAddressCompare(address, Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeEnd) <= 0; 
        }

        /// <summary>
        /// Builds the item from the recorder's stored settings. Its Path is the multicast item with
        /// the recorder's id, and its ParentPath is whatever path the caller supplies. Property
        /// values pass through as the stored strings, unparsed.
        /// </summary>
        private static ConfigurationItem ConvertToRecordingServerMulticastConfigurationItem(ConfigurationItemPath parentPath, RecordingServer recordingServer)
        {
            RecorderMulticastSetting recorderMulticastSetting = new RecorderMulticastSetting(recordingServer.MulticastSettings);
            
            ConfigurationItem recordingServerMulticastItem = new ConfigurationItem
            {
                ItemType = ConfigurationApiItemType.RecordingServerMulticast,
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ItemTypeRecordingServerMulticast,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateItemPath(ConfigurationApiItemType.RecordingServerMulticast, recordingServer.Id).Text,
                EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(recorderMulticastSetting.Enabled, true),
                Properties = new List<Property>()
                {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(recordingServer.Id),
                    RecordingServerMulticastPropertyDefinition.IPAddressStartProperty(recorderMulticastSetting.IPAddressStart),
                    RecordingServerMulticastPropertyDefinition.IPAddressEndProperty(recorderMulticastSetting.IPAddressEnd),
                    RecordingServerMulticastPropertyDefinition.PortRangeStartProperty(recorderMulticastSetting.PortRangeStart),
                    RecordingServerMulticastPropertyDefinition.PortRangeEndProperty(recorderMulticastSetting.PortRangeEnd),
                    RecordingServerMulticastPropertyDefinition.MTUProperty(recorderMulticastSetting.MTU),
                    RecordingServerMulticastPropertyDefinition.TTLProperty(recorderMulticastSetting.TTL)
                }.ToArray(),
                MethodIds = new string[]{}
            };

            return recordingServerMulticastItem;
        }

        /// <summary>
        /// Folder paths must sit under a recording server and carry a GUID id; item paths only need
        /// a GUID id. The parent type comparison is ordinal.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (string.Equals(path.ParentItemType, ConfigurationApiItemType.RecordingServer, StringComparison.Ordinal) == false)
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);

                if (path.Id.IsGuid() == false)
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
            else
            {
                if (path.Id.IsGuid() == false)
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

    }
}
