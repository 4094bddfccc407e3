/*
 * Turns event metadata into a list of target device ids and a dictionary of the remaining
 * key/value pairs. ParseMetadata walks the entries and hands the TARGETDEVICES entry to
 * ParseTargetDevicesMetadata. That method reads an XML document of device ids and device group
 * ids. Each group id is expanded by ExtractDeviceIdsFromDeviceGroupId, which loads the group's
 * direct members from Server.Instance.Data and then recurses into its child groups. Duplicate ids
 * are removed after the XML is read and again in the final result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.DRARIVEL.Communication.Client.EventConverter
{
    internal static class MetaDataParser
    {
        /// <summary>
        /// Null or empty metadata gives an empty id list and an empty custom-data dictionary, not
        /// null. Every key other than the target-devices key is copied as a string into the custom
        /// data.
        /// </summary>
        public static ParseMetadataResult ParseMetadata(IReadOnlyDictionary<string, EventMetaData> metadata)
        {
            var ids = new List<Guid>();
            var customData = new Dictionary<string, string>();

            if (metadata == null || !metadata.Any())
            {
                return new ParseMetadataResult(ids.Distinct(), customData);
            }

            // The value can contain either a deviceId or a deviceGroupId, both of which
            // are valid event/alert targets.
            foreach (var metadataItem in metadata.Where(x => !x.Equals(default(KeyValuePair<string, EventMetaData>))))
            {
                // The key is compared after upper-casing, so "TargetDevices" and "targetdevices"
                // both match; ids from each such key are merged into one list.
                if (metadataItem.Key.ToUpperInvariant() == "TARGETDEVICES")
                {
                    ids.AddRange(ParseTargetDevicesMetadata(metadataItem.Value.GetValueAsString()));
                }
                else if (!customData.ContainsKey(metadataItem.Key))
                {
                    customData.Add(metadataItem.Key, metadataItem.Value.GetValueAsString());
                }
            }

            // Distinct drops a device listed both directly and through a group, or reached through
            // two groups.
            return new ParseMetadataResult(ids.Distinct(), customData);
        }

        /// <summary>
        /// Returns the group's direct members first, then the devices of each child group found
        /// depth-first. A device in several subgroups appears more than once; callers de-duplicate.
        /// </summary>
        private static List<Guid> ExtractDeviceIdsFromDeviceGroupId(Guid deviceGrupId)
        {
            var data = Server.Instance.Data;

            var deviceGroupMembers =
                    data.LoadDeviceGroupMembersByDeviceGroupId(deviceGrupId).DeviceGroupMembers;

            // Guid.Parse throws FormatException if a stored member id is not a valid GUID.
            var deviceIds = deviceGroupMembers.Select(gm => Guid.Parse(gm.IDDevice)).ToList();

            var deviceGroups = data.LoadDeviceGroupsByParentDeviceGroupId(deviceGrupId).DeviceGroups;

            foreach (var groupRow in deviceGroups)
            {
                var allDevicesInGroup = ExtractDeviceIdsFromDeviceGroupId(Guid.Parse(groupRow.IDDeviceGroup));
                deviceIds.AddRange(allDevicesInGroup);
            }

            return deviceIds;
        }

        private static IEnumerable<Guid> ParseTargetDevicesMetadata(string value)
        {
            var deviceIds = new List<Guid>();
            var xmlDocument = new XmlDocument();
            // With DTDs prohibited, a document containing a DOCTYPE throws XmlException, and
            // entity expansion is capped at 1024 characters.
            var settings = new XmlReaderSettings
            {
                CheckCharacters = true,
                DtdProcessing = DtdProcessing.Prohibit,
                MaxCharactersFromEntities = 1024
            };

            // A leading XML declaration is left out, and the rest is upper-cased before parsing,
            // which is why the XPath below uses upper-case element names; GUID parsing is
            // case-insensitive, so ids survive this.
            var declarationEnd = value.StartsWith("<?xml", StringComparison.Ordinal) ? value.IndexOf("?>", StringComparison.Ordinal) + 2 : 0;
            // Upper-casing a kept declaration would turn it into "<?XML", a name XML reserves, so
            // the declaration is cut first. For example, "<?xml
            // version=\"1.0\"?>\n<TargetDevices>" becomes "<TARGETDEVICES>" once the cut and trim
            // are done. A value with no declaration starts at index 0.
            var valueAsBytes = Encoding.Unicode.GetBytes(value.Substring(declarationEnd).TrimStart().ToUpperInvariant());

            using (var memoryStream = new System.IO.MemoryStream(valueAsBytes))
            {
                var reader = XmlReader.Create(memoryStream, settings);
                // Malformed XML throws here, and nothing in this class catches it, so it reaches
                // ParseMetadata's caller.
                xmlDocument.Load(reader);
            }

            // Only DEVICEID elements inside the root TARGETDEVICES/DEVICEIDS path are read;
            // elements anywhere else are ignored.
            var deviceIdNodes = xmlDocument.SelectNodes(@"/TARGETDEVICES/DEVICEIDS/DEVICEID");

            if (deviceIdNodes != null)
            {
                foreach (XmlNode node in deviceIdNodes)
                {
                    // Empty elements are skipped and Guid.Empty is ignored, but text that is not a
                    // GUID throws FormatException.
                    if (string.IsNullOrEmpty(node?.InnerText))
                    {
                        continue;
                    }

                    var deviceId = Guid.Parse(node.InnerText);

                    if (deviceId != Guid.Empty)
                    {
                        deviceIds.Add(deviceId);
                    }
                }
            }

            var deviceGroupIdNodes = xmlDocument.SelectNodes(@"/TARGETDEVICES/DEVICEGROUPIDS/DEVICEGROUPID");

            if (deviceIdNodes != null)
            {
                foreach (XmlNode node in deviceGroupIdNodes)
                {
                    if (string.IsNullOrEmpty(node?.InnerText))
                    {
                        continue;
                    }

                    var deviceGroupId = Guid.Parse(node.InnerText);

                    if (deviceGroupId != Guid.Empty)
                    {
                        // Each non-empty group id adds every device in that group and in all of
                        // its subgroups.
                        var devices = ExtractDeviceIdsFromDeviceGroupId(deviceGroupId);
                        deviceIds.AddRange(devices);
                    }
                }
            }

            return deviceIds.Distinct();
        }
    }
}
