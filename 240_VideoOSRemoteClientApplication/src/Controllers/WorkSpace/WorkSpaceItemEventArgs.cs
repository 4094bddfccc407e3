/*
 * Carries a workspace item to event handlers, together with whether the triggering action came
 * from a local source; both values are set once in the constructor and cannot change afterwards.
 */
using System;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    public class WorkSpaceItemEventArgs : EventArgs
    {
        public WorkSpaceItemEventArgs([NotNull] IWorkSpaceItem workSpaceItem, bool isFromLocalSource)
        {
            workSpaceItem.NullCheck(nameof(workSpaceItem));
            WorkSpaceItem = workSpaceItem;
            IsFromLocalSource = isFromLocalSource;
        }

        [NotNull]
        public IWorkSpaceItem WorkSpaceItem { get; }
        public bool IsFromLocalSource { get; }
    }
}
