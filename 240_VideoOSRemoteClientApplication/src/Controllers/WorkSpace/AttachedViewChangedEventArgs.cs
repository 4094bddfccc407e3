using System;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Either view may be null, for example when a view is first attached or is detached.
    /// </summary>
    public class AttachedViewChangedEventArgs : EventArgs
    {
        public AttachedViewChangedEventArgs([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] View oldAttachedView, [CanBeNull] View newAttachedView)
        {
            // Only the workspace item is required; this throws for null before any property is
            // set.
            workSpaceItem.NullCheck(nameof(workSpaceItem));

            WorkSpaceItem = workSpaceItem;

            OldAttachedView = oldAttachedView;
            NewAttachedView = newAttachedView;
        }

        /// <summary>
        /// The workspace item having it's attached view changed.
        /// </summary>
        [NotNull]
        public IWorkSpaceItem WorkSpaceItem { get; }

        /// <summary>
        /// The view that was attached to the workspace item before the change.
        /// </summary>
        [CanBeNull]
        public View OldAttachedView { get; }

        /// <summary>
        /// The view that is attached to the workspace item after the change.
        /// </summary>
        [CanBeNull]
        public View NewAttachedView { get; }
    }
}
