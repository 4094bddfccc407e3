/*
 * Describes one workspace mode switch for the changing and changed events.
 * WorkSpaceItem.SwitchMode creates a separate instance for each of the two events, and only when
 * the requested mode differs from the current one, so there the old and new modes always differ.
 */
using System;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    public class WorkSpaceModeChangeEventArgs : EventArgs
    {
        [NotNull]
        public IWorkSpaceItem WorkSpaceItem { get; }

        /// <summary>
        /// Still the item's current mode while the changing handlers run.
        /// </summary>
        public WorkSpaceMode OldWorkSpaceMode { get; }

        public WorkSpaceMode NewWorkSpaceMode { get; }

        /// <summary>
        /// Gets whether the triggered event was from local source
        /// </summary>
        public bool IsFromLocalSource { get; }

        public WorkSpaceModeChangeEventArgs([NotNull] IWorkSpaceItem workSpaceItem, WorkSpaceMode oldWorkSpaceMode,
            WorkSpaceMode newWorkSpaceMode, bool isFromLocalSource)
        {
            workSpaceItem.NullCheck(nameof(workSpaceItem));
            WorkSpaceItem = workSpaceItem;
            OldWorkSpaceMode = oldWorkSpaceMode;
            NewWorkSpaceMode = newWorkSpaceMode;
            IsFromLocalSource = isFromLocalSource;
        }
    }
}
