/*
 * Collects stream and metadata item descriptions per device, then writes them into a hardware
 * definition XML. AddStream and AddMetadata build schema objects from platform DataType entries
 * and store them under each DeviceHwid. InsertStreamsAndMetadataIntoDefinition must run after
 * those calls, because it reads these stores to replace each device's streams, supported stream
 * types and metadata items. Devices with nothing collected keep the entries their definition
 * already had.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Platform.Data;

namespace VideoOS.IO.Drivers
{
    public class StreamAndMetadataSetup
    {
        /// <summary>
        /// Per-device lists kept in insertion order. An entry's position in its list becomes the
        /// sub-index in its generated hwid.
        /// </summary>
        readonly IDictionary<DeviceHwid, IList<streamType>> _streams = new Dictionary<DeviceHwid, IList<streamType>>();
        readonly IDictionary<DeviceHwid, IList<metadataitemType>> _metadata = new Dictionary<DeviceHwid, IList<metadataitemType>>();
        /// <summary>
        /// An empty list returns before any dictionary entry is created, so that device keeps its
        /// original streams. Repeated calls for the same device append to the list and continue the
        /// numbering.
        /// </summary>
        public void AddStream(DeviceHwid deviceHwid, IList<DataType> subsystemStreams)
        {
            if (deviceHwid is null)
                throw new ArgumentNullException(nameof(deviceHwid));

            if (subsystemStreams is null)
            {
                throw new ArgumentNullException(nameof(subsystemStreams));
            }

            if (subsystemStreams.Count == 0)
            {
                return;
            }
            if (!_streams.TryGetValue(deviceHwid, out IList<streamType> streamsList))
            {
                _streams.Add(deviceHwid, new List<streamType>());
            }

            foreach (DataType dataStream in subsystemStreams)
            {
                streamType streamtype = new streamType
                {
                    name = dataStream.Name,
                    displayname = new displaynameType
                    {
                        Value = dataStream.Name,
                        referenceid = dataStream.Id.ToString()
                    },
                    referenceid = dataStream.Id.ToString(),
                    streamtype = dataStream.Id.ToString(),
                    capabilities = new capabilitiesType()
                };
                // The sub-index is the list count before the add. For example, device index 3 with
                // two streams yields StreamHwid(Unknown, 3, 0) and StreamHwid(Unknown, 3, 1).
                streamtype.capabilities.hwid = new StreamHwid(DeviceTypeEnum.Unknown, deviceHwid.Index, _streams[deviceHwid].Count).ToString();
                // Every stream gets exactly one capability, EdgeStorageSupported.
                capabilityType c = new capabilityType
                {
                    type = "EdgeStorageSupportedType",
                    name = "EdgeStorageSupported",
                    resetfeed = false
                };
                streamtype.capabilities.capability = new capabilityType[] { c };

                _streams[deviceHwid].Add(streamtype);
            }
        }

        /// <summary>
        /// For a known device this returns the stored list itself, so callers that modify it change
        /// this object's state. An unknown device gets a new empty list that is not stored.
        /// </summary>
        public IList<streamType> GetStreamTypes(DeviceHwid deviceHwid)
        {
            if (!_streams.TryGetValue(deviceHwid, out IList<streamType> streamList))
            {
                streamList = new List<streamType>();
            }
            return streamList;
        }

        /// <summary>
        /// For N streams this yields N supported types, and each allows one concurrent instance of
        /// every one of the N streams. Two streams give two entries with two counts each.
        /// </summary>
        public IList<supportedstreamtypeType> GetSupportedStreamTypeTypes(DeviceHwid deviceHwid)
        {
            IList<supportedstreamtypeType> supportedstreamtypeTypes = new List<supportedstreamtypeType>();
            foreach (streamType streamType in GetStreamTypes(deviceHwid))
            {
                IList<streamcountType> streamcountTypes = new List<streamcountType>();
                foreach (streamType subType in GetStreamTypes(deviceHwid))
                {
                    streamcountTypes.Add(new streamcountType
                    {
                        value = "1",
                        streamtype = subType.streamtype
                    });
                }
                supportedstreamtypeType supportedstreamtypeType = new supportedstreamtypeType
                {
                    name = streamType.name,
                    displayname = streamType.displayname,
                    referenceid = streamType.referenceid,
                    allowedconcurrent = streamcountTypes.ToArray()
                };
                supportedstreamtypeTypes.Add(supportedstreamtypeType);
            }
            return supportedstreamtypeTypes;
        }

        public string InsertStreamsAndMetadataIntoDefinition(string definitionXml)
        {
            var mainDefinition = MainDefinition.LoadXml(definitionXml);
            foreach (DeviceDefinition deviceDefinition in mainDefinition.HardwareDefinition.DeviceDefinitions)
            {
                IList<streamType> streamTypes = GetStreamTypes(deviceDefinition.Hwid);
                //Check if we should remove the streams and skip adding them
                if (streamTypes.Count != 0)
                {
                    // Replaces the device's existing streams instead of merging with them.
                    deviceDefinition.Base.streams = streamTypes.ToArray();
                }

                IList<supportedstreamtypeType> supportedStreamTypeTypesList = GetSupportedStreamTypeTypes(deviceDefinition.Hwid);
                //Check if we should remove the supported streams and skip adding them
                if (supportedStreamTypeTypesList.Count != 0)
                {
                    deviceDefinition.Base.supportedstreamtypes = supportedStreamTypeTypesList.ToArray();
                }

                IList<metadataitemType> metadataItems = GetMetadataItems(deviceDefinition.Hwid);
                if (metadataItems.Count != 0)
                {
                    deviceDefinition.Base.metadataitems = metadataItems.ToArray();
                }
            }
            definitionXml = mainDefinition.SaveAsXml();
            return definitionXml;
        }
        /// <summary>
        /// Unlike AddStream, an empty list still creates an empty entry. The insert step treats
        /// that the same as no entry because it checks the count.
        /// </summary>
        public void AddMetadata(DeviceHwid deviceHwid, IList<DataType> metadataItemsList)
        {
            if (metadataItemsList is null)
            {
                throw new ArgumentNullException("metadataItemsList");
            }
            if (deviceHwid is null)
                throw new ArgumentNullException(nameof(deviceHwid));


            if (!_metadata.ContainsKey(deviceHwid))
            {
                _metadata.Add(deviceHwid, new List<metadataitemType>());
            }

            foreach (DataType metadataItem in metadataItemsList)
            {
                // Metadata hwids use the Metadata device type and the same count-based sub-index
                // as streams; for example, the third item added for device index 1 gets sub-index
                // 2.
                metadataitemType curMetadataItem = new metadataitemType
                {
                    capabilities = new capabilitiesType
                    {
                        hwid = new MetadataItemHwid(DeviceTypeEnum.Metadata, deviceHwid.Index, _metadata[deviceHwid].Count).ToString()
                    }
                };
                capabilityType capType = new capabilityType
                {
                    type = "ValidTimeType",
                    name = "ValidTime",
                    resetfeed = false
                };
                curMetadataItem.capabilities.capability = new capabilityType[] { capType };
                curMetadataItem.name = metadataItem.Name;
                curMetadataItem.referenceid = metadataItem.Id.ToString();
                // The display id and display name are read by key from the item's Properties.
                curMetadataItem.displayname = new displaynameType
                {
                    referenceid = metadataItem.Properties["DisplayId"],
                    Value = metadataItem.Properties["DisplayName"]
                };
                _metadata[deviceHwid].Add(curMetadataItem);
            }
        }

        /// <summary>
        /// Returns the stored list, or a fresh empty list that is not stored when the device is
        /// unknown.
        /// </summary>
        public IList<metadataitemType> GetMetadataItems(DeviceHwid deviceHwid)
        {
            if (!_metadata.TryGetValue(deviceHwid, out IList<metadataitemType> metadataList))
            {
                var result = new List<metadataitemType>();
                return result;
            }
            return metadataList;
        }
    }
}
