/*
 * Declares two internal data holders for stream and track data of a device. A
 * DeviceStreamsContract owns a collection of DeviceTrackContract records, one per recording track.
 * Each track record carries flags for default playback, merging edge media and in-use state.
 * Values are stored as given, with no validation or computation.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
// ReSharper disable ClassNeverInstantiated.Global
// ReSharper disable once CheckNamespace
namespace VideoOS.Management.Server
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    class DeviceTrackContract
    {
        /// <summary>
        /// Builds a culture-independent label: for example, an Edge definition id with MergeEdge
        /// and InUse true shows "DeviceTrackContract. Edge, MergeEdge, InUse", while an
        /// unrecognised id prints its Guid.
        /// </summary>
        internal string DebuggerDisplay => FormattableString.Invariant( $"{nameof(DeviceTrackContract)}. {((TrackDefinitionId == VideoOS.Common.Integration.Configuration.WellKnownDeviceTrackDefinition.Primary) ? "Primary" : ((TrackDefinitionId == VideoOS.Common.Integration.Configuration.WellKnownDeviceTrackDefinition.Edge) ? "Edge" : ((TrackDefinitionId == VideoOS.Common.Integration.Configuration.WellKnownDeviceTrackDefinition.Secondary) ? "Secondary" : TrackDefinitionId.ToString())))}") + FormattableString.Invariant($"{(DefaultPlayback ? ", DefaultPlayback" : "")}{(MergeEdge ? ", MergeEdge" : "")}{(InUse ? ", InUse" : "")}");
        public string DeviceId { get; set; }
        public Guid TrackId { get; set; }
        public Guid TrackDefinitionId { get; set; }
        public bool DefaultPlayback { get; set; }
        public bool MergeEdge { get; set; }
        public bool InUse { get; set; }
        public DateTime? OnlyUseMediaAfter { get; set; }

        /// <summary>
        /// onlyUseMediaAfter defaults to null so callers may omit it, and the public setters let
        /// any value change after construction.
        /// </summary>
        public DeviceTrackContract(string deviceId, Guid trackId, Guid trackDefinitionId, bool defaultPlayback, bool mergeEdge, bool inUse, DateTime? onlyUseMediaAfter = null)
        {
            DeviceId = deviceId;
            TrackId = trackId;
            TrackDefinitionId = trackDefinitionId;
            DefaultPlayback = defaultPlayback;
            MergeEdge = mergeEdge;
            InUse = inUse;
            OnlyUseMediaAfter = onlyUseMediaAfter;
        }
    }

    class DeviceStreamsContract
    {
        public string Id { get; set; }
        public DeviceType DeviceType { get; set; }
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Starts empty so new instances accept tracks without a null check, though the public
        /// setter can still replace it with null.
        /// </summary>
        public Collection<DeviceTrackContract> DeviceTracks { get; set; } = new Collection<DeviceTrackContract>();
        public string StreamsXml { get; set; }
        public string HardwareDefinitionDigest { get; set; }
        public DateTime LastModified { get; set; }
        public string HardwareId { get; set; }
        public string RecordingServerId { get; set; }
    }
}
