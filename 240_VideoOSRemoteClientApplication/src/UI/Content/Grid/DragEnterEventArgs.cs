using System;
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Event args for dragging over the grid
    /// </summary>
    public class DragEnterEventArgs : EventArgs
    {
        /// <summary>
        /// grid index
        /// </summary>
        protected int _gridIndex;
        /// <summary>
        /// drag data object
        /// </summary>
        protected object _dragData;
        /// <summary>
        /// drag and drop event object
        /// </summary>
        public DragEventArgs DragEventArgs { get; }

        /// <summary>
        /// allow drop or not
        /// </summary>
        protected bool _allowDrop;

        /// <summary>
        /// DragEnterEventArgs initialization
        /// </summary>
        /// <param name="gridIndex"></param>
        /// <param name="dragData"></param>
        /// <param name="dragEventArgs"></param>
        public DragEnterEventArgs(int gridIndex, object dragData, DragEventArgs dragEventArgs)
        {
            // dragData is null when the source format could not be read. The grid refuses those
            // drags without forwarding them.
            _gridIndex = gridIndex;
            _dragData = dragData;
            DragEventArgs = dragEventArgs;
        }

        /// <summary>
        /// grid index
        /// </summary>
        public int GridIndex
        {
            get
            {
                return _gridIndex;
            }
        }

        /// <summary>
        /// drag data object
        /// </summary>
        public object DragData
        {
            get
            {
                return _dragData;
            }
        }

        /// <summary>
        /// allow drop or not
        /// </summary>
        public bool AllowDrop
        {
            get
            {
                return _allowDrop;
            }
            set
            {
                _allowDrop = value;
            }
        }

        public delegate void DragEnterEventHandler(object sender, DragEnterEventArgs e);
    }
}
