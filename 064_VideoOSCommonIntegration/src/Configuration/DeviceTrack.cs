using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// The well-known definitions of a device's recorded tracks (rows of DeviceTrackDefinition). The
    /// database seeds their ids and its scripts are not in the tree, so these are this tree's own
    /// values, shared by the management server, the recorder and the administration add-in.
    /// </summary>
    public static class WellKnownDeviceTrackDefinition
    {
        public static readonly Guid Primary = new Guid("5F7C9062-4D5E-4FDF-ACC4-B98240AACF08");
        public static readonly Guid Secondary = new Guid("9CF57EAB-964C-43B8-A26D-566D0954A368");
        public static readonly Guid Edge = new Guid("493890CE-68F0-4152-AB9E-47058007748E");
    }

    /// <summary>
    /// One recorded track of a device (its DeviceTrack row): which definition it records, and
    /// whether it is in use, played back by default and merged with the edge track.
    /// </summary>
    public class DeviceTrack
    {
        private readonly ConfigurationDataSet.DeviceTrackRow _row;

        internal DeviceTrack(ConfigurationDataSet.DeviceTrackRow row)
        {
            _row = row;
        }

        public Guid IDTrack => _row.IDTrack;

        public Guid IDTrackDefinition => _row.IDTrackDefinition;

        public bool IsPrimary => IDTrackDefinition == WellKnownDeviceTrackDefinition.Primary;

        public bool DefaultPlayback
        {
            get { return _row.DefaultPlayback; }
            set { _row.DefaultPlayback = value; }
        }

        public bool MergeEdge
        {
            get { return _row.MergeEdge; }
            set { _row.MergeEdge = value; }
        }

        public bool InUse
        {
            get { return _row.InUse; }
            set { _row.InUse = value; }
        }

        /// <summary>
        /// Media recorded to the track before the time is not used any more.
        /// </summary>
        public void SetStartOfMedia(DateTime start)
        {
            _row.OnlyUseMediaAfter = start;
        }
    }

    /// <summary>
    /// A device's tracks; a track added here is a new DeviceTrack row of the device.
    /// </summary>
    public class DeviceTracks : System.Collections.Generic.List<DeviceTrack>
    {
        private readonly ConfigurationManager _configurationManager;
        private readonly Guid _deviceId;

        internal DeviceTracks(ConfigurationManager configurationManager, Guid deviceId)
        {
            _configurationManager = configurationManager;
            _deviceId = deviceId;
        }

        public DeviceTrack AddNew(Guid trackDefinitionId, bool defaultPlayback, bool mergeEdge, bool inUse)
        {
            DeviceTrack track = new DeviceTrack(_configurationManager.Dataset.DeviceTrack.AddDeviceTrackRow(Guid.NewGuid(), _deviceId.ToString(),
                trackDefinitionId, defaultPlayback, mergeEdge, inUse, DateTime.MinValue, DateTime.UtcNow));
            Add(track);
            return track;
        }
    }
}
