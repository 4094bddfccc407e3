using System;
using System.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Track for events.
    /// </summary>
    [DebuggerDisplay("Track: {Kind}; Id: {Id}")]
    public class Track
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kind">Kind of event track</param>
        /// <param name="id">Id of the event tracked</param>
        public Track(TrackType kind, Guid id)
        {
            // Kind and Id have private setters and are assigned only here, so a Track keeps the
            // values it was built with.
            Kind = kind;
            Id = id;
        }
        /// <summary>
        /// Kind of event track, external or internal
        /// </summary>
        public TrackType Kind { get; private set; }
        /// <summary>
        /// Id of event tracked.
        /// </summary>
        public Guid Id { get; private set; }
    }
}
