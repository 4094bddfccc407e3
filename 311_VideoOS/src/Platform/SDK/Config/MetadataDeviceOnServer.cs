/*
 * Wraps one metadata device from a recording server's configuration as an IMetadataDevice. The
 * constructor copies the id, name, position and rights once, while Channel and Tracks read the
 * configuration object on every access. Sequence queries pass this device's Guid to its recorder,
 * which does the work.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A metadata device of a recording server, made from the configuration's metadata device information:
    /// its metadata types and rights, and its sequences through its recorder.
    /// </summary>
    internal class MetadataDeviceOnServer : IMetadataDevice
    {
        private readonly ISystemInfo _systemInfo;
        private readonly IMetadataDeviceInfo _metadataDeviceInfo;

        internal MetadataDeviceOnServer(ISystemInfo systemInfo, IRecorder recorder, IMetadataDeviceInfo metadataDeviceInfo)
        {
            _systemInfo = systemInfo;
            _metadataDeviceInfo = metadataDeviceInfo;
            Recorder = recorder;
            Guid = metadataDeviceInfo.DeviceId;
            Name = metadataDeviceInfo.Name;
            PositioningInformation = new PositioningInformation(metadataDeviceInfo.GisPoint, metadataDeviceInfo.CoverageDirection, metadataDeviceInfo.CoverageDepth, metadataDeviceInfo.CoverageFieldOfView);
            // The rights are wrapped once here, whereas MicrophoneOnServer builds its rights on
            // first use.
            MetadataAccess = new MetadataSecurity(metadataDeviceInfo.MetadataDeviceSecurity);
            MetadataTypes = new Dictionary<Guid, MetadataType>();
            // A missing type list counts as empty. If two types share an id, only the last one is
            // kept, because the indexer overwrites the earlier entry.
            foreach (IMetadataTypeInfo metadataTypeInfo in metadataDeviceInfo.MetadataTypes ?? new IMetadataTypeInfo[0])
                MetadataTypes[metadataTypeInfo.Id] = new MetadataType(metadataTypeInfo);
        }

        public ISystemInfo SystemInfo => _systemInfo;
        /// <summary>
        /// Id is derived from Guid on each read, so setting Guid also changes Id.
        /// </summary>
        public string Id => Guid.ToString();
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public bool Disabled { get; set; }
        public IRecorder Recorder { get; set; }
        public string DBExportName => null;
        public PositioningInformation PositioningInformation { get; }
        /// <summary>
        /// The channel is the device's index in the configuration, read live rather than copied.
        /// </summary>
        public int Channel => _metadataDeviceInfo.DeviceIndex;
        public IDictionary<Guid, MetadataType> MetadataTypes { get; }
        public MetadataSecurity MetadataAccess { get; }
        public ITrackInfo[] Tracks => _metadataDeviceInfo.Tracks;

        public SequenceType[] GetSequenceTypes()
        {
            // Recorder must be set; the recorder is asked with this device's own Guid.
            return Recorder.GetSequenceTypes(Guid);
        }

        public SequenceCollection GetSequenceAtTimeMinutes(DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            return Recorder.GetSequenceAtTimeMinutes(Guid, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceType);
        }

        /// <summary>
        /// Metadata is read through its own source, not a toolkit.
        /// </summary>
        public XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            // Always null, so callers get no toolkit configuration for metadata.
            return null;
        }
    }
}
