using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.DragDrop;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements.DropTargets
{
    /// <summary>
    /// Base of the monitor's drop targets: it knows the monitor, and highlights the cell under the mouse for a cell drop and
    /// the monitor for a monitor drop.
    /// </summary>
    internal abstract class VideoWallDropTarget : IVideoWallDropTarget
    {
        protected VideoWallDropTarget(VideoWallMonitor target)
        {
            Target = target;
        }

        /// <summary>
        /// The monitor that the data is dropped on.
        /// </summary>
        protected VideoWallMonitor Target { get; }

        protected DragDropHelper DragDropHelper { get; } = new DragDropHelper();

        public abstract bool CanHandle(DragEventArgs e);

        public virtual void HighlightDropTarget(DragEventArgs e)
        {
            var cellGrid = this is IVideoWallCellDropTarget ? Target.GetDropTargetCellBy(e) : null;
            if (cellGrid != null)
            {
                Target.HighlightDropTargetCell(cellGrid);
            }
            else
            {
                Target.HighlightCanvas();
            }
        }

        public virtual void SetDragCursor(DragEventArgs e)
        {
        }

        /// <summary>
        /// The content type dragged from the setup tree (the first of the list), made as the view's grid makes it; null when
        /// the data holds none.
        /// </summary>
        protected static ContentTypeBase GetDraggedContentType(DragEventArgs e)
        {
            var contentTypes = e.Data.GetData(typeof(DraggedContentTypeList).FullName) as DraggedContentTypeList;
            if (contentTypes == null || contentTypes.Count == 0)
            {
                return null;
            }
            Type contentTypeType = Type.GetType(contentTypes[0]);
            return contentTypeType == null ? null : Activator.CreateInstance(contentTypeType, true) as ContentTypeBase;
        }
    }
}
