using System;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// Contains event arguments for a workspace state changing event.
    /// </summary>
    public class WorkSpaceStateChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the old (still current) workspace state.
        /// </summary>
        public WorkSpaceState OldWorkSpaceState { get; }

        /// <summary>
        /// Gets the new (future) workspace state.
        /// </summary>
        public WorkSpaceState NewWorkSpaceState { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkSpaceStateChangingEventArgs"/> class.
        /// </summary>
        /// <param name="oldWorkSpaceState">Old workspace state.</param>
        /// <param name="newWorkSpaceState">New workspace state.</param>
        public WorkSpaceStateChangingEventArgs(WorkSpaceState oldWorkSpaceState, WorkSpaceState newWorkSpaceState)
        {
            // Both states are fixed at construction and have no setters, so every handler of one
            // event sees the same pair. Neither value is checked, so old may equal new.
            OldWorkSpaceState = oldWorkSpaceState;
            NewWorkSpaceState = newWorkSpaceState;
        }
    }
}
