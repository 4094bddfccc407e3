/*
 * Event data carrying the workroom that was just added; the constructor runs NullCheck on it
 * before storing it read-only.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    public class WorkroomAddedEventArgs : EventArgs
    {
        public WorkroomAddedEventArgs([NotNull] IWorkroom addedWorkroom)
        {
            addedWorkroom.NullCheck();
            AddedWorkroom = addedWorkroom;
        }

        public IWorkroom AddedWorkroom { get; }
    }
}
