using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A metadata device is responsible for receiving metadata, supporting addition of item such as bounding boxes, people counting results, and so on.
    /// </summary>
    public class MetadataDevice : MediaDevice
    {
        /// <summary>
        /// Private, with subclasses reading it through MetadataDeviceInfo so they cannot replace
        /// it.
        /// </summary>
        private IMetadataDeviceInfo _metadataDeviceInfo;

        /// <summary>
        /// Internal access only
        /// </summary>
        protected IMetadataDeviceInfo MetadataDeviceInfo => _metadataDeviceInfo;

        /// <summary>
        /// Indicates the database retrieval permission
        /// </summary>
        public override bool IsRetrievalAllowed => EdgeStorageSupported && MetadataDeviceSecurity.RetrieveEdgeRecordings;

        /// <summary>
        /// Returns security detaols for this device instance
        /// </summary>
        public MetadataDeviceSecurity MetadataDeviceSecurity =>
            new MetadataDeviceSecurity(_metadataDeviceInfo.MetadataDeviceSecurity);


        /// <summary>
        /// Returns any defined metadata types for this device instance
        /// </summary>
        public ReadOnlyCollection<MetadataType> MetadataTypes
        {
            // Builds a new list on every read, so the result reflects the descriptor now; looping
            // on this property in hot code repeats the wrapping work.
            get
            {
                // With no types in the descriptor the result is an empty collection, not null.
                List<MetadataType> retList = new List<MetadataType>();
                // The descriptor's order is kept, so GetMetadataType returns the first entry whose
                // Id matches.
                foreach (IMetadataTypeInfo metadataDeviceTypeInfo in _metadataDeviceInfo.MetadataTypes)
                {
                    // Each entry is wrapped anew, so instances from separate reads are not
                    // reference-equal.
                    retList.Add(new MetadataType(metadataDeviceTypeInfo));
                }

                // Read-only so callers cannot add or remove types; the list is rebuilt on the next
                // read.
                return new ReadOnlyCollection<MetadataType>(retList);
            }
        }

        /// <summary>
        /// Indicates the permission to get sequences
        /// </summary>
        public override bool IsGetSequencesAllowed => MetadataDeviceSecurity.GetSequences;

        /// <summary>
        /// Constructor
        /// </summary>
        protected MetadataDevice(IServerConfiguration serverConfiguration, IMetadataDeviceInfo metadataDeviceInfo) : base(serverConfiguration, metadataDeviceInfo)
        {
            // The same descriptor also goes to the MediaDevice base.
            _metadataDeviceInfo = metadataDeviceInfo;
        }

        /// <summary>
        /// Factory method for creating any metadata device instance.
        /// </summary>
        public static MetadataDevice Create(IServerConfiguration serverConfiguration, IMetadataDeviceInfo metadataDeviceInfo)
        {
            // An offline descriptor always yields an OfflineMetadataDevice, so callers can test
            // the result for IOfflineDevice.
            if (metadataDeviceInfo is OfflineMetadataDeviceInfo offlineMetadataDeviceInfo)
                return new OfflineMetadataDevice(serverConfiguration, offlineMetadataDeviceInfo);

            // Any other descriptor, including a null one, gives a plain MetadataDevice.
            return new MetadataDevice(serverConfiguration, metadataDeviceInfo);
        }

        /// <summary>
        /// Returns metadata type for this device
        /// </summary>
        /// <param name="requestedType">Metadata type</param>
        /// <returns>Null if requested type not present, otherwise the MetadataType object</returns>
        public virtual MetadataType GetMetadataType(MetadataTypeType requestedType)
        {
            // Unmapped enum values become Guid.Empty, which only matches a type whose Id is itself
            // Guid.Empty.
            Guid searchedForId = ConvertMetadataTypeTypeToGuid(requestedType);

            // Reading MetadataTypes rebuilds the wrapped list once for this search.
            foreach (var metadataType in MetadataTypes)
            {
                // Matching is by Id only; the type's name plays no part.
                if (metadataType.Id.Equals(searchedForId))
                {
                    // The first match wins if several entries share an Id.
                    return metadataType;
                }
            }

            // Null means the device lacks the type or the enum value has no mapped Id.
            return null;
        }

        /// <summary>
        /// Check if metadata type is supported for this device
        /// </summary>
        /// <param name="requestedType">Metadata type</param>
        /// <returns>True if requested type is supported, otherwise false</returns>
        public bool SupportsMetadataType(MetadataTypeType requestedType)
        {
            // Virtual dispatch applies, so an override of GetMetadataType also changes this
            // result.
            var metadataType = GetMetadataType(requestedType);
            // For example, BoundingBox is true only when some entry's Id equals
            // MetadataType.BoundingBoxTypeId.
            return metadataType != null;
        }

        /// <summary>
        /// Convert from MetadataTypeType to Guid
        /// </summary>
        /// <param name="metadataTypeType">Metadata type</param>
        /// <returns>Guid if MetadataTypeType is valid, otherwise Guid.Empty</returns>
        private static Guid ConvertMetadataTypeTypeToGuid(MetadataTypeType metadataTypeType)
        {
            // Only BoundingBox has a known Id; each new enum value needs a case here or
            // GetMetadataType never finds it.
            switch (metadataTypeType)
            {
                // The bounding box enum value maps to the standard id published on MetadataType.
                case MetadataTypeType.BoundingBox:
                    // Keep this in step with MetadataType.BoundingBoxTypeId, the value devices
                    // report.
                    return MetadataType.BoundingBoxTypeId;
                // Any other value falls back to the empty Guid.
                default:
                    // The empty Guid is returned rather than throwing, so unknown types read as
                    // unsupported.
                    return Guid.Empty;
            }
        }
    }

    /// <summary>
    /// Offline MetadataDevice - being recorded by a device outside the system
    /// </summary>
    public class OfflineMetadataDevice : MetadataDevice, IOfflineDevice
    {
        /// <inheritdoc/>
        public List<string> DatabasePaths
        {
            // Source paths come from the recorder, keyed by this device's SourceId.
            get
            {
                // Only an offline recorder holds source paths.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetSourcePaths(SourceId);
                // Null, not an empty list, when the recorder is not offline.
                return null;
            }
        }

        /// <inheritdoc/>
        public string Password
        {
            // Looked up on the recorder by SourceId on every access.
            get
            {
                // Only an offline recorder can hold a password for the source.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetPassword(SourceId);
                // Null also when the recorder is not an offline recorder.
                return null;
            }
        }

        /// <inheritdoc/>
        public Guid SourceId => (MetadataDeviceInfo as OfflineMetadataDeviceInfo).SourceId;

        /// <inheritdoc/>
        public VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType
        {
            // Read from the recorder for this SourceId on each access.
            get
            {
                // Only an offline recorder knows the database type of the source.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetDatabaseType(SourceId);
                // Unknown marks "no offline recorder" for callers.
                return VideoOS.Common.Proxy.Server.OfflineDatabaseType.Unknown;
            }
        }

        /// <summary>
        /// Create passes only an OfflineMetadataDeviceInfo here, which SourceId relies on for its
        /// cast.
        /// </summary>
        internal OfflineMetadataDevice(IServerConfiguration serverConfiguration, IMetadataDeviceInfo metadataDeviceInfo)
            : base(serverConfiguration, metadataDeviceInfo)
        {
        }
    }
}
