using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// An event of the remote system: which event, from which device, with its metadata (the
    /// remote system's time of the event).
    /// </summary>
    public class ICPEventEventArgs : EventArgs
    {
        public ICPEventEventArgs(Guid eventId, Guid sourceId, EventMetaDataCollection metadata)
        {
            EventId = eventId;
            SourceId = sourceId;
            Metadata = metadata;
        }

        public Guid EventId { get; }

        public Guid SourceId { get; }

        public EventMetaDataCollection Metadata { get; }
    }
}
