/*
 * Event argument types for monitor view state handlers. The base class copies four values out of a
 * MonitorViewStateTarget at construction: the workroom source, the monitor id, the source's
 * view-state UID and the local-source flag. The workspace subclass adds a workspace mode, and the
 * playback subclass adds a mode, browse time and speed.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data
{
    /// <summary>
    /// Delivers most common parameters for EventArgs to MVS handlers
    /// </summary>
    public class MVSEventHandlerArgsBase : EventArgs
    {
        public Controllers.Workroom.IWorkroom Source { get; }

        public Guid MonitorId { get; }

        public Guid SourceId { get; }
        /// <summary>
        /// Returns true if the event is from the original local source where the event was triggered
        /// </summary>
        public bool IsFromLocalSource { get; }

        public MVSEventHandlerArgsBase([NotNull] MonitorViewStateTarget target)
        {
            // The target is checked before any of its members are read.
            target.NullCheck(nameof(target));
            Source = target.Source;
            MonitorId = target.MonitorId;
            // SourceId is read from the source's ViewStateUID rather than from the target, so
            // target.Source must also be non-null or this line throws a NullReferenceException.
            SourceId = target.Source.ViewStateUID;
            IsFromLocalSource = target.IsFromLocalSource;
        }
    }

    public class MVSWorkspaceEventHandlerArgs : MVSEventHandlerArgsBase
    {
        public MVSWorkspaceEventHandlerArgs(MonitorViewStateTarget target, WorkSpaceMode workSpaceMode) : base(target)
        {
            WorkSpaceMode = workSpaceMode;
        }

        /// <summary>
        /// Unlike the inherited values, the subclass properties have public setters, so handlers
        /// can change them after construction.
        /// </summary>
        public WorkSpaceMode WorkSpaceMode { get; set; }
    }

    public class MVSPlaybackEventHandlerArgs : MVSEventHandlerArgsBase
    {
        public MVSPlaybackEventHandlerArgs(MonitorViewStateTarget target, PlaybackModeType playbackMode, DateTime browseTime, double playbackSpeed) : base(target)
        {
            PlaybackMode = playbackMode;
            BrowseTime = browseTime;
            PlaybackSpeed = playbackSpeed;
        }

        public PlaybackModeType PlaybackMode { get; set; }

        public DateTime BrowseTime { get; set; }

        public double PlaybackSpeed { get; set; }
    }
}
