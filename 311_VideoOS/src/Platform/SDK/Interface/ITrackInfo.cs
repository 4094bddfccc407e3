using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// A track is a time-based sequence of frames.
    /// Think of this as a recording from a single camera.
    /// Edge-track has the same "id" as the main core-track, but an attribute is set to true.
    /// </summary>
    public interface ITrackInfo
    {
        /// <summary>
        /// Core-track identificator in guid format
        /// </summary>
        Guid TrackId { get; set; }
        /// <summary>
        /// True if trackId refers to an edge-vod track (rather than a core track)
        /// </summary>
        bool Edge { get; set; }
    }
}
