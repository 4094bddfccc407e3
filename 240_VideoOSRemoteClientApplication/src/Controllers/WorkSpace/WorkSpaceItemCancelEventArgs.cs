using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Lets a handler veto an action on a working area by setting Cancel. IsFromLocalSource tells
    /// whether this client started the action. The item is stored without a null check.
    /// </summary>
    public class WorkSpaceItemCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets or sets the WorkSpaceItem.
        /// </summary>
        public IWorkSpaceItem WorkSpaceItem { get; set; }

        /// <summary>
        /// Gets or sets whether the triggered event was from local source
        /// </summary>
        public bool IsFromLocalSource { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkSpaceItemCancelEventArgs"/> class.
        /// </summary>
        /// <param name="workSpaceItem">The WorkSpaceItem.</param>
        /// <param name="isFromLocalSource">If from local source</param>
        public WorkSpaceItemCancelEventArgs(IWorkSpaceItem workSpaceItem, bool isFromLocalSource)
        {
            WorkSpaceItem = workSpaceItem;
            IsFromLocalSource = isFromLocalSource;
        }
    }
}
