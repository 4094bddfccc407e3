using System;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Contains event arguments for a workspace state event.
    /// </summary>
    public class WorkSpaceStateEventArgs : EventArgs
    {
        /// <summary>
        /// The current <see cref="WorkSpaceState"/>.
        /// </summary>
        public WorkSpaceState WorkSpaceState;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkSpaceStateEventArgs"/> class.
        /// </summary>
        /// <param name="workSpaceState">The workspacestate.</param>
        public WorkSpaceStateEventArgs(WorkSpaceState workSpaceState)
        {
            // WorkSpaceState is a public field, not a property. Any handler can overwrite it, and
            // later handlers then see the new value.
            WorkSpaceState = workSpaceState;
        }
    }
}
