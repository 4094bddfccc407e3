using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using System;

namespace VideoOS.RemoteClient.Application.Data
{
    /// <summary>
    /// Indentifies info for sources
    /// </summary>
    [DebuggerDisplay("{" + nameof(Source) + "}: mon:{" + nameof(MonitorId) + "} isLocal:{" + nameof(IsFromLocalSource) + "}")]
    public class MonitorViewStateTarget
    {
        /// <summary>
        /// The values are stored as given, with no null check on source.
        /// </summary>
        public MonitorViewStateTarget(IWorkroom source, Guid videoWallId, Guid monitorId, bool isFromLocalSource)
        {
            Source = source;
            VideoWallId = videoWallId;
            MonitorId = monitorId;
            IsFromLocalSource = isFromLocalSource;
        }

        public IWorkroom Source { get; private set; }

        public Guid VideoWallId { get; private set; }

        public Guid MonitorId { get; private set; }

        /// <summary>
        /// Returns true if the event is from the original local source where the event was triggered
        /// </summary>
        public bool IsFromLocalSource { get; private set; }
    }
}
