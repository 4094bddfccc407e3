/*
 * Event data naming the workroom just removed; RemoveWorkroom raises it after taking the workroom
 * out of the list and before closing and disposing it.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    public class WorkroomRemovedEventArgs : System.EventArgs
    {
        public WorkroomRemovedEventArgs([NotNull] IWorkroom removedWorkroom)
        {
            removedWorkroom.NullCheck();
            RemovedWorkroom = removedWorkroom;
        }

        public IWorkroom RemovedWorkroom { get; }
    }
}
