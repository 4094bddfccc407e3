using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// A class that describes a ViewItemEventArgs but works across Workrooms.
    /// </summary>
    public class WorkroomViewItemEventArgs : ViewItemEventArgs
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="workroom">Workroom in question.</param>
        /// <param name="viewItem">ViewItem selected.</param>
        public WorkroomViewItemEventArgs(IWorkroom workroom, ViewItemBase viewItem) : base(viewItem)
        {
            // May be null; no check is made.
            Workroom = workroom;
        }

        /// <summary>
        /// Readonly property returning the affected Workroom.
        /// </summary>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public IWorkroom Workroom { get; }
    }
}
