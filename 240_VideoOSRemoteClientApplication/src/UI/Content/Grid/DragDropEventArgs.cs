using System;
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Event args for a drop event on the grid
    /// </summary>
    public class DragDropEventArgs : EventArgs
    {
        /// <summary>
        /// grid index
        /// </summary>
        protected int _gridIndex;

        /// <summary>
        /// Drag data object
        /// </summary>
        protected object _dragData;

        /// <summary>
        /// Drop Point
        /// </summary>
        protected Point _dropPoint;

        /// <summary>
        /// DragDropEventArgs initialization
        /// </summary>
        /// <param name="gridIndex"></param>
        /// <param name="dragData"></param>
        /// <param name="dropPoint"></param>
        public DragDropEventArgs(int gridIndex, object dragData, Point dropPoint)
        {
            _gridIndex = gridIndex;
            // A null dragData makes the grid drop the event without forwarding it.
            _dragData = dragData;
            _dropPoint = dropPoint;
        }

        /// <summary>
        /// gridIndex for drag drop
        /// </summary>
        public int GridIndex
        {
            get
            {
                return _gridIndex;
            }
        }

        /// <summary>
        /// Drag data object
        /// </summary>
        public object DragData
        {
            get
            {
                return _dragData;
            }
        }

        /// <summary>
        /// drop point for Drop event
        /// </summary>
        public Point DropPoint
        {
            get
            {
                return _dropPoint;
            }
        }

        /// <summary>
        /// delegate for DragDrop method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);
    }
}
