using System;

using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Simple track descriptor holding a track identifier and an edge flag.
    /// </summary>
    public sealed class DummyTrack : ITrackInfo
    {
        /// <summary>
        /// Identifier of a track.
        /// </summary>
        public Guid TrackId { get; set; }

        /// <summary>
        /// True when the track is an edge track.
        /// </summary>
        public bool Edge { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="trackId">Identifier of track</param>
        /// <param name="edge">Edge track when true</param>
        public DummyTrack(Guid trackId, bool edge)
        {
            // Both values are settable after construction, so a DummyTrack passed to a Track
            // wrapper can still change what that Track reports.
            TrackId = trackId;
            // The edge flag here is what Track later exposes as IsEdge.
            Edge = edge;
        }
    }

    /// <summary>
    /// Track properties
    /// </summary>
    public sealed class Track : ConfigurationItem
    {
        /// <summary>
        /// Any ITrackInfo works here, including a DummyTrack built by hand, because Track only
        /// reads TrackId and Edge.
        /// </summary>
        ITrackInfo _trackInfo;

        /// <summary>
        /// Identifier of track
        /// </summary>
        public Guid TrackId => _trackInfo.TrackId;

        /// <summary>
        /// Edge
        /// </summary>
        public bool IsEdge => _trackInfo.Edge;

        /// <summary>
        /// Construction is internal, so outside code supplies track data through ITrackInfo rather
        /// than creating Track directly.
        /// </summary>
        internal Track(IServerConfiguration serverConfiguration, ITrackInfo trackInfo) : base(serverConfiguration)
        {
            // Stored without a null check; TrackId and IsEdge throw if it is null.
            _trackInfo = trackInfo;
        }
    }

}
