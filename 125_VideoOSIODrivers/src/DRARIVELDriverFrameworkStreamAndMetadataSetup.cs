/*
 * Collects, per device hardware id, stream definitions, capabilities and metadata items supplied
 * by plugin streams, and later writes them into a device definition XML document. AddStream,
 * AddCapabilities and AddMetadata fill the dictionaries; InsertStreamsAndMetadataIntoDefinition
 * has to run after them, since it reads the dictionaries while walking every device in the parsed
 * definition. While streams are built, per-stream settings that have values are appended to a
 * settings list owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using StreamDefinition = VideoOS.IO.Drivers.DriverFrameworkShared.StreamDefinition;

namespace VideoOS.IO.Drivers
{
    public class DRARIVELDriverFrameworkStreamAndMetadataSetup
    {
        /// <summary>
        /// Keyed by device hwid; AddStream and AddCapabilities replace a device's entry, while
        /// AddMetadata appends to it.
        /// </summary>
        private readonly IDictionary<DeviceHwid, IList<streamType>> _streams = new Dictionary<DeviceHwid, IList<streamType>>();
        private readonly IDictionary<DeviceHwid, IList<supportedstreamtypeType>> _supportedStreams = new Dictionary<DeviceHwid, IList<supportedstreamtypeType>>();
        private readonly IDictionary<DeviceHwid, IList<metadataitemType>> _metadata = new Dictionary<DeviceHwid, IList<metadataitemType>>();
        private readonly IDictionary<DeviceHwid, ICollection<capabilityType>> _capabilities = new Dictionary<DeviceHwid, ICollection<capabilityType>>();

        internal void AddStream(DeviceHwid deviceHwid, ICollection<StreamDefinition> pluginStreams, List<settingsType> settingsList)
        {
            // streamIx is the stream's position in pluginStreams, so the enumeration order decides
            // each stream's hwid index.
            int streamIx = 0;
            IList<supportedstreamtypeType> supportedstreams = new List<supportedstreamtypeType>();
            IList<streamType> streams = new List<streamType>();
            foreach (var pluginStream in pluginStreams)
            {
                // <supportedstreamtypes>
                supportedstreams.Add(new supportedstreamtypeType
                {
                    allowedconcurrent = new[] { new streamcountType() { streamtype = pluginStream.StreamType, value = "1" } },
                    displayname = new displaynameType() { referenceid = pluginStream.ReferenceId, Value = pluginStream.DisplayName },
                    referenceid = pluginStream.ReferenceId,
                    name = pluginStream.ReferenceId
                });

                // <streams>
                var name = pluginStream.DisplayName;
                streams.Add(new streamType
                {
                    displayname = new displaynameType() { referenceid = Guid.Empty.ToString(), Value = name },
                    referenceid = pluginStream.ReferenceId,
                    name = pluginStream.ReferenceId,
                    streamtype = pluginStream.StreamType,
                    capabilities = BuildStreamCapabilitiesAndSettings(pluginStream, deviceHwid, streamIx, settingsList)
                });
                ++streamIx;
            }
            // Calling AddStream again for the same hwid discards the earlier streams, but settings
            // already appended to settingsList stay there.
            _streams[deviceHwid] = streams;
            _supportedStreams[deviceHwid] = supportedstreams;
        }

        internal void AddCapabilities(DeviceHwid deviceHwid, ICollection<capabilityType> capabilities)
        {
            _capabilities[deviceHwid] = capabilities;
        }

        public IList<streamType> GetStreamTypes(DeviceHwid deviceHwid)
        {
            IList<streamType> streams;
            if (!_streams.TryGetValue(deviceHwid, out streams))
            {
                // A device with no entry gets a new empty list, which is not stored.
                streams = new List<streamType>();
            }
            return streams;
        }

        public IList<supportedstreamtypeType> GetSupportedStreamTypeTypes(DeviceHwid deviceHwid)
        {
            IList<supportedstreamtypeType> supportedstreams= new List<supportedstreamtypeType>();

            // Built from the stored streams rather than _supportedStreams: each stream lists every
            // stream type of the same device with count "1". Example: two streams of types A and B
            // give two entries, each allowing A=1 and B=1.
            foreach (var stream in GetStreamTypes(deviceHwid))
            {
                IList<streamcountType> streamcountTypes = new List<streamcountType>();

                foreach (var streamtype in GetStreamTypes(deviceHwid))
                {
                    streamcountTypes.Add(new streamcountType
                    {
                        value = "1",
                        streamtype = streamtype.streamtype
                    });
                }

                var supportedstreamtype = new supportedstreamtypeType
                {
                    name = stream.name,
                    displayname = stream.displayname,
                    referenceid = stream.referenceid,
                    allowedconcurrent = streamcountTypes.ToArray()
                };

                supportedstreams.Add(supportedstreamtype);
            }

            return supportedstreams;
        }

        internal string InsertStreamsAndMetadataIntoDefinition(string definitionXml)
        {
            if (definitionXml == null) throw new ArgumentNullException("definitionXml");

            MainDefinition mainDefinition = MainDefinition.LoadXml(definitionXml);
            foreach (DeviceDefinition device in mainDefinition.HardwareDefinition.DeviceDefinitions)
            {
                // Streams and supported stream types
                IList<streamType> streams = GetStreamTypes(device.Hwid);
                // Streams, supported types and metadata overwrite the definition only when there
                // is something to set, so a device with none keeps whatever the XML already had.
                if (streams.Count > 0)
                {
                    device.Base.streams = streams.ToArray();
                }

                IList<supportedstreamtypeType> supportedstreams = GetSupportedStreamTypeTypes(device.Hwid);
                if (supportedstreams.Count > 0)
                {
                    device.Base.supportedstreamtypes = supportedstreams.ToArray();
                }

                // Capabilities
                if (_capabilities.TryGetValue(device.Hwid, out ICollection<capabilityType> capabilities))
                {
                    // Capabilities are appended to those already in the definition rather than
                    // replacing them; the device's existing capability array must be non-null,
                    // since ToList throws on null.
                    List<capabilityType> unionWithDynamic = device.Base.capabilities.capability.ToList();
                    unionWithDynamic.AddRange(capabilities);
                    device.Base.capabilities.capability = unionWithDynamic.ToArray();
                }

                // Metadata
                IList<metadataitemType> metadataItems = GetMetadataItems(device.Hwid);
                if (metadataItems.Count > 0)
                {
                    device.Base.metadataitems = metadataItems.ToArray();
                }
            }

            // The definition is re-serialized even when no device had anything to add.
            definitionXml = mainDefinition.SaveAsXml();
            return definitionXml;
        }

        internal void AddMetadata(DeviceHwid deviceHwid, metadataitemType metadataItemType)
        {
            if (metadataItemType == null) throw new ArgumentNullException("metadataItemType");
            if (deviceHwid == null) throw new ArgumentNullException("deviceHwid");

            // Repeated calls for the same hwid accumulate items in call order, with no duplicate
            // check.
            if (!_metadata.ContainsKey(deviceHwid))
            {
                _metadata.Add(deviceHwid, new List<metadataitemType>());
            }
            _metadata[deviceHwid].Add(metadataItemType);
        }

        private IList<metadataitemType> GetMetadataItems(DeviceHwid deviceHwid)
        {
            IList<metadataitemType> metadataItems;
            if (!_metadata.TryGetValue(deviceHwid, out metadataItems))
            {
                IList<metadataitemType> metadataItemTypes = new List<metadataitemType>();
                return metadataItemTypes;
            }
            return metadataItems;
        }

        /// <summary>
        /// Builds the capability list for one stream and, as a side effect, may add one settings
        /// entry to settingsList. Example: RemotePlaybackSupport true and Settings {Fps: "15",
        /// Mode: " "} give capabilities EdgeStorageSupported, Fps and Mode, and one settings entry
        /// holding only Fps=15 under the stream's hwid.
        /// </summary>
        private static capabilitiesType BuildStreamCapabilitiesAndSettings(StreamDefinition pluginStream, DeviceHwid deviceHwid, int streamIx, List<settingsType> settingsList)
        {
            List<capabilityType> capabilityTypes = new List<capabilityType>();
            if (pluginStream.RemotePlaybackSupport)
            {
                capabilityType edgeStorageSupported = new capabilityType()
                {
                    type = "EdgeStorageSupportedType",
                    name = "EdgeStorageSupported",
                    resetfeed = false
                };
                capabilityTypes.Add(edgeStorageSupported);
            }

            if (pluginStream.Settings != null)
            {
                List<settingType> settingTypes = new List<settingType>();
                foreach (KeyValuePair<string, string> setting in pluginStream.Settings)
                {
                    // Every setting key becomes a capability whose type and name are the key, even
                    // when its value is blank.
                    capabilityTypes.Add(new capabilityType() { type = setting.Key, name = setting.Key });
                    if (!string.IsNullOrWhiteSpace(setting.Value))
                    {
                        settingTypes.Add(new settingType() { name = setting.Key, value = setting.Value });
                    }
                }

                // No settings entry is added when all values are null, empty or whitespace.
                if (settingTypes.Any())
                {
                    settingsType streamSettings = new settingsType()
                    {
                        hwid = new StreamHwid(deviceHwid.Type, deviceHwid.Index, streamIx).Text,
                        setting = settingTypes.ToArray()
                    };
                    settingsList.Add(streamSettings);
                }
            }

            capabilitiesType capabilitiesType = new capabilitiesType()
            {
                hwid = new StreamHwid(deviceHwid.Type, deviceHwid.Index, streamIx).ToString(),
                capability = capabilityTypes.ToArray(),
            };
            return capabilitiesType;
        }
    }
}
