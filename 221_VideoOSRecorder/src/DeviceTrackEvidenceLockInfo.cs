/*
 * Immutable record that ties a marked-data id to one device track and a StartTime to EndTime span.
 * Get-only properties fix every field at construction, and the order of start and end is not
 * checked.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class DeviceTrackEvidenceLockInfo
    {
        public Guid IDMarkedData { get; }
        public Guid IDDevice { get; }
        public Guid IDTrack { get; }
        public DateTime StartTime { get; }
        public DateTime EndTime { get; }

        public DeviceTrackEvidenceLockInfo(Guid idMarkedData, Guid idDevice, Guid idTrack, DateTime startTime, DateTime endTime)
        {
            this.IDMarkedData = idMarkedData;
            this.IDDevice = idDevice;
            this.IDTrack = idTrack;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }
    }
}
