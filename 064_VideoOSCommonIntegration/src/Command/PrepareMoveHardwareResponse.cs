using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Used to deliver references of active video tracks. TrackId == deviceId when track is not has a live track i.e. there is no playback support.
    /// </summary>
    public class DeviceTrackId
    {
        /// <summary>
        /// Per the class comment, TrackId equals DeviceId when the device has no live track.
        /// </summary>
        public Guid DeviceId { get; set; }
        public Guid TrackId { get; set; }

        public DeviceTrackId(Guid deviceId, Guid trackId)
        {
            DeviceId = deviceId;
            TrackId = trackId;
        }
    }

    /// <summary>
    /// Used to deliver references of active video tracks
    /// </summary>
    public class PrepareMoveHardwareResponse : CommonResponseBase
    {
        /// <summary>
        /// The sequence is stored as given, not copied, so a lazy enumerable is evaluated when it
        /// is read.
        /// </summary>
        public IEnumerable<DeviceTrackId> DeviceTracksWithLiveTable { get; private set; }

        public PrepareMoveHardwareResponse(IEnumerable<DeviceTrackId> deviceTracksWithLiveTable)
        {
            DeviceTracksWithLiveTable = deviceTracksWithLiveTable;
        }

        public override string ToString()
        {
            return GetType().Name;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
