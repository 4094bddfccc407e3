using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// What a view item is being dragged over (<see cref="Controllers.MultiWindowController.IMultiWindowController.DragOverInfo"/>):
    /// the grid position under the pointer.
    /// </summary>
    public class DragOverInfo
    {
        public int DragOverPosition { get; set; }

        /// <summary>
        /// Whether the drag is over a cell of a video wall monitor (the video wall plug-in, 100, sets it while the pointer is there).
        /// </summary>
        public bool DragOverIsInsideSmartWall { get; set; }
    }

    /// <summary>
    /// A drag over the view grid of a workroom; a drop there moves or swaps the view item within that workroom.
    /// </summary>
    public class DragOverWorkroomInfo : DragOverInfo
    {
        public DragOverWorkroomInfo(IWorkroom dragOverWorkroom)
        {
            DragOverWorkroom = dragOverWorkroom;
        }

        public IWorkroom DragOverWorkroom { get; }

        /// <summary>
        /// Whether the workroom shows a smart wall view (a drop there replaces the monitor's view item).
        /// </summary>
        public bool DragOverIsInsideSmartWall => DragOverWorkroom?.ViewSelector.SelectedView?.ViewType == View.ViewTypes.SmartWall;
    }
}
